/*
 * A ScriptableObject asset, made from the Custom/Player Library menu, that lists named player
 * prefabs, each paired with a ragdoll prefab.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="Player Library",menuName ="Custom/Player Library")]
public class PlayerLibrary : ScriptableObject
{
    [SerializeField] public PlayerPrefabEntry[] prefabs;
}

[System.Serializable]
public class PlayerPrefabEntry
{
    [SerializeField] public string name;
    [SerializeField] public GameObject prefab;
    [SerializeField] public GameObject ragdollPrefab;
}
