/*
 * Succeeds for a runner who is batting and whose batting state is Bunting or Swinging; any other
 * batting state, or a runner not batting, fails.
 */
namespace Game
{
    using BehaviorDesigner.Runtime.Tasks;

    [TaskDescription("Is runner at bat but not swinging")]
    [TaskCategory("Runner")]
    public class IsRunnerAtBat : AbstractRunnerConditional
    {
        public override TaskStatus OnUpdate()
        {
            if (_runner.IsBatting &&
                (_runner.BattingState == BattingState.Bunting || _runner.BattingState == BattingState.Swinging))
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
}
