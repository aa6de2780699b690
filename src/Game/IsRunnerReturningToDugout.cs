/*
 * Maps the runner's ReturnToDugout flag directly onto the task result: Success when it is set,
 * Failure otherwise.
 */
namespace Game
{
    using BehaviorDesigner.Runtime.Tasks;

    [TaskDescription("Is the runner returning to the dugout")]
    [TaskCategory("Runner")]
    public class IsRunnerReturningToDugout : AbstractRunnerConditional
    {
        public override TaskStatus OnUpdate()
        {
            return _runner.ReturnToDugout ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
