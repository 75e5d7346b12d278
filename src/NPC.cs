using UnityEngine;

public class NPC : MonoBehaviour
{
    public Transform face;
    public Transform player;
    public float distanceClamp = 1;
    public float distanceMultiplier = 1;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void FixedUpdate()
    {
        if(player != null)
        {
            // The offset toward the player is capped at distanceClamp, added to the face's current
            // offset, and the sum is capped at distanceMultiplier.
            Vector3 pos = Vector3.ClampMagnitude(Vector3.ClampMagnitude(player.position - transform.position, distanceClamp) + face.localPosition, distanceMultiplier);
			// Depth is kept from the face so it never moves toward or away from the
			// camera.
			pos.z = face.localPosition.z;
            face.localPosition = pos;
        }
        else
        //if player is null
        {
            // Searched each physics step until a Player3D exists, so the reference fills in after
            // the player spawns.
            Player3D foundPlayer = FindObjectOfType<Player3D>();
            if (foundPlayer != null)
                player = foundPlayer.transform;
        }
    }
}
