/*
 * Treats a runner with no current action as idle and succeeds; any assigned action makes it fail.
 */
namespace Game
{
    using BehaviorDesigner.Runtime.Tasks;

    [TaskDescription("Is the runner idle")]
    [TaskCategory("Runner")]
    public class IsRunnerIdle : AbstractRunnerConditional
    {
        public override TaskStatus OnUpdate()
        {
            return _runner.CurrentAction == null ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
