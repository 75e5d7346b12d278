/*
 * Sets the saved level to 0, loads the index's first level and clears the pause state.
 */
using UnityEngine;

public class ResetProgressButton : MonoBehaviour
{
	public SceneLoader sl;
	public LevelIndex li;
	public void ResetProgress()
	{
		PlayerStats.Level = 0;

		sl.LoadSceneByName(li.levels[0]);

		PauseMenu.isPaused = false;
		Time.timeScale = 1.0f;
	}

}
