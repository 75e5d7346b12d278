/*
 * Snapshot of GeneralSave, taken in the constructor, in a form BinaryFormatter can write.
 */
using System.Collections.Generic;

[System.Serializable]
public class GeneralSaveData
{
    public bool hasPlayed;

    /// <summary>
    /// These initial dictionaries are replaced by the constructor.
    /// </summary>
    public Dictionary<string, bool> levelsComplete = new Dictionary<string, bool>();
    public Dictionary<string, LevelTime> levelTimes = new Dictionary<string, LevelTime>();

    public Dictionary<string, bool> characters = new Dictionary<string, bool>();

    public int playerPrefabID;

    public GeneralSaveData()
    {
        // The dictionaries are assigned by reference, so this object shares them with GeneralSave
        // rather than copying them.
        hasPlayed = GeneralSave.hasPlayed;
        levelsComplete = GeneralSave.levelsComplete;
        levelTimes = GeneralSave.levelTimes;
        characters = GeneralSave.characters;
        playerPrefabID = GeneralSave.playerPrefabID;
    }
}
