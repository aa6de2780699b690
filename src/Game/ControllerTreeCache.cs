/*
 * Keeps a serializable copy of an animator controller's state-machine tree and answers lookups
 * over it at run time. The tree is built from nested cache classes: a root machine, then machines
 * nested up to five more levels. Each machine holds named states, and each state has a name hash
 * and a list of transitions. The tree is assigned whole through the ControllerCache setter.
 * GetState then finds a state by hash, and GetStateMatchCount counts states by name prefix, both
 * by walking every level depth first. Prefix counts are memoized in a dictionary that is not
 * serialized.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// A ScriptableObject to catch the states and state machines hierarchy in a RuntimeAnimatorController
    /// </summary>
    public class ControllerTreeCache : ScriptableObject
    {
        /// <summary>
        /// Stores one transition's name and exit time. The private fields carry SerializeField so
        /// Unity saves them, while the getters give callers read-only access.
        /// </summary>
        [Serializable]
        public class TransitionCache
        {
            [SerializeField]
            private string _name;
            public string Name { get { return _name; } }

            [SerializeField]
            private float _exitTime;
            public float ExitTime { get { return _exitTime; } }

            public TransitionCache( string name, float exitTime )
            {
                _name = name;
                _exitTime = exitTime;
            }
        }
        /// <summary>
        /// A state as recorded in the tree: its name, the hash GetState matches against, and its
        /// transitions. The constructor creates the transition list empty, and the property hands
        /// out that same list, so callers fill it by adding to it directly.
        /// </summary>
        [Serializable]
        public class StateCache
        {
            [SerializeField]
            private string _name;
            public string Name { get { return _name; } }

            [SerializeField]
            private int _nameHash;
            public int NameHash { get { return _nameHash; } }

            [SerializeField]
            private List<TransitionCache> _transitions;
            public List<TransitionCache> Transitions { get { return _transitions; } }

            public StateCache( string name, int nameHash )
            {
                _name = name;
                _nameHash = nameHash;
                _transitions = new List<TransitionCache>();
            }
        }

        /// <summary>
        /// Part shared by every machine level: a name that can be set after construction, and the
        /// states directly inside this machine, not those of machines nested in it. The list starts
        /// empty, so a machine with no states simply yields no matches.
        /// </summary>
        [Serializable]
        public class StateMachineCacheCore
        {
            [SerializeField]
            private string _name;
            public string Name { get { return _name; } set { _name = value; } }

            [SerializeField]
            private List<StateCache> _states;
            public List<StateCache> States { get { return _states; } }

            public StateMachineCacheCore()
            {
                _states = new List<StateCache>();
            }
        }

        /// <summary>
        /// Root level of the tree. The level classes differ only in the element type of their
        /// StateMachines list, so the serialized hierarchy has one type per depth, from the root
        /// down to the sixth level.
        /// </summary>
        [Serializable]
        public class StateMachineCache : StateMachineCacheCore
        {
            [SerializeField]
            private List<SecondLevelStateMachineCache> _stateMachines;
            public List<SecondLevelStateMachineCache> StateMachines { get { return _stateMachines; } }

            public StateMachineCache()
            {
                _stateMachines = new List<SecondLevelStateMachineCache>();
            }
        }

        [Serializable]
        public class SecondLevelStateMachineCache : StateMachineCacheCore
        {
            [SerializeField]
            private List<ThirdLevelStateMachineCache> _stateMachines;
            public List<ThirdLevelStateMachineCache> StateMachines { get { return _stateMachines; } }

            public SecondLevelStateMachineCache()
            {
                _stateMachines = new List<ThirdLevelStateMachineCache>();
            }
        }

        [Serializable]
        public class ThirdLevelStateMachineCache : StateMachineCacheCore
        {
            [SerializeField]
            private List<ForthLevelStateMachineCache> _stateMachines;
            public List<ForthLevelStateMachineCache> StateMachines { get { return _stateMachines; } }

            public ThirdLevelStateMachineCache()
            {
                _stateMachines = new List<ForthLevelStateMachineCache>();
            }
        }

        [Serializable]
        public class ForthLevelStateMachineCache : StateMachineCacheCore
        {
            [SerializeField]
            private List<FifthLevelStateMachineCache> _stateMachines;
            public List<FifthLevelStateMachineCache> StateMachines { get { return _stateMachines; } }

            public ForthLevelStateMachineCache()
            {
                _stateMachines = new List<FifthLevelStateMachineCache>();
            }
        }

        [Serializable]
        public class FifthLevelStateMachineCache : StateMachineCacheCore
        {
            [SerializeField]
            private List<SixthLevelStateMachineCache> _stateMachines;
            public List<SixthLevelStateMachineCache> StateMachines { get { return _stateMachines; } }

            public FifthLevelStateMachineCache()
            {
                _stateMachines = new List<SixthLevelStateMachineCache>();
            }
        }

        /// <summary>
        /// Deepest level: it holds states but no child list, so a machine nested below this depth
        /// has no type to hold it. Its GetState and GetMatchCount overloads therefore stop after
        /// scanning States.
        /// </summary>
        [Serializable]
        public class SixthLevelStateMachineCache : StateMachineCacheCore
        {
            public SixthLevelStateMachineCache() { }
        }

        /// <summary>
        /// The controller this tree describes. It is serialized and exposed read-only, and none of
        /// the lookups here read it.
        /// </summary>
        [SerializeField]
        private RuntimeAnimatorController _animController;
        public RuntimeAnimatorController AnimController { get { return _animController; } }

        /// <summary>
        /// Root of the cached tree, where every lookup starts. It must be non-null, either
        /// serialized with the asset or assigned through ControllerCache, before GetState,
        /// GetStateMatchCount or DebugPrint runs; otherwise those calls throw
        /// NullReferenceException.
        /// </summary>
        [SerializeField]
        private StateMachineCache _controllerCache;

        /// <summary>
        /// Write-only: the whole tree is replaced at once, and it cannot be read back from outside.
        /// </summary>
        public StateMachineCache ControllerCache
        { set { _controllerCache = value; } }

        /// <summary>
        /// Returns a dummy state representation of the state given, or null if not found
        /// This is only for visualization purpose and not usable in any transition function
        /// </summary>
        /// <returns>The state.</returns>
        /// <param name="stateHash">State hash.</param>
        public StateCache GetState(int stateHash)
        {
            // Starts at the root. Each level's StateMachines list has a distinct element type, so
            // at every step overload resolution picks the next level's method.
            return GetState(_controllerCache, stateHash);
        }

        /// <summary>
        /// Depth-first search that checks this machine's own states before its child machines and
        /// returns the first state whose NameHash equals stateHash. If two states share a hash, the
        /// one met first in this order wins: a match in the root's States beats one in any nested
        /// machine. Returns null when no level holds the hash.
        /// </summary>
        private StateCache GetState(StateMachineCache smc, int stateHash)
        {
            foreach (var state in smc.States)
            {
                if (state.NameHash == stateHash)
                    return state;
            }
            foreach (var stateMachine in smc.StateMachines)
            {
                StateCache s = GetState(stateMachine, stateHash);
                if (s != null)
                    return s;
            }
            return null;
        }

        /// <summary>
        /// Same search one level down. The third- to fifth-level overloads repeat this pattern,
        /// each recursing into the next level's type.
        /// </summary>
        private StateCache GetState(SecondLevelStateMachineCache smc, int stateHash)
        {
            foreach (var state in smc.States)
            {
                if (state.NameHash == stateHash)
                    return state;
            }
            foreach (var stateMachine in smc.StateMachines)
            {
                StateCache s = GetState(stateMachine, stateHash);
                if (s != null)
                    return s;
            }
            return null;
        }

        private StateCache GetState(ThirdLevelStateMachineCache smc, int stateHash)
        {
            foreach (var state in smc.States)
            {
                if (state.NameHash == stateHash)
                    return state;
            }
            foreach (var stateMachine in smc.StateMachines)
            {
                StateCache s = GetState(stateMachine, stateHash);
                if (s != null)
                    return s;
            }
            return null;
        }

        private StateCache GetState(ForthLevelStateMachineCache smc, int stateHash)
        {
            foreach (var state in smc.States)
            {
                if (state.NameHash == stateHash)
                    return state;
            }
            foreach (var stateMachine in smc.StateMachines)
            {
                StateCache s = GetState(stateMachine, stateHash);
                if (s != null)
                    return s;
            }
            return null;
        }

        private StateCache GetState(FifthLevelStateMachineCache smc, int stateHash)
        {
            foreach (var state in smc.States)
            {
                if (state.NameHash == stateHash)
                    return state;
            }
            foreach (var stateMachine in smc.StateMachines)
            {
                StateCache s = GetState(stateMachine, stateHash);
                if (s != null)
                    return s;
            }
            return null;
        }

        /// <summary>
        /// End of the recursion: sixth-level machines have no children, so only their own states
        /// are checked.
        /// </summary>
        private StateCache GetState(SixthLevelStateMachineCache smc, int stateHash)
        {
            foreach (var state in smc.States)
            {
                if (state.NameHash == stateHash)
                    return state;
            }
            return null;
        }

        /// <summary>
        /// Memo from prefix to count. It lacks SerializeField, and Unity does not serialize a
        /// Dictionary anyway, so it starts empty whenever the object is loaded. Assigning
        /// ControllerCache does not clear it.
        /// </summary>
        private Dictionary<string, int> _cachedCount = new Dictionary<string, int>();

        /// <summary>
        /// How many states start by the given match string
        /// </summary>
        /// <returns>The number of matching states.</returns>
        /// <param name="match">Name prefix.</param>
        public int GetStateMatchCount(string match)
        {
            int count = 0;
            // On a hit, TryGetValue fills count. On a miss it sets count to 0, and the walk then
            // increments it. A null match makes this lookup throw ArgumentNullException. Example:
            // states Catch_High, Catch_Low and Throw with match "Catch" give 2; that value is
            // stored, and later calls return it without walking the tree again.
            if (!_cachedCount.TryGetValue(match, out count))
            {
                GetMatchCount(_controllerCache, match, ref count);
                _cachedCount.Add(match, count);
            }
            return count;
        }

        /// <summary>
        /// Adds one to count for each state in this machine whose name begins with match, then
        /// recurses into every child machine so the total covers the whole subtree.
        /// string.StartsWith(string) compares case-sensitively using the current culture, and an
        /// empty match counts every state.
        /// </summary>
        private void GetMatchCount(StateMachineCache smc, string match, ref int count)
        {
            foreach (var state in smc.States)
            {
                if (state.Name.StartsWith(match))
                    count++;
            }
            foreach (var stateMachine in smc.StateMachines)
            {
                GetMatchCount(stateMachine, match, ref count);
            }
        }

        private void GetMatchCount(SecondLevelStateMachineCache smc, string match, ref int count)
        {
            foreach (var state in smc.States)
            {
                if (state.Name.StartsWith(match))
                    count++;
            }
            foreach (var stateMachine in smc.StateMachines)
            {
                GetMatchCount(stateMachine, match, ref count);
            }
        }

        private void GetMatchCount(ThirdLevelStateMachineCache smc, string match, ref int count)
        {
            foreach (var state in smc.States)
            {
                if (state.Name.StartsWith(match))
                    count++;
            }
            foreach (var stateMachine in smc.StateMachines)
            {
                GetMatchCount(stateMachine, match, ref count);
            }
        }

        private void GetMatchCount(ForthLevelStateMachineCache smc, string match, ref int count)
        {
            foreach (var state in smc.States)
            {
                if (state.Name.StartsWith(match))
                    count++;
            }
            foreach (var stateMachine in smc.StateMachines)
            {
                GetMatchCount(stateMachine, match, ref count);
            }
        }

        private void GetMatchCount(FifthLevelStateMachineCache smc, string match, ref int count)
        {
            foreach (var state in smc.States)
            {
                if (state.Name.StartsWith(match))
                    count++;
            }
            foreach (var stateMachine in smc.StateMachines)
            {
                GetMatchCount(stateMachine, match, ref count);
            }
        }

        /// <summary>
        /// Leaf of the count: only this machine's own states are tested.
        /// </summary>
        private void GetMatchCount(SixthLevelStateMachineCache smc, string match, ref int count)
        {
            foreach (var state in smc.States)
            {
                if (state.Name.StartsWith(match))
                    count++;
            }
        }

        /// <summary>
        /// Logs the root machine's name and its direct states; nested machines and transitions are
        /// not printed.
        /// </summary>
        public void DebugPrint()
        {
            PrintSM(_controllerCache);
        }

        private void PrintSM(StateMachineCache smc)
        {
            Debug.Log("StateMachine: " + smc.Name);
            foreach (var state in smc.States)
            {
                Debug.Log("State: " + state.Name);
            }
        }
    }
}
