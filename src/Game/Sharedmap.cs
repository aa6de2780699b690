/*
 * Wraps a dictionary as a BehaviorDesigner shared variable so behavior tree tasks can share keyed
 * data; GetValue and SetValue hand over the dictionary object itself rather than a copy.
 */
using BehaviorDesigner.Runtime;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	[System.Serializable]
	/// <summary>
	/// Dictionary for use with BehaviorTree
	/// </summary>
	public class SharedMap<T, R> : SharedVariable
	{
		[SerializeField]
		public Dictionary<T, R> mValue = new Dictionary<T, R>();

		public Dictionary<T, R> Value {
			get { return mValue; }
			set { mValue = value; }
		}

		public bool Contains(T key) {
			return mValue.ContainsKey(key);
		}

		public void AddOrReplace(T key, R value) {
			mValue[key] = value;
		}

		public override object GetValue()
		{
			return mValue;
		}

		public override void SetValue(object value)
		{
			// A value of any other type throws InvalidCastException here.
			mValue = (Dictionary<T, R>)value;
		}

        public override string ToString()
        {
            return mValue.ToString();
        }
    }
}
