// Stand-in for UnityEngine.RenderTexture (engine): a texture cameras draw into. Nothing is drawn: it
// holds its size, and which render texture is the active one (the one ReadPixels reads).
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            m_Width = width;
            m_Height = height;
            this.depth = depth;
        }

        private RenderTexture() : this(256, 256, 24) { }

        public int depth { get; set; }

        public static RenderTexture active { get; set; }
    }
}
