// A plain stand-in of the game engine's physics. Nothing is simulated: velocities and positions
// change only when a script or the host sets them, and the host raises the collisions. Rays and
// swept spheres are tested for real, against sphere and box colliders.
using System;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        /// <summary>The direction is normalised.</summary>
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
    }

    public abstract class Collider : Component
    {
        /// <summary>
        /// How far along the ray a sphere of this radius first touches the collider, with the point
        /// touched and its normal; -1 when it misses or starts inside.
        /// </summary>
        internal abstract float Cast(Ray ray, float radius, out Vector3 point, out Vector3 normal);
    }

    public class SphereCollider : Collider
    {
        /// <summary>The world radius: objects are not scaled.</summary>
        public float radius = 0.5f;

        internal override float Cast(Ray ray, float r, out Vector3 point, out Vector3 normal)
        {
            point = normal = Vector3.zero;
            float reach = radius + r;
            Vector3 oc = ray.origin - transform.position;
            float far = oc.sqrMagnitude - reach * reach;
            if (far <= 0) return -1;
            float b = Vector3.Dot(oc, ray.direction);
            float disc = b * b - far;
            if (disc < 0) return -1;
            float t = -b - Mathf.Sqrt(disc);
            if (t < 0) return -1;
            normal = (ray.origin + ray.direction * t - transform.position).normalized;
            point = transform.position + normal * radius;
            return t;
        }
    }

    public class BoxCollider : Collider
    {
        /// <summary>The world centre and size: boxes are not rotated and objects are not scaled.</summary>
        public Vector3 center, size = new Vector3(1, 1, 1);

        /// <summary>The ray against the box grown by r on every side; the point touched is the box's nearest to the sphere.</summary>
        internal override float Cast(Ray ray, float r, out Vector3 point, out Vector3 normal)
        {
            point = normal = Vector3.zero;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] c = { center.x, center.y, center.z }, h = { size.x / 2, size.y / 2, size.z / 2 };
            float near = float.NegativeInfinity, exit = float.PositiveInfinity;
            int face = -1;
            for (int i = 0; i < 3; i++)
            {
                float lo = c[i] - h[i] - r, hi = c[i] + h[i] + r;
                if (d[i] == 0)
                {
                    if (o[i] < lo || o[i] > hi) return -1;
                    continue;
                }
                float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > near) { near = t1; face = i; }
                exit = Math.Min(exit, t2);
            }
            if (face < 0 || near < 0 || near > exit) return -1;
            float[] n = new float[3], p = new float[3];
            n[face] = -Mathf.Sign(d[face]);
            for (int i = 0; i < 3; i++) p[i] = Math.Clamp(o[i] + d[i] * near, c[i] - h[i], c[i] + h[i]);
            normal = new Vector3(n[0], n[1], n[2]);
            point = new Vector3(p[0], p[1], p[2]);
            return near;
        }
    }

    public enum CollisionDetectionMode { Discrete, Continuous }

    public class Rigidbody : Component
    {
        Vector3 v;
        bool sleeping;
        public bool useGravity = true;
        public CollisionDetectionMode collisionDetectionMode;

        /// <summary>Any speed wakes the body.</summary>
        public Vector3 velocity
        {
            get => v;
            set { v = value; if (value.sqrMagnitude > 0) sleeping = false; }
        }

        public void Sleep() { v = Vector3.zero; sleeping = true; }
        public bool IsSleeping() => sleeping;
        public void ResetInertiaTensor() { }

        /// <summary>Wakes the body and adds one physics step (0.02 s) of the force to a body of mass 1.</summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            sleeping = false;
            v = v + force * 0.02f;
        }

        internal override string Describe() =>
            "velocity " + v + (sleeping ? " asleep" : " awake") + (useGravity ? "" : " no gravity");
    }

    public class Collision
    {
        public Vector3 impulse;
        public GameObject gameObject;
        public Collision(GameObject other, Vector3 impulse) { gameObject = other; this.impulse = impulse; }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => SphereCast(ray, 0, out hit, maxDistance);

        /// <summary>
        /// The nearest collider of an active object that a sphere of this radius, swept along the
        /// ray, touches within maxDistance; one that the sphere starts inside is skipped.
        /// </summary>
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            float best = maxDistance;
            foreach (GameObject g in EngineHost.Objects.Where(g => g.activeSelf))
                foreach (Collider c in g.GetComponents<Collider>())
                {
                    float t = c.Cast(ray, radius, out Vector3 point, out Vector3 normal);
                    if (t < 0 || t > best) continue;
                    best = t;
                    hit = new RaycastHit { point = point, normal = normal, distance = t, collider = c };
                }
            return hit.collider != null;
        }
    }
}
