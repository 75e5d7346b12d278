/*
 * Plays a clap sound repeatedly at random intervals while clapping is true. The clip, volume and
 * pitch are copied from the SoundEffect before every play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClappyMachine : MonoBehaviour
{
    public AudioSource audioSource;

    public SoundEffect clap;

    IEnumerator coroutine;

    public float waitMin = 0.1f;
    public float waitMax = 0.5f;
    public bool clapping = true;

    /// <summary>
    /// The first clap comes one second after the object starts updating. Each later gap is a random
    /// float between waitMin and waitMax seconds.
    /// </summary>
    float countdown = 1;

    private void Update()
    {
        if (clapping)
        {
            countdown -= Time.deltaTime;
            if (countdown <= 0)
            {
                Clap();
                countdown = Random.Range(waitMin, waitMax);
            }
        }
    }

    public void Clap()
    {
        audioSource.clip = clap.AudioClip;
        audioSource.volume = clap.Volume;
        audioSource.pitch = clap.Pitch;

        audioSource.Play();
    }
}
