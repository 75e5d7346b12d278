/*
 * Gives a Cinemachine ClearShot camera the Player3D's transform whenever either of its targets is
 * empty; follow and look choose which targets get set.
 */
using UnityEngine;
using Cinemachine;

public class PlayerCameraClear : MonoBehaviour
{
	public CinemachineClearShot vcam;

	public bool follow = true;
	public bool look = true;

	void Update()
	{
		if(vcam.Follow == null || vcam.LookAt == null)
		{
			if(FindObjectOfType<Player3D>() != null)
			{
				Transform player = FindObjectOfType<Player3D>().transform;
				if(follow)
					vcam.Follow = player;
				if(look)
					vcam.LookAt = player;
			}
			else
				Debug.Log("Missing Player");
		}
    }
}
