// Stand-in for BehaviorDesigner.Runtime.Tasks.Task (behaviour-tree library): the base of every
// task. The tree that holds it sets Owner, gameObject and transform, then calls OnAwake once,
// and OnStart / OnUpdate / OnEnd for each run (see Behavior).
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public abstract class Task
    {
        /// <summary>The GameObject of the tree that holds this task.</summary>
        protected GameObject gameObject;

        /// <summary>The Transform of the tree that holds this task.</summary>
        protected Transform transform;

        /// <summary>The tree that holds this task.</summary>
        public Behavior Owner { get; private set; }

        internal void Bind(Behavior owner)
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
    }
}
