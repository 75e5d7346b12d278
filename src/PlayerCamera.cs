/*
 * Each frame points a Cinemachine virtual camera at the right target: in death-cam mode it uses
 * GameMaster's deadCameraFollow, otherwise it finds the Player3D in the scene.
 */
using UnityEngine;
using Cinemachine;

public class PlayerCamera : MonoBehaviour
{
    public CinemachineVirtualCamera vcam;

    void Update()
    {
        if (GameMaster.instance.cameraFollow == GameMaster.CameraFollow.DEATHCAM)
        {
            // If either target differs, both are retargeted; the missing-death-cam warning runs
            // only when both already match and that target is null.
            if(vcam.Follow != GameMaster.instance.deadCameraFollow || vcam.LookAt != GameMaster.instance.deadCameraFollow)
            {
                vcam.Follow = GameMaster.instance.deadCameraFollow;
                vcam.LookAt = GameMaster.instance.deadCameraFollow;
            }
            else if (GameMaster.instance.deadCameraFollow == null)
                Debug.LogWarning("Missing Death Cam");
        }
        else
        {
            // A camera still on the death target also counts as unset, so leaving death-cam mode
            // sends it back to the player.
            if (vcam.Follow == null || vcam.LookAt == null || vcam.Follow == GameMaster.instance.deadCameraFollow)
            {
                if (FindObjectOfType<Player3D>() != null)
                {
                    Transform player = FindObjectOfType<Player3D>().transform;
                    vcam.Follow = player;
                    vcam.LookAt = player;
                }
                else
                    Debug.LogWarning("Missing Player");
            }
        }
        


    }
}
