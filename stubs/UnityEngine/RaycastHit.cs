// Stand-in for UnityEngine.RaycastHit (engine): where a Physics query met a collider.
namespace UnityEngine
{
    public struct RaycastHit
    {
        internal RaycastHit(Vector3 point, Vector3 normal, float distance, Collider collider)
        {
            this.point = point;
            this.normal = normal;
            this.distance = distance;
            this.collider = collider;
        }

        public Vector3 point { get; set; }

        public Vector3 normal { get; set; }

        public float distance { get; set; }

        public Collider collider { get; }

        /// <summary>
        /// Gives the collider's transform even when a Rigidbody is attached, whereas Unity gives
        /// the Rigidbody's transform.
        /// </summary>
        public Transform transform => collider != null ? collider.transform : null;
    }
}
