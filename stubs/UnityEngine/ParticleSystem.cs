// Stand-in for UnityEngine.ParticleSystem (engine): a particle effect. Nothing is drawn; whether it plays
// is kept: it plays from the start (as with "play on awake"), until Stop or, when it does not loop, until
// its duration has passed since it last started playing.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        private bool m_Playing = true;
        private float m_StartTime = Time.time;

        public float duration { get; set; } = 5f;

        public bool loop { get; set; } = true;

        public float emissionRate { get; set; } = 10f;

        public bool isPlaying => m_Playing && (loop || Time.time - m_StartTime < duration);

        public void Play()
        {
            m_Playing = true;
            m_StartTime = Time.time;
        }

        public void Stop() => m_Playing = false;

        /// <summary>With no particles simulated, alive means still playing.</summary>
        public bool IsAlive() => isPlaying;
    }
}
