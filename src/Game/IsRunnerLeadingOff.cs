/*
 * Maps the runner's IsLeadingOff flag directly to Success or Failure, with no other checks.
 */
namespace Game
{
    using BehaviorDesigner.Runtime.Tasks;

    [TaskDescription("Is the runner leading off")]
    [TaskCategory("Runner")]
    public class IsRunnerLeadingOff : AbstractRunnerConditional
    {
        public override TaskStatus OnUpdate()
        {
            return _runner.IsLeadingOff ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
