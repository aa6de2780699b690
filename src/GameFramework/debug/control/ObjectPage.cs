/*
 * Debug page holding a single ObjectCtrl in its list, built only if the debug flag is on at
 * construction; the Object property reads and replaces the object that control inspects, and
 * Dispose releases the control. The one-argument constructor starts with no object.
 */
using System;

using GameFramework.reflection;
using Game;

namespace GameFramework.debug.control
{
	public class ObjectPage : Page
	{
		public ObjectPage(string title, object obj) : base( title )
		{
			if(GlobalData.Instance.CheckConfigDebugFlag())
			{
				control = new ObjectCtrl( obj );
				control.Gap = 5;
				list.Add( control );
			}
		}

		public ObjectPage(string title) : this( title, null )
		{
			
		}

		public object Object {
			get {
				if(GlobalData.Instance.CheckConfigDebugFlag())
				{
					return control.Value;
				}
				return null;
			}
			set {
				// The control only exists when the debug flag was on at construction; otherwise
				// the value is ignored.
				if(control != null)
				{
					control.Value = value;
				}
			}
		}

		public override void Dispose()
		{
			if(GlobalData.Instance.CheckConfigDebugFlag())
			{
				control.Dispose();
				control = null;
			}
			base.Dispose();
		}

		private ObjectCtrl control;
	}
}
