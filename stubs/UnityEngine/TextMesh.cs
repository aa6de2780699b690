// Stand-in for UnityEngine.TextMesh (engine): text drawn in the scene. Nothing is drawn; the text is held.
namespace UnityEngine
{
    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
    }
}
