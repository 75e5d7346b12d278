/*
 * Bounces the player when something enters its trigger, then stays inactive for disabledTime
 * seconds through DisablePogo before it can fire again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PogoStick : MonoBehaviour
{
	public Rigidbody player;
	public Rigidbody hand;

	public float playerForce;
	public float handForce;

	public bool active;

	public float disabledTime;


	[SerializeField] private AudioSource source;
	[SerializeField] private SoundEffect effect;

    public void OnTriggerEnter(Collider other)
	{
		if (active == true)
		{
			// Sets vertical speed rather than adding to it, so every bounce starts at playerForce
			// whatever the fall speed.
			player.velocity = new Vector3(player.velocity.x, playerForce, player.velocity.z);
			hand.AddForce(Vector3.up * handForce, ForceMode.Impulse);
			active = false;

			StartCoroutine(DisablePogo());

			source.clip = effect.AudioClip;
			source.volume = effect.Volume;
			source.pitch = effect.Pitch;
			source.Play();
		}
	}

    public IEnumerator DisablePogo()
	{
        active = false;
        // WaitForSeconds runs on scaled time, so a pause at time scale 0 lengthens the lockout.
        yield return new WaitForSeconds(disabledTime);
        active = true;
        yield return true;
    }
}
