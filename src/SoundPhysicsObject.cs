/*
 * On each collision, plays one impact sound picked by the relative speed. The thresholds are
 * tested from high to low, and the volume is scaled by that speed. Start fetches the AudioSource
 * on this object.
 */
using UnityEngine;

public class SoundPhysicsObject : MonoBehaviour
{
    AudioSource impactSource;
    public SoundEffect lowImpactSound;
    public float lowImpactVel;
    public SoundEffect mediumImpactSound;
    public float mediumImpactVel;
    public SoundEffect highImpactSound;
    public float highImpactVel;
    
    private void Start()
    {
        impactSource = GetComponent<AudioSource>();
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Checking the highest threshold first assumes high >= medium >= low. With low=1, medium=4
        // and high=8, a speed of 5 plays the medium sound, and a speed under 1 plays nothing.
        if (collision.relativeVelocity.magnitude >= highImpactVel)
        {
            impactSource.clip = highImpactSound.AudioClip;
            // AudioSource volume is clamped to 0 to 1, so at full base volume any speed of 1 or
            // more plays at maximum.
            impactSource.volume = highImpactSound.Volume * collision.relativeVelocity.magnitude;
            impactSource.pitch = highImpactSound.Pitch;
            impactSource.Play();
        }
        else if (collision.relativeVelocity.magnitude >= mediumImpactVel)
        {
            impactSource.clip = mediumImpactSound.AudioClip;
            impactSource.volume = mediumImpactSound.Volume * collision.relativeVelocity.magnitude;
            impactSource.pitch = mediumImpactSound.Pitch;
            impactSource.Play();
        }
        else if (collision.relativeVelocity.magnitude >= lowImpactVel)
        {
            impactSource.clip = lowImpactSound.AudioClip;
            impactSource.volume = lowImpactSound.Volume * collision.relativeVelocity.magnitude;
            impactSource.pitch = lowImpactSound.Pitch;
            impactSource.Play();
        }
    }
}
