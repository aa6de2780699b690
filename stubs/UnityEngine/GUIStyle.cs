// Stand-in for UnityEngine.GUIStyle (engine, immediate-mode GUI): how a control looks. Nothing is drawn:
// the settings are held. CalcSize has no font to measure with, so it sizes text as a fixed-pitch font of
// fontSize pixels (13 when 0): 0.6 em a character, 1.2 em a line.
namespace UnityEngine
{
    public class GUIStyle
    {
        public GUIStyle() { }

        public GUIStyleState normal { get; set; } = new GUIStyleState();

        public int fontSize { get; set; }

        public float fixedWidth { get; set; }

        public float fixedHeight { get; set; }

        public Vector2 CalcSize(GUIContent content)
        {
            float em = fontSize > 0 ? fontSize : 13f;
            string[] lines = (content?.text ?? "").Split('\n');
            int longest = 0;
            foreach (string line in lines) if (line.Length > longest) longest = line.Length;
            float width = fixedWidth > 0f ? fixedWidth : longest * em * 0.6f;
            float height = fixedHeight > 0f ? fixedHeight : lines.Length * em * 1.2f;
            return new Vector2(width, height);
        }
    }
}
