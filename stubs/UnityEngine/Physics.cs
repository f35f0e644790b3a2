// A plain stand-in of the game engine's physics. Nothing is simulated: velocities and positions
// change only when a script or the host sets them, and the host raises the collisions. Rays and
// swept spheres are tested for real, against sphere colliders alone.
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

    public class Collider : Component { }

    public class SphereCollider : Collider
    {
        /// <summary>The world radius: objects are not scaled.</summary>
        public float radius = 0.5f;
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
        /// The nearest sphere collider of an active object that a sphere of this radius, swept along
        /// the ray, touches within maxDistance; one that the sphere starts inside is skipped.
        /// </summary>
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            float best = maxDistance;
            foreach (GameObject g in EngineHost.Objects)
            {
                SphereCollider c = g.GetComponent<SphereCollider>();
                if (!g.activeSelf || c == null) continue;
                float reach = c.radius + radius;
                Vector3 oc = ray.origin - g.transform.position;
                float far = oc.sqrMagnitude - reach * reach;
                if (far <= 0) continue;
                float b = Vector3.Dot(oc, ray.direction);
                float disc = b * b - far;
                if (disc < 0) continue;
                float t = -b - Mathf.Sqrt(disc);
                if (t < 0 || t > best) continue;
                best = t;
                Vector3 normal = (ray.origin + ray.direction * t - g.transform.position).normalized;
                hit = new RaycastHit { point = g.transform.position + normal * c.radius, normal = normal, distance = t, collider = c };
            }
            return hit.collider != null;
        }
    }
}
