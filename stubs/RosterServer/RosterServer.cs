// Stand-in for the game's roster server: the web server from which the game downloads roster updates
// (RosterServerTypeExt.GetUrl: http://<RosterServerAddress>/rbi17-client-bundles-<type>/Android/).
// It serves, on a port of this machine, the two files the code asks for there:
//   Version.rtcheck        the version file DownloadVersionFileTask fetches and UpdateLocalRosterTask
//                          reads: a Jenkins96 hash of the rest, then for the roster (entry 0) and each
//                          of the 32 teams (entries 1..32, their pictures) its version and format
//                          version. The server has no team pictures: their versions are -1, as the
//                          game holds them while it has none.
//   UpdatedRoster.archive  the roster archive DownloadRosterFileTask fetches, ValidateRosterTask checks
//                          and the bundle loader reads (Archive.cs): a 16-byte header (hash of the
//                          header and file table, version, format version, file count), one 136-byte
//                          entry per file (offset, length, path), then each file as its Jenkins96 hash
//                          and its bytes. Its one file is the bundle UpdatedTeamInfo.rtcheck, which
//                          holds the roster's lists under the asset names the game streams them by
//                          (GameConstants/SimulationData/<file name>).
// Both are built at the start from the files of the roster folder (by default Roster/, next to the
// program): Version.json (the roster's version and format version) and every other *.json file (a
// list of the roster, in the engine stand-in's asset form). The hashes are computed with the game's
// own Jenkins96. --damaged serves the archive with a wrong hash on its file, as a damaged download.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using GameFramework.Hash;

namespace RosterServer
{
    public sealed class RosterServer : IDisposable
    {
        /// <summary>The port the game's shipped RosterServerAddress (localhost:8617) names.</summary>
        public const int DefaultPort = 8617;

        /// <summary>The folder RosterServerTypeExt.GetUrl builds for the Live server type on Android.</summary>
        public const string ServerFolder = "/rbi17-client-bundles-live/Android/";

        private const string kAssetFolder = "GameConstants/SimulationData/";
        private const int kVersionEntries = 33;

        private readonly Dictionary<string, byte[]> _files = new Dictionary<string, byte[]>(StringComparer.Ordinal);
        private readonly HttpListener _listener = new HttpListener();
        private readonly TextWriter _log;

        /// <summary>Builds the files from the roster folder and serves them on the port (0: a free one).</summary>
        public RosterServer(string rosterFolder, int port, bool damaged, TextWriter log)
        {
            _log = log ?? TextWriter.Null;
            using (JsonDocument version = JsonDocument.Parse(File.ReadAllText(Path.Combine(rosterFolder, "Version.json"))))
            {
                RosterVersion = version.RootElement.GetProperty("RosterVersion").GetInt32();
                FormatVersion = version.RootElement.GetProperty("RosterFormatVersion").GetInt32();
            }
            _files[ServerFolder + Game.RosterUpdateTask.kVersionFileName] = VersionFile(RosterVersion, FormatVersion);
            string bundleName = Game.BundleUtils.kUpdatedPrefix + Game.BundleUtils.kTeamInfo + GameFramework.Content.ReleaseTask.kReleaseExtension;
            byte[] bundle = Bundle(Directory.GetFiles(rosterFolder, "*.json").Where(f => Path.GetFileName(f) != "Version.json").OrderBy(f => f, StringComparer.Ordinal));
            _files[ServerFolder + Game.RosterUpdateTask.kRosterFileName] = ArchiveFile(RosterVersion, FormatVersion, bundleName, bundle, damaged);

            Port = port != 0 ? port : FreePort();
            _listener.Prefixes.Add("http://localhost:" + Port + "/");
            _listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "RosterServer" }.Start();
        }

        public int Port { get; }

        public int RosterVersion { get; }

        public int FormatVersion { get; }

        /// <summary>The paths served.</summary>
        public IEnumerable<string> Paths => _files.Keys;

