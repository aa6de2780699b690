// Stand-in for UnityEngine.AudioSettings (engine): the audio system's settings and clock. With no sound
// output, the audio clock runs with real (unscaled) time since the start.
namespace UnityEngine
{
    public sealed class AudioSettings
    {
        public static double dspTime => Time.unscaledTime;
    }
}
