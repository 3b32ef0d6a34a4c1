// Stand-in for the Unity engine (UnityEngine physics: Collider, BoxCollider, SphereCollider, Rigidbody, RaycastHit,
// Physics; navigation: NavMeshAgent, NavMesh, NavMeshHit - in UnityEngine as in 5.4). No simulation: queries test rays and spheres
// against the enabled box/sphere colliders the code placed; each frame's trigger pass sends OnTriggerEnter/OnTriggerExit; a
// NavMeshAgent moves straight to its destination.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        /// <summary>
        /// Colliders other than box and sphere are never hit by a ray in this stub, and their
        /// bounds shrink to a point at the object's position. Unity tests their real shape.
        /// </summary>
        internal virtual bool Hit(Ray ray, out float distance) { distance = 0f; return false; }
        internal virtual Vector3 Normal(Vector3 point) => (point - bounds.center).normalized;
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            if (!Hit(ray, out float d) || d > maxDistance) return false;
            hitInfo = Physics.MakeHit(this, ray, d);
            return true;
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
                return b;
            }
        }
        // The ray is taken into the box's own space, where the box is axis-aligned.
        internal override bool Hit(Ray ray, out float distance)
        {
            Vector3 o = transform.InverseTransformPoint(ray.origin), far = transform.InverseTransformPoint(ray.GetPoint(1f));
            var local = new Ray(o, far - o);
            float scale = (far - o).magnitude;
            bool hit = new Bounds(center, size).IntersectRay(local, out float d);
            distance = scale > 0f ? d / scale : d;
            return hit;
        }
    }

    public sealed class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * 2f * WorldRadius);
        internal override bool Hit(Ray ray, out float distance)
        {
            Vector3 c = transform.TransformPoint(center), oc = ray.origin - c;
            float r = WorldRadius, b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r, disc = b * b - q;
            distance = 0f;
            if (disc < 0f) return false;
            float s = Mathf.Sqrt(disc), t = -b - s;
            // A ray that starts inside the sphere hits it at distance 0 here. Unity's raycasts do
            // not detect a collider that contains the ray's origin.
            if (t < 0f) t = q <= 0f ? 0f : -b + s;
            if (t < 0f) return false;
            distance = t; return true;
        }
    }

    public sealed class Rigidbody : Component
    {
        public bool isKinematic, useGravity = true;
    }


    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5, AllLayers = -1;

        internal static RaycastHit MakeHit(Collider c, Ray ray, float d)
        {
            Vector3 p = ray.GetPoint(d);
            return new RaycastHit { collider = c, distance = d, point = p, normal = c.Normal(p) };
        }

        static IEnumerable<Collider> Colliders(int mask)
        {
            foreach (var o in World.FindAll(typeof(Collider)))
            {
                var c = (Collider)o;
                if (c.enabled && (mask & (1 << c.gameObject.layer)) != 0) yield return c;
            }
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Colliders(layerMask))
                if (c.Hit(ray, out float d) && d <= maxDistance) hits.Add(MakeHit(c, ray, d));
            // Hits are sorted nearest first here. Unity returns RaycastAll results in no set
            // order.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => RaycastAll(new Ray(origin, direction), maxDistance, layerMask);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var all = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = all.Length > 0 ? all[0] : default;
            return all.Length > 0;
        }
        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Raycast(ray, out _, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Raycast(new Ray(origin, direction), out _, maxDistance, layerMask);

        static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

        // The physics step's trigger pass (after FixedUpdate): a collider that comes to overlap an enabled trigger collider, one of the
        // two with a Rigidbody on its object or above, sends OnTriggerEnter to both objects; when they part, OnTriggerExit.
        internal static void StepTriggers()
        {
            // Only enter and exit are sent. Unlike Unity, nothing sends OnTriggerStay while a pair
            // keeps overlapping, and solid contacts send no OnCollision messages.
            var live = new List<Collider>();
            foreach (var o in World.FindAll(typeof(Collider))) if (((Collider)o).enabled && ((Collider)o).gameObject.IsLive) live.Add((Collider)o);
            var now = new HashSet<(Collider, Collider)>();
            foreach (var t in live)
                if (t.isTrigger)
                    foreach (var c in live)
                        if (c.gameObject != t.gameObject && (c.GetComponentInParent<Rigidbody>() != null || t.GetComponentInParent<Rigidbody>() != null)
                            && (t is SphereCollider s ? c.bounds.SqrDistance(s.bounds.center) <= s.bounds.extents.x * s.bounds.extents.x : t.bounds.Intersects(c.bounds)))
                            now.Add((t, c));
            foreach (var p in now)
                if (!s_Touching.Contains(p)) { p.Item1.gameObject.SendMessage("OnTriggerEnter", p.Item2, SendMessageOptions.DontRequireReceiver); p.Item2.gameObject.SendMessage("OnTriggerEnter", p.Item1, SendMessageOptions.DontRequireReceiver); }
            foreach (var p in s_Touching)
                if (!now.Contains(p) && live.Contains(p.Item1) && live.Contains(p.Item2)) { p.Item1.gameObject.SendMessage("OnTriggerExit", p.Item2, SendMessageOptions.DontRequireReceiver); p.Item2.gameObject.SendMessage("OnTriggerExit", p.Item1, SendMessageOptions.DontRequireReceiver); }
            s_Touching = now;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            var l = new List<Collider>();
            // Each collider is tested by its axis-aligned bounds, which can reach past a rotated
            // box's real corners. Unity tests the collider's actual shape.
            foreach (var c in Colliders(layerMask)) if (c.bounds.SqrDistance(position) <= radius * radius) l.Add(c);
            return l.ToArray();
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position, normal;
        public float distance;
        public bool hit;
    }

    public static class NavMesh
    {
        // No navmesh is baked: every point is on it and every straight path is clear.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition, normal = Vector3.up, hit = true };
            return true;
        }
        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
        {
            hit = new NavMeshHit { position = targetPosition, normal = Vector3.up, distance = Vector3.Distance(sourcePosition, targetPosition) };
            return false;
        }
    }

    public sealed class NavMeshAgent : Behaviour
    {
        Vector3 m_Destination;
        public float speed = 3.5f, stoppingDistance;
        public bool isStopped;
        public Vector3 destination { get => m_Destination; set => SetDestination(value); }
        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            // The agent is put on the target at once, ignoring speed and stoppingDistance. Unity's
            // agent travels there over many frames along a path.
            if (!isStopped) transform.position = target;
            return true;
        }
        public void Stop() { isStopped = true; }
    }
}
