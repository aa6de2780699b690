// Stand-in for UnityEngine.Rendering.LightProbeUsage (engine): light probe use of a Renderer (held only).
namespace UnityEngine.Rendering
{
    public enum LightProbeUsage
    {
        Off = 0,
        BlendProbes = 1,
        UseProxyVolume = 2
    }
}
