// Stand-in for UnityEngine.Cursor (engine): the mouse cursor; there is no window, its visibility is held.
namespace UnityEngine
{
    public sealed class Cursor
    {
        public static bool visible { get; set; } = true;
    }
}
