/*
 * Succeeds only when the fielder has both a throw location and a throw type; if either is still at
 * its none value, the task fails.
 */
namespace Game
{
    using BehaviorDesigner.Runtime.Tasks;

    [TaskDescription("Check if fielder can throw the ball")]
    [TaskCategory("Fielder/Conditionals")]
    public class FielderHasThrowTarget : AbstractFielderConditional
    {
        public override TaskStatus OnUpdate()
        {
            return _fielder.ThrowLocation == eThrowLocation.ke_None || _fielder.ThrowType == eThrowType.None ? TaskStatus.Failure : TaskStatus.Success;
        }
    }
}
