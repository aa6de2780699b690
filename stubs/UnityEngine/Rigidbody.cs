// Stand-in for UnityEngine.Rigidbody (engine): a body the physics simulation moves. No simulation runs:
// its values are held.
namespace UnityEngine
{
    public sealed class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }

        public Vector3 angularVelocity { get; set; }
    }
}
