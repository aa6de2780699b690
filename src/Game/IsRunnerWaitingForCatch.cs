/*
 * Succeeds only while the runner's running mode is WaitForCatch, and every other mode makes it
 * fail.
 */
namespace Game
{
    using BehaviorDesigner.Runtime.Tasks;

    [TaskDescription("Is the runner waiting for a catch")]
    [TaskCategory("Runner")]
    public class IsRunnerWaitingForCatch : AbstractRunnerConditional
    {
        public override TaskStatus OnUpdate()
        {
            return _runner.RunningMode == Runner.eRunningMode.WaitForCatch ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
