// Stand-in for Unity's physics (PhysX and Box2D, UnityEngine): colliders, casts against them and rigidbodies that
// take forces and move each fixed step. Contacts are not solved: the host reports them with SendMessage.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    public enum ForceMode2D { Force = 0, Impulse = 1 }
    [Flags] public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

    public class PhysicMaterial
    {
        public float dynamicFriction = 0.6f;
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;
        public PhysicMaterial material = new PhysicMaterial();
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public abstract Vector3 ClosestPoint(Vector3 position);
        /// <summary>Where a sphere of the given radius, swept from origin along direction, first touches this collider.</summary>
        internal abstract bool Sweep(Vector3 origin, Vector3 direction, float radius, out float distance, out Vector3 normal, out Vector3 point);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// The box ignores the transform's rotation and always stays axis-aligned. In Unity, a
        /// BoxCollider turns with its transform.
        /// </summary>
        Vector3 Min => transform.position + center - size / 2;
        Vector3 Max => transform.position + center + size / 2;

        public override Vector3 ClosestPoint(Vector3 p) =>
            new Vector3(Mathf.Clamp(p.x, Min.x, Max.x), Mathf.Clamp(p.y, Min.y, Max.y), Mathf.Clamp(p.z, Min.z, Max.z));

        /// <summary>
        /// Growing the box by r on every axis gives it square edges and corners. A sphere grazing
        /// an edge or corner therefore hits sooner here than in PhysX, whose sweep rounds them.
        /// </summary>
        internal override bool Sweep(Vector3 o, Vector3 d, float r, out float distance, out Vector3 normal, out Vector3 point) =>
            Physics.SweepBox(Min - Vector3.one * r, Max + Vector3.one * r, o, d, r, out distance, out normal, out point);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        public override Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 c = transform.position + center;
            return c + Vector3.ClampMagnitude(p - c, radius);
        }

        internal override bool Sweep(Vector3 o, Vector3 d, float r, out float distance, out Vector3 normal, out Vector3 point)
        {
            Vector3 c = transform.position + center, oc = o - c;
            float reach = radius + r, b = Vector3.Dot(oc, d), q = Vector3.Dot(oc, oc) - reach * reach;
            distance = b * b - q < 0 || q < 0 ? -1 : -b - (float)Math.Sqrt(b * b - q);
            normal = ((o + d * distance) - c).normalized;
            point = c + normal * radius;
            return distance >= 0;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            SphereCast(origin, 0, direction, out hitInfo, maxDistance, layerMask);

        /// <summary>The nearest hit among active colliders on the mask's layers; a collider that holds the start is not hit.</summary>
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            if (d.magnitude < 0.5f) return false;
            float best = maxDistance;
            bool found = false;
            foreach (var c in Object.FindObjectsOfType<Collider>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
                if (c.Sweep(origin, d, radius, out float distance, out Vector3 normal, out Vector3 point) && distance <= best)
                {
                    best = distance;
                    found = true;
                    hitInfo = new RaycastHit { point = point, normal = normal, distance = distance, collider = c };
                }
            return found;
        }

        /// <summary>Sweeps a sphere against an axis-aligned box already grown by its radius (the slab method).</summary>
        internal static bool SweepBox(Vector3 min, Vector3 max, Vector3 o, Vector3 d, float r, out float distance, out Vector3 normal, out Vector3 point)
        {
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            int axis = 0;
            normal = point = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) enter = float.PositiveInfinity;
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                if (Math.Min(t1, t2) > enter) { enter = Math.Min(t1, t2); axis = i; }
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            distance = enter;
            if (enter > exit || enter < 0) return false;
            normal[axis] = d[axis] > 0 ? -1 : 1;
            point = o + d * enter - normal * r;
            return true;
        }

        /// <summary>After a fixed step each active body that is not kinematic moves by its velocity.</summary>
        internal static void Move()
        {
            // Neither loop applies gravity, though Unity makes bodies fall by default (useGravity
            // on, gravityScale 1). angularVelocity never turns any transform here.
            foreach (var body in Object.FindObjectsOfType<Rigidbody>().Where(b => !b.isKinematic))
                body.transform.position += body.velocity * Time.fixedDeltaTime;
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
                body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
        }
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float maxAngularVelocity = 7;
        public bool isKinematic;
        public RigidbodyConstraints constraints;

        public Vector3 position { get => transform.position; set => transform.position = value; }
        /// <summary>
        /// The position is set at once. Unity's MovePosition moves the body during the next physics
        /// step instead.
        /// </summary>
        public void MovePosition(Vector3 position) => this.position = position;
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += Change(force, mode);
        /// <summary>
        /// The position argument is ignored, so no torque results. In Unity, a force applied away
        /// from the centre of mass also spins the body.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) => AddForce(force, mode);
        /// <summary>
        /// Torque is divided by mass here, not by the inertia tensor as in Unity. For example, an
        /// Impulse torque of (0, 2, 0) on mass 2 with identity rotation adds 1 about up, before the
        /// clamp to maxAngularVelocity.
        /// </summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode) =>
            angularVelocity = Vector3.ClampMagnitude(angularVelocity + Change(transform.rotation * torque, mode), maxAngularVelocity);

        Vector3 Change(Vector3 f, ForceMode mode) => mode switch
        {
            ForceMode.Force => f / mass * Time.fixedDeltaTime,
            ForceMode.Acceleration => f * Time.fixedDeltaTime,
            ForceMode.Impulse => f / mass,
            _ => f,
        };
    }

    public class ConfigurableJoint : Component
    {
        public Vector3 targetVelocity;
    }

    public struct ContactPoint
    {
        public Vector3 point { get; }
        public Vector3 normal { get; }
        public ContactPoint(Vector3 point, Vector3 normal) { this.point = point; this.normal = normal; }
    }

    /// <summary>A contact as the physics reports it; the host makes one to hand to OnCollisionEnter, Stay or Exit.</summary>
    public class Collision
    {
        public Vector3 relativeVelocity { get; }
        public ContactPoint[] contacts { get; }
        public Collider collider { get; }
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public GameObject gameObject => collider.gameObject;

        public Collision(Collider collider, Vector3 relativeVelocity, params ContactPoint[] contacts)
        {
            this.collider = collider;
            this.relativeVelocity = relativeVelocity;
            this.contacts = contacts;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float mass = 1;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += mode == ForceMode2D.Force ? force / mass * Time.fixedDeltaTime : force / mass;
    }

    public abstract class Collider2D : Component { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            float best = distance;
            foreach (var box in Object.FindObjectsOfType<BoxCollider2D>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Vector3 c = (Vector3)((Vector2)box.transform.position + box.offset), half = new Vector3(box.size.x / 2 + radius, box.size.y / 2 + radius, 1);
                if (Physics.SweepBox(c - half, c + half, origin, ((Vector3)direction).normalized, radius, out float t, out Vector3 n, out Vector3 p) && t <= best)
                {
                    best = t;
                    hit = new RaycastHit2D { collider = box, point = p, normal = n };
                }
            }
            return hit;
        }
    }
}
