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

    static void Main()
    {
        GameStartup startup = null;
        MainMenu menu = null;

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

        Debug.Log("Save file: " + Application.persistentDataPath + "/" + GeneralSaveManager.version + "data.unrv");
        Host.LoadScene("Startup");
        Host.Step();
        if (startup.settings.activeSelf)
        {
            Debug.Log("Setup shows " + startup.settingsMenu.resolutionDropdown.caption + "; the player confirms it");
            startup.CompleteSetup();
        }
        for (int i = 0; i < 10 && SceneManager.GetActiveScene().name != "Menu"; i++) Host.Step();
        Debug.Log("Scene: " + SceneManager.GetActiveScene().name + ", selected: " + Host.selected?.name);
    }
}
