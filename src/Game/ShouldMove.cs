/*
 * Decides whether a fielder's movement branch should run: never on a no-doubter, and otherwise
 * only when a movement type is set and the fielder can move.
 */
namespace Game
{
    using BehaviorDesigner.Runtime.Tasks;

    [TaskDescription("Check if the catch result in error")]
    [TaskCategory("Fielder/Conditionals")]
    public class ShouldMove : AbstractFielderConditional
    {
        public override TaskStatus OnUpdate()
        {
            if (ManagerSingleton<BallGameModel>.Instance.IsNoDoubter)
            {
                return TaskStatus.Failure;
            }

            var mType = _fielder.FielderBT.MovementType;
            if (mType != eMovementType.None && _fielder.CanMove)
            {
                // User-input movement is cancelled while the AI variable is set: the movement is
                // reset as a side effect and the task fails.
                if (mType == eMovementType.UserInput && _fielder.FielderBT.GetAIVariable())
                {
                    _fielder.FielderBT.ResetMovement();
                    return TaskStatus.Failure;
                }
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
}
