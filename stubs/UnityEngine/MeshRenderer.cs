// Stand-in for UnityEngine.MeshRenderer (engine): draws the mesh of its MeshFilter (nothing is drawn;
// see Renderer).
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
