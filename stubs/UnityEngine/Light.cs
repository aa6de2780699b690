// Stand-in for UnityEngine.Light (engine): a light. Nothing is lit; its settings are held.
namespace UnityEngine
{
    public sealed class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;

        public LightShadows shadows { get; set; } = LightShadows.None;
    }
}
