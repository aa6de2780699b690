// Stand-in for BehaviorDesigner.Runtime.Tasks.Basic.SharedVariables.CompareSharedBool
// (behaviour-tree library): succeeds when the variable holds the compareTo value.
namespace BehaviorDesigner.Runtime.Tasks.Basic.SharedVariables
{
    public class CompareSharedBool : Conditional
    {
        public SharedBool variable;

        public SharedBool compareTo;

        public override TaskStatus OnUpdate()
        {
            return variable.Value == compareTo.Value ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
