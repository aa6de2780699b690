// Stand-in for UnityEngine.GUISkin (engine, immediate-mode GUI): the styles of the controls (held only).
namespace UnityEngine
{
    public sealed class GUISkin : ScriptableObject
    {
        public Font font { get; set; }

        public GUIStyle label { get; set; } = new GUIStyle();

        public GUIStyle verticalScrollbar { get; set; } = new GUIStyle();

        public GUIStyle verticalScrollbarThumb { get; set; } = new GUIStyle();

        internal static GUISkin CreateDefault() => CreateInstance<GUISkin>();
    }
}
