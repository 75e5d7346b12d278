using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty world, fresh game state and a save folder of its own.</summary>
public abstract class WorldTest : IDisposable
{
    protected readonly string dataPath = Directory.CreateTempSubdirectory("game-test").FullName;

    protected WorldTest()
    {
        Host.Reset();
        Application.persistentDataPath = dataPath;
        ResetGame();
    }

    /// <summary>The game's own static state, as a fresh launch has it.</summary>
    protected static void ResetGame()
    {
        GeneralSave.hasLoaded = GeneralSave.hasPlayed = false;
        GeneralSave.levelsComplete = new();
        GeneralSave.levelTimes = new();
        GeneralSave.characters = new();
        GeneralSave.playerPrefabID = 0;
        GameMaster.instance = null;
        GameMaster.controller = 0;
        typeof(GameMaster).GetField("OnAreaChange", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        Checkpoint.active = null;
        PauseMenu.isPaused = false;
    }

    /// <summary>A new object in the active scene (or under parent) with a component of type T.</summary>
    protected static T Add<T>(string name = "Object", Component parent = null) where T : Component
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform);
        return g.GetComponent<T>() ?? g.AddComponent<T>();
    }

    /// <summary>A sound effect asset with one clip of a second, played at the given volume.</summary>
    protected static SoundEffect Sound(float volume = 1)
    {
        var sound = ScriptableObject.CreateInstance<SoundEffect>();
        sound.name = "Sound";
        Host.Set(sound, "audioClips", new[] { AudioClip.Create("Clip", 44100, 1, 44100, false) });
        Host.Set(sound, "minVolume", volume);
        return Host.Set(sound, "maxVolume", volume);
    }

    public void Dispose() => Directory.Delete(dataPath, true);
}
