/*
 * Each physics step, projects the mouse onto the z=0 plane, stores the point in Player3D.mousePos,
 * and sets the joint's target velocity toward the clamped target. The touching flag tracks
 * collision contact.
 */
using UnityEngine;

public class ThirdHand : MonoBehaviour
{
    public ConfigurableJoint joint;
    public Transform player;
    public Transform arm1;
    public Transform arm2;
    public Rigidbody rb;
    public float multiplier;
    public ForceMode forceMode;
    public float slowSpeed;
    public bool touching;

    private void FixedUpdate()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        Plane plane = new Plane(Vector3.forward, Vector3.zero);
        float rayDistance;
        plane.Raycast(ray, out rayDistance);
        Player3D.mousePos = ray.GetPoint(rayDistance);

        // The target is limited to 2 units from the player. With the player at the origin and the
        // mouse at (5,0,0), the target is (2,0,0); a hand at (1,0,0) gives direction (1,0,0).
        Vector3 direction = Vector3.ClampMagnitude(Player3D.mousePos - player.position, 2f) + player.position - transform.position;

        joint.targetVelocity = -(direction * multiplier);
    }
    private void OnCollisionStay(Collision collision)
    {
        touching = true;
    }
    private void OnCollisionExit(Collision collision)
    {
        touching = false;
    }
}
