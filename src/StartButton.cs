/*
 * Loads the level at index PlayerStats.Level in the LevelIndex list and unpauses the game.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartButton : MonoBehaviour
{
    public SceneLoader sl;
    public LevelIndex li;
    public void StartLastLevel()
    {
        sl.LoadSceneByName(li.levels[PlayerStats.Level]);
        PauseMenu.isPaused = false;
        Time.timeScale = 1f;
    }
}
