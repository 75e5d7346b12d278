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
        // The length is read before the pitch changes, so destruction uses the clip's unscaled
        // length.
        length = source.clip.length;
        source.volume = sound.Volume;
        source.pitch = sound.Pitch;
        Debug.Log("Playing sound effect \"" + sound.name + "\"");
        source.Play();
        Destroy(gameObject, length);
    }
}
