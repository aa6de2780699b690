// The start program's settings, from its arguments and environment (see Usage).
using System;
using System.Globalization;
using System.IO;

namespace Player
{
    public sealed class PlayerOptions
    {
        public const string DataPathVariable = "PLAYER_DATA_PATH";

        public const string Usage =
            "usage: Player [--data-path DIR] [--assets DIR] [--language NAME] [--network none|lan|carrier] [--fps N] [--boot-frames N] [--settle-frames N] [--frames N]\n" +
            "  --data-path DIR     the game's writable folder (Application.persistentDataPath); also $" + DataPathVariable + ";\n" +
            "                      default: <local application data>/baseball-player, else ./.player-data\n" +
            "  --assets DIR        the Assets folder (default: found upward from the current folder, then from the program)\n" +
            "  --language NAME     the device's language (Application.systemLanguage): English (default), French, Spanish, German\n" +
            "  --network KIND      the device's network (Application.internetReachability): none (default), lan, carrier\n" +
            "  --fps N             frames per second of game time (default 30)\n" +
            "  --boot-frames N     the most frames run at the start while waiting for the start menu (default 9000)\n" +
            "  --settle-frames N   the most frames run after a typed key while the screens change and no download runs (default 900)\n" +
            "  --frames N          the most frames run in all; the program ends there (default: no limit)\n" +
            "Typed lines: keys to hold for one frame (e.g. Return, DownArrow, Escape; several with spaces),\n" +
            "  'tap NAME' (a touch on the button with that label or name), 'wait N' (N frames),\n" +
            "  'show' (contexts, touch targets and labels on screen), 'keys' (the key names), 'quit'.";

        /// <summary>Application.persistentDataPath.</summary>
        public string DataPath;

        /// <summary>The Assets folder (Resources.AssetsRoot); streamingAssetsPath is its StreamingAssets.</summary>
        public string AssetsPath;

        /// <summary>Application.systemLanguage.</summary>
        public UnityEngine.SystemLanguage Language = UnityEngine.SystemLanguage.English;

        /// <summary>Application.internetReachability.</summary>
        public UnityEngine.NetworkReachability Network = UnityEngine.NetworkReachability.NotReachable;

        public int FramesPerSecond = 30;

        public int BootFrames = 9000;

        public int SettleFrames = 900;

        /// <summary>0: no limit.</summary>
        public long FrameLimit;

        public float DeltaTime => 1f / FramesPerSecond;

        /// <summary>The options from the arguments; null (with the reason in error) when they are wrong.</summary>
        public static PlayerOptions Parse(string[] args, Func<string, string> environment, out string error)
        {
            PlayerOptions options = new PlayerOptions();
            error = null;
            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (arg)
                {
                    case "--data-path": options.DataPath = value; i++; break;
                    case "--assets": options.AssetsPath = value; i++; break;
                    case "--language":
                        if (value != null && (int.TryParse(value, out _) || !Enum.TryParse(value, true, out options.Language)))
                            error = "--language needs one of " + string.Join(", ", Enum.GetNames(typeof(UnityEngine.SystemLanguage)));
                        i++;
                        break;
                    case "--network":
                        if (value == "none") options.Network = UnityEngine.NetworkReachability.NotReachable;
                        else if (value == "lan") options.Network = UnityEngine.NetworkReachability.ReachableViaLocalAreaNetwork;
                        else if (value == "carrier") options.Network = UnityEngine.NetworkReachability.ReachableViaCarrierDataNetwork;
                        else if (value != null) error = "--network needs none, lan or carrier";
                        i++;
                        break;
                    case "--fps": options.FramesPerSecond = (int)Number(arg, value, 1, ref error); i++; break;
                    case "--boot-frames": options.BootFrames = (int)Number(arg, value, 0, ref error); i++; break;
                    case "--settle-frames": options.SettleFrames = (int)Number(arg, value, 0, ref error); i++; break;
                    case "--frames": options.FrameLimit = Number(arg, value, 0, ref error); i++; break;
                    case "-h":
                    case "--help":
                        error = "";
                        return null;
                    default:
                        error = "unknown argument '" + arg + "'";
                        return null;
                }
                if (error != null) return null;
                if (value == null && arg.StartsWith("--", StringComparison.Ordinal))
                {
                    error = arg + " needs a value";
                    return null;
                }
            }

            if (string.IsNullOrEmpty(options.DataPath)) options.DataPath = environment(DataPathVariable);
            if (string.IsNullOrEmpty(options.DataPath)) options.DataPath = DefaultDataPath();
            options.DataPath = Path.GetFullPath(options.DataPath);

            options.AssetsPath = string.IsNullOrEmpty(options.AssetsPath) ? FindAssets() : Path.GetFullPath(options.AssetsPath);
            if (options.AssetsPath == null)
            {
                error = "no Assets folder found above the current folder or the program; give one with --assets";
                return null;
            }
            return options;
        }

        private static long Number(string arg, string value, long min, ref string error)
        {
            if (value != null && long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out long n) && n >= min) return n;
            error = arg + " needs a whole number of at least " + min;
            return 0;
        }

        private static string DefaultDataPath()
        {
            string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            return string.IsNullOrEmpty(local) ? Path.Combine(Directory.GetCurrentDirectory(), ".player-data") : Path.Combine(local, "baseball-player");
        }

        /// <summary>The repository's Assets folder: the first folder upward from the current folder, then
        /// from the program's own folder, that holds both Assets/ and src/.</summary>
        private static string FindAssets()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    string assets = Path.Combine(d.FullName, "Assets");
                    if (Directory.Exists(assets) && Directory.Exists(Path.Combine(d.FullName, "src"))) return assets;
                }
            }
            return null;
        }
    }
}
