// Stand-in for UnityEngine.Behaviour (engine): a component that can be enabled or disabled.
// For a MonoBehaviour, turning it on or off sends OnEnable/OnDisable (see EngineLoop). An engine
// component that works each frame (the Animator) registers with EngineLoop.RegisterEngineBehaviour and
// overrides the two hooks below.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                EngineLoop.OnBehaviourEnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => m_Enabled && !m_Destroyed && m_GameObject != null && m_GameObject.activeInHierarchy;

        /// <summary>Stand-in's own: the engine's per-frame work of a registered engine component, called
        /// once a frame (after Update and the coroutines, before LateUpdate) while it is enabled and its
        /// object is active.</summary>
        internal virtual void OnEngineUpdate() { }

        /// <summary>Stand-in's own: called when an enabled engine component (not a script) stops running,
        /// because it is disabled or its object becomes inactive.</summary>
        internal virtual void OnEngineDisable() { }
    }
}
