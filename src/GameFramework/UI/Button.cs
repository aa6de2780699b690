namespace GameFramework.UI {
	using System;
	using UnityEngine;

	/// <summary>
	/// IMGUI push button: a click with the pointer, or Click from navigation, raises OnClickEvent
	/// with the button itself.
	/// </summary>
	public class Button : BaseControl {
		private string _text;

		public event Action<Button> OnClickEvent = ( b ) => { };

		public Button( float x, float y, float width, float height, string text ) : this( x, y, width, height, text, null ) {
		}

		public Button( float x, float y, float width, float height, string text, Action<Button> onClick ) : base( x, y, width, height ) {
			_text = text;
			if ( onClick != null ) {
				OnClickEvent += onClick;
			}
		}

		public void Click() {
			OnClickEvent( this );
		}

		protected override void DoRender() {
			if ( GUI.Button( Rect, _text ) ) {
				Click();
			}
		}
	}
}
