// Stand-in for BehaviorDesigner.Runtime.Tasks.ParentTask (behaviour-tree library): a task that runs
// the tasks under it (children, in order) by its own rule.
using System.Collections.Generic;

namespace BehaviorDesigner.Runtime.Tasks
{
    public abstract class ParentTask : Task
    {
        public List<Task> children = new List<Task>();

        internal override void Bind(Behavior owner)
        {
            base.Bind(owner);
            foreach (Task child in children)
            {
                child.Bind(owner);
            }
        }

        internal override void Abort()
        {
            foreach (Task child in children)
            {
                child.Abort();
            }
            base.Abort();
        }

        internal override IEnumerable<Task> Walk()
        {
            yield return this;
            foreach (Task child in children)
            {
                foreach (Task task in child.Walk())
                {
                    yield return task;
                }
            }
        }
    }
}
