// Stand-in for Unity's physics, plainly: bodies fall under gravity and move at each fixed step;
// a new overlap of colliders sends OnTriggerEnter (when one is a trigger) or OnCollisionEnter,
// bouncing the moving body off, to both objects once per contact.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1;
        public bool useGravity = true;
        public bool isKinematic;

        /// <summary>
        /// The velocity changes immediately here, even on a kinematic body. Unity stores the force
        /// and applies it at the next simulation step, and ignores AddForce on kinematic bodies.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;

        internal Vector3 WorldCenter => transform.TransformPoint(center);
        internal abstract Vector3 ClosestPoint(Vector3 point);
        internal abstract bool Overlaps(Collider other);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Mathf.Abs(System.Math.Max(s.x, System.Math.Max(s.y, s.z)));
            }
        }

        internal override Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 offset = point - WorldCenter;
            return offset.magnitude <= WorldRadius ? point : WorldCenter + offset.normalized * WorldRadius;
        }

        internal override bool Overlaps(Collider other) => (other.ClosestPoint(WorldCenter) - WorldCenter).magnitude < WorldRadius;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal Vector3 HalfSize
        {
            get
            {
                Vector3 s = Vector3.Scale(size, transform.lossyScale) / 2;
                return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
            }
        }

        internal override Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 c = WorldCenter, h = HalfSize;
            return new Vector3(Mathf.Clamp(point.x, c.x - h.x, c.x + h.x), Mathf.Clamp(point.y, c.y - h.y, c.y + h.y), Mathf.Clamp(point.z, c.z - h.z, c.z + h.z));
        }

        internal override bool Overlaps(Collider other)
        {
            if (other is SphereCollider) return other.Overlaps(this);
            var box = (BoxCollider)other;
            Vector3 d = WorldCenter - box.WorldCenter, h = HalfSize + box.HalfSize;
            return Mathf.Abs(d.x) < h.x && Mathf.Abs(d.y) < h.y && Mathf.Abs(d.z) < h.z;
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        private static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// Only Enter messages are sent here. Unity also sends OnTriggerStay, OnTriggerExit,
        /// OnCollisionStay and OnCollisionExit, but contacts that continue or end here produce no
        /// message.
        /// </summary>
        internal static void Simulate(float step)
        {
            var colliders = Engine.Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
            var bodies = colliders.Select(c => c.GetComponent<Rigidbody>()).Where(rb => rb != null && !rb.isKinematic).Distinct().ToList();
            foreach (var rb in bodies)
            {
                if (rb.useGravity) rb.velocity += gravity * step;
                rb.transform.position += rb.velocity * step;
            }
            var now = new HashSet<(Collider, Collider)>();
            foreach (var rb in bodies)
            {
                foreach (var a in colliders.Where(c => c.gameObject == rb.gameObject))
                {
                    foreach (var b in colliders.Where(c => c.gameObject != rb.gameObject && a.Overlaps(c)))
                    {
                        now.Add((a, b));
                        if (!contacts.Contains((a, b))) Contact(rb, a, b);
                    }
                }
            }
            contacts = now;
        }

        private static void Contact(Rigidbody rb, Collider a, Collider b)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Engine.SendMessageToObject(a.gameObject, "OnTriggerEnter", b);
                Engine.SendMessageToObject(b.gameObject, "OnTriggerEnter", a);
                return;
            }
            // Unity's solver separates bodies using friction and bounciness. Here the overlapping
            // bodies are not pushed apart; only the velocity part that points into the surface is
            // mirrored, which gives a fully elastic bounce.
            Vector3 point = b.ClosestPoint(a.WorldCenter);
            Vector3 normal = (a.WorldCenter - point).normalized;
            if (normal == Vector3.zero) normal = (a.WorldCenter - b.WorldCenter).normalized;
            float along = Vector3.Dot(rb.velocity, normal);
            if (along < 0) rb.velocity -= normal * (2 * along);
            var contact = new[] { new ContactPoint { point = point, normal = normal } };
            Engine.SendMessageToObject(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject, contacts = contact });
            Engine.SendMessageToObject(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject, contacts = contact });
        }
    }
}
