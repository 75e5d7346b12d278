/*
 * Moves a Rigidbody character along the x axis each physics step, applying a horizontal force
 * damped by its current x speed. A downward sphere cast decides whether it is grounded, and
 * holding the jump button while grounded applies an upward impulse. A cooldown then keeps it
 * ungrounded for a while. Collisions play an impact sound that is louder for harder hits.
 */
using Cinemachine;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class Player3D : MonoBehaviour
{
    [SerializeField] private string HorizontalAxis = "Horizontal";
    [SerializeField] private string JumpButton = "Jump";

    private Rigidbody rb;

    [SerializeField] private ForceMode forceMode;
    [SerializeField] private float movementForce = 1f;
    [SerializeField] private float speedChangeForce;
    [SerializeField] private bool isGrounded;
    [SerializeField] private float jumpForce = 1f;
    [SerializeField] private float circleCastRadius = .5f;
    [SerializeField] private float circleCastDistance = .1f;
    [SerializeField] private LayerMask circleCastLayerMask;
    private bool jumping;
    /// <summary>
    /// Seconds counted in fixed steps since the jump; while it runs, grounding is forced off.
    /// </summary>
    private float jumpCooldown;
    public float jumpCooldownTime = .5f;

    [SerializeField] private AudioSource impactSource;
    [SerializeField] private SoundEffect impactSound;
    private Vector3 lastAddedForce = Vector3.zero;

    public static Vector3 mousePos;

    private void Start()
    {
        rb = GetComponent<Rigidbody>();
    }
    private void FixedUpdate()
    {
        if (jumping)
        {
            if (jumpCooldown >= jumpCooldownTime)
            {
                jumping = false;
                jumpCooldown = 0;
            }
            else
            {
                jumpCooldown += Time.fixedDeltaTime;
            }
        }

        // The velocity term brakes toward a steady speed of movementForce/speedChangeForce, e.g.
        // 10 and 2 settle where x velocity is 5 and the terms cancel.
        lastAddedForce = (GetInput() * movementForce) - (rb.velocity.x * Vector3.right) * speedChangeForce;
        rb.AddForce(lastAddedForce, forceMode);

        // Skipping the cast while jumping stops a held button from re-jumping before the body
        // leaves the ground.
        if (!jumping && Physics.SphereCast(transform.position, circleCastRadius, Vector3.down, out _, circleCastDistance, circleCastLayerMask))
        {
            isGrounded = true;
        }
        else
        {
            isGrounded = false;
        }

        if (Input.GetButton(JumpButton) && isGrounded)
        {
            Jump();
            jumping = true;
            isGrounded = false;
        }
    }

    private Vector3 GetInput()
    {
        float hAxis = Input.GetAxisRaw(HorizontalAxis);
        // Normalizing turns any nonzero axis value into -1 or 1; zero stays zero.
        return new Vector3(hAxis, 0, 0).normalized;
    }
    private void Jump()
    {
        rb.AddForce(Vector3.up * jumpForce, ForceMode.Impulse);
    }
    private void OnCollisionEnter(Collision collision)
    {
        impactSource.clip = impactSound.AudioClip;
        // Each velocity component is weighted by the normal, e.g. velocity (3,-4) on a floor
        // normal (0,1) gives (0,-4) and magnitude 4.
        Vector3 resVal = new Vector3(collision.relativeVelocity.x * collision.contacts[0].normal.x, collision.relativeVelocity.y * collision.contacts[0].normal.y, 0);
        impactSource.volume = impactSound.Volume * resVal.magnitude;
        impactSource.pitch = impactSound.Pitch;
        impactSource.Play();
    }
}
