// Stand-in for UnityEngine.CapsuleCollider (engine): a capsule of a radius and height along an axis
// (0 x, 1 y, 2 z) around a center, in its object's space.
namespace UnityEngine
{
    public sealed class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public float radius { get; set; } = 0.5f;

        public float height { get; set; } = 2f;

        public int direction { get; set; } = 1;

        internal static void Segment(Transform t, Vector3 center, float radius, float height, int direction, out Vector3 a, out Vector3 b, out float worldRadius)
        {
            Vector3 axis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
            Vector3 s = t.lossyScale;
            float along = direction == 0 ? Mathf.Abs(s.x) : direction == 2 ? Mathf.Abs(s.z) : Mathf.Abs(s.y);
            float across = direction == 0 ? MaxAbs(s.y, s.z) : direction == 2 ? MaxAbs(s.x, s.y) : MaxAbs(s.x, s.z);
            worldRadius = radius * across;
            float halfLine = Mathf.Max(0f, height * along * 0.5f - worldRadius);
            Vector3 c = t.TransformPoint(center);
            Vector3 d = t.TransformDirection(axis).normalized;
            a = c - d * halfLine;
            b = c + d * halfLine;
        }

        /// <summary>
        /// Like the box, computed even for a disabled collider or an inactive object, for which
        /// Unity gives an empty box.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Segment(transform, center, radius, height, direction, out Vector3 a, out Vector3 b, out float r);
                Vector3 min = Collider.Min(a, b) - Vector3.one * r, max = Collider.Max(a, b) + Vector3.one * r;
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        internal override bool Intersect(Ray ray, float maxDistance, float inflate, out float distance, out Vector3 normal)
        {
            Segment(transform, center, radius, height, direction, out Vector3 a, out Vector3 b, out float r);
            return IntersectCapsule(ray, a, b, r + inflate, maxDistance, out distance, out normal);
        }
    }
}
