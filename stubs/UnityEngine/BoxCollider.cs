// Stand-in for UnityEngine.BoxCollider (engine): a box of a size around a center, in its object's space.
namespace UnityEngine
{
    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public Vector3 size { get; set; } = Vector3.one;

        /// <summary>
        /// Computed even for a disabled collider or an inactive object, for which Unity gives an
        /// empty box.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 half = size * 0.5f;
                Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = center + new Vector3((i & 1) != 0 ? half.x : -half.x, (i & 2) != 0 ? half.y : -half.y, (i & 4) != 0 ? half.z : -half.z);
                    Vector3 w = transform.TransformPoint(corner);
                    min = Collider.Min(min, w);
                    max = Collider.Max(max, w);
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        internal override bool Intersect(Ray ray, float maxDistance, float inflate, out float distance, out Vector3 normal)
            => IntersectLocalBox(ray, center, size, maxDistance, inflate, out distance, out normal);
    }
}
