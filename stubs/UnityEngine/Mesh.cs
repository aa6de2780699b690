// Stand-in for UnityEngine.Mesh (engine): a mesh; its vertex data is held only.
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];

        public Vector2[] uv { get; set; } = new Vector2[0];
    }
}
