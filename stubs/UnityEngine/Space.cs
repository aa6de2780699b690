// Stand-in for UnityEngine.Space (engine): the frame Transform.Rotate/Translate work in.
namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }
}
