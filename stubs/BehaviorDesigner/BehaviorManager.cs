// Stand-in for BehaviorDesigner.Runtime.BehaviorManager (behaviour-tree library): ticks the
// enabled trees, every frame, every UpdateIntervalSeconds, or only when code calls Tick
// (Manual).
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public class BehaviorManager : MonoBehaviour
    {
        /// <summary>One enabled tree as the manager keeps it.</summary>
        public class TreeEntry
        {
            /// <summary>
            /// The library keeps a fuller record of each registered tree here, with its running
            /// state; this one holds only the Behavior, which keeps its own tasks and runs them
            /// itself through TickTasks.
            /// </summary>
            public Behavior behavior;
        }

        public static BehaviorManager instance;

        [SerializeField]
        private UpdateIntervalType updateInterval = UpdateIntervalType.EveryFrame;

        [SerializeField]
        private float updateIntervalSeconds;

        private readonly List<TreeEntry> _trees = new List<TreeEntry>();
        private float _secondsSinceTick;

        public UpdateIntervalType UpdateInterval
        {
            get { return updateInterval; }
            set { updateInterval = value; }
        }

        public float UpdateIntervalSeconds
        {
            get { return updateIntervalSeconds; }
            set { updateIntervalSeconds = value; }
        }

        /// <summary>The enabled trees.</summary>
        public List<TreeEntry> BehaviorTrees
        {
            get { return _trees; }
        }

        protected void Awake()
        {
            instance = this;
        }

        protected void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }

        protected void Update()
        {
            if (updateInterval == UpdateIntervalType.EveryFrame)
            {
                Tick();
            }
            else if (updateInterval == UpdateIntervalType.SpecifySeconds)
            {
                _secondsSinceTick += Time.deltaTime;
                if (_secondsSinceTick >= updateIntervalSeconds)
                {
                    _secondsSinceTick = 0f;
                    Tick();
                }
            }
        }

        /// <summary>Ticks every enabled, unpaused tree once.</summary>
        public void Tick()
        {
            foreach (TreeEntry tree in _trees.ToArray())
            {
                if (tree.behavior != null && tree.behavior.IsExecuting)
                {
                    tree.behavior.TickTasks();
                }
            }
        }

        /// <summary>Ticks one tree once, if it is enabled and not paused.</summary>
        public void Tick(Behavior behavior)
        {
            if (behavior != null && behavior.IsExecuting)
            {
                behavior.TickTasks();
            }
        }

        internal void Register(Behavior behavior)
        {
            if (IndexOf(behavior) < 0)
            {
                _trees.Add(new TreeEntry { behavior = behavior });
            }
        }

        internal void Unregister(Behavior behavior)
        {
            int index = IndexOf(behavior);
            if (index >= 0)
            {
                _trees.RemoveAt(index);
            }
        }

        private int IndexOf(Behavior behavior)
        {
            for (int i = 0; i < _trees.Count; i++)
            {
                if (ReferenceEquals(_trees[i].behavior, behavior))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
