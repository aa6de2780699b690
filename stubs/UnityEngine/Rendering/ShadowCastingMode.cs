// Stand-in for UnityEngine.Rendering.ShadowCastingMode (engine): shadow casting of a Renderer (held only).
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off = 0,
        On = 1,
        TwoSided = 2,
        ShadowsOnly = 3
    }
}
