/*
 * Asset holding an array of level names, created from the Custom menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Levels", menuName = "Custom/Level Index")]
public class LevelIndex : ScriptableObject
{
    public string[] levels;
}
