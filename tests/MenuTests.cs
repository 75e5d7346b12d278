/*
 * Checks the main menu, the settings menu and the character change room against the host's screen,
 * audio mixer, player prefs and save file. Each main menu button is tested by reloading the Menu
 * scene and calling one handler. The settings tests seed PlayerPrefs or the current resolution
 * before setup runs. The character room test cycles through a three-entry library while counting
 * spawned models. Values that must persist are confirmed by clearing the game's static state and
 * loading the save file again.
 */
using Action = System.Action<MainMenu>;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : WorldTest
{
    static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void MainMenuSelectsPlayLoadsItsScenesQuitsAndReloadsTheSave()
    {
        MainMenu menu = null;
        Host.RegisterScene("Menu", () => { menu = Add<MainMenu>(); menu.sl = Add<SceneLoader>(); menu.playButton = Add<Button>("Play"); });
        // Each pair is a button handler and the scene it must load; Menu is reloaded before every
        // click so a fresh MainMenu is used.
        var buttons = new (Action click, string scene)[] { (m => m.Play(), "Level Select"), (m => m.Settings(), "SettingsMenu"), (m => m.Character(), "Change Room") };
        foreach (var (click, scene) in buttons)
        {
            Host.RegisterScene(scene, () => { });
            Host.LoadScene("Menu");
            click(menu);
            Host.Step();
            Assert.Equal(scene, Scene);
        }
        Host.LoadScene("Menu");
        Host.Step();
        Assert.Same(menu.playButton, Host.selected);
        // The save is written before Train is completed, so pressing Pause in the main menu is
        // expected to reload the save and drop that completion.
        GeneralSaveManager.SaveGeneral();
        GeneralSave.CompleteLevel("Train");
        Input.Press("Pause");
        Host.Step();
        Assert.False(GeneralSave.IsLevelComplete("Train"));
        menu.Quit();
        Assert.True(Host.quitRequested);
    }

    /// <summary>
    /// A settings menu with three quality and three controller options; the resolution dropdown is
    /// left empty for the menu to fill.
    /// </summary>
    static SettingsMenu Settings()
    {
        var settings = Add<SettingsMenu>();
        settings.audioMixer = new AudioMixer();
        settings.resolutionDropdown = Add<TMP_Dropdown>();
        settings.qualityDropdown = Add<TMP_Dropdown>();
        settings.qualityDropdown.AddOptions(new() { "Low", "Medium", "High" });
        settings.fullscreenToggle = Add<Toggle>();
        settings.controllerDropdown = Add<TMP_Dropdown>();
        settings.controllerDropdown.AddOptions(new() { "Mouse", "PS4", "Xbox" });
        return settings;
    }

    [Fact]
    public void SettingsShowTheSavedChoicesAndApplyNewOnes()
    {
        // Saved resolution index 2 and controller 1 must show up in the dropdowns after the first
        // step.
        PlayerPrefs.SetInt("Resolution", 2);
        PlayerPrefs.SetInt("Controller", 1);
        var settings = Settings();
        Host.Step();
        // The host offers three display modes, listed smallest first, so index 2 is 2560 x 1440.
        Assert.Equal(new[] { "1280 x 720", "1920 x 1080", "2560 x 1440" }, settings.resolutionDropdown.options);
        Assert.Equal("2560 x 1440", settings.resolutionDropdown.caption);
        Assert.Equal(1, settings.controllerDropdown.value);
        Assert.True(settings.fullscreenToggle.isOn);

        // Each dropdown value is set before its handler is called, as the UI would report the
        // change.
        settings.resolutionDropdown.value = 0;
        settings.SetResolution(0);
        settings.qualityDropdown.value = 1;
        settings.SetQuality(1);
        settings.fullscreenToggle.isOn = false;
        settings.SetFullscreen(false);
        settings.SetVolume(-20);
        settings.controllerDropdown.value = 2;
        settings.SetControls(2);
        // Index 0 windowed gives a 1280 x 720 non-fullscreen screen, and both the resolution and
        // controller choices are written back to PlayerPrefs.
        Assert.Equal((1280, 720, false), (Screen.width, Screen.height, Screen.fullScreen));
        Assert.Equal(0, PlayerPrefs.GetInt("Resolution"));
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.True(settings.audioMixer.GetFloat("Volume", out float volume) && volume == -20);
        Assert.Equal((2, 2), (GameMaster.controller, PlayerPrefs.GetInt("Controller")));
    }

    [Fact]
    public void SetupWithoutAMatchingDisplayModeTakesTheLastOne()
    {
        // 800 x 600 is not among the three modes and no resolution is saved, so setup falls back
        // to the last mode, index 2, applies 2560 wide and saves 2.
        Screen.currentResolution = new Resolution { width = 800, height = 600 };
        var settings = Settings();
        settings.Setup();
        Assert.Equal(2, settings.resolutionDropdown.value);
        Assert.Equal(2560, Screen.width);
        Assert.Equal(2, PlayerPrefs.GetInt("Resolution"));
    }

    [Fact]
    public void CharacterRoomWrapsShowsLockedEntriesAndUsesTheViewedOne()
    {
        Host.RegisterScene("Menu", () => { });
        var library = ScriptableObject.CreateInstance<PlayerLibrary>();
        // Three entries; only Cat is unlocked here, and the saved choice is Cat at index 2.
        library.prefabs = new[] { "A 'Normal' Person", "Bob", "Cat" }.Select(n => new PlayerPrefabEntry { name = n, prefab = Host.Prefab(n) }).ToArray();
        GeneralSave.UnlockCharacter("Cat");
        GeneralSave.playerPrefabID = 2;
        var room = Add<ChangeRoomMaster>();
        room.pLibrary = library;
        var (locked, checkmark, use, nameText) = (new GameObject("Locked"), new GameObject("Check"), new GameObject("Use"), Add<TextMeshPro>());
        var loader = Add<SceneLoader>();
        loader.savedSceneName = "Menu";
        foreach (var (field, value) in new (string, object)[] { ("nameText", nameText), ("lockedText", locked), ("checkmark", checkmark), ("useButton", use), ("sl", loader) })
            Host.Set(room, field, value);
        // Counts spawned character models by the (Clone) suffix Unity gives instantiated objects.
        int Models() => Object.FindObjectsOfType<Transform>().Count(t => t.name.EndsWith("(Clone)"));
        Host.Step();
        // The room starts by viewing index 0, not the saved index, so the checkmark stays off
        // until Use picks the viewed entry.
        Assert.Equal((1, "A 'Normal' Person", false), (Models(), nameText.text, checkmark.activeSelf));
        room.UseButton();
        Assert.True(checkmark.activeSelf);

        // Going back from index 0 wraps to index 2, Cat; the checkmark is off because Use just
        // chose index 0, and Use then chooses 2.
        room.PreviousPrefab();
        Host.Step();
        Assert.Equal((2, 1, false), (room.viewPrefabID, Models(), checkmark.activeSelf));
        room.UseButton();
        Assert.Equal(2, GeneralSave.playerPrefabID);
        Assert.True(checkmark.activeSelf);
        var gm = Add<GameMaster>();
        gm.pLibrary = library;
        gm.enabled = false;
        // GameMaster resolves the player prefab from the same library at the saved index.
        Assert.Same(library.prefabs[2].prefab, gm.PlayerPrefab);

        // Two steps forward from 2 wrap to 0, then 1, Bob, who is locked: no model is spawned, the
        // locked text shows and the Use button is hidden.
        room.NextPrefab();
        room.NextPrefab();
        Host.Step();
        Assert.Equal((1, 0, true, false), (room.viewPrefabID, Models(), locked.activeSelf, use.activeSelf));
        room.BackButton();
        Host.Step();
        Assert.Equal("Menu", Scene);
        // Clearing static state and reloading the file shows that index 2 was saved, not only held
        // in memory.
        ResetGame();
        GeneralSaveManager.LoadGeneral();
        Assert.Equal(2, GeneralSave.playerPrefabID);
    }
}
