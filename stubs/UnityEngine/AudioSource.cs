// Stand-in for UnityEngine.AudioSource (engine): plays a sound. Nothing is heard: the clip and settings
// are held, and whether it plays (until Stop, or until a clip that does not loop has run its length).
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        private bool m_Playing;
        private float m_StartTime;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public float pitch { get; set; } = 1f;

        public bool loop { get; set; }

        public bool isPlaying
            => m_Playing && (loop || (clip != null && Time.unscaledTime - m_StartTime < clip.length / Mathf.Max(Mathf.Abs(pitch), 0.0001f)));

        public void Play()
        {
            m_Playing = true;
            m_StartTime = Time.unscaledTime;
        }

        public void Stop() => m_Playing = false;
    }
}
