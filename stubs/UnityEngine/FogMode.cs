// Stand-in for UnityEngine.FogMode (engine): fog falloff held by RenderSettings.
namespace UnityEngine
{
    public enum FogMode
    {
        Linear = 1,
        Exponential = 2,
        ExponentialSquared = 3
    }
}
