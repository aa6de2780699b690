// Stand-in for UnityEngine.Texture2D (engine): a texture of a size, with its pixels held (made when
// first used, transparent black until set). Nothing is drawn.
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        private Color[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            m_Width = width;
            m_Height = height;
            this.format = format;
        }

        private Texture2D() : this(1, 1) { }

        public TextureFormat format { get; }

        private Color[] Pixels => m_Pixels ?? (m_Pixels = new Color[m_Width * m_Height]);

        public Color GetPixel(int x, int y)
        {
            x = Mathf.Clamp(x, 0, m_Width - 1);
            y = Mathf.Clamp(y, 0, m_Height - 1);
            return Pixels[y * m_Width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            Pixels[y * m_Width + x] = color;
        }

        public Color[] GetPixels() => (Color[])Pixels.Clone();

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != m_Width * m_Height) return;
            m_Pixels = (Color[])colors.Clone();
        }

        /// <summary>Copies a rectangle of the active render target to (destX, destY). Nothing is ever drawn,
        /// so what it copies is blank: those pixels become transparent black.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            int w = (int)source.width, h = (int)source.height;
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                    SetPixel(destX + x, destY + y, new Color(0f, 0f, 0f, 0f));
        }

        /// <summary>Nothing to upload: the pixels are only held.</summary>
        public void Apply() { }

        public void Apply(bool updateMipmaps) { }

        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
    }
}
