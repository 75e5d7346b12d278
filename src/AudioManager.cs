/*
 * Plays music through an AudioSource that Start adds to this object, and plays each sound effect
 * by spawning the SoundObject prefab at a position and handing it the SoundEffect. PlayMusicTrack
 * needs Start to have run first, because the source is created there.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    private AudioSource source;

    [SerializeField]
    SoundObject sfxPrefab;

    // Start is called before the first frame update
    public void Start()
    {
        source = gameObject.AddComponent<AudioSource>();
    }

    public void PlaySoundEffect(
        SoundEffect sound,
        Vector3 location)
    {
        SoundObject newSfx = Instantiate(sfxPrefab, location, Quaternion.identity);
        newSfx.Play(sound);
        Debug.Log("hi");
    }

    public System.Collections.IEnumerator DestroySFX(GameObject sfx, float length)
    {
        yield return new WaitForSeconds(length);
        Destroy(sfx);
        yield return true;
    }

    public void PlayMusicTrack(MusicTrack track)
    {
        source.clip = track.clip;
        source.volume = track.volume;
        source.pitch = track.pitch;
        source.loop = track.loop;
        Debug.Log("Playing music track \"" + track.name + "\"");
        // This Play overload counts its delay in audio samples, not seconds.
        source.Play(track.delay);
    }
}
