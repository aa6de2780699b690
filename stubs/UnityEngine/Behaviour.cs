// Stand-in for UnityEngine.Behaviour (engine): a component that can be enabled or disabled.
// For a MonoBehaviour, turning it on or off sends OnEnable/OnDisable (see EngineLoop).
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
    }
}
