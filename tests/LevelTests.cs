/*
 * Checks the GameMaster and SceneLoader across the area scenes built by LevelWorld: fading and
 * timescale while loading, the run timer, spawning at the target door, carrying one GameMaster
 * between areas, door links, and saving the level time at the "End" door. Tests use Host.Step
 * counts that cover a load and its fade, and read results from GameMaster fields, the active
 * scene, and GeneralSave.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests : LevelWorld
{
    [Fact]
    public void SceneLoaderFadesWhileLoadingAndDropsASecondRequest()
    {
        StartLevel();
        bool changed = false;
        GameMaster.OnAreaChange += () => changed = true;
        // The reload request comes while the first load is in progress and is dropped, so Area 2
        // still becomes the active scene.
        gm.sceneLoader.LoadSceneByName("Area 2");
        gm.sceneLoader.ReloadScene();
        Assert.True(changed);
        // Starting a load raises OnAreaChange, stops the timer, and shows the black fade.
        Assert.False(gm.timerOn);
        Assert.True(gm.sceneLoader.blackFade.gameObject.activeSelf);
        Host.Step();
        Assert.Equal("Area 2", SceneManager.GetActiveScene().name);
        // Time is paused in the first frame after the load and restored two steps later, when the
        // fade closes and the timer restarts.
        Assert.Equal(0, Time.timeScale);
        Host.Step(2);
        Assert.Equal(1, Time.timeScale);
        Assert.False(gm.sceneLoader.blackFade.gameObject.activeSelf);
        Assert.True(gm.timerOn);
        Assert.False(gm.sceneLoader.sceneLoading);
    }

    [Fact]
    public void GameMasterTimesTheRunSpawnsAtTheTargetDoorAndEndsAtTheMenu()
    {
        StartLevel();
        // Door 0 of Area 1 is at (-5, 0, 0), and spawnPos up puts the player at (-5, 1, 0).
        Assert.Equal(new Vector3(-5, 1, 0), Player.transform.position);
        gm.milliseconds = gm.seconds = gm.minutes = 0;
        Host.Step(66);
        // Starting from zero, 66 steps display as 0 minutes, 1 second and 3.
        Assert.Equal("0'1\"3", gm.timerText.text);
        gm.targetDoorID = 1;
        gm.sceneLoader.LoadSceneByName("Area 2");
        Host.Step(3);
        Assert.Same(gm, GameMaster.instance);
        Assert.Single(Object.FindObjectsOfType<GameMaster>());
        Assert.Equal(1, gm.currentArea);
        // Target door 1 of Area 2 is at (9, 0, 0), plus the one-unit spawn offset.
        Assert.Equal(new Vector3(9, 1, 0), Player.transform.position);
        Host.RegisterScene("Level Select", () => Add<GameMaster>("Menu Master").MenuMaster = true);
        gm.sceneLoader.LoadSceneByName("Level Select");
        Host.Step(3);
        Assert.True(GameMaster.instance.MenuMaster);
        // The level's GameMaster gives way to the menu's MenuMaster instance and is destroyed, and
        // the timescale is left at 1.
        Assert.True(gm == null);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void APlayerWithoutAMatchingDoorSpawnsAtTheOrigin()
    {
        GameMaster.instance = null;
        // This Area 1 has a GameMaster but no doors or loader, so the spawn falls back to the
        // origin.
        Host.RegisterScene("Area 1", () => { var master = Add<GameMaster>(); master.currentLevel = level; master.pLibrary = library; });
        Host.LoadScene("Area 1");
        Assert.Equal(Vector3.zero, Player.transform.position);
    }

    [Fact]
    public void DoorsLeadToTheLinkedDoorAndTheEndDoorCompletesTheLevel()
    {
        StartLevel();
        Enter(Object.FindObjectsOfType<ScenePortal>()[0], Player);
        Host.Step(3);
        Assert.Equal("Area 2", SceneManager.GetActiveScene().name);
        // Door 0 of Area 1 links to door 0 of Area 2 at (5, 0, 0), and the player spawns one unit
        // above it.
        Assert.Equal(new Vector3(5, 1, 0), Player.transform.position);
        gm.minutes = 1;
        gm.seconds = 2;
        gm.milliseconds = 0.5f;
        Enter(Object.FindObjectsOfType<ScenePortal>().Single(p => p.doorID == 1), Player);
        // The "End" door stores the run time, with milliseconds saved as 5000, and marks the level
        // complete before loading the menu.
        Assert.Equal(5000, GeneralSave.levelTimes["Hospital"].milliseconds);
        Assert.True(GeneralSave.IsLevelComplete("Hospital"));
        Host.Step(3);
        Assert.Equal("Level Select", SceneManager.GetActiveScene().name);
        ResetGame();
        GeneralSaveManager.LoadGeneral();
        Assert.Equal(2, GeneralSave.levelTimes["Hospital"].seconds);
    }

    [Theory]
    [InlineData(0, 59, 0, 59)]
    [InlineData(2, 0, 1, 0)]
    public void OnlyABetterTimeReplacesTheSavedOne(int minutes, int seconds, int savedMinutes, int savedSeconds)
    {
        // Judging by the rows, the saved time counts as 1 minute: a 0:59 run replaces it, while a
        // 2:00 run leaves 1:00 in place.
        GeneralSave.levelTimes["Hospital"] = new LevelTime(0, 0, 1);
        StartLevel();
        gm.targetDoorID = 1;
        Host.LoadScene("Area 2");
        gm.minutes = minutes;
        gm.seconds = seconds;
        Enter(Object.FindObjectsOfType<ScenePortal>().Single(p => p.doorID == 1), Player);
        Assert.Equal(savedMinutes, GeneralSave.levelTimes["Hospital"].minutes);
        Assert.Equal(savedSeconds, GeneralSave.levelTimes["Hospital"].seconds);
    }
}
