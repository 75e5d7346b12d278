/*
 * Moves a hand toward the cursor or joystick target and draws the arm as a line from shoulder
 * through elbow to hand. Each Update, GetMousePos writes the target into the shared static
 * Player3D.mousePos and GetInput reads the grab button. A velocity is built from that target, and
 * UpdatePosition sphere-casts along it. On a hit, the hand stops at the surface, rb and any hit
 * rigidbody are pushed apart, a slap plays once per contact and SlideRay slides the hand along. In
 * free movement with the button held, the map is dragged by the same flat step.
 */
using UnityEngine;
using UnityEngine.UI;
public class MenuHand : MonoBehaviour
{
    [SerializeField]
    private float maxHandDistance = 2;
    [SerializeField]
    private Rigidbody rb;
    public Transform hand;
    [SerializeField]
    private LineRenderer line;
    [SerializeField]
    private Transform elbow;
    [SerializeField]
    private Transform shoulder;
    [SerializeField]
    private Transform map;

    private Vector3 handPlane = Vector3.zero;
    [SerializeField]
    private string clickButton = "Fire1";

    private Vector3 velocity = Vector3.zero;
    private Vector3 lastVelocity;
    private Vector3 lastHandVel = Vector3.zero;
    [SerializeField]
    private float maxDeltaDistance;
    [SerializeField]
    private LayerMask layerMask;
    [SerializeField]
    private float rayPreDist = 0.01f;
    [SerializeField]
    private float sphereCastRadius = 0.01f;

    [SerializeField]
    private bool debug = false;

    private bool colliding = false;

    [SerializeField]
    private AudioSource audioSource;
    [SerializeField]
    private SoundEffect slapSound;

    private bool grabbing;

    void Start()
    {
        
    }

    void Update()
    {
        // GetMousePos runs before GetInput, so the grab plane uses the button state from the
        // previous frame.
        GetMousePos();
        GetInput();
        // The offset to the target is capped at maxDeltaDistance, then divided by fixedDeltaTime
        // so that UpdatePosition multiplies it back to the capped step. For example, a cap of 0.5
        // and a step of 0.02 give up to 25 units/s. Using fixedDeltaTime makes the step per frame
        // independent of frame rate.
        velocity = Vector3.ClampMagnitude(Player3D.mousePos - hand.position, maxDeltaDistance) / Time.fixedDeltaTime;

        velocity += rb.velocity;
        velocity += lastHandVel * Time.fixedDeltaTime;

        // Acceleration is only used for the debug line.
        var acceleration = (rb.velocity - lastVelocity) / Time.fixedDeltaTime;

        if (debug)
        {
            Debug.DrawLine(transform.position, transform.position + acceleration);
        }
            

        UpdatePosition();

        lastVelocity = rb.velocity;

        // The LineRenderer needs at least three positions, ordered 0 shoulder, 1 elbow, 2 hand.
        line.SetPosition(2, hand.position);
        line.SetPosition(1, elbow.position);
        line.SetPosition(0, shoulder.position);
    }

    void GetInput()
    {
        grabbing = Input.GetButton(clickButton);
    }

    void GetMousePos()
    {
        if (grabbing)
        {
            handPlane = Vector3.forward * 0.1f;
        }
        else
        {
            handPlane = Vector3.zero;
        }

        if (GameMaster.controller == 0 && !Input.GetKey("c"))
        {
            var cameraRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            var plane = new Plane(Vector3.forward, handPlane);

            plane.Raycast(cameraRay, out float distance);

            Player3D.mousePos = cameraRay.GetPoint(distance);

            Vector3 shoulderFlat = shoulder.position;
            shoulderFlat.z = 0;

            // The target is clamped to maxHandDistance around the shoulder flattened to z=0. For
            // example, shoulder (1,0,0.5), cursor (4,4,0) and a max of 2 give an offset of (3,4,0)
            // with length 5, which becomes (1.2,1.6,0), so the target is (2.2,1.6,0).
            Player3D.mousePos = Vector3.ClampMagnitude(Player3D.mousePos - shoulderFlat, maxHandDistance) + shoulderFlat;
        }
        else
        {
            Vector3 joystick = new Vector3(Input.GetAxisRaw("JoyHorizontal"), Input.GetAxisRaw("JoyVertical"), 0);
            // The joystick target is up to 2 units per axis from this object and is not clamped by
            // maxHandDistance.
            Player3D.mousePos = transform.position + joystick * 2;
        }
    }

