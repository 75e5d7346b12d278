/*
 * Trigger that kills the player: a collider with a Player3D on itself or a parent, entering while
 * active, is passed to GameMaster.Kill. Kill turns active off and later starts Enable. An optional
 * sound plays using the settings from a SoundEffect.
 */
using System.Collections;
using UnityEngine;

public class KillZone : MonoBehaviour
{
    public bool active = true;
    [SerializeField]
    private bool playSound;
    private AudioSource source;
    [SerializeField]
    private SoundEffect soundEffect;
    /// <summary>
    /// Real seconds the death camera holds before the respawn.
    /// </summary>
    public float deathCamTime = 1;

    /// <summary>
    /// Passed to GameMaster and applied to the ragdoll as a velocity change.
    /// </summary>
    public Vector3 inheritVelocity = Vector3.zero;

    private void Start()
    {
        // The AudioSource is fetched only when playSound is set, and the sound branch below uses
        // it.
        if (playSound) source = GetComponent<AudioSource>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (active && other.GetComponentInParent<Player3D>())
        {
            GameMaster.instance.Kill(this, other);
            if (playSound)
            {
                source.clip = soundEffect.AudioClip;
                source.volume = soundEffect.Volume;
                source.pitch = soundEffect.Pitch;
                source.Play();
            }
        }
    }

    public IEnumerator Enable()
    {
        yield return new WaitForSecondsRealtime(0.1f);

        active = true;

        yield return false;
    }
}
