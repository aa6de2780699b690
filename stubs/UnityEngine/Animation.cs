// Stand-in for UnityEngine.Animation (engine, legacy animation): plays clips by name. Nothing moves: the
// clip last played is held as playing until Stop. The clips are art and absent, so each name asked for
// has a blank state of its own.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        private string m_Playing;

        /// <summary>The name of the clip Play() plays.</summary>
        public string clipName { get; set; } = "";

        public AnimationState this[string name]
        {
            get
            {
                if (name == null) return null;
                if (!m_States.TryGetValue(name, out AnimationState s)) m_States[name] = s = new AnimationState(name);
                return s;
            }
        }

        public bool isPlaying => m_Playing != null;

        public bool IsPlaying(string name) => m_Playing == name;

        public bool Play() => Play(clipName);

        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null) return false;
            s.enabled = true;
            s.time = 0f;
            m_Playing = animation;
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState s in m_States.Values)
            {
                s.enabled = false;
                s.time = 0f;
            }
            m_Playing = null;
        }
    }
}
