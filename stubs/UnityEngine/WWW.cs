// Stand-in for UnityEngine.WWW (engine): a download. A file:// address reads the file at once (text,
// bytes; an error when it is missing), and so does a jar:file:// address of an entry in the
// application package (`jar:file://<Application.dataPath>!/assets/<path>`, as on Android, whose
// package's assets/ are the streaming assets: here `<dataPath>/StreamingAssets/<path>`): the request
// is done as soon as it is made, so code that waits on isDone or yields it goes on at the next check.
// An http:// or https:// address is fetched for real
// with the platform's HTTP client, in the background as the engine does: isDone turns true once the
// answer has come (or the request failed); error is then null, or the HTTP status as "404 Not Found",
// or "Cannot connect to destination host" when no server answers. While the device has no network
// (Application.internetReachability NotReachable) such a request, as any other address, fails at
// once with that error and nothing is sent. Dispose cancels a request still running.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : YieldInstruction, IDisposable
    {
        private static readonly HttpClient s_Client = new HttpClient();
        private static int s_Running;

        private readonly string m_Url;
        private byte[] m_Bytes;
        private string m_Error;
        private volatile bool m_IsDone;
        private readonly CancellationTokenSource m_Cancel;

        public WWW(string url)
        {
            m_Url = url;
            if (IsHttp(url) && Application.internetReachability != NetworkReachability.NotReachable)
            {
                m_Cancel = new CancellationTokenSource();
                Interlocked.Increment(ref s_Running);
                Task.Run(() => Fetch(m_Cancel.Token));
                return;
            }
            m_IsDone = true;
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

        /// <summary>Stand-in's own: the http requests still running (the start program waits for them).</summary>
        public static int RunningRequests => Volatile.Read(ref s_Running);

        private static bool IsHttp(string url)
        {
            return url != null && (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase));
        }

        private async Task Fetch(CancellationToken cancel)
        {
            byte[] bytes = new byte[0];
            string error = null;
            try
            {
                using (HttpResponseMessage response = await s_Client.GetAsync(m_Url, cancel))
                {
                    bytes = await response.Content.ReadAsByteArrayAsync(cancel);
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (OperationCanceledException) when (cancel.IsCancellationRequested)
            {
                error = "Aborted";
            }
            catch (Exception)
            {
                error = "Cannot connect to destination host";
            }
            m_Bytes = bytes;
            m_Error = error;
            m_IsDone = true;
            Interlocked.Decrement(ref s_Running);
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

        public bool isDone => m_IsDone;

        public float progress => m_IsDone ? 1f : 0f;

        public string error => m_IsDone ? m_Error : null;

        public byte[] bytes => m_IsDone ? m_Bytes : new byte[0];

        public string text
        {
            get
            {
                if (!m_IsDone || m_Error != null) return "";
                using (var reader = new StreamReader(new MemoryStream(m_Bytes), Encoding.UTF8, true)) return reader.ReadToEnd();
            }
        }

        public void Dispose()
        {
            if (m_Cancel != null && !m_IsDone) m_Cancel.Cancel();
        }
    }
}
