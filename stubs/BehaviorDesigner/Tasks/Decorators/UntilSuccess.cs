// Stand-in for BehaviorDesigner.Runtime.Tasks.UntilSuccess (behaviour-tree library): runs its child
// again each tick until it succeeds, then succeeds.
namespace BehaviorDesigner.Runtime.Tasks
{
    public class UntilSuccess : Decorator
    {
        internal override TaskStatus Execute()
        {
            if (children.Count == 0)
            {
                return TaskStatus.Success;
            }
            return children[0].Tick() == TaskStatus.Success ? TaskStatus.Success : TaskStatus.Running;
        }
    }
}
