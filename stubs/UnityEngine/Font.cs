// Stand-in for UnityEngine.Font (engine): a font; art, held only.
namespace UnityEngine
{
    public sealed class Font : Object
    {
    }
}
