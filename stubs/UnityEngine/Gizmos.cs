// Stand-in for UnityEngine.Gizmos (engine, editor drawing): nothing is drawn; the colour is held.
namespace UnityEngine
{
    public sealed class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
