/*
 * Base IMGUI container that owns its child controls and draws them inside a GUI group at its Rect.
 * It disposes children when they are removed or when the container itself is disposed.
 */
namespace GameFramework.UI {
	using System.Collections.Generic;
	using UnityEngine;
	
	/// <summary>
	/// Base Container typed class, holds a collection of IControls
	/// and provides a means by which the container can be
	/// laid out (AKA sized and positioned)
	/// </summary>
	public class Container : BaseControl {
		public Container( float x, float y ) : base( x, y, 0, 0 ) {
		}
		
		protected List<BaseControl> Controls { get; private set; } = new List<BaseControl>();
		
		public override void Dispose() {
			RemoveAll();
			Controls = null;
			
			base.Dispose();
		}
		
		protected override void DoRender() {
			GUI.BeginGroup( Rect );
			Controls.ForEach( ( c ) => c.Render() );
			GUI.EndGroup();
		}

		public void Add( params BaseControl[] controls ) {
            foreach (var c in controls) {
                Add( c );
            }
        }

		public virtual void Add( BaseControl control ) {
			Controls.Add( control );
		}

        public virtual void Remove( BaseControl control ) {
			Controls.Remove( control );
			// The control is disposed even when it was not in the list.
			control.Dispose();
		}
		
		public void RemoveAll() {
			Controls.ForEach( ( c ) => c.Dispose() );
			Controls.Clear();
		}
		
		/// <summary>
		/// Sealed so the order holds: children size themselves first, DoLayout positions them using
		/// those sizes, then UpdateRect fits the bounds.
		/// </summary>
		public override sealed void Layout() {
			Controls.ForEach( ( c ) => c.Layout() );
			DoLayout();
			UpdateRect();
		}
		
		protected virtual void DoLayout() {
		}
		
		/// <summary>
		/// Takes the bounding box of the children in their own coordinates; for example, children
		/// at (10,5) 20x10 and (40,0) 10x30 give X=10, Y=0, Width=40, Height=30. With no children
		/// only the size is zeroed, and X and Y keep their values.
		/// </summary>
		protected virtual void UpdateRect() {
			if ( Controls.Count > 0 ) {
				Vector2 min = new Vector2( float.PositiveInfinity, float.PositiveInfinity );
				Vector2 max = new Vector2( float.NegativeInfinity, float.NegativeInfinity );
				foreach ( var c in Controls ) {
					min.x = Mathf.Min( min.x, c.X );
					min.y = Mathf.Min( min.y, c.Y );
					max.x = Mathf.Max( max.x, c.X + c.Width );
					max.y = Mathf.Max( max.y, c.Y + c.Height );
				}
				X = min.x;
				Y = min.y;
				Width = max.x - min.x;
				Height = max.y - min.y;
			} else {
				Width = 0;
				Height = 0;
			}
		}
	}
}
