// Stand-in for BehaviorDesigner.Runtime.SharedVector3 (behaviour-tree library): a shared Vector3,
// made from a plain Vector3 by implicit conversion.
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    [System.Serializable]
    public class SharedVector3 : SharedVariable<Vector3>
    {
        public static implicit operator SharedVector3(Vector3 value)
        {
            var variable = new SharedVector3();
            variable.mValue = value;
            return variable;
        }
    }
}
