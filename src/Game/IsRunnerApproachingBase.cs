/*
 * Succeeds only when the runner's running mode and its current action both say ApproachBase; a
 * runner with no current action fails.
 */
namespace Game
{
    using BehaviorDesigner.Runtime.Tasks;

    [TaskDescription("Is the runner approaching the base")]
    [TaskCategory("Runner")]
    public class IsRunnerApproachingBase : AbstractRunnerConditional
    {
        public override TaskStatus OnUpdate()
        {
            return _runner.RunningMode == Runner.eRunningMode.ApproachBase && _runner.CurrentAction != null &&
                   _runner.CurrentAction.ActionType == eActionType.ApproachBase
                ? TaskStatus.Success
                : TaskStatus.Failure;
        }
    }
}
