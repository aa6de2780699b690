// Stand-in for UnityEngine.Texture (engine): base of the textures; holds its size and settings only.
namespace UnityEngine
{
    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;

        public virtual int width
        {
            get => m_Width;
            set => m_Width = value;
        }

        public virtual int height
        {
            get => m_Height;
            set => m_Height = value;
        }

        public TextureWrapMode wrapMode { get; set; }

        public float mipMapBias { get; set; }
    }
}
