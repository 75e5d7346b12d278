/*
 * Sets 2D gravity scale by jump phase: fallMultiplier when falling, lowJumpMultiplier when rising
 * without Jump held, otherwise the scale the body had at Awake.
 */
using UnityEngine;
using TMPro;

public class BetterJumpRB : MonoBehaviour
{
    private Rigidbody2D rb;

    public float fallMultiplier = 1.5f;
    public float lowJumpMultiplier = 1f;
    private float originalMultiplier = 1f;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        // Read once here; Update sets gravityScale every frame, so changes made elsewhere are
        // overwritten.
        originalMultiplier = rb.gravityScale;
    }

    void Update()
    {
        if (rb.velocity.y < 0)
        {
            rb.gravityScale = fallMultiplier;
        }
        else if (rb.velocity.y > 0 && !Input.GetButton("Jump"))
        {
            rb.gravityScale = lowJumpMultiplier;
        }
        else
        {
            rb.gravityScale = originalMultiplier;
        }
    }
}
