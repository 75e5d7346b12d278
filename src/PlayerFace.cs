/*
 * Each physics step shifts the face toward the aim point at its current depth: the offset to
 * Player3D.mousePos, capped at distanceClamp, is added to the face position, and the sum is capped
 * at distanceMultiplier.
 */
using UnityEngine;

public class PlayerFace : MonoBehaviour
{
    public Transform face;
    public ThirdHand hand;
    public float distanceClamp = 1;
    public float distanceMultiplier = 1;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void FixedUpdate()
    {
		Vector3 mousePos = Player3D.mousePos;
		// Any controller value other than 0 raises the aim 0.6 units.
		if (GameMaster.controller != 0)
			mousePos.y += 0.6f;

		Vector3 pos = Vector3.ClampMagnitude(Vector3.ClampMagnitude(mousePos - transform.position, distanceClamp) + face.localPosition, distanceMultiplier);
		pos.z = face.localPosition.z;
		face.localPosition = pos;
    }
}
