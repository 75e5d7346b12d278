/*
 * Holds progress kept between sessions as static state: completed levels, level times, unlocked
 * characters and the chosen character index. A lookup by an unknown name adds a false entry, so
 * reading also grows the dictionaries that Save writes out. GeneralSaveManager copies these fields
 * to and from disk, and hasLoaded records that a load has run.
 */
using System.Collections.Generic;

public static class GeneralSave
{
    public static bool hasLoaded = false;

    public static bool hasPlayed = false;
    public static Dictionary<string, bool> levelsComplete = new Dictionary<string, bool>();
    public static Dictionary<string, LevelTime> levelTimes = new Dictionary<string, LevelTime>();

    public static Dictionary<string, bool> characters = new Dictionary<string, bool>();

    public static int playerPrefabID = 0;

    /// <summary>
    /// Adds the key when it is absent, so repeated calls leave a single true entry.
    /// </summary>
    public static void CompleteLevel(string name)
    {
        if (levelsComplete.ContainsKey(name))
        {
            levelsComplete[name] = true;
        }
        else
        {
            levelsComplete.Add(name, true);
        }
    }

    public static bool IsLevelComplete(string name)
    {
        bool value;
        if (levelsComplete.ContainsKey(name))
        {
            value = levelsComplete[name];
        }
        else
        {
            // An unknown name is stored as false, so it shows up in the next save.
            levelsComplete.Add(name, false);
            value = false;
        }

        return value;
    }

    public static void UnlockCharacter(string name)
    {
        if (characters.ContainsKey(name))
        {
            characters[name] = true;
        }
        else
        {
            characters.Add(name, true);
        }
    }

    public static bool IsCharacterUnlocked(string name)
    {
        bool value;
        if (characters.ContainsKey(name))
        {
            value = characters[name];
        }
        else
        {
            characters.Add(name, false);
            value = false;
        }

        return value;
    }

    /// <summary>
    /// Writes all of the current static state to the save file.
    /// </summary>
    public static void Save()
    {
        GeneralSaveManager.SaveGeneral();
    }
}
