// Stand-in for UnityEngine.ParticleEmitter (engine, legacy particles): nothing is drawn; whether it
// emits, and how many particles it was asked to emit, are held.
namespace UnityEngine
{
    public class ParticleEmitter : Component
    {
        internal int m_Emitted;

        public bool emit { get; set; } = true;

        public void Emit() => m_Emitted++;
    }
}
