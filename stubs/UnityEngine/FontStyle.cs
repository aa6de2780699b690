// Stand-in for UnityEngine.FontStyle (engine): the style of a font (held only).
namespace UnityEngine
{
    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3
    }
}
