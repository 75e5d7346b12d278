using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]

public class Player : MonoBehaviour
{
	private Rigidbody2D rb;
    [SerializeField] private string HorizontalAxis = "Horizontal";
    [SerializeField] private string JumpButton = "Jump";

    [SerializeField] private float movementForce = 1;
    [SerializeField] private float jumpForce = 1;

    [SerializeField] private ForceMode2D forceMode;
    [SerializeField] private float speedChangeForce;

    [SerializeField] private float circleCastRadius = 0.5f;
    [SerializeField] private float circleCastDistance = 0.1f;
    [SerializeField] private bool isGrounded;
    [SerializeField] private LayerMask circleCastLayerMask;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

	// Update is called once per frame
	void Update()
	{

            // The second term is a drag on horizontal speed: at velocity.x 3 and speedChangeForce
            // 2 it pushes back with 6, so speed settles where input force equals drag. The force is
            // scaled by the frames per physics step, so it adds up the same at any frame rate.
            rb.AddForce((GetInput() * movementForce - rb.velocity.x * Vector2.right * speedChangeForce) * (Time.deltaTime / Time.fixedDeltaTime), forceMode);

            // Grounded only when a circle cast just below the body hits a layer in
            // circleCastLayerMask, which should exclude the player's own collider.
            if (Physics2D.CircleCast(transform.position, circleCastRadius, Vector2.down, circleCastDistance, circleCastLayerMask)){
                isGrounded = true;
            }
            else
            {
                isGrounded = false;
            }

            if(Input.GetButtonDown(JumpButton) && isGrounded)
        {
            rb.AddForce(Vector2.up * jumpForce, ForceMode2D.Impulse);
        }
	}

    private Vector2 GetInput()
    {
        float input = Input.GetAxisRaw(HorizontalAxis);
        Vector2 movement = new Vector2(input, 0);

        // Normalizing turns any nonzero raw axis into -1 or 1 and leaves zero as zero.
        return movement.normalized;
    }
}
