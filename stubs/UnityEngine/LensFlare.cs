// Stand-in for UnityEngine.LensFlare (engine): a lens flare. Nothing is drawn; its settings are held.
namespace UnityEngine
{
    public sealed class LensFlare : Behaviour
    {
        public float brightness { get; set; } = 1f;
    }
}
