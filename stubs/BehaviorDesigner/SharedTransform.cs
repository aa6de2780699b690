// Stand-in for BehaviorDesigner.Runtime.SharedTransform (behaviour-tree library): a shared Transform,
// made from a plain Transform by implicit conversion.
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    [System.Serializable]
    public class SharedTransform : SharedVariable<Transform>
    {
        public static implicit operator SharedTransform(Transform value)
        {
            var variable = new SharedTransform();
            variable.mValue = value;
            return variable;
        }
    }
}
