// Stand-in for UnityEngine.ContactPoint (engine): a point where two colliders touch.
namespace UnityEngine
{
    public struct ContactPoint
    {
        public Vector3 point { get; set; }

        public Vector3 normal { get; set; }
    }
}
