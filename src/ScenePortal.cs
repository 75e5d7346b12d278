/*
 * When the player enters this trigger, finds the area of GameMaster's current level whose scene is
 * active and follows the door at doorID. A door linked to "End" finishes the level: the run time
 * is stored in GeneralSave if it is the first or a faster one, the level is marked complete,
 * saved, and the level menu is loaded. Any other door records the destination door's ID on
 * GameMaster and loads the linked area. Everything is read from GameMaster.instance, so its
 * current level and timer must be set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScenePortal : MonoBehaviour
{
    public int doorID;
    public Vector3 spawnPos;
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            Debug.Log("PORTAL");
            // Every area whose scene matches the active scene is handled, and doorID must be a
            // valid index into that area's doors.
            for (int x = 0; x < GameMaster.instance.currentLevel.areas.Length; x++)
            {
                if (GameMaster.instance.currentLevel.areas[x].scene == SceneManager.GetActiveScene().name)
                {
                    if (GameMaster.instance.currentLevel.areas[x].doors[doorID].linkedArea == "End")
                    {
                        if (GeneralSave.levelTimes.ContainsKey(GameMaster.instance.currentLevel.name))
                        {
                            LevelTime currentTime = GeneralSave.levelTimes[GameMaster.instance.currentLevel.name];
                            // comparing the new time to the saved time
                            int newTime = 
                                (int)(GameMaster.instance.milliseconds * 10000f) +
                                GameMaster.instance.seconds * 10000 +
                                GameMaster.instance.minutes * 1000000;
                            // The stored milliseconds were already multiplied by 10000 when saved,
                            // so they are added unscaled here. For example, 1 minute, 5 seconds
                            // and 0.25 milliseconds packs as 2500 + 50000 + 1000000 = 1052500.
                            int oldTime = 
                                currentTime.milliseconds +
                                currentTime.seconds * 10000 +
                                currentTime.minutes * 1000000;
                            // if the new time is shorter than the previous, replace and save time
                            if (newTime < oldTime)
                            {
                                // The comparison is strict, so an equal time keeps the existing
                                // record.
                                GeneralSave.levelTimes[GameMaster.instance.currentLevel.name] = new LevelTime(
                                    (int)(GameMaster.instance.milliseconds * 10000f),
                                    GameMaster.instance.seconds,
                                    GameMaster.instance.minutes);
                                Debug.Log("New best time of " + newTime);
                            }
                        }
                        else
                        {
                            // new record
                            GeneralSave.levelTimes.Add(GameMaster.instance.currentLevel.name, new LevelTime(
                                (int)(GameMaster.instance.milliseconds * 10000f),
                                GameMaster.instance.seconds, 
                                GameMaster.instance.minutes));
                        }
                        // Completion and saving run on every finish, whether or not a new best
                        // time was set.
                        GeneralSave.CompleteLevel(GameMaster.instance.currentLevel.name);
                        GeneralSave.Save();
                        GameMaster.instance.sceneLoader.LoadSceneByName(GameMaster.instance.currentLevel.LevelMenu);
                        Debug.Log("Load Menu");
                    }
                    else
                    {
                        // The destination door ID is set before the load is requested, so it is
                        // already in place when the linked area loads.
                        GameMaster.instance.targetDoorID = GameMaster.instance.currentLevel.areas[x].doors[doorID].doorID;
                        GameMaster.instance.sceneLoader.LoadSceneByName(GameMaster.instance.currentLevel.areas[x].doors[doorID].linkedArea);
                    }                    
                }
            }
        }
    }
    /// <summary>
    /// Waits for the asynchronous load to finish, then clears the pause flag and restores normal
    /// time scale.
    /// </summary>
    IEnumerator LoadSceneByName(string scene)
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(scene);
        // Wait until the asynchronous scene fully loads
        while (!asyncLoad.isDone)
        {
            yield return null;
        }
        PauseMenu.isPaused = false;
        Time.timeScale = 1f;
    }

}
