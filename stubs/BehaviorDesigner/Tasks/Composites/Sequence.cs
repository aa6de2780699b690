// Stand-in for BehaviorDesigner.Runtime.Tasks.Sequence (behaviour-tree library): runs its children
// in order until one fails (the sequence fails) or all have succeeded (it succeeds).
namespace BehaviorDesigner.Runtime.Tasks
{
    public class Sequence : Composite
    {
        internal override TaskStatus Execute()
        {
            if (AbortsSelf && m_Current > 0 && PassedConditionalFails())
            {
                Abort();
                return TaskStatus.Failure;
            }
            for (; m_Current < children.Count; m_Current++)
            {
                TaskStatus status = children[m_Current].Tick();
                if (status == TaskStatus.Running)
                {
                    return TaskStatus.Running;
                }
                if (status == TaskStatus.Failure)
                {
                    m_Current = 0;
                    return TaskStatus.Failure;
                }
            }
            m_Current = 0;
            return TaskStatus.Success;
        }
    }
}
