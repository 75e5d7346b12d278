/*
 * Main menu handlers: buttons load the level select, settings or character scene through the
 * SceneLoader, and Quit exits the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public SceneLoader sl;

    public Selectable playButton;

    private void Start()
    {
        // Gives controller navigation a selected button to start from.
        playButton.Select();
    }

    private void Update()
    {
        // The Pause button reloads the save from disk, replacing the progress held in memory.
        if (Input.GetButtonDown("Pause"))
        {
            Debug.Log("Reloading Save");
            GeneralSaveManager.LoadGeneral();
        }
    }

    public void Play()
    {
        sl.LoadSceneByName("Level Select");
    }

    public void Settings()
    {
        sl.LoadSceneByName("SettingsMenu");
    }

    public void Character()
    {
        sl.LoadSceneByName("Change Room");
    }

    public void Quit()
    {
        Application.Quit();
    }
}
