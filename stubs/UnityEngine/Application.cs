// Stand-in for UnityEngine.Application (engine): folders, platform and language of the player.
// The start program sets the folders (and may set platform and language) through the Set... methods,
// which are the stand-in's own. Quit asks the frame loop to end; OpenURL only logs the address.
// internetReachability is what the start program sets (its --network option): NotReachable unless told.
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        private static string s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "engine-standin", "persistent");
        private static string s_TemporaryCachePath = Path.Combine(Path.GetTempPath(), "engine-standin", "cache");
        private static string s_DataPath = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
        private static string s_StreamingAssetsPath = Path.Combine(Directory.GetCurrentDirectory(), "Assets", "StreamingAssets");
        private static RuntimePlatform s_Platform = RuntimePlatform.Android;
        private static SystemLanguage s_SystemLanguage = SystemLanguage.English;
        private static NetworkReachability s_InternetReachability = NetworkReachability.NotReachable;

        public static string persistentDataPath => s_PersistentDataPath;
        public static string temporaryCachePath => s_TemporaryCachePath;
        public static string dataPath => s_DataPath;
        public static string streamingAssetsPath => s_StreamingAssetsPath;

        public static RuntimePlatform platform => s_Platform;
        public static bool isEditor => false;
        public static SystemLanguage systemLanguage => s_SystemLanguage;
        public static NetworkReachability internetReachability => s_InternetReachability;

        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        public static void Quit() => EngineLoop.Quit();

        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        // ---- the stand-in's own setters, for the start program and tests ----

        public static void SetPersistentDataPath(string path) { s_PersistentDataPath = path; }
        public static void SetTemporaryCachePath(string path) { s_TemporaryCachePath = path; }
        public static void SetDataPath(string path) { s_DataPath = path; }
        public static void SetStreamingAssetsPath(string path) { s_StreamingAssetsPath = path; }
        public static void SetPlatform(RuntimePlatform value) { s_Platform = value; }
        public static void SetSystemLanguage(SystemLanguage value) { s_SystemLanguage = value; }
        public static void SetInternetReachability(NetworkReachability value) { s_InternetReachability = value; }
    }
}
