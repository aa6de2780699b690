// Stand-in for UnityEngine.GUIContent (engine, immediate-mode GUI): the text or image of a control.
namespace UnityEngine
{
    public class GUIContent
    {
        public GUIContent() { }

        public GUIContent(string text)
        {
            this.text = text;
        }

        public string text { get; set; } = "";

        public Texture image { get; set; }
    }
}
