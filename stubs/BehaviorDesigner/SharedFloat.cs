// Stand-in for BehaviorDesigner.Runtime.SharedFloat (behaviour-tree library): a shared float, made
// from a plain float by implicit conversion.
namespace BehaviorDesigner.Runtime
{
    [System.Serializable]
    public class SharedFloat : SharedVariable<float>
    {
        public static implicit operator SharedFloat(float value)
        {
            var variable = new SharedFloat();
            variable.mValue = value;
            return variable;
        }
    }
}
