// Stand-in for BehaviorDesigner.Runtime.SharedVariable<T> (behaviour-tree library): a shared
// variable holding one value of type T.
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class SharedVariable<T> : SharedVariable
    {
        [SerializeField]
        protected T mValue;

        public T Value
        {
            get { return mValue; }
            set { mValue = value; }
        }

        public override object GetValue()
        {
            return mValue;
        }

        /// <summary>Casts the value to T, so a value of another type throws.</summary>
        public override void SetValue(object value)
        {
            mValue = (T)value;
        }

        public override string ToString()
        {
            return mValue == null ? "null" : mValue.ToString();
        }
    }
}
