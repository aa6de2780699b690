// Stand-in for UnityEngine.Animator (engine): plays the states of its controller.
// With a controller that has states (RuntimeAnimatorController.cs gives its JSON form), the base layer
// runs with time as the engine's does. Each frame (EngineLoop's engine update, after Update and the
// coroutines) the Animator enters its default state if it has not started, takes the first transition
// whose conditions hold (from any state, or from the states it names; a trigger it uses is reset),
// advances the state by Time.deltaTime * speed (moving its object by the state's root motion while
// applyRootMotion is on) and sends each event whose time has come to its own
// GameObject, as animation events are sent: to every script on that object with a method of the
// event's name taking nothing or one int, float, string, enum, Object or AnimationEvent (given
// intParameter, floatParameter, stringParameter, intParameter, objectReferenceParameter or the event);
// an event without a receiver is logged as an error. A state that does not loop stays at its end
// (normalizedTime goes on past 1) unless it names a next state. Play and CrossFade enter the named
// state at once (no blending); without a normalized time, a state already playing goes on. Disabling
// the Animator, deactivating its object or giving it another controller resets its parameters and
// state: it starts again from the default state. An Animator that is not active ignores Play and
// parameters, and an unknown state is logged and ignored, as in the engine.
// Without a controller (or with a blank one) no state machine runs and nothing moves: parameters,
// layer weights, speed and look-at/match-target requests are held, and the current state of a layer
// is the one last given to Play or CrossFade (with the normalized time given there; there is no clip
// to advance it, and no transition is ever in progress). State and parameter names go through
// StringToHash; a name without a layer ("Idle") is on layer 0, "Base Layer".
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
        private readonly Dictionary<int, int> m_Ints = new Dictionary<int, int>();
        private readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
        private readonly HashSet<int> m_Triggers = new HashSet<int>();
        private readonly Dictionary<int, float> m_LayerWeights = new Dictionary<int, float>();
        private readonly Dictionary<int, AnimatorStateInfo> m_States = new Dictionary<int, AnimatorStateInfo>();

        // The base layer of a controller with states (see "the controller's states" below).
        private RuntimeAnimatorController m_Controller;
        private RuntimeAnimatorController.State m_State;
        private float m_Time;
        private float m_FiredUpTo = -1f;
        private bool m_Started;
        private int m_StateSerial;
        private bool m_WarnedInactive;

        /// <summary>Another controller starts the Animator again, from its default state.</summary>
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => m_Controller;
            set
            {
                if (ReferenceEquals(m_Controller, value)) return;
                m_Controller = value;
                Rewind();
            }
        }

        public float speed { get; set; } = 1f;

        public bool applyRootMotion { get; set; }

        public AnimatorCullingMode cullingMode { get; set; } = AnimatorCullingMode.AlwaysAnimate;

        public bool isMatchingTarget => false;

        // ---- names ----

        /// <summary>The engine's name hash (CRC-32 of the UTF-8 name), the same for the same name.</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return (int)~crc;
        }

        // ---- parameters ----

        public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);
        public void SetFloat(int id, float value) { if (CanTakeInput("SetFloat")) m_Floats[id] = value; }
        public void SetFloat(string name, float value, float dampTime, float deltaTime) => SetFloat(StringToHash(name), value);
        public void SetFloat(int id, float value, float dampTime, float deltaTime) => SetFloat(id, value);
        public float GetFloat(string name) => GetFloat(StringToHash(name));
        public float GetFloat(int id) => m_Floats.TryGetValue(id, out float v) ? v : 0f;

        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
        public void SetInteger(int id, int value) { if (CanTakeInput("SetInteger")) m_Ints[id] = value; }
        public int GetInteger(string name) => GetInteger(StringToHash(name));
        public int GetInteger(int id) => m_Ints.TryGetValue(id, out int v) ? v : 0;

        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) { if (CanTakeInput("SetBool")) m_Bools[id] = value; }
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => m_Bools.TryGetValue(id, out bool v) && v;

        /// <summary>A trigger stays set until a transition of the controller uses it, or until reset.</summary>
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) { if (CanTakeInput("SetTrigger")) m_Triggers.Add(id); }
        public void ResetTrigger(string name) => ResetTrigger(StringToHash(name));
        public void ResetTrigger(int id) { if (CanTakeInput("ResetTrigger")) m_Triggers.Remove(id); }

        // ---- layers ----

        /// <summary>Only the base layer is known.</summary>
        public int GetLayerIndex(string layerName) => layerName == "Base Layer" ? 0 : -1;

        public float GetLayerWeight(int layerIndex) => m_LayerWeights.TryGetValue(layerIndex, out float w) ? w : (layerIndex == 0 ? 1f : 0f);

        public void SetLayerWeight(int layerIndex, float weight) => m_LayerWeights[layerIndex] = weight;

        // ---- states ----

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
        public void Play(string stateName, int layer) => Play(stateName, layer, float.NegativeInfinity);
        public void Play(string stateName, int layer, float normalizedTime) => Enter(stateName, 0, layer, normalizedTime);
        public void Play(int stateNameHash) => Play(stateNameHash, -1, float.NegativeInfinity);
        public void Play(int stateNameHash, int layer) => Play(stateNameHash, layer, float.NegativeInfinity);
        public void Play(int stateNameHash, int layer, float normalizedTime) => Enter(null, stateNameHash, layer, normalizedTime);

        public void CrossFade(string stateName, float transitionDuration) => CrossFade(stateName, transitionDuration, -1, float.NegativeInfinity);
        public void CrossFade(string stateName, float transitionDuration, int layer) => CrossFade(stateName, transitionDuration, layer, float.NegativeInfinity);
        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) => Enter(stateName, 0, layer, normalizedTime);
        public void CrossFade(int stateNameHash, float transitionDuration) => CrossFade(stateNameHash, transitionDuration, -1, float.NegativeInfinity);
        public void CrossFade(int stateNameHash, float transitionDuration, int layer) => CrossFade(stateNameHash, transitionDuration, layer, float.NegativeInfinity);
        public void CrossFade(int stateNameHash, float transitionDuration, int layer, float normalizedTime) => Enter(null, stateNameHash, layer, normalizedTime);

        private void Enter(string name, int hash, int layer, float normalizedTime)
        {
            if (Plays)
            {
                PlayState(name, hash, layer, normalizedTime);
                return;
            }
            if (layer < 0) layer = 0;
            int fullPath, shortName;
            if (name != null)
            {
                int dot = name.LastIndexOf('.');
                fullPath = StringToHash(dot >= 0 ? name : "Base Layer." + name);
                shortName = StringToHash(dot >= 0 ? name.Substring(dot + 1) : name);
            }
            else fullPath = shortName = hash;
            float time = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
            m_States[layer] = new AnimatorStateInfo(fullPath, shortName, time);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (Plays)
            {
                RuntimeAnimatorController.State s = layerIndex == 0 ? (m_Started ? m_State : m_Controller.DefaultState) : null;
                if (s == null) return default(AnimatorStateInfo);
                s.Hash();
                float length = Length(s);
                return new AnimatorStateInfo(s.m_FullPathHash, s.m_ShortNameHash, m_Started ? m_Time / length : 0f, length, s.loop, s.m_TagHash);
            }
            return m_States.TryGetValue(layerIndex, out AnimatorStateInfo info) ? info : default(AnimatorStateInfo);
        }

        /// <summary>States are entered at once, so there is never a next state.</summary>
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => default(AnimatorStateInfo);

        public bool IsInTransition(int layerIndex) => false;

        /// <summary>The clips are art and absent: a state that plays has one blank clip of the state's
        /// name and length, at full weight.</summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            if (Plays)
            {
                RuntimeAnimatorController.State s = layerIndex == 0 && m_Started ? m_State : null;
                return s != null
                    ? new[] { new AnimatorClipInfo(new AnimationClip { name = s.name, length = Length(s) }, 1f) }
                    : new AnimatorClipInfo[0];
            }
            return m_States.ContainsKey(layerIndex) ? new[] { new AnimatorClipInfo(new AnimationClip(), 1f) } : new AnimatorClipInfo[0];
        }

        // ---- the controller's states, played with time ----

        /// <summary>True when a controller with states drives this Animator.</summary>
        private bool Plays => m_Controller != null && m_Controller.HasStates;

        private bool IsRunning => !m_Destroyed && m_Enabled && m_GameObject != null && m_GameObject.IsLive;

        private static float Length(RuntimeAnimatorController.State s) => s.length > 1E-05f ? s.length : 1E-05f;

        internal override void OnComponentAdded()
        {
            base.OnComponentAdded();
            // a prefab's Animator never plays; its clones register when they are made
            if (!EngineLoop.IsAsset(m_GameObject)) EngineLoop.RegisterEngineBehaviour(this);
        }

        /// <summary>As the engine's Animator does when it stops: parameters and state go back to the start.</summary>
        internal override void OnEngineDisable()
        {
            if (Plays) Rewind();
        }

        private void Rewind()
        {
            m_Floats.Clear();
            m_Ints.Clear();
            m_Bools.Clear();
            m_Triggers.Clear();
            m_State = null;
            m_Time = 0f;
            m_FiredUpTo = -1f;
            m_Started = false;
            m_StateSerial++;
        }

        /// <summary>False (logged once per Animator) for a call on an Animator with states that is not running.</summary>
        private bool CanTakeInput(string what)
        {
            if (!Plays || IsRunning) return true;
            if (!m_WarnedInactive)
            {
                m_WarnedInactive = true;
                Debug.LogWarning("Animator is not playing an AnimatorController (" + what + " on '" + name + "', which is not active).");
            }
            return false;
        }

        private void PlayState(string name, int hash, int layer, float normalizedTime)
        {
            if (!CanTakeInput("Play")) return;
            if (layer > 0)
            {
                Debug.LogWarning("Invalid Layer Index '" + layer + "' (the controller of '" + this.name + "' has only the base layer).");
                return;
            }
            RuntimeAnimatorController.State s = name != null ? m_Controller.FindState(name) : m_Controller.FindState(hash);
            if (s == null)
            {
                Debug.LogWarning("Animator.GotoState: State could not be found (" + (name ?? hash.ToString()) + " on '" + this.name + "').");
                return;
            }
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (m_Started && s == m_State) return;
                EnterState(s, 0f);
            }
            else EnterState(s, normalizedTime * Length(s));
        }

        private void EnterState(RuntimeAnimatorController.State s, float time)
        {
            m_State = s;
            m_Time = time;
            // Events at the entry time itself are sent when the entry is at the start.
            m_FiredUpTo = time > 0f ? time : -1f;
            m_Started = true;
            m_StateSerial++;
        }

        /// <summary>One frame of the base layer: start, transitions, time and events, then the exit to a next state.</summary>
        internal override void OnEngineUpdate()
        {
            if (!Plays) return;
            if (!m_Started)
            {
                RuntimeAnimatorController.State first = m_Controller.DefaultState;
                if (first == null) return;
                EnterState(first, 0f);
            }
            TakeTransition();
            int serial = m_StateSerial;
            MoveByRoot(m_State, Time.deltaTime * speed);
            Advance(Time.deltaTime * speed);
            if (serial != m_StateSerial || !IsRunning || m_State == null) return;
            if (!m_State.loop && !string.IsNullOrEmpty(m_State.next) && m_Time >= Length(m_State))
            {
                RuntimeAnimatorController.State next = m_Controller.FindState(m_State.next);
                if (next != null) EnterState(next, 0f);
                else Debug.LogWarning("Animator.GotoState: State could not be found (" + m_State.next + " on '" + name + "').");
            }
        }

        /// <summary>The state's root motion moves the Animator's object (forward, or its root direction) while applyRootMotion is on.</summary>
        private void MoveByRoot(RuntimeAnimatorController.State s, float seconds)
        {
            if (!applyRootMotion || s == null || s.rootSpeed == 0f || seconds <= 0f) return;
            float factor = string.IsNullOrEmpty(s.rootSpeedParameter) ? 1f : GetFloat(s.rootSpeedParameter);
            Vector3 direction = s.rootDirection == Vector3.zero ? Vector3.forward : s.rootDirection.normalized;
            transform.position += transform.TransformDirection(direction) * (s.rootSpeed * factor * seconds);
        }

        private void TakeTransition()
        {
            foreach (RuntimeAnimatorController.State s in m_Controller.states)
            {
                if (s == null || s == m_State || s.when == null || s.when.Length == 0) continue;
                if (s.from != null && s.from.Length > 0 && (m_State == null || Array.IndexOf(s.from, m_State.name) < 0)) continue;
                bool holds = true;
                foreach (RuntimeAnimatorController.Condition c in s.when)
                    if (c == null || !Holds(c)) { holds = false; break; }
                if (!holds) continue;
                foreach (RuntimeAnimatorController.Condition c in s.when)
                    if (c.mode == RuntimeAnimatorController.ConditionMode.If) m_Triggers.Remove(StringToHash(c.parameter));
                EnterState(s, 0f);
                return;
            }
        }

        private bool Holds(RuntimeAnimatorController.Condition c)
        {
            int id = StringToHash(c.parameter);
            float value = m_Ints.TryGetValue(id, out int i) ? i : GetFloat(id);
            switch (c.mode)
            {
                case RuntimeAnimatorController.ConditionMode.If: return GetBool(id) || m_Triggers.Contains(id);
                case RuntimeAnimatorController.ConditionMode.IfNot: return !GetBool(id);
                case RuntimeAnimatorController.ConditionMode.Greater: return value > c.threshold;
                case RuntimeAnimatorController.ConditionMode.Less: return value < c.threshold;
                case RuntimeAnimatorController.ConditionMode.Equals: return value == c.threshold;
                case RuntimeAnimatorController.ConditionMode.NotEqual: return value != c.threshold;
                default: return false;
            }
        }

        /// <summary>Moves the state on by seconds and sends the events passed, in time order (each cycle
        /// of a looping state); stops when an event changed the state or stopped the Animator.</summary>
        private void Advance(float seconds)
        {
            RuntimeAnimatorController.State s = m_State;
            if (s == null) return;
            if (seconds > 0f) m_Time += seconds;
            AnimationEvent[] events = s.events;
            if (events == null || events.Length == 0)
            {
                m_FiredUpTo = m_Time;
                return;
            }
            List<AnimationEvent> ordered = new List<AnimationEvent>();
            foreach (AnimationEvent e in events) if (e != null) ordered.Add(e);
            ordered.Sort((a, b) => a.time.CompareTo(b.time));

            float length = Length(s);
            int firstCycle = 0, lastCycle = 0;
            if (s.loop)
            {
                firstCycle = m_FiredUpTo < 0f ? 0 : (int)Math.Floor(m_FiredUpTo / length);
                lastCycle = (int)Math.Floor(m_Time / length);
                // a frame far longer than the state sends at most the last cycles
                if (lastCycle - firstCycle > 100) firstCycle = lastCycle - 100;
            }
            int serial = m_StateSerial;
            for (int cycle = firstCycle; cycle <= lastCycle; cycle++)
            {
                foreach (AnimationEvent e in ordered)
                {
                    float at = cycle * length + e.time;
                    if (at <= m_FiredUpTo || at > m_Time) continue;
                    m_FiredUpTo = at;
                    Send(s, e);
                    if (serial != m_StateSerial || !IsRunning || !Plays) return;
                }
            }
            m_FiredUpTo = m_Time;
        }

        /// <summary>Sends one animation event to the scripts of this Animator's object.</summary>
        private void Send(RuntimeAnimatorController.State s, AnimationEvent e)
        {
            s.Hash();
            float length = Length(s);
            AnimationEvent sent = new AnimationEvent
            {
                time = e.time,
                functionName = e.functionName,
                stringParameter = e.stringParameter,
                floatParameter = e.floatParameter,
                intParameter = e.intParameter,
                objectReferenceParameter = e.objectReferenceParameter,
                animatorStateInfo = new AnimatorStateInfo(s.m_FullPathHash, s.m_ShortNameHash, m_Time / length, length, s.loop, s.m_TagHash),
                isFiredByAnimator = true,
            };
            bool received = false;
            foreach (Component c in m_GameObject.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                foreach (MethodInfo m in EngineMessages.FindAll(mb.GetType(), sent.functionName ?? ""))
                {
                    if (!TryArgument(m, sent, out object value, out bool pass)) continue;
                    received = true;
                    EngineMessages.Call(mb, m, value, pass);
                    break;
                }
            }
            if (!received)
                Debug.LogError("AnimationEvent '" + sent.functionName + "' on state '" + s.name + "' of '" + name + "' has no receiver! Are you missing a component?");
        }

        /// <summary>The argument an animation event gives a method, by the method's parameter type.</summary>
        internal static bool TryArgument(MethodInfo m, AnimationEvent e, out object value, out bool pass)
        {
            ParameterInfo[] ps = m.GetParameters();
            value = null;
            pass = ps.Length == 1;
            if (ps.Length == 0) return true;
            Type t = ps[0].ParameterType;
            if (t == typeof(AnimationEvent)) value = e;
            else if (t == typeof(int)) value = e.intParameter;
            else if (t == typeof(float)) value = e.floatParameter;
            else if (t == typeof(string)) value = e.stringParameter;
            else if (t.IsEnum) value = Enum.ToObject(t, e.intParameter);
            else if (typeof(Object).IsAssignableFrom(t)) value = t.IsInstanceOfType(e.objectReferenceParameter) ? e.objectReferenceParameter : null;
            else return false;
            return true;
        }

        // ---- IK and target matching (held only) ----

        internal Vector3 m_LookAtPosition;
        internal float m_LookAtWeight;

        public void SetLookAtPosition(Vector3 lookAtPosition) => m_LookAtPosition = lookAtPosition;

        public void SetLookAtWeight(float weight) => m_LookAtWeight = weight;
        public void SetLookAtWeight(float weight, float bodyWeight) => m_LookAtWeight = weight;
        public void SetLookAtWeight(float weight, float bodyWeight, float headWeight) => m_LookAtWeight = weight;
        public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight) => m_LookAtWeight = weight;
        public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight) => m_LookAtWeight = weight;

        /// <summary>No animation moves the object, so there is nothing to match.</summary>
        public void MatchTarget(Vector3 matchPosition, Quaternion matchRotation, AvatarTarget targetBodyPart, MatchTargetWeightMask weightMask, float startNormalizedTime) { }

        public void MatchTarget(Vector3 matchPosition, Quaternion matchRotation, AvatarTarget targetBodyPart, MatchTargetWeightMask weightMask, float startNormalizedTime, float targetNormalizedTime) { }
    }
}
