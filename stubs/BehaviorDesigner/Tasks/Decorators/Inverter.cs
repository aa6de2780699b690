// Stand-in for BehaviorDesigner.Runtime.Tasks.Inverter (behaviour-tree library): runs its child and
// turns its success into a failure and its failure into a success (a running child is running).
namespace BehaviorDesigner.Runtime.Tasks
{
    public class Inverter : Decorator
    {
        internal override TaskStatus Execute()
        {
            if (children.Count == 0)
            {
                return TaskStatus.Failure;
            }
            TaskStatus status = children[0].Tick();
            return status == TaskStatus.Success ? TaskStatus.Failure : status == TaskStatus.Failure ? TaskStatus.Success : status;
        }
    }
}
