/*
 * Succeeds when the runner's batting state is Bunting or Swinging; unlike IsRunnerAtBat, it does
 * not also require IsBatting.
 */
namespace Game
{
    using BehaviorDesigner.Runtime.Tasks;

    [TaskDescription("Check if runner is swinging")]
    [TaskCategory("Runner")]
    public class IsRunnerSwinging : AbstractRunnerConditional
    {
        public override TaskStatus OnUpdate()
        {
            if (_runner.BattingState == BattingState.Bunting ||
                _runner.BattingState == BattingState.Swinging)
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
}
