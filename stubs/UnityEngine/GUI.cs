// Stand-in for UnityEngine.GUI (engine, immediate-mode GUI): draws nothing. The engine loop calls OnGUI
// on the enabled scripts once a frame (after LateUpdate); each control drawn in that pass is recorded at
// its place on the screen (groups and scroll views move what is drawn inside them), and the start program
// reads what the last pass drew (LastDrawn). A click (Click, a touch or mouse press and release at a
// point of the screen) is handled in the next pass, as the engine's mouse-up event: the first button
// drawn there whose place holds the point returns true; the other controls answer as if never used (a
// scroll view keeps its position). Focus names and colour are held.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUI
    {
        private static GUISkin s_Skin;
        private static string s_NextControlName;
        private static string s_Focused = "";
        private static readonly List<Vector2> s_Offsets = new List<Vector2>();
        private static List<GUIDrawnControl> s_Drawing = new List<GUIDrawnControl>();
        private static List<GUIDrawnControl> s_LastDrawn = new List<GUIDrawnControl>();
        private static Vector2? s_PendingClick;
        private static Vector2? s_Click;

        static GUI()
        {
            EngineLoop.Resetting += () =>
            {
                s_Offsets.Clear();
                s_Drawing = new List<GUIDrawnControl>();
                s_LastDrawn = new List<GUIDrawnControl>();
                s_PendingClick = null;
                s_Click = null;
                s_Focused = "";
                s_NextControlName = null;
            };
        }

        public static GUISkin skin
        {
            get => s_Skin ?? (s_Skin = GUISkin.CreateDefault());
            set => s_Skin = value;
        }

        public static Color color { get; set; } = Color.white;

        /// <summary>What the last OnGUI pass drew, in drawing order.</summary>
        public static IReadOnlyList<GUIDrawnControl> LastDrawn => s_LastDrawn;

        /// <summary>A press and release at a point of the screen (GUI coordinates), handled in the next pass.</summary>
        public static void Click(Vector2 screenPoint) => s_PendingClick = screenPoint;

        /// <summary>Starts an OnGUI pass (called by the engine loop).</summary>
        internal static void BeginPass()
        {
            s_Offsets.Clear();
            s_Drawing = new List<GUIDrawnControl>();
            s_Click = s_PendingClick;
            s_PendingClick = null;
        }

        /// <summary>Ends an OnGUI pass: what it drew becomes LastDrawn; a click no button took is gone.</summary>
        internal static void EndPass()
        {
            s_LastDrawn = s_Drawing;
            s_Click = null;
        }

        private static Vector2 Offset => s_Offsets.Count > 0 ? s_Offsets[s_Offsets.Count - 1] : Vector2.zero;

        private static Rect Record(string kind, Rect position, string text)
        {
            s_NextControlName = null;
            Vector2 o = Offset;
            Rect screen = new Rect(position.x + o.x, position.y + o.y, position.width, position.height);
            s_Drawing.Add(new GUIDrawnControl(kind, text, screen));
            return screen;
        }

        public static void Label(Rect position, string text) => Record("Label", position, text);
        public static void Label(Rect position, Texture image) => Record("Label", position, "");
        public static void Label(Rect position, GUIContent content, GUIStyle style) => Record("Label", position, content?.text);

        public static void Box(Rect position, string text) => Record("Box", position, text);

        public static void BeginGroup(Rect position) => s_Offsets.Add(Offset + new Vector2(position.x, position.y));

        public static void EndGroup()
        {
            if (s_Offsets.Count > 0) s_Offsets.RemoveAt(s_Offsets.Count - 1);
        }

        public static bool Button(Rect position, string text)
        {
            Rect screen = Record("Button", position, text);
            if (s_Click is Vector2 p && p.x >= screen.xMin && p.x < screen.xMax && p.y >= screen.yMin && p.y < screen.yMax)
            {
                s_Click = null;
                return true;
            }
            return false;
        }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            s_Offsets.Add(Offset + new Vector2(position.x - scrollPosition.x, position.y - scrollPosition.y));
            return scrollPosition;
        }

        public static void EndScrollView() => EndGroup();
        public static void EndScrollView(bool handleScrollWheel) => EndGroup();

        public static void SetNextControlName(string name) { s_NextControlName = name; }

        public static void FocusControl(string name) { s_Focused = name ?? ""; }

        public static string GetNameOfFocusedControl() => s_Focused;
    }
}
