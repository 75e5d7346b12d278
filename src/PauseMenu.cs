/*
 * Toggles the pause menu from the Pause button, stopping game time through Time.timeScale and
 * focusing a control for keyboard or pad navigation; the settings methods swap the two panels.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour
{
	/// <summary>
	/// Static so the scene loader and the reset button can clear it directly.
	/// </summary>
	public static bool isPaused = false;

	public GameMaster gm;

	public GameObject pauseMenuUI;
    public GameObject settingsMenuUI;

    public Selectable resumeButton;
    public Selectable settingsButton;
    public Selectable resolutionDropdown;

    void Update()
	{
		if (Input.GetButtonDown("Pause")) 
		{
			// Toggling is ignored during a scene load, because the loader drives Time.timeScale
			// then.
			if(gm.sceneLoader.sceneLoading == false)
			{
				if (isPaused)
					Resume();
				else
					Pause();
			}
		}
	}

    public void OpenSettings()
    {
        Debug.Log("Opening Settings Menu");
        pauseMenuUI.SetActive(false);
        settingsMenuUI.SetActive(true);
        resolutionDropdown.Select();
    }

    public void CloseSettings()
    {
        Debug.Log("Closing Settings Menu");
        pauseMenuUI.SetActive(true);
        settingsMenuUI.SetActive(false);
        settingsButton.Select();
    }

    public void Pause()
	{
        Debug.Log("Paused");

        pauseMenuUI.SetActive(true);
		settingsMenuUI.SetActive(false);
        Time.timeScale = 0f;
		isPaused = true;


		resumeButton.Select();

    }

	public void Resume()
	{
        Debug.Log("Resumed");

        pauseMenuUI.SetActive(false);
        settingsMenuUI.SetActive(false);
        Time.timeScale = 1f;
		isPaused=false;
	}

	
}
