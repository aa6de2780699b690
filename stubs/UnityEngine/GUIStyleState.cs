// Stand-in for UnityEngine.GUIStyleState (engine, immediate-mode GUI): the look of a style in one state.
namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }
}