        public void Dispose()
        {
            if (_listener.IsListening) _listener.Stop();
            _listener.Close();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                string path = context.Request.Url.AbsolutePath;
                HttpListenerResponse response = context.Response;
                try
                {
                    if (context.Request.HttpMethod == "GET" && _files.TryGetValue(path, out byte[] data))
                    {
                        response.StatusCode = 200;
                        response.ContentType = "application/octet-stream";
                        response.ContentLength64 = data.Length;
                        response.OutputStream.Write(data, 0, data.Length);
                    }
                    else
                    {
                        response.StatusCode = 404;
                    }
                    _log.WriteLine("[roster-server] " + context.Request.HttpMethod + " " + path + " " + response.StatusCode);
                    response.Close();
                }
                catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException)
                {
                    // The game gave up on the request.
                }
            }
        }

        /// <summary>The version file: its hash, then version and format version of the roster and of each team's pictures.</summary>
        public static byte[] VersionFile(int rosterVersion, int formatVersion)
        {
            byte[] file = new byte[4 + kVersionEntries * 8];
            for (int i = 0; i < kVersionEntries; i++)
            {
                BitConverter.GetBytes(i == 0 ? rosterVersion : -1).CopyTo(file, 4 + i * 8);
                BitConverter.GetBytes(formatVersion).CopyTo(file, 8 + i * 8);
            }
            BitConverter.GetBytes(Jenkins96.ComputeHash(file, 4, file.Length - 4)).CopyTo(file, 0);
            return file;
        }

        /// <summary>An archive of one file, laid out as Archive reads it; damaged: the file's hash is wrong.</summary>
        public static byte[] ArchiveFile(int version, int formatVersion, string path, byte[] content, bool damaged)
        {
            int header = global::Archive.GetHeaderSize(1);
            byte[] file = new byte[header + 4 + content.Length];
            BitConverter.GetBytes(version).CopyTo(file, 4);
            BitConverter.GetBytes(formatVersion).CopyTo(file, 8);
            BitConverter.GetBytes(1).CopyTo(file, global::Archive.kFileCountOffset);
            BitConverter.GetBytes(header).CopyTo(file, global::Archive.GetHeaderSize(0));
            BitConverter.GetBytes(content.Length).CopyTo(file, global::Archive.GetHeaderSize(0) + 4);
            Encoding.ASCII.GetBytes(path).CopyTo(file, global::Archive.GetHeaderSize(0) + 8);
            content.CopyTo(file, header + 4);
            int contentHash = Jenkins96.ComputeHash(content);
            BitConverter.GetBytes(damaged ? contentHash + 1 : contentHash).CopyTo(file, header);
            BitConverter.GetBytes(Jenkins96.ComputeHash(file, 4, header - 4)).CopyTo(file, 0);
            return file;
        }

        /// <summary>A bundle (the engine stand-in's form) of the lists, each named after its file.</summary>
        private static byte[] Bundle(IEnumerable<string> listFiles)
        {
            List<string> names = listFiles.Select(f => kAssetFolder + Path.GetFileNameWithoutExtension(f)).ToList();
            StringBuilder json = new StringBuilder("{\n\"assets\":{\n\"__mainAsset__\":{\"type\":\"AssetBundleContent\",\"fields\":{\"Content\":");
            json.Append(JsonSerializer.Serialize(names)).Append("}}");
            foreach (string file in listFiles)
            {
                json.Append(",\n").Append(JsonSerializer.Serialize(kAssetFolder + Path.GetFileNameWithoutExtension(file))).Append(':').Append(File.ReadAllText(file).Trim());
            }
            json.Append("\n}\n}\n");
            return Encoding.UTF8.GetBytes(json.ToString());
        }

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }

    public static class Program
    {
        private const string Usage =
            "usage: RosterServer [--port N] [--roster DIR] [--damaged]\n" +
            "  --port N      the port on this machine (default " + "8617" + ", as the game's RosterServerAddress localhost:8617)\n" +
            "  --roster DIR  the roster folder (default: Roster/ next to the program)\n" +
            "  --damaged     serve the roster archive with a wrong hash on its file";

        public static int Main(string[] args)
        {
            int port = RosterServer.DefaultPort;
            string folder = Path.Combine(AppContext.BaseDirectory, "Roster");
            bool damaged = false;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length && int.TryParse(args[i + 1], out port) && port > 0) i++;
                else if (args[i] == "--roster" && i + 1 < args.Length) folder = args[++i];
                else if (args[i] == "--damaged") damaged = true;
                else
                {
                    Console.WriteLine(Usage);
                    return args[i] == "--help" || args[i] == "-h" ? 0 : 2;
                }
            }
            using (RosterServer server = new RosterServer(folder, port, damaged, Console.Out))
            {
                Console.WriteLine("[roster-server] roster version " + server.RosterVersion + (damaged ? " (archive damaged)" : "") + ", serving on http://localhost:" + server.Port + ":");
                foreach (string path in server.Paths) Console.WriteLine("[roster-server]   " + path);
                Console.WriteLine("[roster-server] Ctrl+C stops it");
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
