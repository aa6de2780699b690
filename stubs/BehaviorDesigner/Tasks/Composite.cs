// Stand-in for BehaviorDesigner.Runtime.Tasks.Composite (behaviour-tree library): a parent task
// that runs its children one after the other (or together), with conditional aborts: while a
// composite with abortType Self or Both runs, the conditionals it has already passed are checked
// again each tick, and when one fails it stops and fails; while a later sibling runs, the leading
// conditionals of a composite with LowerPriority or Both are checked, and when they all succeed the
// sibling stops and the composite runs instead.
namespace BehaviorDesigner.Runtime.Tasks
{
    public abstract class Composite : ParentTask
    {
        public AbortType abortType = AbortType.None;

        /// <summary>Stand-in's own: the child that runs now (or runs next).</summary>
        internal int m_Current;

        internal bool AbortsSelf => abortType == AbortType.Self || abortType == AbortType.Both;

        internal bool AbortsLowerPriority => abortType == AbortType.LowerPriority || abortType == AbortType.Both;

        /// <summary>Stand-in's own: true when the conditionals this composite starts with all succeed now.</summary>
        internal bool LeadingConditionalsSucceed()
        {
            bool any = false;
            foreach (Task child in children)
            {
                if (!(child is Conditional))
                {
                    break;
                }
                any = true;
                if (child.Tick() != TaskStatus.Success)
                {
                    return false;
                }
            }
            return any;
        }

        /// <summary>Stand-in's own: true when a conditional before the running child now fails.</summary>
        internal bool PassedConditionalFails()
        {
            for (int i = 0; i < m_Current && i < children.Count; i++)
            {
                if (children[i] is Conditional && children[i].Tick() == TaskStatus.Failure)
                {
                    return true;
                }
            }
            return false;
        }

        internal override void Abort()
        {
            m_Current = 0;
            base.Abort();
        }
    }
}
