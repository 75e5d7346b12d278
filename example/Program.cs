// The host's part, as the Unity player does it: registers the scenes of the build (made here as their scene files
// would hold them), loads the first one, presses what a player would press and steps frames.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static T Add<T>(string name, GameObject parent = null) where T : Component
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform);
        return g.AddComponent<T>();
    }

    static void StepUntil(string scene)
    {
        for (int i = 0; i < 10 && SceneManager.GetActiveScene().name != scene; i++) Host.Step();
        Host.Step(3);
        Debug.Log("Scene: " + SceneManager.GetActiveScene().name);
    }

    static void Enter<T>(Component player) where T : Component =>
        Object.FindObjectOfType<T>().SendMessage("OnTriggerEnter", player.GetComponent<Collider>());

    /// <summary>An area scene of the level: its GameMaster and its doors.</summary>
    static void Area(LevelObject level, PlayerLibrary library, params int[] doors)
    {
        var gm = Add<GameMaster>("GameMaster");
        gm.currentLevel = level;
        gm.pLibrary = library;
        gm.gameObject.AddComponent<LevelDataCarrier>();
        gm.gameObject.AddComponent<SceneLoader>();
        gm.timerText = Add<TextMeshProUGUI>("Timer", gm.gameObject);
        Host.Set(gm, "_deadCameraFollow", new GameObject("Death Target"));
        foreach (int door in doors) Add<ScenePortal>("Door " + door).doorID = door;
    }

    static void Main()
    {
        GameStartup startup = null;
        MainMenu menu = null;
        TextMeshProUGUI bestTime = null;

        var level = ScriptableObject.CreateInstance<LevelObject>();
        level.name = "Hospital";
        level.LevelMenu = "Level Select";
        level.areas = new[]
        {
            new LevelArea { scene = "Area 1", doors = new[] { new Door { linkedArea = "Area 2", doorID = 0 } } },
            new LevelArea { scene = "Area 2", doors = new[] { new Door { linkedArea = "Area 1" }, new Door { linkedArea = "End" } } },
        };
        var player = Host.Prefab("Player");
        player.tag = "Player";
        player.AddComponent<Player3D>();
        player.AddComponent<SphereCollider>();
        var library = ScriptableObject.CreateInstance<PlayerLibrary>();
        library.prefabs = new[] { new PlayerPrefabEntry { name = "A 'Normal' Person", prefab = player, ragdollPrefab = Host.Prefab("Ragdoll") } };

        Host.RegisterScene("Startup", () =>
        {
            startup = Add<GameStartup>("Startup");
            startup.sceneLoader = startup.gameObject.AddComponent<SceneLoader>();
            startup.sceneLoader.savedSceneName = "Menu";
            startup.settings = new GameObject("Settings Panel");
            startup.settings.SetActive(false);
            var settings = startup.settingsMenu = startup.settings.AddComponent<SettingsMenu>();
            settings.audioMixer = new AudioMixer();
            settings.resolutionDropdown = Add<TMP_Dropdown>("Resolution", startup.settings);
            settings.qualityDropdown = Add<TMP_Dropdown>("Quality", startup.settings);
            settings.qualityDropdown.AddOptions(new List<string> { "Low", "Medium", "High" });
            settings.fullscreenToggle = Add<Toggle>("Fullscreen", startup.settings);
            settings.controllerDropdown = Add<TMP_Dropdown>("Controller", startup.settings);
            settings.controllerDropdown.AddOptions(new List<string> { "Mouse", "PS4", "Xbox" });
        });
        Host.RegisterScene("Menu", () =>
        {
            menu = Add<MainMenu>("Main Menu");
            menu.sl = menu.gameObject.AddComponent<SceneLoader>();
            menu.playButton = Add<Button>("Play", menu.gameObject);
        });

        Host.RegisterScene("Level Select", () =>
        {
            var door = Add<LevelSelectUI>("Hospital Door");
            bestTime = Add<TextMeshProUGUI>("Best Time", door.gameObject);
            Host.Set(door, "level", level);
            Host.Set(door, "sceneLoader", door.gameObject.AddComponent<SceneLoader>());
            Host.Set(door, "levelStats", bestTime.gameObject);
            Host.Set(door, "bestTime", bestTime);
            Add<SphereCollider>("Player").tag = "Player";
        });
        Host.RegisterScene("Area 1", () =>
        {
            Area(level, library, 0);
            var checkpoint = Add<Checkpoint>("Checkpoint");
            Host.Set(checkpoint, "anim", checkpoint.gameObject.AddComponent<Animation>());
            checkpoint.text = Add<TextMeshPro>("Lives", checkpoint.gameObject);
            checkpoint.title = new GameObject("Title");
            checkpoint.Lives = 3;
        });
        Host.RegisterScene("Area 2", () => Area(level, library, 0, 1));

        Debug.Log("Save file: " + Application.persistentDataPath + "/" + GeneralSaveManager.version + "data.unrv");
        Host.LoadScene("Startup");
        Host.Step();
        if (startup.settings.activeSelf)
        {
            Debug.Log("Setup shows " + startup.settingsMenu.resolutionDropdown.caption + "; the player confirms it");
            startup.CompleteSetup();
        }
        StepUntil("Menu");
        Debug.Log("Selected: " + Host.selected.name);

        menu.Play();
        StepUntil("Level Select");
        Enter<LevelSelectUI>(Object.FindObjectOfType<SphereCollider>());
        StepUntil("Area 1");
        Enter<Checkpoint>(Object.FindObjectOfType<Player3D>());
        Host.Step(100);
        Enter<ScenePortal>(Object.FindObjectOfType<Player3D>());
        StepUntil("Area 2");
        Host.Step(30);
        Debug.Log("Timer: " + GameMaster.instance.timerText.text);
        foreach (var door in Object.FindObjectsOfType<ScenePortal>())
            if (door.doorID == 1) door.SendMessage("OnTriggerEnter", Object.FindObjectOfType<Player3D>().GetComponent<Collider>());
        StepUntil("Level Select");
        Debug.Log("Hospital best time: " + bestTime.text);
    }
}
