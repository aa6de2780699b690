/*
 * Behavior-tree condition that succeeds when the fielder's controller is in AI mode and fails when
 * a human controls the fielder.
 */
using BehaviorDesigner.Runtime.Tasks;

namespace Game
{
    [TaskCategory("Fielder/Conditions")]
    [TaskDescription("Condition to the Active controller being AI")]
    public class IsAIControlled : AbstractFielderConditional
    {
        public override TaskStatus OnUpdate()
        {

            if (_fielder.FielderController.AiMode)
            {
                // AI
                return TaskStatus.Success;
            }
            else
            {
                // Human
                return TaskStatus.Failure;
            }
        }
    }
}
