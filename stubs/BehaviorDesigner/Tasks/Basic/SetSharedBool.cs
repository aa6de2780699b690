// Stand-in for BehaviorDesigner.Runtime.Tasks.Basic.SharedVariables.SetSharedBool (behaviour-tree
// library): sets the variable to the value and succeeds.
namespace BehaviorDesigner.Runtime.Tasks.Basic.SharedVariables
{
    public class SetSharedBool : Action
    {
        public SharedBool targetValue;

        public SharedBool targetVariable;

        public override TaskStatus OnUpdate()
        {
            targetVariable.Value = targetValue.Value;
            return TaskStatus.Success;
        }
    }
}
