/*
 * Succeeds only while the runner's running mode is Tag; every other mode fails.
 */
namespace Game
{
    using BehaviorDesigner.Runtime.Tasks;

    [TaskDescription("Is the runner tagged")]
    [TaskCategory("Runner")]
    public class IsRunnerTag : AbstractRunnerConditional
    {
        public override TaskStatus OnUpdate()
        {
            return _runner.RunningMode == Runner.eRunningMode.Tag ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
