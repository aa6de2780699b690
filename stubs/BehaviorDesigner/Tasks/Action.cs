// Stand-in for BehaviorDesigner.Runtime.Tasks.Action (behaviour-tree library): base of the
// tasks that act.
namespace BehaviorDesigner.Runtime.Tasks
{
    public abstract class Action : Task
    {
    }
}
