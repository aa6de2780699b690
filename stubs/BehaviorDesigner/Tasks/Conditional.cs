// Stand-in for BehaviorDesigner.Runtime.Tasks.Conditional (behaviour-tree library): base of the
// tasks that test a condition (Success when it holds, Failure when not).
namespace BehaviorDesigner.Runtime.Tasks
{
    public abstract class Conditional : Task
    {
    }
}
