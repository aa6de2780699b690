// Stand-in for UnityEngine.GUI (engine, immediate-mode GUI): draws nothing. Controls answer as if never
// used (a button is not pressed, a scroll view keeps its position); focus names and colour are held.
namespace UnityEngine
{
    public class GUI
    {
        private static GUISkin s_Skin;
        private static string s_NextControlName;
        private static string s_Focused = "";

        public static GUISkin skin
        {
            get => s_Skin ?? (s_Skin = GUISkin.CreateDefault());
            set => s_Skin = value;
        }

        public static Color color { get; set; } = Color.white;

        public static void Label(Rect position, string text) { s_NextControlName = null; }
        public static void Label(Rect position, Texture image) { s_NextControlName = null; }
        public static void Label(Rect position, GUIContent content, GUIStyle style) { s_NextControlName = null; }

        public static void Box(Rect position, string text) { s_NextControlName = null; }

        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }

        public static bool Button(Rect position, string text)
        {
            s_NextControlName = null;
            return false;
        }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) => scrollPosition;
        public static void EndScrollView() { }
        public static void EndScrollView(bool handleScrollWheel) { }

        public static void SetNextControlName(string name) { s_NextControlName = name; }

        public static void FocusControl(string name) { s_Focused = name ?? ""; }

        public static string GetNameOfFocusedControl() => s_Focused;
    }
}
