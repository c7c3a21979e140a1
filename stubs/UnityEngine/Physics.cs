// Stand-in for Unity's physics components: colliders, rigidbody state and ray casts against boxes and spheres; nothing is simulated.
using System;

namespace UnityEngine
{
    public class PhysicMaterial : Object { }

    public class Collider : Component
    {
        [field: SerializeField] public bool enabled { get; set; } = true;
        [field: SerializeField] public bool isTrigger { get; set; }
        [field: SerializeField] public PhysicMaterial sharedMaterial { get; set; }
        /// <summary>
        /// Hands back the shared material itself, creating one if there is none, where Unity gives
        /// each collider its own copy on first access.
        /// </summary>
        public PhysicMaterial material => sharedMaterial ??= new PhysicMaterial { name = "Default" };

        // Distance along the unit direction d to the surface, or -1 if missed or if o lies inside.
        internal virtual float Hit(Vector3 o, Vector3 d) => -1;
    }

    public class BoxCollider : Collider
    {
        [field: SerializeField] public Vector3 center { get; set; }
        [field: SerializeField] public Vector3 size { get; set; } = Vector3.one;

        /// <summary>
        /// The box is axis-aligned, built from world position and lossyScale, so rotation is
        /// ignored, whereas Unity's box collider turns with its object.
        /// </summary>
        internal override float Hit(Vector3 o, Vector3 d)
        {
            Vector3 p = transform.position, s = transform.lossyScale;
            float[] P = { p.x, p.y, p.z }, S = { s.x, s.y, s.z }, C = { center.x, center.y, center.z },
                Z = { size.x, size.y, size.z }, O = { o.x, o.y, o.z }, D = { d.x, d.y, d.z };
            float near = 0, far = float.PositiveInfinity;
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                float h = MathF.Abs(Z[i] * S[i]) / 2, lo = P[i] + C[i] * S[i] - h - O[i], hi = lo + 2 * h;
                inside &= lo <= 0 && hi >= 0;
                if (D[i] == 0) { if (lo > 0 || hi < 0) return -1; continue; }
                near = MathF.Max(near, MathF.Min(lo / D[i], hi / D[i]));
                far = MathF.Min(far, MathF.Max(lo / D[i], hi / D[i]));
            }
            return inside || near > far ? -1 : near;
        }
    }

    public class SphereCollider : Collider
    {
        [field: SerializeField] public Vector3 center { get; set; }
        [field: SerializeField] public float radius { get; set; } = 0.5f;

        internal override float Hit(Vector3 o, Vector3 d)
        {
            Vector3 c = transform.TransformPoint(center), s = transform.lossyScale;
            float r = radius * MathF.Max(MathF.Abs(s.x), MathF.Max(MathF.Abs(s.y), MathF.Abs(s.z)));
            float x = o.x - c.x, y = o.y - c.y, z = o.z - c.z, b = x * d.x + y * d.y + z * d.z, q = x * x + y * y + z * z - r * r;
            return q <= 0 || b * b < q ? -1 : -b - MathF.Sqrt(b * b - q);
        }
    }

    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        [field: SerializeField] public Vector3 velocity { get; set; }
        [field: SerializeField] public Vector3 angularVelocity { get; set; }
        [field: SerializeField] public bool isKinematic { get; set; }
        [field: SerializeField] public float mass { get; set; } = 1;
        [field: SerializeField] public float maxAngularVelocity { get; set; } = 7;

        /// <summary>
        /// Velocity changes at once, by force × fixedDeltaTime / mass, or by force / mass for
        /// Impulse, whereas Unity applies forces at the next physics step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += Change(force, mode);
        public void AddTorque(Vector3 torque) =>
            angularVelocity = Vector3.ClampMagnitude(angularVelocity + Change(torque, ForceMode.Force), maxAngularVelocity);

        Vector3 Change(Vector3 f, ForceMode mode) => isKinematic ? Vector3.zero : mode == ForceMode.Impulse ? f / mass : f * Time.fixedDeltaTime / mass;
    }

    public class Collision
    {
        internal Collision(Collider collider, Vector3 relativeVelocity) { this.collider = collider; this.relativeVelocity = relativeVelocity; }
        public Collider collider { get; }
        public Vector3 relativeVelocity { get; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) =>
            Cast(origin, direction, maxDistance, layerMask, out _);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) =>
            Cast(ray.origin, ray.direction, float.PositiveInfinity, DefaultRaycastLayers, out hitInfo);

        static bool Cast(Vector3 o, Vector3 d, float max, int mask, out RaycastHit hit)
        {
            hit = default;
            d = d.normalized;
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || (mask & 1 << c.gameObject.layer) == 0) continue;
                float t = c.Hit(o, d);
                if (t >= 0 && t <= max && (hit.collider == null || t < hit.distance))
                    hit = new RaycastHit { collider = c, distance = t };
            }
            return hit.collider != null;
        }
    }
}
