// Stand-in for BehaviorDesigner.Runtime.Tasks.Task (behaviour-tree library): the base of every
// task. The tree that holds it sets Owner, gameObject and transform, then calls OnAwake once when
// it first starts, and OnStart / OnUpdate / OnEnd for each run: a run starts with OnStart and ends
// with OnEnd as soon as OnUpdate answers anything but Running (see Behavior).
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public abstract class Task
    {
        /// <summary>The GameObject of the tree that holds this task.</summary>
        protected GameObject gameObject;

        /// <summary>The Transform of the tree that holds this task.</summary>
        protected Transform transform;

        /// <summary>Stand-in's own: true between OnStart and OnEnd.</summary>
        internal bool m_Running;

        /// <summary>The tree that holds this task.</summary>
        public Behavior Owner { get; private set; }

        internal virtual void Bind(Behavior owner)
        {
            Owner = owner;
            gameObject = owner != null ? owner.gameObject : null;
            transform = owner != null ? owner.transform : null;
        }

        public virtual void OnAwake() { }

        public virtual void OnStart() { }

        public virtual TaskStatus OnUpdate() { return TaskStatus.Success; }

        public virtual void OnEnd() { }

        public virtual void OnReset() { }

        public virtual void OnBehaviorComplete() { }

        /// <summary>The component of the given type on the tree's GameObject.</summary>
        protected T GetComponent<T>()
        {
            return gameObject != null ? gameObject.GetComponent<T>() : default(T);
        }

        /// <summary>Stand-in's own: one step of this task in its tree's tick.</summary>
        internal TaskStatus Tick()
        {
            if (!m_Running)
            {
                m_Running = true;
                OnStart();
            }
            TaskStatus status = Execute();
            if (status != TaskStatus.Running && m_Running)
            {
                m_Running = false;
                OnEnd();
            }
            return status;
        }

        /// <summary>Stand-in's own: what a step does; a parent task runs its children here.</summary>
        internal virtual TaskStatus Execute()
        {
            return OnUpdate();
        }

        /// <summary>Stand-in's own: ends a run that is still going (its OnEnd), children first.</summary>
        internal virtual void Abort()
        {
            if (m_Running)
            {
                m_Running = false;
                OnEnd();
            }
        }

        /// <summary>Stand-in's own: this task and the tasks under it, depth first.</summary>
        internal virtual System.Collections.Generic.IEnumerable<Task> Walk()
        {
            yield return this;
        }
    }
}
