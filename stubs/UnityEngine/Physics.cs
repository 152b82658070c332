// Stand-in for Unity's physics and camera projection: rigid bodies moved by velocity and gravity,
// axis-aligned box colliders, collision and trigger messages once per meeting, raycasts, and a
// perspective camera on a 1920 x 1080 screen. A plain model, not PhysX.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public bool isKinematic;
        public bool useGravity = true;
        public Vector3 velocity;
        internal Vector3 force;

        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Impulse) velocity += f / mass;
            else force += f;
        }
        /// <summary>
        /// With a radius of 0 this returns early unless the body sits exactly on the explosion
        /// point. Unity instead applies the full force at any distance when the radius is 0.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 d = transform.position - explosionPosition;
            if (d.magnitude > explosionRadius) return;
            AddForce(d.normalized * explosionForce * (1 - d.magnitude / explosionRadius));
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal Vector3 min => transform.position + center - size / 2;
        internal Vector3 max => transform.position + center + size / 2;
    }

    public struct ContactPoint
    {
        public Collider thisCollider { get; internal set; }
        public Collider otherCollider { get; internal set; }
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
        const float Skin = 0.01f;

        static List<BoxCollider> Colliders() =>
            GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider>()).ToList();

        static bool Overlap(BoxCollider a, BoxCollider b, float skin) =>
            a.min.x <= b.max.x + skin && b.min.x <= a.max.x + skin &&
            a.min.y <= b.max.y + skin && b.min.y <= a.max.y + skin &&
            a.min.z <= b.max.z + skin && b.min.z <= a.max.z + skin;

        internal static void Simulate(float dt)
        {
            var colliders = Colliders();
            var bodies = GameObject.all.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null).ToList();
            foreach (var rb in bodies)
            {
                if (!rb.isKinematic)
                {
                    rb.velocity += rb.force / rb.mass * dt + (rb.useGravity ? gravity * dt : Vector3.zero);
                    rb.transform.position += rb.velocity * dt;
                }
                else rb.velocity = Vector3.zero;
                rb.force = Vector3.zero;
            }
            // Only OnTriggerEnter and OnCollisionEnter are sent below, while Unity also sends Stay
            // messages each step and Exit messages when the contact ends.
            touching.RemoveWhere(p => !p.Item1 || !p.Item2 || !Overlap(p.Item1, p.Item2, Skin));
            foreach (var rb in bodies)
                foreach (var a in rb.gameObject.components.OfType<BoxCollider>())
                    foreach (var b in colliders.Where(b => b.gameObject != rb.gameObject && Overlap(a, b, Skin)))
                    {
                        bool trigger = a.isTrigger || b.isTrigger;
                        if (!trigger && !rb.isKinematic) PushOut(rb, a, b);
                        if (touching.Contains((a, b)) || touching.Contains((b, a))) continue;
                        if (!trigger && rb.isKinematic) continue;
                        touching.Add((a, b));
                        if (trigger)
                        {
                            Message(a.gameObject, "OnTriggerEnter", b);
                            Message(b.gameObject, "OnTriggerEnter", a);
                        }
                        else
                        {
                            Message(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject, contacts = new[] { new ContactPoint { thisCollider = a, otherCollider = b } } });
                            Message(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject, contacts = new[] { new ContactPoint { thisCollider = b, otherCollider = a } } });
                        }
                    }
        }

        // Moves the body out of a solid collider along the axis of least overlap and stops it on that axis.
        static void PushOut(Rigidbody rb, BoxCollider a, BoxCollider b)
        {
            float[] depth = { b.max.x - a.min.x, a.max.x - b.min.x, b.max.y - a.min.y, a.max.y - b.min.y, b.max.z - a.min.z, a.max.z - b.min.z };
            int i = System.Array.IndexOf(depth, depth.Min());
            if (depth[i] <= 0) return;
            Vector3 axis = i < 2 ? Vector3.right : i < 4 ? Vector3.up : Vector3.forward;
            float sign = i % 2 == 0 ? 1 : -1;
            rb.transform.position += axis * depth[i] * sign;
            if (Vector3.Dot(rb.velocity, axis) * sign < 0) rb.velocity -= axis * Vector3.Dot(rb.velocity, axis);
        }

        static void Message(GameObject g, string message, object arg)
        {
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                if (b.isActiveAndEnabled) EngineLoop.Send(b, message, arg);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) =>
            Cast(new Ray(origin, direction), maxDistance, out _);
        public static bool Raycast(Ray ray, out RaycastHit hit) => Cast(ray, float.PositiveInfinity, out hit);

        static bool Cast(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            float best = maxDistance;
            foreach (var c in Colliders())
            {
                // Slab test; a box that holds the origin is not hit, as in Unity.
                float tmin = 0, tmax = float.PositiveInfinity;
                float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
                float[] lo = { c.min.x, c.min.y, c.min.z }, hi = { c.max.x, c.max.y, c.max.z };
                bool inside = true, miss = false;
                for (int k = 0; k < 3 && !miss; k++)
                {
                    if (o[k] < lo[k] || o[k] > hi[k]) inside = false;
                    if (System.Math.Abs(d[k]) < 1e-8f) { miss = o[k] < lo[k] || o[k] > hi[k]; continue; }
                    float t1 = (lo[k] - o[k]) / d[k], t2 = (hi[k] - o[k]) / d[k];
                    tmin = System.Math.Max(tmin, System.Math.Min(t1, t2));
                    tmax = System.Math.Min(tmax, System.Math.Max(t1, t2));
                    miss = tmin > tmax;
                }
                if (miss || inside || tmin > best) continue;
                best = tmin;
                hit = new RaycastHit { collider = c };
            }
            return hit.collider != null;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main =>
            GameObject.all.Where(g => g.activeInHierarchy && g.CompareTag("MainCamera")).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        Vector3 View(Vector3 screen, float depth)
        {
            float tan = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3((2 * screen.x / Screen.width - 1) * aspect * tan * depth, (2 * screen.y / Screen.height - 1) * tan * depth, depth);
        }
        /// <summary>
        /// The ray starts at the camera's position here, while Unity starts it on the camera's near
        /// clip plane.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position, transform.rotation * View(position, 1));
        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + transform.rotation * View(position, position.z);
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float tan = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3((local.x / local.z / (aspect * tan) + 1) / 2 * Screen.width, (local.y / local.z / tan + 1) / 2 * Screen.height, local.z);
        }
    }
}
