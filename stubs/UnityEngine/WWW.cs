// Stand-in for UnityEngine.WWW (engine): a download. The machine is taken as offline: a file:// address
// reads the file at once (text, bytes; an error when it is missing), and so does a jar:file:// address
// of an entry in the application package (`jar:file://<Application.dataPath>!/assets/<path>`, as on
// Android, whose package's assets/ are the streaming assets: here `<dataPath>/StreamingAssets/<path>`);
// any other address fails at once with an error, as it would with no network. The request is done as
// soon as it is made, so code that waits on isDone or yields it goes on at the next check.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW : YieldInstruction, IDisposable
    {
        private readonly string m_Url;
        private readonly byte[] m_Bytes;
        private readonly string m_Error;

        public WWW(string url)
        {
            m_Url = url;
            string path = FilePathOf(url);
            if (path == null)
            {
                m_Error = "Cannot connect to destination host";
                m_Bytes = new byte[0];
                return;
            }
            try
            {
                m_Bytes = File.ReadAllBytes(path);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                m_Error = "Couldn't open file " + path;
                m_Bytes = new byte[0];
            }
        }

        /// <summary>The local path of a file:// address or of a package entry (jar:file://...!/assets/...),
        /// or null for any other address.</summary>
        private static string FilePathOf(string url)
        {
            int entry = url == null ? -1 : url.IndexOf("!/assets/", StringComparison.Ordinal);
            if (entry > 0 && url.StartsWith("jar:file://", StringComparison.OrdinalIgnoreCase))
                return Path.Combine(FilePathOf(url.Substring(4, entry - 4)), "StreamingAssets", Uri.UnescapeDataString(url.Substring(entry + 9)));
            if (url == null || !url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) return null;
            string path = url.Substring("file://".Length);
            // file:///C:/x on Windows names C:/x; file:///x elsewhere names /x.
            if (path.Length > 2 && path[0] == '/' && path[2] == ':') path = path.Substring(1);
            return Uri.UnescapeDataString(path);
        }

        public string url => m_Url;

        public bool isDone => true;

        public float progress => 1f;

        public string error => m_Error;

        public byte[] bytes => m_Bytes;

        public string text
        {
            get
            {
                if (m_Error != null) return "";
                using (var reader = new StreamReader(new MemoryStream(m_Bytes), Encoding.UTF8, true)) return reader.ReadToEnd();
            }
        }

        public void Dispose() { }
    }
}
