// Stand-in for UnityEngine.Animator (engine): plays the states of its controller. No state machine runs
// and nothing moves: parameters, layer weights, speed and look-at/match-target requests are held, and
// the current state of a layer is the one last given to Play or CrossFade (with the normalized time
// given there; there is no clip to advance it, and no transition is ever in progress). State and
// parameter names go through StringToHash; a name without a layer ("Idle") is on layer 0, "Base Layer".
using System.Collections.Generic;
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

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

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
        public void SetFloat(int id, float value) => m_Floats[id] = value;
        public void SetFloat(string name, float value, float dampTime, float deltaTime) => SetFloat(StringToHash(name), value);
        public void SetFloat(int id, float value, float dampTime, float deltaTime) => SetFloat(id, value);
        public float GetFloat(string name) => GetFloat(StringToHash(name));
        public float GetFloat(int id) => m_Floats.TryGetValue(id, out float v) ? v : 0f;

        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
        public void SetInteger(int id, int value) => m_Ints[id] = value;
        public int GetInteger(string name) => GetInteger(StringToHash(name));
        public int GetInteger(int id) => m_Ints.TryGetValue(id, out int v) ? v : 0;

        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) => m_Bools[id] = value;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => m_Bools.TryGetValue(id, out bool v) && v;

        /// <summary>A trigger stays set until reset (no transition consumes it).</summary>
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) => m_Triggers.Add(id);
        public void ResetTrigger(string name) => ResetTrigger(StringToHash(name));
        public void ResetTrigger(int id) => m_Triggers.Remove(id);

        // ---- layers ----

        /// <summary>Only the base layer is known (no controller data is loaded).</summary>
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
            => m_States.TryGetValue(layerIndex, out AnimatorStateInfo s) ? s : default(AnimatorStateInfo);

        /// <summary>No transition is ever in progress, so there is no next state.</summary>
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => default(AnimatorStateInfo);

        public bool IsInTransition(int layerIndex) => false;

        /// <summary>The clips are art and absent: a state that was played has one blank clip at full weight.</summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
            => m_States.ContainsKey(layerIndex) ? new[] { new AnimatorClipInfo(new AnimationClip(), 1f) } : new AnimatorClipInfo[0];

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
