// Stand-in for UnityEngine.LightShadows (engine): shadow kind of a Light (held only).
namespace UnityEngine
{
    public enum LightShadows
    {
        None = 0,
        Hard = 1,
        Soft = 2
    }
}
