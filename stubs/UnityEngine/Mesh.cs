// Stand-in for UnityEngine.Mesh (engine): a mesh; its vertex data is held only.
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];

        public Vector2[] uv { get; set; } = new Vector2[0];

        /// <summary>Blend shapes come with the mesh art, which is absent: none.</summary>
        public int blendShapeCount => 0;

        public string GetBlendShapeName(int shapeIndex)
        {
            throw new System.ArgumentOutOfRangeException(nameof(shapeIndex), "Index out of bounds.");
        }
    }
}
