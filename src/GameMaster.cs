/*
 * Controls a level run. It keeps one instance across scene loads, runs the level timer, spawns the
 * player at the right door after each scene change, and handles death and respawn. In menu scenes
 * a MenuMaster copy replaces any existing instance instead of persisting. SceneLoad picks the
 * spawn portal by targetDoorID and the area index from currentLevel, and loading Menu or Level
 * Select destroys the persistent instance. Kill takes a life from Checkpoint.active, then either
 * loads the level menu or swaps the player for a ragdoll and respawns at the checkpoint after the
 * kill zone's delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameMaster : MonoBehaviour
{
    /// <summary>
    /// Static so other scripts reach the current master; Awake assigns it and MenuLoad clears it.
    /// </summary>
    public static GameMaster instance = null;
    public SceneLoader sceneLoader;
    public LevelDataCarrier ldc;
    public LevelObject currentLevel;
    public int currentArea;
    public int targetDoorID;
    public GameObject playerPrefab;
    /// <summary>
    /// GeneralSave.playerPrefabID must be a valid index into pLibrary.prefabs for either prefab
    /// property to work.
    /// </summary>
    public GameObject PlayerPrefab { get { return pLibrary.prefabs[GeneralSave.playerPrefabID].prefab; } }
    public GameObject RagdollPrefab { get { return pLibrary.prefabs[GeneralSave.playerPrefabID].ragdollPrefab; } }

    public Transform deadCameraFollow;
    [SerializeField] private GameObject _deadCameraFollow;

    public PlayerLibrary pLibrary;

    public bool timerOn = true;
    public bool MenuMaster;

    /// <summary>
    /// Holds the part of a second the timer has run past the last whole second; LateUpdate keeps it
    /// below 1.
    /// </summary>
    public float milliseconds = 0;
    public int seconds = 0;
    public int minutes = 0;

    public static int controller;
    public static string operatingSystem;

    public delegate void AreaChange();
    public static event AreaChange OnAreaChange;

    public TextMeshProUGUI timerText;

    public GameObject unlockAlert;
    public TextMeshProUGUI unlockText;
    public static float unlockAlertTime = 5;
    private bool waitingForSpawn;

    public enum CameraFollow
    {
        PLAYER,
        DEATHCAM,
    }

    public CameraFollow cameraFollow;

    private void Awake()
    {
        // A menu master replaces any existing instance, the persistent one included, and returns
        // before reading settings or subscribing to scene changes.
        if (MenuMaster)
        {
            if (instance != null)
                Destroy(instance.gameObject);
            instance = this;
            return;
        }
        else
        {
            if (instance == null)
            {
                instance = this;
                DontDestroyOnLoad(gameObject);
                // Only the first persistent instance subscribes, so the player is spawned once per
                // scene change.
                SceneManager.activeSceneChanged += SceneLoad;
            }
            else
            {
                // A second copy arriving with a new scene removes itself so the persistent
                // instance keeps control.
                Destroy(gameObject);
                return;
            }
        }

        // PlayerPrefs.GetInt returns 0 when the key was never saved.
        controller = PlayerPrefs.GetInt("Controller");
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            operatingSystem = "Windows";
        }
        else if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            operatingSystem = "MacOS";
        }
        else if (Application.platform == RuntimePlatform.LinuxPlayer)
        {
            operatingSystem = "Linux";
        }
        else
        {
            operatingSystem = "Other";
        }
        
        if (sceneLoader == null) sceneLoader = GetComponent<SceneLoader>();
        if (ldc == null) ldc = GetComponent<LevelDataCarrier>();
    }

    public void LateUpdate()
    {
        if (timerOn && !MenuMaster)
        {
            // Scaled frame time stops while timeScale is 0. It is carried into whole seconds and
            // minutes: with fraction 0.95 at 59 s, a 0.1 s frame gives 1.05, then fraction 0.05
            // with 60 s, then 0 s and one more minute.
            milliseconds += Time.deltaTime;
            while (milliseconds >= 1)
            {
                milliseconds--;
                seconds++;
            }
            while (seconds >= 60)
            {
                seconds -= 60;
                minutes++;
            }
            // Only tenths are shown and nothing is padded: fraction 0.05 after 1 min 0 s displays
            // as 1'0"0.
            int ms = (int) (milliseconds * 10);
            timerText.SetText(minutes + "'" + seconds + "\"" + ms);
        }
    }

    #region Scene Loading

    public void SceneLoad(Scene previousScene, Scene newScene)
    {
        // A menu scene ends the run: the persistent master destroys itself instead of spawning a
        // player.
        if (newScene.name == "Menu" || newScene.name == "Level Select")
        {
            MenuLoad();
            return;
        }

        GetAreaNumber(newScene.name);

        // Each portal whose doorID equals targetDoorID spawns a player at its spawnPos offset by
        // its position, with z flattened to 0; more than one match spawns more than one player.
        ScenePortal[] portals = FindObjectsOfType<ScenePortal>();

        for (int i = 0; i < portals.Length; i++)
        {
            if (portals[i].doorID == targetDoorID)
            {
                Vector3 spawnPos = portals[i].spawnPos + portals[i].transform.position;
                spawnPos.z = 0;

                Instantiate(PlayerPrefab, spawnPos, Quaternion.identity);
            }
        }

        // If no portal matched, a player appears at the world origin instead.
        if (FindObjectOfType<Player3D>() == null)
        {
            Instantiate(PlayerPrefab, Vector3.zero, Quaternion.identity);
        }
    }

    /// <summary>
    /// Static so any script can announce leaving an area; the null check skips the call when
    /// nothing is subscribed.
    /// </summary>
    public static void SendOnAreaChange()
    {
        if (OnAreaChange != null)
        {
            OnAreaChange();
        }
    }

    public void MenuLoad()
    {
        // Clears time scale and pause state before the menu runs, because this master is about to
        // be destroyed.
        Time.timeScale = 1;
        PauseMenu.isPaused = false;
        // Unsubscribes before destroying so the static scene event no longer calls this object.
        SceneManager.activeSceneChanged -= SceneLoad;
        if (instance == this) instance = null;
        DestroyImmediate(gameObject);
    }

    public void GetAreaNumber(string sceneName)
    {
        // Matches the scene name against currentLevel's areas; a scene not listed gives area 0.
        LevelArea area = Array.Find(instance.currentLevel.areas, element => element.scene == sceneName);
        if (area != null)
        {
            currentArea = Array.IndexOf(instance.currentLevel.areas, area);
        }
        else
        {
            currentArea = 0;
        }
    }

    #endregion Scene Loading
    
    #region Player Related

    public void UnlockAlert(string characterName)
    {
        unlockText.SetText(characterName);
        unlockAlert.SetActive(true);

        // The alert hides itself after unlockAlertTime seconds of real time.
        StartCoroutine(DisableAlert());
    }

    public void Kill(KillZone killer, Collider hit)
    {
        Debug.Log("DEATH");

        // Needs a checkpoint to have been touched; the Lives setter also updates that checkpoint's
        // label.
        Checkpoint.active.Lives--;

        if (Checkpoint.active.Lives <= 0)
        {
            killer.active = false;
            Debug.Log("The player is dead-ish, loading menu...");
            instance.sceneLoader.LoadSceneByName(instance.currentLevel.LevelMenu);
        }
        else
        {
            Debug.Log("Killing player...");
            // Turned off so other colliders of the same player entering now don't count again;
            // Enable turns it back on after 0.1 s of real time.
            killer.active = false;
            killer.StartCoroutine(killer.Enable());

            Vector3 deathPos;

            Transform parentTransform = hit.GetComponentInParent<Player3D>().transform;
            if (parentTransform != null)
            {
                deathPos = parentTransform.position;
            }
            else
            {
                deathPos = hit.transform.position;
            }

            // Read before the player is destroyed below: if the dying object already has a
            // DeadRagdoll, its face, hand positions and velocity are copied onto the new ragdoll.
            var deadRagdoll = hit.transform.root.GetComponent<DeadRagdoll>();
            // The camera switches to a follow point moved to the death position.
            deadCameraFollow = _deadCameraFollow.transform;
            _deadCameraFollow.transform.position = deathPos;
            cameraFollow = CameraFollow.DEATHCAM;

            GameObject ragdoll = Instantiate(instance.RagdollPrefab, deathPos, Quaternion.identity);
            var outobj = ragdoll.GetComponent<DeadRagdoll>();

            if (deadRagdoll != null)
            {
                outobj.face.localPosition = deadRagdoll.face.localPosition;
                outobj.handBack.position = deadRagdoll.handBack.position;
                outobj.handFront.position = deadRagdoll.handFront.position;
                outobj.rb.velocity = deadRagdoll.rb.velocity;
            }

            // inheritVelocity is applied as an instant velocity change at the point of the hit
            // collider nearest the kill zone.
            outobj.rb.AddForceAtPosition(killer.inheritVelocity, hit.ClosestPoint(killer.transform.position), ForceMode.VelocityChange);
            Destroy(hit.transform.root.gameObject);
            StartCoroutine(SpawnWaitForSecs(killer.deathCamTime, ragdoll));
        }
    }

    IEnumerator SpawnWaitForSecs(float seconds, GameObject ragdoll)
    {
        // waitingForSpawn drops calls made while a respawn is pending, so only one player is
        // spawned per wait.
        if (waitingForSpawn)
            yield break;
        waitingForSpawn = true;

        // Read before waiting, so the respawn uses the checkpoint that was active at death.
        Vector3 respawnPos = Checkpoint.active.transform.position;
        respawnPos.z = 0;
        // Real-time wait, so it still ends while timeScale is 0.
        yield return new WaitForSecondsRealtime(seconds);
        
        Instantiate(instance.PlayerPrefab, respawnPos, Quaternion.identity);
        Debug.Log("Resetting");
        cameraFollow = CameraFollow.PLAYER;
        Destroy(ragdoll);
        waitingForSpawn = false;
        
        yield return false;
    }

    IEnumerator DisableAlert()
    {
        yield return new WaitForSecondsRealtime(unlockAlertTime);

        unlockAlert.SetActive(false);

        yield return false;
    }

    #endregion Player Related
}
