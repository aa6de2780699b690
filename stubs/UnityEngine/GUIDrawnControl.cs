// Stand-in hook of the engine's immediate-mode GUI (no engine type): one control that the last OnGUI pass
// drew (GUI.LastDrawn), with its kind ("Button", "Label" or "Box"), its text and its place on the screen
// (GUI coordinates: from the top left, the groups and scroll views it was drawn in applied).
namespace UnityEngine
{
    public sealed class GUIDrawnControl
    {
        public GUIDrawnControl(string kind, string text, Rect screenRect)
        {
            Kind = kind;
            Text = text ?? "";
            ScreenRect = screenRect;
        }

        public string Kind { get; }

        public string Text { get; }

        public Rect ScreenRect { get; }
    }
}
