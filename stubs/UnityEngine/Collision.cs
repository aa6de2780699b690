// Stand-in for UnityEngine.Collision (engine): a contact the physics simulation reports. No simulation
// runs here, so the engine never reports one; the class holds its values.
namespace UnityEngine
{
    public class Collision
    {
        public Collider collider { get; set; }

        public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
    }
}
