// Stand-in for UnityEngine.Physics (engine): scene queries. No simulation runs (nothing falls or
// collides); rays and sphere casts are tested against the enabled colliders of active objects in the
// scene whose layer is in the mask, and the nearest hit is reported.
namespace UnityEngine
{
    public sealed class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
            => Cast(ray, 0f, float.PositiveInfinity, DefaultRaycastLayers, out hitInfo);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
            => Cast(ray, 0f, maxDistance, DefaultRaycastLayers, out hitInfo);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
            => Cast(ray, 0f, maxDistance, layerMask, out hitInfo);

        public static bool SphereCast(Ray ray, float radius, float maxDistance, int layerMask)
            => Cast(ray, radius, maxDistance, layerMask, out _);

        /// <summary>The nearest collider the ray (swept as a sphere of radius) meets within maxDistance.</summary>
        private static bool Cast(Ray ray, float radius, float maxDistance, int layerMask, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = ray.direction;
            if (dir.sqrMagnitude < 1e-12f) return false;
            ray = new Ray(ray.origin, dir.normalized);
            bool found = false;
            float best = float.MaxValue;
            foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
            {
                Collider c = (Collider)o;
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (!c.Intersect(ray, maxDistance, radius, out float distance, out Vector3 normal) || distance >= best) continue;
                best = distance;
                found = true;
                Vector3 centre = ray.GetPoint(distance);
                hitInfo = new RaycastHit(centre - normal * radius, normal, distance, c);
            }
            return found;
        }
    }
}
