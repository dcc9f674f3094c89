// Stand-in for the game engine's physics (UnityEngine): colliders centred on their transforms, with no
// rotation or scale and no collision response; rigidbodies moved by velocity and gravity down to the
// ground plane y = 0; trigger and collision messages; Raycast and OverlapSphere.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // Each shape is a box from low to high, grown by a radius: a point for a sphere, an upright segment
    // for a capsule, no radius for a box.
    public abstract class Collider : Behaviour
    {
        public bool isTrigger;

        internal abstract void Shape(out Vector3 low, out Vector3 high, out float radius);

        // The distance from this shape to a box grown by a radius, zero where they overlap.
        internal float Distance(Vector3 low, Vector3 high, float radius)
        {
            Shape(out Vector3 l, out Vector3 h, out float r);
            float sum = 0;
            for (int i = 0; i < 3; i++)
            {
                float gap = MathF.Max(0, MathF.Max(l[i] - high[i], low[i] - h[i]));
                sum += gap * gap;
            }
            return MathF.Max(0, MathF.Sqrt(sum) - r - radius);
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override void Shape(out Vector3 low, out Vector3 high, out float radius)
        {
            low = high = transform.position;
            radius = this.radius;
        }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;

        internal override void Shape(out Vector3 low, out Vector3 high, out float radius)
        {
            Vector3 half = Vector3.up * MathF.Max(0, height / 2 - this.radius);
            low = transform.position - half;
            high = transform.position + half;
            radius = this.radius;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal override void Shape(out Vector3 low, out Vector3 high, out float radius)
        {
            low = transform.position - size / 2;
            high = transform.position + size / 2;
            radius = 0;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders()
        {
            return Engine.Components<Collider>().Where(c => c.enabled).ToList();
        }

        // The nearest solid collider on the ray.
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float nearest = float.MaxValue;
            // Triggers are skipped here, while Unity's Raycast hits them by default. A ray
            // starting inside a shape hits it at its origin, since enter stays 0, whereas Unity
            // ignores such colliders.
            foreach (Collider c in Colliders().Where(c => !c.isTrigger))
            {
                c.Shape(out Vector3 low, out Vector3 high, out float r);
                float enter = 0, exit = nearest;
                for (int i = 0; i < 3; i++)
                {
                    float o = ray.origin[i], d = ray.direction[i];
                    if (MathF.Abs(d) < 1e-7f)
                    {
                        if (o < low[i] - r || o > high[i] + r)
                            exit = -1;
                        continue;
                    }
                    float a = (low[i] - r - o) / d, b = (high[i] + r - o) / d;
                    enter = MathF.Max(enter, MathF.Min(a, b));
                    exit = MathF.Min(exit, MathF.Max(a, b));
                }
                if (enter <= exit && enter < nearest)
                {
                    nearest = enter;
                    hit.point = ray.origin + ray.direction * enter;
                    hit.collider = c;
                }
            }
            return hit.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().Where(c => c.Distance(position, position, radius) <= 0).ToArray();
        }

        // One frame: bodies move and fall, then the pairs that start or stop touching are told.
        internal static void Step(float dt)
        {
            foreach (Rigidbody body in Engine.Components<Rigidbody>())
            {
                // Every body falls, because there is no useGravity or isKinematic to opt out.
                // Reaching the ground zeroes all of the velocity, not only the fall.
                body.velocity += gravity * dt;
                Vector3 p = body.transform.position + body.velocity * dt;
                if (p.y <= 0)
                {
                    p.y = 0;
                    body.velocity = Vector3.zero;
                }
                body.transform.position = p;
            }

            List<Collider> cs = Colliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cs.Count; i++)
                for (int j = i + 1; j < cs.Count; j++)
                {
                    Collider a = cs[i], b = cs[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    // A trigger pair fires even with no rigidbody on either side, unlike Unity,
                    // which needs one.
                    if (a.gameObject == b.gameObject || !trigger && a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null)
                        continue;
                    b.Shape(out Vector3 low, out Vector3 high, out float r);
                    if (a.Distance(low, high, r) > 0)
                        continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                        continue;
                    if (trigger)
                    {
                        a.gameObject.SendMessage("OnTriggerEnter", b);
                        b.gameObject.SendMessage("OnTriggerEnter", a);
                    }
                    else
                    {
                        a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject });
                        b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject });
                    }
                }
            // Only trigger exits are sent: there is no OnCollisionExit and no Stay message, both
            // of which Unity sends.
            foreach ((Collider a, Collider b) in touching.Except(now))
                if (a && b && (a.isTrigger || b.isTrigger))
                {
                    a.gameObject.SendMessage("OnTriggerExit", b);
                    b.gameObject.SendMessage("OnTriggerExit", a);
                }
            touching = now;
        }

        internal static void Clear()
        {
            touching.Clear();
        }
    }
}
