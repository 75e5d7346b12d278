/*
 * Data assets that describe a level: its areas, each a scene with doors, and the scene name to
 * load as the level's menu. GameMaster finds the current area by matching the loaded scene name
 * against the areas.
 */
using UnityEngine;

[System.Serializable]
public class LevelArea
{
    public string scene;
    public Door[] doors;
}

[System.Serializable]
public class Door
{
    public string linkedArea;
    public int doorID;

    public Door()
    {
        linkedArea = string.Empty;
        doorID = 0;
    }
}

[CreateAssetMenu(fileName = "Level", menuName = "Custom/Level Object")]
public class LevelObject : ScriptableObject
{
    public LevelArea[] areas;
    public string LevelMenu;
}
