// Stand-in for UnityEngine.MeshCollider (engine): a shape made of a mesh. Meshes are art and absent, so
// the shape is empty and Physics queries never hit it.
namespace UnityEngine
{
    public sealed class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
    }
}
