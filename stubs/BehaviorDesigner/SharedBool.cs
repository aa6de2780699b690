// Stand-in for BehaviorDesigner.Runtime.SharedBool (behaviour-tree library): a shared bool, made
// from a plain bool by implicit conversion.
namespace BehaviorDesigner.Runtime
{
    [System.Serializable]
    public class SharedBool : SharedVariable<bool>
    {
        public static implicit operator SharedBool(bool value)
        {
            var variable = new SharedBool();
            variable.mValue = value;
            return variable;
        }
    }
}
