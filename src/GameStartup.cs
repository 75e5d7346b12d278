/*
 * On first launch it unlocks a starting character and opens the settings menu for setup. Later
 * launches go straight to the saved scene. CompleteSetup sets hasPlayed and saves it, so the next
 * launch skips setup.
 */
using UnityEngine;

public class GameStartup : MonoBehaviour
{

    public SceneLoader sceneLoader;
    public GameObject settings;
    public SettingsMenu settingsMenu;

    private void Start()
    {
        GeneralSaveManager.LoadGeneral();

        if(!GeneralSave.hasPlayed)
        {
            Debug.Log("First time playing");
            GeneralSave.UnlockCharacter("A 'Normal' Person");

            settings.SetActive(true);
            settingsMenu.Setup();
        }
        else
        {
            Debug.Log("I have played before!");
            LoadMenu();
        }
    }

    public void CompleteSetup()
    {
        GeneralSave.hasPlayed = true;
        // The save must be written before leaving, or the next launch would run setup again.
        GeneralSaveManager.SaveGeneral();
        LoadMenu();
    }

    public void LoadMenu()
    {
        sceneLoader.LoadSavedScene();
    }
}
