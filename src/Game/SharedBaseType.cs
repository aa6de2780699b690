/*
 * Shared variable holding one eBaseType in the serialized mValue, with untyped GetValue and
 * SetValue access and ToString giving the enum name.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

namespace Game
{
    [System.Serializable]
    public class SharedBaseType : SharedVariable
    {
        [SerializeField]
        private eBaseType mValue;

        public eBaseType Value
        {
            get { return mValue; }
            set { mValue = value; }
        }

        public override object GetValue()
        {
            return mValue;
        }

        public override void SetValue(object value)
        {
            // The argument is unboxed, so null throws.
            mValue = (eBaseType)value;
        }

        public override string ToString()
        {
            return mValue.ToString();
        }
    }
}