    void UpdatePosition()
    {
        lastHandVel = Vector3.zero;

        Vector3 beforeHand = hand.position;

        RaycastHit hit;
        Vector3 displacement = velocity * Time.fixedDeltaTime;
        // The cast starts rayPreDist behind the hand so it still finds surfaces the hand already
        // touches. Its length is shortened by the radius.
        if (Physics.SphereCast(hand.position - velocity.normalized * rayPreDist, sphereCastRadius, velocity.normalized, out hit, displacement.magnitude + rayPreDist - sphereCastRadius, layerMask))
        {
            if (hit.collider.isTrigger)
            {
                Debug.Log("Player colliding with trigger. Please change the collider's layer.");
            }

            Vector3 playerForce = velocity;
            // This is the part of the push aimed into the surface, pointed back out along the
            // normal. For example, speed 10 at 60° from the inward normal gives 5.
            var normalForce = Mathf.Cos(Vector3.SignedAngle(playerForce.normalized, -hit.normal, Vector3.forward) * Mathf.Deg2Rad) * playerForce.magnitude * hit.normal;

            if (debug)
            {
                Debug.Log("hit");
                Debug.Log($"Normal: {normalForce.magnitude} | Force: {playerForce.magnitude} | Angle: {Vector3.Angle(playerForce.normalized, -hit.normal)} | Angle: {Vector3.Angle(playerForce.normalized, -hit.normal)}");
                DrawDir(hand.position, playerForce * Time.fixedDeltaTime, Color.red);
                DrawDir(hand.position, normalForce * Time.fixedDeltaTime, Color.blue);
                DrawDir(hand.position, (normalForce + playerForce) * Time.fixedDeltaTime, Color.green);
            }

            // lastHandVel is reset at the start of every call, so this rebound only feeds into the
            // next frame's velocity.
            lastHandVel += hit.normal * playerForce.magnitude;
            hand.position = hit.point + hit.normal * sphereCastRadius;

            // colliding limits the slap to the first frame of a contact. A later miss clears it.
            if (!colliding)
            {
                SlapSound(normalForce.magnitude);
                colliding = true;

            }

            rb.AddForce(normalForce);

            SlideRay((normalForce + playerForce) * Time.fixedDeltaTime, hit.collider, normalForce, hit.point);
            if (hit.rigidbody != null)
            {
                hit.rigidbody.AddForceAtPosition(-normalForce, hit.point);
            }
        }
        else
        {
            if (colliding)
            {
                colliding = false;
            }
            // The Max(0, …) stops the hand from moving backward when the step is shorter than the
            // cast radius.
            hand.position += displacement.normalized * Mathf.Max(0, displacement.magnitude - sphereCastRadius);
            Vector3 mapDisp = displacement.normalized * Mathf.Max(0, displacement.magnitude - sphereCastRadius);
            mapDisp.z = 0;

            if (grabbing)
            {
                map.position += mapDisp;
            }
        }
    }


    void SlideRay(Vector3 dir, Collider col, Vector3 normalForce, Vector3 point)
    {
        // dynamicFriction 0 keeps the full slide, and 1 stops it.
        dir *= (1 - col.material.dynamicFriction);

        RaycastHit hit;
        if (Physics.SphereCast(hand.position - dir.normalized * rayPreDist, sphereCastRadius, dir.normalized, out hit, dir.magnitude + rayPreDist - sphereCastRadius, layerMask))
        {
            hand.position = hit.point + hit.normal * sphereCastRadius;
        }
        else
        {
            hand.position += dir.normalized * Mathf.Max(0, dir.magnitude - sphereCastRadius);
        }
    }

    void SlapSound(float intensity)
    {
        audioSource.clip = slapSound.AudioClip;
        audioSource.volume = slapSound.Volume * intensity;
        // Squaring makes loudness grow with the square of Volume times intensity.
        audioSource.volume *= audioSource.volume;
        audioSource.pitch = slapSound.Pitch;

        audioSource.Play();
    }

    /// <summary>
    /// This overload draws a line of fixed length, given by duration, along direction's heading.
    /// </summary>
    void DrawDir(Vector3 start, Vector3 direction, float duration)
    {
        Debug.DrawLine(start, start + direction.normalized * duration);
    }

    void DrawDir(Vector3 start, Vector3 direction)
    {
        Debug.DrawLine(start, start + direction);
    }

    void DrawDir(Vector3 start, Vector3 direction, Color color)
    {
        Debug.DrawLine(start, start + direction, color);
    }
}
