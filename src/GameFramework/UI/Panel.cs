namespace GameFramework.UI {
	using UnityEngine;
	
	/// <summary>
	/// Control for displaying a Title Box in IMGUI
	/// </summary>
	public class Panel : BaseControl {
		private string _title = string.Empty;

        public Panel( float x, float y, float width, float height, string title ) : base( x, y, width, height ) {
            Title = title;
        }

        public string Title {
			get { 
				return _title;
			} 
			set {
				_title = value;
			}
		}

		/// <summary>
		/// Draws a skinned box with Title over the whole Rect. It holds no child controls.
		/// </summary>
		protected override void DoRender() {
			GUI.Box( Rect, Title );
		}
	}
}
