// Stand-in for UnityEngine.TextAsset (engine): the contents of a text or binary file in Assets/.
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        public TextAsset() : this("") { }

        public TextAsset(string text)
        {
            m_Bytes = Encoding.UTF8.GetBytes(text ?? "");
        }

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes ?? new byte[0];
        }

        public string text
        {
            get
            {
                using (StreamReader reader = new StreamReader(new MemoryStream(m_Bytes), Encoding.UTF8, true)) return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// This returns the held array itself, so writing into it changes the asset; the engine's
        /// bytes hands out a fresh copy on each read.
        /// </summary>
        public byte[] bytes => m_Bytes;

        public override string ToString() => text;
    }
}
