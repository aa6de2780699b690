/*
 * Returns Failure once the pitcher substitution controller reports it is ready to switch. It
 * returns Success otherwise, including when no controller exists.
 */
namespace Game
{
    using BehaviorDesigner.Runtime.Tasks;

    [TaskDescription("Check if substitution will take place")]
    [TaskCategory("Pitcher/Conditionals")]
    public class IsPitcherSubstitutionRequired : Conditional
    {
        public override TaskStatus OnUpdate()
        {
            if (ManagerSingleton<BallGameModel>.Instance.PitcherSubstitutionController != null && ManagerSingleton<BallGameModel>.Instance.PitcherSubstitutionController.OnReadyToSwitch() == true)
            {
                return TaskStatus.Failure;
            }

            return TaskStatus.Success;
        }
    }
}
