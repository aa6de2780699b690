// Stand-in for UnityEngine.Sprite (engine): a part of a texture to draw. The game only holds references
// to sprites, so it holds nothing itself.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
