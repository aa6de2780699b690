// Stand-in for UnityEngine.RenderSettings (engine): the scene's lighting settings (held only).
namespace UnityEngine
{
    public sealed class RenderSettings
    {
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
    }
}
