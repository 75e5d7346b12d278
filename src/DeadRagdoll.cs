/*
 * Holds references to a ragdoll's body, both hands and face.
 */
using UnityEngine;

public class DeadRagdoll : MonoBehaviour
{
    public Rigidbody rb;
    public Transform handBack;
    public Transform handFront;
    public Transform face;

}
