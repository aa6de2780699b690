// Stand-in for BehaviorDesigner.Runtime.Tasks.Decorator (behaviour-tree library): a parent task of
// one child whose answer it changes.
namespace BehaviorDesigner.Runtime.Tasks
{
    public abstract class Decorator : ParentTask
    {
    }
}
