// Stand-in for UnityEngine.Collider (engine): a shape that Physics queries hit. There is no simulation;
// the shapes (box, sphere, capsule, character controller) are placed by their object's transform, and
// Physics.Raycast / SphereCast test rays against them. A mesh collider has no mesh data here (art is
// absent), so nothing hits it.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        /// <summary>The world-space box around the shape.</summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        /// <summary>Stand-in's own: the first point where a world ray, with the shape grown by inflate,
        /// meets the shape within maxDistance.</summary>
        internal virtual bool Intersect(Ray ray, float maxDistance, float inflate, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            return false;
        }

        // ---- shape helpers shared by the kinds ----

        internal static bool IntersectSphere(Ray ray, Vector3 center, float radius, float maxDistance, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 oc = ray.origin - center;
            float b = Vector3.Dot(oc, ray.direction);
            float c = Vector3.Dot(oc, oc) - radius * radius;
            float disc = b * b - c;
            if (disc < 0f) return false;
            float sq = Mathf.Sqrt(disc);
            float t = -b - sq;
            if (t < 0f) t = -b + sq;
            if (t < 0f || t > maxDistance) return false;
            // A ray whose origin lies inside the sphere counts as a hit at distance 0, with the
            // normal pointing from the centre to the origin (or back along the ray when the two
            // coincide). This holds only when the exit point lies within maxDistance. Unity's
            // Physics.Raycast reports no hit on a collider the ray starts inside.
            if (c <= 0f) t = 0f; // starting inside
            distance = t;
            Vector3 n = ray.GetPoint(t) - center;
            normal = n.sqrMagnitude > 0f ? n.normalized : -ray.direction;
            return true;
        }

        /// <summary>A capsule between two world points with a world radius.</summary>
        internal static bool IntersectCapsule(Ray ray, Vector3 a, Vector3 b, float radius, float maxDistance, out float distance, out Vector3 normal)
        {
            bool hit = false;
            distance = float.MaxValue;
            normal = Vector3.zero;
            Vector3 axis = b - a;
            float axisLength = axis.magnitude;
            if (axisLength > 1e-6f)
            {
                // the side: an infinite cylinder, kept between the caps
                Vector3 d = axis / axisLength;
                Vector3 m = ray.origin - a;
                Vector3 dPerp = ray.direction - d * Vector3.Dot(ray.direction, d);
                Vector3 mPerp = m - d * Vector3.Dot(m, d);
                float qa = Vector3.Dot(dPerp, dPerp);
                float qb = 2f * Vector3.Dot(dPerp, mPerp);
                float qc = Vector3.Dot(mPerp, mPerp) - radius * radius;
                float disc = qb * qb - 4f * qa * qc;
                if (qa > 1e-12f && disc >= 0f)
                {
                    float sq = Mathf.Sqrt(disc);
                    foreach (float t in new[] { (-qb - sq) / (2f * qa), (-qb + sq) / (2f * qa) })
                    {
                        if (t < 0f || t > maxDistance || t >= distance) continue;
                        float along = Vector3.Dot(ray.GetPoint(t) - a, d);
                        if (along < 0f || along > axisLength) continue;
                        distance = t;
                        Vector3 p = ray.GetPoint(t);
                        normal = (p - (a + d * along)).normalized;
                        hit = true;
                        break;
                    }
                }
            }
            foreach (Vector3 cap in new[] { a, b })
            {
                if (IntersectSphere(ray, cap, radius, maxDistance, out float t, out Vector3 n) && t < distance)
                {
                    distance = t;
                    normal = n;
                    hit = true;
                }
            }
            if (!hit) distance = 0f;
            return hit;
        }

        /// <summary>A box given in the transform's local space (center and size), grown by a world inflate.</summary>
        internal bool IntersectLocalBox(Ray ray, Vector3 center, Vector3 size, float maxDistance, float inflate, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Transform t = transform;
            Vector3 scale = t.lossyScale;
            Vector3 o = t.InverseTransformPoint(ray.origin);
            Vector3 dir = t.InverseTransformVector(ray.direction);
            Vector3 half = size * 0.5f;
            float[] lo = new float[3], hi = new float[3], orig = { o.x, o.y, o.z }, dv = { dir.x, dir.y, dir.z };
            float[] sc = { Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z) };
            float[] c = { center.x, center.y, center.z }, h = { half.x, half.y, half.z };
            float tMin = 0f, tMax = maxDistance;
            int axis = -1;
            float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                float grow = sc[i] > 0f ? inflate / sc[i] : 0f;
                lo[i] = c[i] - h[i] - grow;
                hi[i] = c[i] + h[i] + grow;
                if (Mathf.Abs(dv[i]) < 1e-12f)
                {
                    if (orig[i] < lo[i] || orig[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - orig[i]) / dv[i], t2 = (hi[i] - orig[i]) / dv[i];
                float s = -1f;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; s = 1f; }
                if (t1 > tMin) { tMin = t1; axis = i; sign = s; }
                if (t2 < tMax) tMax = t2;
                if (tMin > tMax) return false;
            }
            distance = tMin;
            Vector3 localNormal = axis == 0 ? new Vector3(sign, 0f, 0f) : axis == 1 ? new Vector3(0f, sign, 0f) : axis == 2 ? new Vector3(0f, 0f, sign) : Vector3.zero;
            // An origin already inside the grown box never moves tMin off 0, so axis stays -1 and
            // the hit comes at distance 0 with the normal against the ray. Unity reports nothing
            // for a collider the ray starts in.
            normal = axis < 0 ? -ray.direction : t.TransformDirection(localNormal).normalized;
            return true;
        }

        internal static float MaxAbs(float a, float b) => Mathf.Max(Mathf.Abs(a), Mathf.Abs(b));

        internal static Vector3 Min(Vector3 a, Vector3 b) => new Vector3(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Min(a.z, b.z));

        internal static Vector3 Max(Vector3 a, Vector3 b) => new Vector3(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y), Mathf.Max(a.z, b.z));
    }
}
