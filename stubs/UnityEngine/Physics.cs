// Stand-in for the Unity engine, not its physics: axis-aligned box colliders (rotation left out),
// rigidbodies moved by their velocity, raycasts, and the trigger and collision messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool isTrigger;

        internal abstract Vector3 min { get; }
        internal abstract Vector3 max { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal override Vector3 min => transform.position + center - size / 2;
        internal override Vector3 max => transform.position + center + size / 2;
    }

    /// <summary>
    /// No built-in gravity: the scripts pull bodies themselves.
    /// </summary>
    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;

        public void AddForce(Vector3 force) => velocity += force / mass * Time.fixedDeltaTime;
    }

    public class Collision
    {
        public Collider collider;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        const float contactMargin = 0.01f;

        internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// The nearest box hit, triggers included; a box that the ray starts inside is left out.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = ~(1 << 2))
        {
            hitInfo = default;
            bool found = false;
            Vector3 d = direction.normalized;
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && Enters(origin, d, c, out float t, out Vector3 normal) && t <= maxDistance && (!found || t < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { point = origin + d * t, normal = normal, distance = t, collider = c };
                    found = true;
                }
            }
            return found;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) =>
            Raycast(start, end - start, out hitInfo, Vector3.Distance(start, end));

        static bool Enters(Vector3 o, Vector3 d, Collider c, out float enter, out Vector3 normal)
        {
            Vector3 min = c.min, max = c.max;
            float exit = float.PositiveInfinity;
            enter = float.NegativeInfinity;
            normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                if (d[i] > -1e-9f && d[i] < 1e-9f)
                {
                    if (o[i] < min[i] || o[i] > max[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                if (System.Math.Min(t1, t2) > enter)
                {
                    enter = System.Math.Min(t1, t2);
                    normal = Vector3.zero;
                    normal[i] = d[i] > 0 ? -1 : 1;
                }
                exit = System.Math.Min(exit, System.Math.Max(t1, t2));
            }
            return enter >= 0 && enter <= exit;
        }

        static List<Collider> Colliders() => Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).ToList();

        /// <summary>
        /// Moves the bodies, pushes them out of solid colliders without a Rigidbody, then sends the
        /// messages of the contacts that began or ended.
        /// </summary>
        internal static void Step()
        {
            var all = Colliders();
            foreach (var body in Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody>()).Where(b => !(b is null)).ToList())
            {
                body.transform.position += body.velocity * Time.fixedDeltaTime;
                var box = body.GetComponent<Collider>();
                if (box is null || box.isTrigger)
                {
                    continue;
                }
                // Only colliders without a Rigidbody push a body out, so two rigidbodies pass
                // through each other in this stub, unlike Unity, which also separates them.
                foreach (var wall in all.Where(c => !c.isTrigger && c.GetComponent<Rigidbody>() is null))
                {
                    PushOut(body, box, wall);
                }
            }
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (a.gameObject != b.gameObject && (a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null) && Touch(a, b))
                    {
                        now.Add((a, b));
                    }
                }
            }
            var began = now.Where(p => !contacts.Contains(p)).ToList();
            var ended = contacts.Where(p => !now.Contains(p) && all.Contains(p.Item1) && all.Contains(p.Item2)).ToList();
            contacts = now;
            // Only Enter and Exit are sent in this stub, unlike Unity, which also sends
            // OnTriggerStay and OnCollisionStay on each step while a contact lasts.
            began.ForEach(p => Send(p.Item1, p.Item2, "Enter"));
            ended.ForEach(p => Send(p.Item1, p.Item2, "Exit"));
        }

        static void PushOut(Rigidbody body, Collider box, Collider wall)
        {
            Vector3 a0 = box.min, a1 = box.max, b0 = wall.min, b1 = wall.max;
            int axis = 0;
            float depth = float.MaxValue, sign = 0;
            for (int i = 0; i < 3; i++)
            {
                float up = b1[i] - a0[i], down = a1[i] - b0[i];
                if (up <= 0 || down <= 0)
                {
                    return;
                }
                if (up < depth)
                {
                    depth = up;
                    axis = i;
                    sign = 1;
                }
                if (down < depth)
                {
                    depth = down;
                    axis = i;
                    sign = -1;
                }
            }
            Vector3 p = body.transform.position, v = body.velocity;
            p[axis] += sign * depth;
            if (v[axis] * sign < 0)
            {
                v[axis] = 0;
            }
            body.transform.position = p;
            body.velocity = v;
        }

        static bool Touch(Collider a, Collider b)
        {
            Vector3 a0 = a.min, a1 = a.max, b0 = b.min, b1 = b.max;
            for (int i = 0; i < 3; i++)
            {
                if (a0[i] > b1[i] + contactMargin || b0[i] > a1[i] + contactMargin)
                {
                    return false;
                }
            }
            return true;
        }

        static void Send(Collider a, Collider b, string phase)
        {
            if (a.isTrigger || b.isTrigger)
            {
                a.gameObject.SendMessage("OnTrigger" + phase, b);
                b.gameObject.SendMessage("OnTrigger" + phase, a);
            }
            else
            {
                a.gameObject.SendMessage("OnCollision" + phase, new Collision { collider = b });
                b.gameObject.SendMessage("OnCollision" + phase, new Collision { collider = a });
            }
        }
    }
}
