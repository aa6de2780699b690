// Stand-in for BehaviorDesigner.Runtime.Tasks.TaskStatus (behaviour-tree library): what a task
// answers from OnUpdate.
namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus
    {
        Inactive,
        Failure,
        Success,
        Running
    }
}
