// Stand-in for UnityEngine.Animation (engine, legacy animation): plays clips by name. Nothing moves: the
// clip last played is held as playing until Stop. The clips are art and mostly absent, so each name asked
// for has a blank state of its own. Where a view gives the component its default clip (`clip`, an
// AnimationClip asset with a length and events, see AnimationClip.cs), playing that clip runs with time
// as the engine's does: each frame (EngineLoop's engine update) its time moves on by Time.deltaTime *
// speed, each event whose time has come is sent to the scripts of the object as an Animator sends it
// (see Animator.cs), and at its end the clip stops (the legacy default wrap mode, Once).
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        private string m_Playing;
        private float m_FiredUpTo;

        /// <summary>The name of the clip Play() plays when the component has no default clip.</summary>
        public string clipName { get; set; } = "";

        /// <summary>The default clip, the one Play() plays.</summary>
        public AnimationClip clip { get; set; }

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

        public bool Play() => Play(clip != null ? clip.name : clipName);

        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null) return false;
            s.enabled = true;
            s.time = 0f;
            m_Playing = animation;
            m_FiredUpTo = -1f;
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

        internal override void OnComponentAdded()
        {
            base.OnComponentAdded();
            // a prefab's Animation never plays; its clones register when they are made
            if (!EngineLoop.IsAsset(m_GameObject)) EngineLoop.RegisterEngineBehaviour(this);
        }

        /// <summary>Moves the default clip on while it plays, sends its events and stops it at its end.</summary>
        internal override void OnEngineUpdate()
        {
            if (m_Playing == null || clip == null || m_Playing != clip.name) return;
            AnimationState s = this[m_Playing];
            s.time += Time.deltaTime * s.speed;
            List<AnimationEvent> due = new List<AnimationEvent>();
            foreach (AnimationEvent e in clip.events ?? new AnimationEvent[0])
                if (e != null && e.time > m_FiredUpTo && e.time <= s.time) due.Add(e);
            due.Sort((a, b) => a.time.CompareTo(b.time));
            m_FiredUpTo = s.time;
            if (s.time >= clip.length) Stop();
            foreach (AnimationEvent e in due) Send(e);
        }

        /// <summary>Sends one event to the scripts of this object, as an Animator sends its events.</summary>
        private void Send(AnimationEvent e)
        {
            bool received = false;
            foreach (Component c in m_GameObject.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                foreach (MethodInfo m in EngineMessages.FindAll(mb.GetType(), e.functionName ?? ""))
                {
                    if (!Animator.TryArgument(m, e, out object value, out bool pass)) continue;
                    received = true;
                    EngineMessages.Call(mb, m, value, pass);
                    break;
                }
            }
            if (!received)
                Debug.LogError("AnimationEvent '" + e.functionName + "' on animation '" + clip.name + "' of '" + name + "' has no receiver! Are you missing a component?");
        }
    }
}
