/*
 * Covers the first-launch flow and the general save file. RegisterStartup builds the Startup scene
 * with a GameStartup whose settings panel starts inactive, loads it, takes one step and keeps the
 * new startup in a field. A second launch repeats this after clearing the host and the game's
 * static state. The save tests write progress, wipe memory and read it back from the test's own
 * data folder, and check that a file holding another serialized type is refused.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartTests : WorldTest
{
    /// <summary>
    /// Reassigned each time the Startup scene is built, so it refers to the latest launch.
    /// </summary>
    GameStartup startup;

    void RegisterStartup()
    {
        Host.RegisterScene("Menu", () => { });
        Host.RegisterScene("Startup", () =>
        {
            startup = Add<GameStartup>("Startup");
            startup.sceneLoader = Add<SceneLoader>("Loader");
            startup.sceneLoader.savedSceneName = "Menu";
            startup.settings = new GameObject("Settings");
            startup.settings.SetActive(false);
            startup.settingsMenu = startup.settings.AddComponent<SettingsMenu>();
            startup.settingsMenu.resolutionDropdown = Add<TMP_Dropdown>();
            startup.settingsMenu.qualityDropdown = Add<TMP_Dropdown>();
            startup.settingsMenu.fullscreenToggle = Add<Toggle>();
            startup.settingsMenu.controllerDropdown = Add<TMP_Dropdown>();
        });
        Host.LoadScene("Startup");
        Host.Step();
    }

    [Fact]
    public void FirstLaunchSetsUpThenLaterLaunchGoesStraightToTheSavedScene()
    {
        RegisterStartup();
        // On first launch the default character is unlocked and the settings panel is shown with
        // the 1920 x 1080 mode selected.
        Assert.True(GeneralSave.IsCharacterUnlocked("A 'Normal' Person"));
        Assert.True(startup.settings.activeSelf);
        Assert.Equal("1920 x 1080", startup.settingsMenu.resolutionDropdown.caption);
        // Completing setup loads the saved scene name, Menu.
        startup.CompleteSetup();
        Host.Step();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);

        Host.Reset();
        ResetGame();
        RegisterStartup();
        // The flag set during the first launch survives the reset through the save file, so setup
        // is skipped and one step reaches Menu.
        Assert.True(GeneralSave.hasPlayed);
        Assert.False(startup.settings.activeSelf);
        Host.Step();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ProgressRoundTripsThroughTheSaveFile()
    {
        GeneralSave.CompleteLevel("Hospital");
        GeneralSave.levelTimes["Hospital"] = new LevelTime(42, 5, 2);
        GeneralSave.UnlockCharacter("Bob");
        GeneralSave.playerPrefabID = 1;
        GeneralSaveManager.SaveGeneral();
        // Static state is cleared so the checks below can only pass from what LoadGeneral reads
        // back.
        ResetGame();

        GeneralSaveManager.LoadGeneral();
        Assert.True(File.Exists(dataPath + "/1-5ddata.unrv"));
        Assert.True(GeneralSave.IsLevelComplete("Hospital"));
        Assert.Equal(5, GeneralSave.levelTimes["Hospital"].seconds);
        Assert.True(GeneralSave.IsCharacterUnlocked("Bob"));
        Assert.Equal(1, GeneralSave.playerPrefabID);
    }

    [Fact]
    public void ASaveFileHoldingAnotherTypeIsRefused()
    {
        // A valid binary stream of the wrong type, which LoadGeneral must refuse with a
        // SerializationException rather than load.
        using (var stream = File.Create(dataPath + "/1-5ddata.unrv"))
            new BinaryFormatter().Serialize(stream, new List<string> { "not a save" });
        Assert.Throws<SerializationException>(GeneralSaveManager.LoadGeneral);
    }
}
