// Stand-in for BehaviorDesigner.Runtime.Behavior (behaviour-tree library): the component that
// holds a tree. The tree's graph is an editor asset that is absent, so a tree holds only the
// variables set on it (by name, created on first SetVariable / SetVariableValue) and the tasks
// code adds with AddTask (none otherwise). While enabled it is registered with the
// BehaviorManager, whose Tick runs each held task: OnStart when a run begins, OnUpdate, and
// OnEnd when OnUpdate answers anything but Running.
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class Behavior : MonoBehaviour
    {
        private readonly Dictionary<string, SharedVariable> _variables = new Dictionary<string, SharedVariable>();
        private readonly List<Tasks.Task> _tasks = new List<Tasks.Task>();
        private readonly List<Tasks.Task> _runningTasks = new List<Tasks.Task>();
        private bool _tasksAwoken;
        private bool _executing;
        private bool _paused;

        /// <summary>The variable kept under this name on this tree, or null.</summary>
        public SharedVariable GetVariable(string name)
        {
            SharedVariable variable;
            return name != null && _variables.TryGetValue(name, out variable) ? variable : null;
        }

        /// <summary>Keeps the variable under this name, replacing any held before.</summary>
        public void SetVariable(string name, SharedVariable item)
        {
            if (item != null)
            {
                item.Name = name;
            }
            _variables[name] = item;
        }

        /// <summary>
        /// Sets the value of the variable kept under this name. A name not yet held gets a new
        /// variable of the shared type that matches the value (bool, float, int, Vector3,
        /// Transform); a SharedVariable given as value is kept as it is.
        /// </summary>
        public void SetVariableValue(string name, object value)
        {
            SharedVariable shared = value as SharedVariable;
            if (shared != null)
            {
                SetVariable(name, shared);
                return;
            }

            SharedVariable variable = GetVariable(name);
            if (variable == null)
            {
                variable = CreateVariableFor(value);
                if (variable == null)
                {
                    Debug.LogError("Behavior " + this.name + ": cannot create variable " + name + " for a value of type " + (value == null ? "null" : value.GetType().Name));
                    return;
                }
                SetVariable(name, variable);
            }
            variable.SetValue(value);
        }

        private static SharedVariable CreateVariableFor(object value)
        {
            if (value is bool) return new SharedBool();
            if (value is float) return new SharedFloat();
            if (value is int) return new SharedInt();
            if (value is Vector3) return new SharedVector3();
            if (value is Transform) return new SharedTransform();
            return null;
        }

        /// <summary>Adds a task to this tree (the graph asset that would hold them is absent).</summary>
        public void AddTask(Tasks.Task task)
        {
            _tasks.Add(task);
            task.Bind(this);
            if (_tasksAwoken)
            {
                task.OnAwake();
            }
        }

        /// <summary>The first task of this type that the tree holds, or null.</summary>
        public T FindTask<T>() where T : Tasks.Task
        {
            foreach (Tasks.Task task in _tasks)
            {
                T found = task as T;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>Starts the tree: its tasks wake once and the BehaviorManager ticks it.</summary>
        public void EnableBehavior()
        {
            _paused = false;
            if (_executing)
            {
                return;
            }

            if (!_tasksAwoken)
            {
                _tasksAwoken = true;
                foreach (Tasks.Task task in _tasks.ToArray())
                {
                    task.OnAwake();
                }
            }

            BehaviorManager manager = BehaviorManager.instance;
            if (manager == null)
            {
                manager = new GameObject("Behavior Manager").AddComponent<BehaviorManager>();
            }
            manager.Register(this);
            _executing = true;
        }

        /// <summary>Stops the tree: running tasks end, every task hears OnBehaviorComplete.</summary>
        public void DisableBehavior()
        {
            _paused = false;
            if (!_executing)
            {
                return;
            }

            _executing = false;
            if (BehaviorManager.instance != null)
            {
                BehaviorManager.instance.Unregister(this);
            }

            foreach (Tasks.Task task in _runningTasks.ToArray())
            {
                task.OnEnd();
            }
            _runningTasks.Clear();

            foreach (Tasks.Task task in _tasks.ToArray())
            {
                task.OnBehaviorComplete();
            }
        }

        internal bool IsExecuting
        {
            get { return _executing && !_paused; }
        }

        /// <summary>One tick of the tree: each held task runs once.</summary>
        internal void TickTasks()
        {
            foreach (Tasks.Task task in _tasks.ToArray())
            {
                if (!_runningTasks.Contains(task))
                {
                    _runningTasks.Add(task);
                    task.OnStart();
                }

                if (task.OnUpdate() != Tasks.TaskStatus.Running)
                {
                    _runningTasks.Remove(task);
                    task.OnEnd();
                }
            }
        }

        protected void Start()
        {
            EnableBehavior();
        }

        /// <summary>Turning the component back on resumes a tree that OnDisable paused.</summary>
        protected void OnEnable()
        {
            _paused = false;
        }

        /// <summary>Turning the component off pauses the tree: it keeps its state but is not ticked.</summary>
        protected void OnDisable()
        {
            if (_executing)
            {
                _paused = true;
            }
        }

        protected void OnDestroy()
        {
            if (_executing && BehaviorManager.instance != null)
            {
                BehaviorManager.instance.Unregister(this);
            }
            _executing = false;
        }
    }
}
