// Stand-in for UnityEngine.AudioClip (engine): a sound; art, held only (a blank clip lasts 0 seconds).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; set; }
    }
}
