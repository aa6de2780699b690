// Stand-in for UnityEngine.CharacterController (engine): an upright capsule that Move moves. No collision
// is resolved: Move moves the transform by the whole motion.
namespace UnityEngine
{
    public class CharacterController : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public float radius { get; set; } = 0.5f;

        public float height { get; set; } = 2f;

        /// <summary>Moves by the whole motion (nothing is in the way).</summary>
        public void Move(Vector3 motion)
        {
            transform.position += motion;
        }

        public override Bounds bounds
        {
            get
            {
                CapsuleCollider.Segment(transform, center, radius, height, 1, out Vector3 a, out Vector3 b, out float r);
                Vector3 min = Collider.Min(a, b) - Vector3.one * r, max = Collider.Max(a, b) + Vector3.one * r;
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        internal override bool Intersect(Ray ray, float maxDistance, float inflate, out float distance, out Vector3 normal)
        {
            CapsuleCollider.Segment(transform, center, radius, height, 1, out Vector3 a, out Vector3 b, out float r);
            return IntersectCapsule(ray, a, b, r + inflate, maxDistance, out distance, out normal);
        }
    }
}
