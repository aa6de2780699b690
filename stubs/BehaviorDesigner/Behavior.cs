// Stand-in for BehaviorDesigner.Runtime.Behavior (behaviour-tree library): the component that
// holds a tree. Its graph is the asset in externalBehavior (ExternalBehaviorTree.cs gives its
// form): the tree takes its own copy of the asset's variables when it is loaded and of its tasks,
// each task field that names a tree variable bound to the copy of that variable. Variables the
// code sets that the asset does not hold are added (SetVariable of a name held keeps the variable
// and takes the new value, so tasks and code bound to it see it). While the component is enabled
// the tree is registered with the BehaviorManager, whose Tick runs it from its root: a task that
// answers Running is stepped again on the next tick, a finished root starts again on the next tick
// (restartWhenComplete). The tasks wake (OnAwake) when the tree first starts. Disabling the
// component stops the tree (the running tasks end) and enabling it starts it again from its root.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class Behavior : MonoBehaviour
    {
        [SerializeField]
        private ExternalBehaviorTree externalBehavior;

        [SerializeField]
        private bool restartWhenComplete = true;

        private readonly Dictionary<string, SharedVariable> _variables = new Dictionary<string, SharedVariable>();
        private Tasks.Task _root;
        private bool _loaded;
        private bool _tasksAwoken;
        private bool _executing;
        private bool _started;

        /// <summary>The variable kept under this name on this tree, or null.</summary>
        public SharedVariable GetVariable(string name)
        {
            Load();
            SharedVariable variable;
            return name != null && _variables.TryGetValue(name, out variable) ? variable : null;
        }

        /// <summary>
        /// Keeps the variable under this name. A variable of the same kind already held takes the
        /// item's value (so the tasks bound to it see the change); any other replaces it.
        /// </summary>
        public void SetVariable(string name, SharedVariable item)
        {
            Load();
            SharedVariable held;
            if (item != null && _variables.TryGetValue(name, out held) && held != null && held != item && held.GetType() == item.GetType())
            {
                held.SetValue(item.GetValue());
                return;
            }
            if (item != null)
            {
                item.Name = name;
            }
            _variables[name] = item;
        }

        /// <summary>
        /// Sets the value of the variable kept under this name. A name not yet held gets a new
        /// variable of the shared type that matches the value (bool, float, int, Vector3,
        /// Transform); a SharedVariable given as value is kept as SetVariable keeps it.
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

        /// <summary>The first task of this type in the tree, or null.</summary>
        public T FindTask<T>() where T : Tasks.Task
        {
            Load();
            if (_root == null)
            {
                return null;
            }
            foreach (Tasks.Task task in _root.Walk())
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
            Load();
            if (_executing)
            {
                return;
            }

            if (!_tasksAwoken && _root != null)
            {
                _tasksAwoken = true;
                foreach (Tasks.Task task in new List<Tasks.Task>(_root.Walk()))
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
            if (!_executing)
            {
                return;
            }

            _executing = false;
            if (BehaviorManager.instance != null)
            {
                BehaviorManager.instance.Unregister(this);
            }

            if (_root != null)
            {
                _root.Abort();
                foreach (Tasks.Task task in new List<Tasks.Task>(_root.Walk()))
                {
                    task.OnBehaviorComplete();
                }
            }
        }

        internal bool IsExecuting
        {
            get { return _executing; }
        }

        /// <summary>One tick of the tree, from its root (or from the tasks still running).</summary>
        internal void TickTasks()
        {
            if (_root == null)
            {
                return;
            }
            Tasks.TaskStatus status = _root.Tick();
            if (status != Tasks.TaskStatus.Running && !restartWhenComplete)
            {
                DisableBehavior();
            }
        }

        protected void Start()
        {
            _started = true;
            EnableBehavior();
        }

        protected void OnEnable()
        {
            if (_started)
            {
                EnableBehavior();
            }
        }

        protected void OnDisable()
        {
            DisableBehavior();
        }

        protected void OnDestroy()
        {
            if (_executing && BehaviorManager.instance != null)
            {
                BehaviorManager.instance.Unregister(this);
            }
            _executing = false;
        }

        // ---- this tree's copy of the asset ----

        private void Load()
        {
            if (_loaded)
            {
                return;
            }
            _loaded = true;
            if (externalBehavior == null)
            {
                return;
            }
            foreach (SharedVariable variable in externalBehavior.variables)
            {
                if (variable != null && !string.IsNullOrEmpty(variable.Name))
                {
                    _variables[variable.Name] = CopyVariable(variable);
                }
            }
            if (externalBehavior.rootTask != null)
            {
                _root = (Tasks.Task)Copy(externalBehavior.rootTask);
                _root.Bind(this);
            }
        }

        private static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        private static SharedVariable CopyVariable(SharedVariable variable)
        {
            return (SharedVariable)s_MemberwiseClone.Invoke(variable, null);
        }

        /// <summary>A copy of a task of the asset: tasks under it copied, its variable references bound
        /// to this tree's variables, its own variables copied.</summary>
        private object Copy(Tasks.Task prototype)
        {
            object copy = s_MemberwiseClone.Invoke(prototype, null);
            for (Type type = copy.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(copy);
                    if (value is Tasks.Task task)
                    {
                        field.SetValue(copy, Copy(task));
                    }
                    else if (value is List<Tasks.Task> tasks)
                    {
                        List<Tasks.Task> list = new List<Tasks.Task>();
                        foreach (Tasks.Task child in tasks)
                        {
                            list.Add(child != null ? (Tasks.Task)Copy(child) : null);
                        }
                        field.SetValue(copy, list);
                    }
                    else if (value is SharedVariable variable)
                    {
                        field.SetValue(copy, Bind(variable, field.FieldType));
                    }
                }
            }
            return copy;
        }

        private SharedVariable Bind(SharedVariable variable, Type fieldType)
        {
            if (!variable.IsShared || string.IsNullOrEmpty(variable.Name))
            {
                return CopyVariable(variable);
            }
            SharedVariable held;
            if (_variables.TryGetValue(variable.Name, out held) && held != null && fieldType.IsInstanceOfType(held))
            {
                return held;
            }
            SharedVariable added = CopyVariable(variable);
            added.IsShared = false;
            _variables[variable.Name] = added;
            return added;
        }
    }
}
