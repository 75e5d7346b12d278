using UnityEngine;

public class SoundObject : MonoBehaviour
{
    [SerializeField]
    AudioSource source;
    public SoundEffect sound;

    float length;

    public void Play(SoundEffect sound)
    {
        source.clip = sound.AudioClip;
        // Playback at a pitch lasts the clip's length divided by it, so the object lives until the
        // sound ends.
        length = source.clip.length;
        source.volume = sound.Volume;
        source.pitch = sound.Pitch;
        Debug.Log("Playing sound effect \"" + sound.name + "\"");
        source.Play();
        Destroy(gameObject, length / Mathf.Abs(source.pitch));
    }
}
