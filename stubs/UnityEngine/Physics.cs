// Stand-in for the Unity engine: plain physics. Contacts are not simulated; the host delivers them with SendMessage.
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1;
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float maxAngularVelocity { get; set; } = 7;
        public RigidbodyConstraints constraints { get; set; }

        public Vector3 position => transform.position;
        public Quaternion rotation => transform.rotation;

        /// <summary>
        /// Always reports awake and WakeUp does nothing in this stub, unlike Unity, where a resting
        /// body goes to sleep.
        /// </summary>
        public bool IsSleeping() => false;
        public void WakeUp() { }
        public void MoveRotation(Quaternion rot) => transform.rotation = rot;

        static Vector3 Change(Vector3 amount, ForceMode mode, float mass) => mode switch
        {
            ForceMode.Force => amount / mass * Time.fixedDeltaTime,
            ForceMode.Acceleration => amount * Time.fixedDeltaTime,
            ForceMode.Impulse => amount / mass,
            _ => amount,
        };

        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        /// <summary>
        /// The velocity changes at once, even on a kinematic body, unlike Unity, which applies
        /// forces in the next physics step and ignores them on kinematic bodies.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) => velocity += Change(force, mode, mass);

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - this.position, force), mode);
        }

        public void AddTorque(Vector3 torque) => AddTorque(torque, ForceMode.Force);
        /// <summary>
        /// Torque is divided by mass here, not by the inertia tensor that Unity uses.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode) => angularVelocity += Change(torque, mode, mass);
        public void AddRelativeTorque(Vector3 torque, ForceMode mode) => AddTorque(transform.TransformDirection(torque), mode);

        // One fixed step: every free body falls, moves by its velocity and turns by its angular velocity.
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (body.constraints == RigidbodyConstraints.FreezeAll)
                {
                    body.velocity = body.angularVelocity = Vector3.zero;
                    continue;
                }
                if (body.isKinematic) continue;
                if (body.useGravity) body.velocity += Physics.gravity * dt;
                if (body.angularVelocity.magnitude > body.maxAngularVelocity)
                    body.angularVelocity = body.angularVelocity.normalized * body.maxAngularVelocity;
                body.transform.position += body.velocity * dt;
                float spin = body.angularVelocity.magnitude * dt * Mathf.Rad2Deg;
                if (spin > 0) body.transform.rotation = Quaternion.AngleAxis(spin, body.angularVelocity) * body.transform.rotation;
            }
        }
    }

    public class Collider : Component
    {
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody body) return body;
                return null;
            }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public Vector3 center { get; set; }
    }

    public struct ContactPoint
    {
        public ContactPoint(Vector3 point, Vector3 normal) { this.point = point; this.normal = normal; }
        public Vector3 point { get; }
        public Vector3 normal { get; }
    }

    public class Collision
    {
        public Collision(Collider collider, ContactPoint[] contacts, Vector3 impulse)
        {
            this.collider = collider;
            this.contacts = contacts;
            this.impulse = impulse;
        }

        public Collider collider { get; }
        public ContactPoint[] contacts { get; }
        public Vector3 impulse { get; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static Vector3 gravity => new Vector3(0, -9.81f, 0);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) =>
            Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);

        // Hits the nearest active sphere collider in the mask that the ray enters from outside.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            bool found = false;
            // Only sphere colliders can be hit in this stub, unlike Unity, whose rays test every
            // collider shape.
            foreach (SphereCollider sphere in Object.FindObjectsOfType<SphereCollider>().Where(s => (layerMask & (1 << s.gameObject.layer)) != 0))
            {
                Vector3 s = sphere.transform.lossyScale;
                float radius = sphere.radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
                Vector3 centre = sphere.transform.TransformPoint(sphere.center);
                Vector3 toCentre = centre - origin;
                if (toCentre.magnitude <= radius) continue;
                float along = Vector3.Dot(toCentre, dir);
                float offSq = Vector3.Dot(toCentre, toCentre) - along * along;
                if (along <= 0 || offSq > radius * radius) continue;
                float distance = along - Mathf.Sqrt(radius * radius - offSq);
                if (distance > best) continue;
                best = distance;
                found = true;
                Vector3 point = origin + dir * distance;
                hitInfo = new RaycastHit { point = point, normal = (point - centre).normalized, distance = distance, collider = sphere };
            }
            return found;
        }
    }
}
