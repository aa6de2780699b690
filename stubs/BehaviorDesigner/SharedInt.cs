// Stand-in for BehaviorDesigner.Runtime.SharedInt (behaviour-tree library): a shared int, made
// from a plain int by implicit conversion.
namespace BehaviorDesigner.Runtime
{
    [System.Serializable]
    public class SharedInt : SharedVariable<int>
    {
        public static implicit operator SharedInt(int value)
        {
            var variable = new SharedInt();
            variable.mValue = value;
            return variable;
        }
    }
}
