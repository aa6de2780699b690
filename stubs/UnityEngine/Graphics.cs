// Stand-in for UnityEngine.Graphics (engine): drawing calls. Nothing is drawn.
namespace UnityEngine
{
    public sealed class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }
}
