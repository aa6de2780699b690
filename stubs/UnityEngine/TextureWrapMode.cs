// Stand-in for UnityEngine.TextureWrapMode (engine): wrap mode of a texture (held only).
namespace UnityEngine
{
    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1
    }
}
