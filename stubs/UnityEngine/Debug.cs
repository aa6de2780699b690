// Stand-in for UnityEngine.Debug (engine): logs to the console (stdout), warnings and errors
// with a prefix; drawing calls do nothing (no renderer).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        private static bool s_IsDebugBuild;

        /// <summary>False, as in a release player, unless the start program sets it.</summary>
        public static bool isDebugBuild => s_IsDebugBuild;

        /// <summary>Stand-in's own: lets the start program or tests say this is a development build.</summary>
        public static void SetDebugBuild(bool value) { s_IsDebugBuild = value; }

        /// <summary>Stand-in's own: every line logged (type, text), for the start program or tests to watch.</summary>
        public static event Action<string, string> LogWritten;

        private static void Write(string type, string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Out.WriteLine(prefix + text);
            LogWritten?.Invoke(type, text);
        }

        public static void Log(object message) => Write("Log", "", message);
        public static void LogFormat(string format, params object[] args) => Write("Log", "", string.Format(format, args));

        public static void LogWarning(object message) => Write("Warning", "Warning: ", message);
        public static void LogWarningFormat(string format, params object[] args) => Write("Warning", "Warning: ", string.Format(format, args));

        public static void LogError(object message) => Write("Error", "Error: ", message);
        public static void LogErrorFormat(string format, params object[] args) => Write("Error", "Error: ", string.Format(format, args));

        public static void LogException(Exception exception) => Write("Exception", "Exception: ", exception);

        /// <summary>Pauses the editor; a player ignores it.</summary>
        public static void Break() { }

        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
