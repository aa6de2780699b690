// Stand-in for UnityEngine.AudioListener (engine): the ears of the scene. Nothing is heard; the master
// volume is held.
namespace UnityEngine
{
    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }
}
