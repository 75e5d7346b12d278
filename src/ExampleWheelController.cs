/*
 * Spins a rigidbody wheel about its local X axis with the arrow keys and passes its spin rate to a
 * motion-vector material.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    public float acceleration;

    public Renderer motionVectorRenderer;

    private Rigidbody m_Rigidbody;

    /// <summary>
    /// The shader property ID is looked up once so SetFloat avoids a string lookup every frame.
    /// </summary>
    private static class Uniforms
    {
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    private void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Rigidbody.maxAngularVelocity = 100;
    }

    private void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
            m_Rigidbody.AddRelativeTorque(new Vector3(-1 * acceleration, 0, 0), ForceMode.VelocityChange);
        else if (Input.GetKey(KeyCode.DownArrow))
            m_Rigidbody.AddRelativeTorque(new Vector3(1 * acceleration, 0, 0), ForceMode.VelocityChange);

            // An angular velocity x of -25 rad/s gives 0.25, the clamp limit; the 100 rad/s cap
            // would give 1 before clamping.
            float value = -m_Rigidbody.angularVelocity.x / 100;

        if (motionVectorRenderer)
        {
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(value, -0.25f, 0.25f));
        }
    }
}
