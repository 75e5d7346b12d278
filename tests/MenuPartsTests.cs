/*
 * Drives the menu parts of the game against the test host: the level select buttons and doors, the
 * start and reset buttons, the pause menu and a few small button helpers. Each test first sets the
 * game's static save state. It then wires the component's fields by hand or through Host.Set and
 * advances frames with Host.Step. Finally it checks text, interactability, focus or the active
 * scene. Scene names are only read after a step, once the loader has acted.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuPartsTests : WorldTest
{
    static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void LevelSelectUnlocksTheChainInOrderAndShowsPaddedTimes()
    {
        // Completing Cutscene and Hospital should unlock exactly the next two buttons in the
        // chain, hospital and htube, and leave train and end locked.
        GeneralSave.CompleteLevel("Cutscene");
        GeneralSave.CompleteLevel("Hospital");
        // The menu shows the third argument, then the second, then the first, padded to two, two
        // and four digits: (42, 5, 2) becomes 02'05"0042.
        GeneralSave.levelTimes["Hospital"] = new LevelTime(42, 5, 2);
        var menu = Add<LevelSelectMenu>();
        (menu.hospitalButton, menu.htubeButton, menu.trainButton, menu.endButton) = (Add<Button>(), Add<Button>(), Add<Button>(), Add<Button>());
        (menu.hospitalTime, menu.htubeTime, menu.trainTime) = (Add<TextMeshProUGUI>(), Add<TextMeshProUGUI>(), Add<TextMeshProUGUI>());
        // BestTimeText reads the same saved time for its level and must format it exactly as the
        // menu does.
        var best = Add<TextMeshPro>("Best");
        Host.Set(best.gameObject.AddComponent<BestTimeText>(), "level", "Hospital");
        Host.Step();
        Assert.Equal((true, true, false, false), (menu.hospitalButton.interactable, menu.htubeButton.interactable, menu.trainButton.interactable, menu.endButton.interactable));
        Assert.Equal("02'05\"0042", menu.hospitalTime.text);
        // A level with no saved time shows the fallback text rather than a zero time.
        Assert.Equal("Not Completed", menu.htubeTime.text);
        Assert.Equal("02'05\"0042", best.text);
    }

    [Fact]
    public void LevelDoorShowsStatsWhenCompleteAndLoadsItsLevel()
    {
        // Each door is kept with its stats panel and time label so the assertions can reach
        // objects built inside the scene callback.
        var doors = new Dictionary<string, (LevelSelectUI door, GameObject stats, TextMeshProUGUI time)>();
        Host.RegisterScene("Level Select", () =>
        {
            // Hospital gets an empty scene override and Train an explicit one, so the two doors
            // cover both ways a door picks where to go.
            foreach (var (name, scene) in new[] { ("Hospital", ""), ("Train", "Train Room") })
            {
                var level = ScriptableObject.CreateInstance<LevelObject>();
                level.name = name;
                // The first area's scene is the level name plus " 1", which the Hospital door is
                // expected to load when it has no override.
                level.areas = new[] { new LevelArea { scene = name + " 1" } };
                var door = Add<LevelSelectUI>(name);
                doors[name] = (door, new GameObject("Stats"), Add<TextMeshProUGUI>("Time"));
                foreach (var (field, value) in new (string, object)[] { ("level", level), ("scene", scene), ("levelStats", doors[name].stats), ("bestTime", doors[name].time), ("sceneLoader", Add<SceneLoader>()) })
                    Host.Set(door, field, value);
            }
        });
        Host.RegisterScene("Hospital 1", () => { });
        Host.RegisterScene("Train Room", () => { });
        // Only Hospital is completed, so only its stats panel should be active; the door prints
        // the time unpadded, 1'5"30, unlike the level select menu.
        GeneralSave.CompleteLevel("Hospital");
        GeneralSave.levelTimes["Hospital"] = new LevelTime(30, 5, 1);
        Host.LoadScene("Level Select");
        Assert.Equal((true, false), (doors["Hospital"].stats.activeSelf, doors["Train"].stats.activeSelf));
        Assert.Equal("1'5\"30", doors["Hospital"].time.text);

        // An untagged collider entering the Train door must not leave Level Select; only once it
        // carries the Player tag does the door load Train Room.
        var player = Add<SphereCollider>("Player");
        doors["Train"].door.OnTriggerEnter(player);
        Host.Step();
        Assert.Equal("Level Select", Scene);
        player.tag = "Player";
        doors["Train"].door.OnTriggerEnter(player);
        Host.Step();
        Assert.Equal("Train Room", Scene);
        Host.LoadScene("Level Select");
        // A new tagged collider is made for the reloaded scene before entering the Hospital door.
        player = Add<SphereCollider>("Player");
        player.tag = "Player";
        doors["Hospital"].door.OnTriggerEnter(player);
        Host.Step();
        Assert.Equal("Hospital 1", Scene);
    }

    [Fact]
    public void StartLoadsTheSavedLevelAndResetStartsOver()
    {
        var index = ScriptableObject.CreateInstance<LevelIndex>();
        index.levels = new[] { "Level 0", "Level 1" };
        foreach (var level in index.levels) Host.RegisterScene(level, () => { });
        // Level 1 is saved and the game is left paused with time stopped, so the start button must
        // undo both before loading.
        PlayerStats.Level = 1;
        Time.timeScale = 0;
        PauseMenu.isPaused = true;
        var start = Add<StartButton>();
        (start.sl, start.li) = (Add<SceneLoader>(), index);
        start.StartLastLevel();
        // The time scale and pause flag are restored as soon as the call returns, while the scene
        // itself changes only after a step.
        Assert.Equal((1f, false), (Time.timeScale, PauseMenu.isPaused));
        Host.Step();
        Assert.Equal("Level 1", Scene);

        var reset = Add<ResetProgressButton>();
        (reset.sl, reset.li) = (Add<SceneLoader>(), index);
        Time.timeScale = 0;
        // Reset sets the saved level back to 0, restarts time and loads the first entry of the
        // index.
        reset.ResetProgress();
        Assert.Equal((0, 1f), (PlayerStats.Level, Time.timeScale));
        Host.Step();
        Assert.Equal("Level 0", Scene);
    }

    /// <summary>
    /// Builds a pause menu tied to the given GameMaster, with fresh panels and the three
    /// selectables that focus moves between.
    /// </summary>
    PauseMenu Pause(GameMaster gm)
    {
        var pause = Add<PauseMenu>();
        pause.gm = gm;
        (pause.pauseMenuUI, pause.settingsMenuUI) = (new GameObject("Pause Menu"), new GameObject("Settings Menu"));
        (pause.resumeButton, pause.settingsButton, pause.resolutionDropdown) = (Add<Button>(), Add<Button>(), Add<TMP_Dropdown>());
        return pause;
    }

    /// <summary>
    /// Press, one frame, then release, so each call counts as a separate press of the Pause input.
    /// </summary>
    static void PressPause()
    {
        Input.Press("Pause");
        Host.Step();
        Input.Release("Pause");
    }

    [Fact]
    public void PauseButtonPausesAndResumesAndSettingsSwapPanels()
    {
        var gm = Add<GameMaster>();
        gm.sceneLoader = Add<SceneLoader>();
        // Disabled so the GameMaster's own per-frame code does not run during the steps; the pause
        // menu only reads its scene loader.
        gm.enabled = false;
        var pause = Pause(gm);
        PressPause();
        Assert.Equal((true, 0f, true), (pause.pauseMenuUI.activeSelf, Time.timeScale, PauseMenu.isPaused));
        // Opening the pause menu focuses Resume, opening settings focuses the resolution dropdown,
        // and closing settings gives focus back to the Settings button.
        Assert.Same(pause.resumeButton, Host.selected);
        pause.OpenSettings();
        Assert.Equal((false, true), (pause.pauseMenuUI.activeSelf, pause.settingsMenuUI.activeSelf));
        Assert.Same(pause.resolutionDropdown, Host.selected);
        pause.CloseSettings();
        Assert.Equal((true, false), (pause.pauseMenuUI.activeSelf, pause.settingsMenuUI.activeSelf));
        Assert.Same(pause.settingsButton, Host.selected);
        PressPause();
        Assert.Equal((false, 1f, false), (pause.pauseMenuUI.activeSelf, Time.timeScale, PauseMenu.isPaused));

        // While a scene is loading, pressing Pause must not pause the game.
        gm.sceneLoader.sceneLoading = true;
        PressPause();
        Assert.False(PauseMenu.isPaused);
    }

    [Fact]
    public void SmallButtonsSelectShowAndHide()
    {
        var cancel = Add<CancelButton>();
        // The first step lets the cancel button start up before Cancel is pressed.
        Host.Step();
        Input.Press("Cancel");
        Host.Step();
        Assert.Same(cancel.GetComponent<Button>(), Host.selected);
        var awake = Add<SelectOnAwake>();
        // SelectOnAwake takes focus as soon as it is added, with no step needed.
        Assert.Same(awake.GetComponent<Selectable>(), Host.selected);
        var button = Add<WorldSpaceButton>();
        button.back = new GameObject("Back");
        // Off and On only switch the back object's active state.
        button.Off();
        Assert.False(button.back.activeSelf);
        button.On();
        Assert.True(button.back.activeSelf);
    }
}
