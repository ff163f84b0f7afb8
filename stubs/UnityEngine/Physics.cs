// Stand-in for the Unity engine: bodies, box colliders, contact messages and ray casts.
// Not Unity itself; only the members that the game's scripts, example/ and tests/ call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Impulse = 1
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePosition = 14,
        FreezeRotationX = 16,
        FreezeRotationZ = 64
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public float mass = 1;
        public RigidbodyConstraints constraints;

        // Only ForceMode.Impulse is used: a change of velocity of force / mass.
        public void AddForce(Vector3 force, ForceMode mode)
        {
            // The mode argument is ignored, so every call changes velocity at once by force /
            // mass; in Unity only Impulse (and VelocityChange) act at once, while Force and
            // Acceleration are spread over the physics step.
            velocity = velocity + force / mass;
        }
    }

    // An axis-aligned box at its object's world position, of its localScale.
    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        // Moves the bodies, then sends Enter, Stay and Exit to both objects of each pair that touches.
        internal static void Step()
        {
            foreach (Rigidbody body in Host.All<Rigidbody>())
            {
                if ((body.constraints & RigidbodyConstraints.FreezePosition) == RigidbodyConstraints.FreezePosition)
                    continue;
                if (body.useGravity)
                    body.velocity = body.velocity + new Vector3(0, -9.81f, 0) * Time.deltaTime;
                body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
            }
            List<Collider> colliders = Host.All<Collider>();
            var touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    // Any two overlapping colliders get messages here, with or without a
                    // Rigidbody, and nothing pushes them apart; Unity needs a Rigidbody in the
                    // pair and resolves non-trigger contacts.
                    if (Overlap(colliders[i], colliders[j]))
                        touching.Add((colliders[i], colliders[j]));
                }
            }
            foreach (var pair in touching)
                Message(pair, contacts.Contains(pair) ? "Stay" : "Enter");
            foreach (var pair in contacts.Where(p => !touching.Contains(p)))
                Message(pair, "Exit");
            contacts = touching;
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 d = a.transform.position - b.transform.position;
            Vector3 size = a.transform.localScale + b.transform.localScale;
            return Math.Abs(d.x) * 2 < size.x && Math.Abs(d.y) * 2 < size.y && Math.Abs(d.z) * 2 < size.z;
        }

        static void Message((Collider, Collider) pair, string phase)
        {
            var (a, b) = pair;
            bool trigger = a.isTrigger || b.isTrigger;
            foreach (var (self, other) in new[] { (a, b), (b, a) })
            {
                foreach (Component c in self.gameObject.components.ToArray())
                {
                    if (trigger)
                        Host.Send(c, "OnTrigger" + phase, other);
                    else
                        Host.Send(c, "OnCollision" + phase, new Collision { gameObject = other.gameObject });
                }
            }
        }

        // The nearest collider along the ray within maxDistance; one that the ray starts inside is skipped.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            float nearest = maxDistance;
            foreach (Collider c in Host.All<Collider>())
            {
                Vector3 low = c.transform.position - c.transform.localScale / 2;
                Vector3 high = c.transform.position + c.transform.localScale / 2;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                for (int axis = 0; axis < 3; axis++)
                {
                    if (Math.Abs(dir[axis]) < 1e-6f)
                    {
                        if (origin[axis] < low[axis] || origin[axis] > high[axis])
                            exit = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (low[axis] - origin[axis]) / dir[axis], t2 = (high[axis] - origin[axis]) / dir[axis];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter > 0 && enter <= exit && enter <= nearest)
                {
                    nearest = enter;
                    hitInfo = new RaycastHit { collider = c, transform = c.transform };
                }
            }
            return hitInfo.collider != null;
        }
    }
}
