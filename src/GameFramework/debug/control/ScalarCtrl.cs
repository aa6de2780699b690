/*
 * Label showing a value as text: null shows as "null", a type registered in ToStringOverriders
 * uses its own formatter, and anything else uses ToString. The static constructor registers
 * Vector3 with Vector3Ext.ToString. Values set while the debug flag is off are ignored.
 */
using GameFramework.UI;
using GameFramework.reflection;
using System;
using System.Collections.Generic;
using Game;

namespace GameFramework.debug.control
{
	public class ScalarCtrl : Label, IValueCtrl
	{
		public ScalarCtrl() : base()
		{

		}

		public object Value {
			get {
				return _obj;
			}
			set {
				if(GlobalData.Instance.CheckConfigDebugFlag())
				{
					_obj = value;
					if(_obj != null)
					{
						Text = PerformToString(_obj);
					}
					else
					{
						Text = "null";
					}
				}
			}
		}

		private static string PerformToString(object obj)
		{
			string result = null;
			OnToString toStringDelegate;
			// Lookup is by exact runtime type, so a subclass of a registered type falls back to
			// ToString.
			if(ToStringOverriders.TryGetValue(obj.GetType(), out toStringDelegate))
			{
				result = toStringDelegate(obj);
			}
			else
			{
				result = obj.ToString();
			}
			return result;
		}

		public delegate string OnToString(object obj);
		
		private object _obj;
		
		static ScalarCtrl()
		{
			ToStringOverriders = new Dictionary<Type,OnToString>();
			ToStringOverriders.Add(typeof(UnityEngine.Vector3), Vector3Ext.ToString);
		}
		
		private static Dictionary<Type, OnToString> ToStringOverriders;
	}
}
