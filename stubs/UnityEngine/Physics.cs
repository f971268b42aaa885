// Stand-in for Unity's physics: colliders with bounds, Rigidbody (state only, no simulation), Joint, Physics.Raycast against box colliders.
using System;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        /// <summary>
        /// Only BoxCollider overrides this, so other colliders are never hit by Raycast in this
        /// stub, unlike Unity.
        /// </summary>
        internal virtual bool Hit(Ray r, out float dist, out Vector3 normal) { dist = 0; normal = Vector3.zero; return false; }
        // Slab test of a ray against an axis-aligned box.
        internal static bool HitBox(Bounds b, Ray r, out float dist, out Vector3 normal)
        {
            // Starting tmin at 0 makes a ray from inside the box hit it at distance 0 here, while
            // Unity's Raycast ignores colliders that contain the origin.
            float tmin = 0, tmax = float.MaxValue; normal = Vector3.zero; dist = 0;
            Vector3 o = r.origin, d = r.direction, mn = b.min, mx = b.max;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1E-8f) { if (o[i] < mn[i] || o[i] > mx[i]) return false; continue; }
                float t1 = (mn[i] - o[i]) / d[i], t2 = (mx[i] - o[i]) / d[i];
                var n = Vector3.zero; n[i] = t1 < t2 ? -1 : 1;
                if (t1 > t2) { var s = t1; t1 = t2; t2 = s; }
                if (t1 > tmin) { tmin = t1; normal = n; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            dist = tmin;
            if (normal == Vector3.zero) normal = -d;
            return true;
        }
    }
    public class BoxCollider : Collider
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
        /// <summary>
        /// Tested against the axis-aligned bounds, so a rotated box is hit as its enclosing box,
        /// unlike Unity's oriented test.
        /// </summary>
        internal override bool Hit(Ray r, out float dist, out Vector3 normal) => HitBox(bounds, r, out dist, out normal);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1, drag, angularDrag = 0.05f;
        public bool isKinematic, useGravity = true;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public void MovePosition(Vector3 p) => transform.position = p;
        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        /// <summary>
        /// Velocity changes at once here, while Unity applies forces during its next physics step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
    }
    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public Vector3 anchor, connectedAnchor;
        public bool autoConfigureConnectedAnchor = true;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out _, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            var ray = new Ray(origin, direction);
            hitInfo = default;
            float best = maxDistance;
            bool found = false;
            foreach (var g in Engine.all)
            {
                if (g.destroyed || (layerMask & (1 << g.layer)) == 0 || !g.activeInHierarchy) continue;
                foreach (var c in g.comps)
                    if (c is Collider col && col.enabled && col.Hit(ray, out float d, out Vector3 n) && d <= best)
                    {
                        best = d; found = true;
                        hitInfo = new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, collider = col };
                    }
            }
            return found;
        }
    }
}
