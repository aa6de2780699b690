// Stand-in for UnityEngine.CharacterController (engine): an upright capsule that Move moves. The only
// collision resolved is with the stadium's fence (the colliders of the Fence layer, the ones the
// project's physics settings, which are absent, make the players collide with): the capsule stops at
// the fence and slides along it; anything else lets it through.
namespace UnityEngine
{
    public class CharacterController : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public float radius { get; set; } = 0.5f;

        public float height { get; set; } = 2f;

        /// <summary>Moves by the motion, stopped by the fence in its way and sliding along it.</summary>
        public void Move(Vector3 motion)
        {
            Vector3 flat = new Vector3(motion.x, 0f, motion.z);
            float length = flat.magnitude;
            int fence = 1 << LayerMask.NameToLayer("Fence");
            if (length > 1e-6f && Physics.Raycast(new Ray(transform.position + Vector3.up * (height * 0.5f), flat / length), out RaycastHit hit, length + radius, fence))
            {
                Vector3 direction = flat / length;
                float allowed = Mathf.Max(0f, hit.distance - radius);
                Vector3 remaining = flat - direction * allowed;
                Vector3 normal = new Vector3(hit.normal.x, 0f, hit.normal.z).normalized;
                motion = direction * allowed + (remaining - normal * Vector3.Dot(remaining, normal)) + Vector3.up * motion.y;
            }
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
