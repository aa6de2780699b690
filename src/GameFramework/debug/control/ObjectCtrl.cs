/*
 * Shows one object in the debug menu by reflection: instance fields and properties marked
 * DebugMenuInspect become MemberValueCtrl rows, and methods marked DebugMenuInvoke become buttons
 * that call the method on the current object. Assigning Value discards the old rows and builds new
 * ones for the new object's type, and each render refreshes every row from the object before
 * drawing. A static stack of objects being rendered stops nested controls from expanding an object
 * already open higher up.
 */
using GameFramework.UI;
using System.Reflection;
using System.Collections.Generic;
using GameFramework.reflection;
using Game;

namespace GameFramework.debug.control
{
	public class ObjectCtrl : VLayout, IValueCtrl
	{
		public ObjectCtrl() : base(0, 0)
		{
		}

		public ObjectCtrl(object obj) : this()
		{
			Value = obj;
		}

		/// <summary>
		/// Clearing Value first removes the child rows before the base class disposes.
		/// </summary>
		public override void Dispose()
		{
			Value = null;
			base.Dispose();
		}

		public object Value {
			get {
                return this.__obj;
			}
			set {
				// The comparison is by reference, so reassigning the same object keeps the
				// existing rows; null clears them all.
				if(GlobalData.Instance.CheckConfigDebugFlag() && Value != value)
				{
                    __obj = value;

					RemoveAll();
					_values.Clear();
					if(Value != null)
					{
						CreateControls();
					}
				}
			}
		}

		protected override void DoRender ()
		{
			if(GlobalData.Instance.CheckConfigDebugFlag())
			{
				// An object already being rendered further up the tree is not expanded again.
				if(__obj != null && _rendering.Exists(o => ReferenceEquals(o, __obj)))
				{
					return;
				}
				// Null is pushed as well so the pop in the finally block always matches this push.
				_rendering.Add(__obj);
				try
				{
					UpdateValues();
					base.DoRender();
				}
				finally
				{
					_rendering.RemoveAt(_rendering.Count - 1);
				}
			}
		}

		private void CreateControls()
		{
			if(GlobalData.Instance.CheckConfigDebugFlag())
			{
				// Public and non-public instance members; static members are not listed.
				const BindingFlags flags = 
					BindingFlags.Public | 
						BindingFlags.NonPublic | 
						BindingFlags.Instance;

				var type = __obj.GetType();
				
				var fields = type.GetFields( flags );
				
				foreach( var field in fields )
				{
					var attributes = field.GetCustomAttributes( typeof( DebugMenuInspectAttribute ), true );
					if( attributes.Length > 0 )
					{
						Add( new MemberValueInfo( field ), ( attributes[0] as DebugMenuInspectAttribute ).DisplayName );
					}
				}
				
				var properties = type.GetProperties( flags );
				
				foreach( var property in properties )
				{
					var attributes = property.GetCustomAttributes( typeof( DebugMenuInspectAttribute ), false );
					if( attributes.Length > 0 )
					{
						Add( new MemberValueInfo( property ), ( attributes[0] as DebugMenuInspectAttribute ).DisplayName );
					}
				}
				
				var methods = type.GetMethods( flags );
				
				foreach( var method in methods )
				{
					var attributes = method.GetCustomAttributes( typeof( DebugMenuInvokeAttribute ), false );
					if( attributes.Length > 0 )
					{
						var ctrl = new MethodInvokerCtrl(method, (attributes[0] as DebugMenuInvokeAttribute).DisplayName);
						// The click handler receives the button back, and OnInvoke runs its method
						// against whatever Value holds at click time.
						ctrl.OnClickEvent += OnInvoke;
						Add( ctrl );
					}
				}


			}

		}

		private void Add(MemberValueInfo memberValue, string displayName )
		{
            if (GlobalData.Instance.CheckConfigDebugFlag())
            {
                var ctrl = new MemberValueCtrl(memberValue, displayName);
                _values.Add(ctrl);
                // Kept in _values as well as in the layout so UpdateValues reaches only the member
                // rows, not the method buttons.
                Add(ctrl);
            }
		}

		private void UpdateValues()
		{
			if(GlobalData.Instance.CheckConfigDebugFlag())
			{
				_values.ForEach( mv => mv.Update( Value ) );			
			}
		}

		private void OnInvoke(Button b)
		{
			if(GlobalData.Instance.CheckConfigDebugFlag())
			{
				( b as MethodInvokerCtrl ).Invoke(Value);
			}
		}

		private object __obj;
		private List<MemberValueCtrl> _values = new List<MemberValueCtrl>();
		/// <summary>
		/// Static so it spans every ObjectCtrl; DoRender pushes on entry and pops in its finally
		/// block, keeping it a stack of the objects on the current render path.
		/// </summary>
		private static readonly List<object> _rendering = new List<object>();
	}
}
