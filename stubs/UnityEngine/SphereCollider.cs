// Stand-in for UnityEngine.SphereCollider (engine): a sphere of a radius around a center, in its
// object's space (the radius grows with the largest scale axis).
namespace UnityEngine
{
    public sealed class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public float radius { get; set; } = 0.5f;

        private float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * (2f * WorldRadius));

        internal override bool Intersect(Ray ray, float maxDistance, float inflate, out float distance, out Vector3 normal)
            => IntersectSphere(ray, transform.TransformPoint(center), WorldRadius + inflate, maxDistance, out distance, out normal);
    }
}
