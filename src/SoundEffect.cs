/*
 * Asset describing a randomised sound. Every read of AudioClip, Volume or Pitch draws a fresh
 * random value, so two reads can differ.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Sound", menuName = "Sound Object/Sound Effect")]
public class SoundEffect : ScriptableObject
{
    [SerializeField] private AudioClip[] audioClips;
    [SerializeField, Range(0f, 1f)] private float minVolume = 1f;
    [SerializeField, Range(0f, 1f)] private float maxVolume = 1f;
    [SerializeField, Range(-3f, 3f)] private float minPitch = 1f;
    [SerializeField, Range(-3f, 3f)] private float maxPitch = 1f;

    /// <summary>
    /// The integer Random.Range excludes its upper bound, so the index runs from 0 to Length-1.
    /// </summary>
    [HideInInspector]
    public AudioClip AudioClip { get { return audioClips[Random.Range(0, audioClips.Length)]; } }

    [HideInInspector]
    public float Volume { get { return Random.Range(minVolume, maxVolume); } }

    [HideInInspector]
    public float Pitch { get { return Random.Range(minPitch, maxPitch); } }
}
