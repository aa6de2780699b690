/*
 * IMGUI text control that keeps its text in a GUIContent and draws it with its own style, white by
 * default. Layout sizes it from the skin's label style instead.
 */
namespace GameFramework.UI {
	using UnityEngine;
	
	/// <summary>
	/// Control for displaying text in an IMGUI container control
	/// </summary>
	public class Label : BaseControl {
		private GUIContent _content;
		private GUIStyle _style;
	
        public Label() : this(0f, 0f, 0f, 0f, string.Empty) {
        }

        public Label( string text ) : this(0f, 0f, 0f, 0f, text) {
        }

        public Label( float x, float y, float width, float height ) : this(x, y, width, height, string.Empty) {
        }

        public Label( float x, float y, float width, float height, string text ) : base( x, y, width, height ) {
			_content = new GUIContent();
			_style = new GUIStyle();
			_style.normal.textColor = Color.white;
            Text = text;
        }
			
		
		public string Text { 
			get { 
				return _content.text; 
			} 
			set {
				_content.text = value;
			}
		}
		
		public override void Layout() {
			// Size comes from GUI.skin.label, not _style, so SetColor never changes the measured
			// size.
			Vector2 size = GUI.skin.label.CalcSize( _content );
			Width = size.x;
			Height = size.y;
		}
		
		protected override void DoRender() {
			GUI.Label( Rect, _content, _style );
		}
			
		/// <summary>
		/// Changes only the normal state's text color.
		/// </summary>
		public void SetColor(Color newColor)
		{
			_style.normal.textColor = newColor;
		}
	}
}
