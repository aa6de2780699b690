// Stand-in for BehaviorDesigner.Runtime.Tasks.Selector (behaviour-tree library): runs its children
// in order until one succeeds (the selector succeeds) or all have failed (it fails).
namespace BehaviorDesigner.Runtime.Tasks
{
    public class Selector : Composite
    {
        internal override TaskStatus Execute()
        {
            if (AbortsSelf && m_Current > 0 && PassedConditionalFails())
            {
                Abort();
                return TaskStatus.Failure;
            }
            // A higher-priority composite whose conditions now hold takes over from the running child.
            for (int i = 0; i < m_Current && i < children.Count; i++)
            {
                if (children[i] is Composite higher && higher.AbortsLowerPriority && higher.LeadingConditionalsSucceed())
                {
                    children[m_Current].Abort();
                    m_Current = i;
                    break;
                }
            }
            for (; m_Current < children.Count; m_Current++)
            {
                TaskStatus status = children[m_Current].Tick();
                if (status == TaskStatus.Running)
                {
                    return TaskStatus.Running;
                }
                if (status == TaskStatus.Success)
                {
                    m_Current = 0;
                    return TaskStatus.Success;
                }
            }
            m_Current = 0;
            return TaskStatus.Failure;
        }
    }
}
