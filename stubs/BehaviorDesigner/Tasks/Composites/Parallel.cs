// Stand-in for BehaviorDesigner.Runtime.Tasks.Parallel (behaviour-tree library): runs all its
// children in the same tick; fails as soon as one fails (the others stop), succeeds once all have
// succeeded.
using System.Collections.Generic;

namespace BehaviorDesigner.Runtime.Tasks
{
    public class Parallel : Composite
    {
        private readonly HashSet<Task> _succeeded = new HashSet<Task>();

        internal override TaskStatus Execute()
        {
            foreach (Task child in children)
            {
                if (_succeeded.Contains(child))
                {
                    continue;
                }
                TaskStatus status = child.Tick();
                if (status == TaskStatus.Failure)
                {
                    Abort();
                    return TaskStatus.Failure;
                }
                if (status == TaskStatus.Success)
                {
                    _succeeded.Add(child);
                }
            }
            if (_succeeded.Count < children.Count)
            {
                return TaskStatus.Running;
            }
            _succeeded.Clear();
            return TaskStatus.Success;
        }

        internal override void Abort()
        {
            _succeeded.Clear();
            base.Abort();
        }
    }
}
