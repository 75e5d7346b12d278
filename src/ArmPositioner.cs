/*
 * Steers a physics arm toward the mouse and draws it as a three-point line. FixedUpdate sets the
 * velocity of the hand-end body from the mouse position held by Player3D and keeps the elbow on
 * its depth side. Update copies shoulder, elbow and hand into the LineRenderer, pinning the last
 * point to the ThirdHand while th.touching is set.
 */
using UnityEngine;

public class ArmPositioner : MonoBehaviour
{
    public GameObject shoulder;
    public GameObject elbow;
    public GameObject hand;

    public ThirdHand th;

    public LineRenderer line;

    public Rigidbody linerb;
    public Rigidbody elbowrb;

    public bool frontArm;

    public float maxArmDistance = 1;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        line.SetPosition(0, shoulder.transform.position);
        line.SetPosition(1, elbow.transform.position);

        if(!th.touching)
            line.SetPosition(2, hand.transform.position);
        else
            line.SetPosition(2, th.transform.position + hand.transform.position.z * Vector3.forward);
    }


    void FixedUpdate()
    {
        Vector3 mouseWorldPos = Player3D.mousePos;

        // Aims at the mouse clamped to maxArmDistance around this object, giving the hand a fixed
        // speed of 8 whatever the distance.
        Vector3 dir = ((Vector3.ClampMagnitude(mouseWorldPos - transform.position, maxArmDistance) + transform.position) - hand.transform.position).normalized;
        dir *= 8;

        linerb.velocity = dir;
        // The back arm's elbow is pushed to z 0.2 or more and the front arm's to -0.2 or less.
        if (!frontArm && elbowrb.position.z < .2f)
        {
            elbowrb.MovePosition(new Vector3(elbowrb.position.x, elbowrb.position.y, .2f));
            elbowrb.velocity = new Vector3(elbowrb.velocity.x, elbowrb.velocity.y, .2f);
            elbowrb.AddForce(Vector3.forward);
        }

        if (frontArm && elbowrb.position.z > -.2f)
        {
            elbowrb.MovePosition(new Vector3(elbowrb.position.x, elbowrb.position.y, -.2f));
            elbowrb.velocity = new Vector3(elbowrb.velocity.x, elbowrb.velocity.y, -.2f);
            elbowrb.AddForce(-Vector3.forward);
        }
    }
}
