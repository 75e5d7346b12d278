/*
 * Asset bundling a music clip with the volume, pitch, loop and delay that PlayMusicTrack copies.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "New Track", menuName = "Sound Object/Music Track")]
public class MusicTrack : ScriptableObject
{
    public AudioClip clip;
    [Range(0f, 1f)] public float volume = 1f;
    [Range(-3f, 3f)] public float pitch = 1f;
    public bool loop;
    public ulong delay;
}
