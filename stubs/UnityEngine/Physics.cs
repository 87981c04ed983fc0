// A stand-in for the Unity engine: colliders as world boxes, falling rigidbodies, trigger and
// collision messages, and the queries src/ makes. No real physics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        internal virtual Vector3 Size { get { return Vector3.zero; } }

        /// <summary>
        /// The box is placed at the rotated center, but its Size is never rotated or scaled, unlike
        /// Unity's bounds, which enclose the turned and scaled shape.
        /// </summary>
        internal Vector3 Min { get { return transform.position + transform.rotation * center - Size / 2; } }
        internal Vector3 Max { get { return transform.position + transform.rotation * center + Size / 2; } }
        internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        internal override Vector3 Size { get { return size; } }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2;
        /// <summary>
        /// The capsule is an upright box here; Unity's capsule has rounded ends and can lie along x
        /// or z.
        /// </summary>
        internal override Vector3 Size { get { return new Vector3(2 * radius, Math.Max(height, 2 * radius), 2 * radius); } }
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
        public float drag;
        internal Vector3 velocity;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider.transform; } }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders(int layerMask)
        {
            return Engine.components.OfType<Collider>().Where(c => c.Live && (layerMask & (1 << c.gameObject.layer)) != 0).ToList();
        }

        static bool Overlap(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax)
        {
            return aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y && aMin.z < bMax.z && bMin.z < aMax.z;
        }

        internal static void Step(float dt)
        {
            List<Collider> all = Colliders(~0);
            foreach (Rigidbody rb in Engine.components.OfType<Rigidbody>().Where(r => r.gameObject.activeInHierarchy && r.useGravity && !r.isKinematic).ToList())
                Fall(rb, all, dt);

            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            // Pairs are found without any Rigidbody check, unlike Unity, which sends collision and
            // trigger messages only when one side has a Rigidbody; OnCollisionStay and
            // OnCollisionExit are never sent here.
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if (all[i].transform.root != all[j].transform.root && Overlap(all[i].Min, all[i].Max, all[j].Min, all[j].Max))
                        now.Add((all[i], all[j]));
            foreach (var (a, b) in now)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                if (!touching.Contains((a, b)))
                {
                    if (trigger) Send(a, b, "OnTriggerEnter", b, a);
                    else Send(a, b, "OnCollisionEnter", new Collision { collider = b }, new Collision { collider = a });
                }
                else if (trigger) Send(a, b, "OnTriggerStay", b, a);
            }
            foreach (var (a, b) in touching.Where(p => !now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)).ToList())
                Send(a, b, "OnTriggerExit", b, a);
            touching = now;
        }

        static void Send(Collider a, Collider b, string message, object toA, object toB)
        {
            foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (m && b) Engine.Message(m, message, toA);
            foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (m && a) Engine.Message(m, message, toB);
        }

        /// <summary>
        /// Gravity and drag, then a body with its collider on rests on top of a solid collider it was
        /// above.
        /// </summary>
        static void Fall(Rigidbody rb, List<Collider> all, float dt)
        {
            Transform t = rb.transform;
            Collider own = rb.GetComponent<Collider>();
            rb.velocity = (rb.velocity + Vector3.down * 9.81f * dt) * Mathf.Clamp(1 - rb.drag * dt, 0, 1);
            if (!(own && own.Live))
            {
                t.position = t.position + rb.velocity * dt;
                return;
            }
            Vector3 offset = own.Min - t.position;
            float before = t.position.y + offset.y;
            t.position = t.position + rb.velocity * dt;
            Vector3 min = t.position + offset, max = min + own.Size;
            foreach (Collider c in all)
            {
                if (c.isTrigger || c.transform.root == t.root) continue;
                Vector3 cMin = c.Min, cMax = c.Max;
                bool below = min.x <= cMax.x && cMin.x <= max.x && min.z <= cMax.z && cMin.z <= max.z;
                if (below && cMax.y <= before + 1e-4f && cMax.y > min.y)
                {
                    t.position = t.position + Vector3.up * (cMax.y - min.y);
                    min.y = cMax.y;
                    rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);
                }
            }
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Colliders(layerMask).Where(c =>
            {
                Vector3 min = c.Min, max = c.Max;
                Vector3 closest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
                return (closest - position).sqrMagnitude <= radius * radius;
            }).ToArray();
        }

        public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layermask)
        {
            // orientation is ignored and the box stays axis aligned, unlike Unity's CheckBox,
            // which turns it.
            return Colliders(layermask).Any(c => Overlap(center - halfExtents, center + halfExtents, c.Min, c.Max));
        }

        /// <summary>
        /// A collider that holds the ray's origin is not hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask = DefaultRaycastLayers)
        {
            Vector3 d = direction.normalized;
            foreach (Collider c in Colliders(layerMask))
            {
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                Vector3 min = c.Min, max = c.Max;
                bool miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float o = Axis(origin, axis), v = Axis(d, axis), lo = Axis(min, axis), hi = Axis(max, axis);
                    if (Math.Abs(v) < 1e-7f)
                    {
                        miss = o < lo || o > hi;
                        continue;
                    }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (!miss && near >= 0 && near <= far && near <= maxDistance) return true;
            }
            return false;
        }

        static float Axis(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }
    }
}
