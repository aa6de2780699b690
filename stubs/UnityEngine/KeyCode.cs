// Stand-in for UnityEngine.KeyCode (engine): the keys the game reads, with the engine's names and values.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }
}
