// Stand-in for UnityEngine.RuntimeAnimatorController (engine): the state machine an Animator plays.
// The engine's controllers and clips are editor assets; here a controller is a JSON asset in the
// object form of AssetJson.cs, holding one layer ("Base Layer") of named states:
//
//   { "type": "UnityEngine.RuntimeAnimatorController", "fields": {
//       "defaultState": "Idle",                      // entered when the Animator starts; "" = the first state
//       "states": [
//         { "name": "Idle" },
//         { "name": "Intro", "length": 0.25,         // seconds (1 when left out)
//           "tag": "Ready",                          // the state's tag (AnimatorStateInfo.tagHash)
//           "rootSpeed": 8, "rootSpeedParameter": "runningSpeed",  // the clip's root motion: metres a
//                                                    // second forward (times the float parameter when
//                                                    // named), moving the Animator's object while
//                                                    // applyRootMotion is on
//           "rootDirection": { "x": 1, "y": 0, "z": 0 },  // the way the root moves in the object's
//                                                    // own space (forward when left out)
//           "loop": false,                           // a looping state repeats its events each cycle
//           "when": [ { "parameter": "Transition", "mode": "Equals", "threshold": 1 } ],
//           "from": [ "Idle" ],                      // the states "when" leads from ([] = any state)
//           "events": [ { "time": 0.25, "functionName": "OnAnimationCallback", "intParameter": 1 } ],
//           "next": "Idle" } ] } }                   // entered when a state that does not loop ends
//
// "when" is a transition taken as soon as all of its conditions hold, from any state but the state
// itself (only from the states named in "from" when it names some). Condition modes: If / IfNot (a
// bool parameter is true / false; If also takes a trigger, which the transition consumes), Greater /
// Less / Equals / NotEqual (an int or float parameter against threshold). Animator.Play and CrossFade
// enter a state by name whatever its conditions. An event is an AnimationEvent: time in seconds from
// the state's start, functionName, and its intParameter, floatParameter or stringParameter (see
// Animator.cs for how it is sent). One layer only; no blending, no sub-state machines.
// A controller without states (a blank placeholder) plays nothing: its Animator only holds values.
using System;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        /// <summary>How a condition compares its parameter (the engine's condition modes).</summary>
        public enum ConditionMode
        {
            If,
            IfNot,
            Greater,
            Less,
            Equals,
            NotEqual,
        }

        /// <summary>One condition of a state's transition from any state.</summary>
        [Serializable]
        public sealed class Condition
        {
            public string parameter = "";
            public ConditionMode mode;
            public float threshold;
        }

        /// <summary>One state of the base layer: a clip of length seconds and the events on it.</summary>
        [Serializable]
        public sealed class State
        {
            public string name = "";
            public string tag = "";
            public float length = 1f;
            public float rootSpeed;
            public string rootSpeedParameter = "";
            public Vector3 rootDirection;
            public bool loop;
            public Condition[] when = new Condition[0];
            public string[] from = new string[0];
            public AnimationEvent[] events = new AnimationEvent[0];
            public string next = "";

            [NonSerialized] internal int m_FullPathHash;
            [NonSerialized] internal int m_ShortNameHash;
            [NonSerialized] internal int m_TagHash;
            [NonSerialized] internal bool m_Hashed;

            internal void Hash()
            {
                if (m_Hashed) return;
                m_FullPathHash = Animator.StringToHash("Base Layer." + name);
                m_ShortNameHash = Animator.StringToHash(name);
                m_TagHash = Animator.StringToHash(tag ?? "");
                m_Hashed = true;
            }
        }

        public string defaultState = "";
        public State[] states = new State[0];

        /// <summary>Stand-in's own: true when the controller has states to play.</summary>
        internal bool HasStates => states != null && states.Length > 0;

        /// <summary>Stand-in's own: the state of that name ("Name" or "Base Layer.Name"), or null.</summary>
        internal State FindState(string stateName)
            => string.IsNullOrEmpty(stateName) ? null : FindState(Animator.StringToHash(stateName));

        /// <summary>Stand-in's own: the state whose full-path or short name hash is hash, or null.</summary>
        internal State FindState(int hash)
        {
            if (states == null) return null;
            foreach (State s in states)
            {
                if (s == null) continue;
                s.Hash();
                if (s.m_FullPathHash == hash || s.m_ShortNameHash == hash) return s;
            }
            return null;
        }

        /// <summary>Stand-in's own: the state an Animator starts in.</summary>
        internal State DefaultState
        {
            get
            {
                State s = FindState(defaultState);
                if (s != null || !HasStates) return s;
                foreach (State first in states) if (first != null) return first;
                return null;
            }
        }
    }
}
