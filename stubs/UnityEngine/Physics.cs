// Stand-in for the Unity engine's physics: axis-aligned boxes only, bodies moved by their velocity,
// sphere casts and contact messages. Not the engine; only what the framework calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    public enum ForceMode2D { Force, Impulse }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal abstract Vector3 Min { get; }
        internal abstract Vector3 Max { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        Vector3 HalfExtents => new Vector3(size.x * transform.localScale.x, size.y * transform.localScale.y, size.z * transform.localScale.z) * 0.5f;
        internal override Vector3 Min => transform.position - HalfExtents;
        internal override Vector3 Max => transform.position + HalfExtents;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.deltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += mode == ForceMode2D.Force ? Time.deltaTime / mass * force : 1f / mass * force;
        }
    }

    public class Collider2D : Component { }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() => touching.Clear();

        /// <summary>Casts a sphere along the direction against the enabled boxes on the mask's layers, skipping those it starts in.</summary>
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return false;
            foreach (Collider collider in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Vector3 min = collider.Min, max = collider.Max;
                if ((Closest(origin, min, max) - origin).magnitude < radius) continue;
                float enter = 0f, exit = maxDistance;
                bool hit = true;
                for (int axis = 0; axis < 3 && hit; axis++)
                {
                    float o = Get(origin, axis), d = Get(dir, axis), lo = Get(min, axis) - radius, hi = Get(max, axis) + radius;
                    if (Math.Abs(d) < 1e-6f)
                    {
                        hit = o >= lo && o <= hi;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                    hit = enter <= exit;
                }
                if (hit && (!hitInfo.collider || enter < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { collider = collider, distance = enter };
                }
            }
            return hitInfo.collider;
        }

        static float Get(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;

        static Vector3 Closest(Vector3 p, Vector3 min, Vector3 max) =>
            new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));

        static IEnumerable<Collider> Colliders() => StandIn.Live<Collider>().Where(c => c.enabled);

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
        }

        /// <summary>Moves bodies by their velocity, then sends enter, stay and exit messages for the pairs that touch.</summary>
        internal static void Step(float deltaTime)
        {
            // Bodies move only by their velocity here: there is no gravity and no pushing apart on
            // contact, unlike Unity, where a Rigidbody falls under gravity by default and solid
            // colliders block each other.
            foreach (Rigidbody body in StandIn.Live<Rigidbody>()) body.transform.position += body.velocity * deltaTime;
            foreach (Rigidbody2D body in StandIn.Live<Rigidbody2D>()) body.position += deltaTime * body.velocity;
            Collider[] colliders = Colliders().ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!a.enabled || !b.enabled || a.gameObject == b.gameObject || !(a.GetComponent<Rigidbody>() || b.GetComponent<Rigidbody>()) || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    Contact(a, b, touching.Contains((a, b)) ? "Stay" : "Enter");
                }
            }
            // A collider that was turned off or destroyed leaves without a message.
            foreach (var (a, b) in touching.Where(pair => !now.Contains(pair) && pair.Item1.enabled && pair.Item2.enabled)) Contact(a, b, "Exit");
            touching = now;
        }

        static void Contact(Collider a, Collider b, string phase)
        {
            Message(a, b, phase);
            Message(b, a, phase);
        }

        static void Message(Collider self, Collider other, string phase)
        {
            if (!self || !other) return;
            bool trigger = self.isTrigger || other.isTrigger;
            object argument = trigger ? other : new Collision { gameObject = other.gameObject };
            // As in the engine, a disabled script still gets its collision and trigger messages.
            foreach (MonoBehaviour script in self.gameObject.components.OfType<MonoBehaviour>().Where(s => s && s.awoken).ToArray())
            {
                StandIn.Send(script, (trigger ? "OnTrigger" : "OnCollision") + phase, argument);
            }
        }
    }
}
