namespace GameFramework.UI {
	using GameFramework.debug;

	using UnityEngine;

	/// <summary>
	/// Scroll View control.  Contains an IMGUI Scroll View that will
	/// contain and scroll the single contained IControl
	/// </summary>
	public class ScrollView : BaseControl {
        private Vector2 position;
        private float verticalScrollWidth;

        /// <summary>
        /// The scrollbar ends up 40 points wide, scaled by the debug menu's DPI ratio: a ratio of 2
        /// gives 80. The first value is overwritten.
        /// </summary>
        public ScrollView( float x, float y, float width, float height ) : base( x, y, width, height ) {
            verticalScrollWidth = 20;

            //	Force a scrollbar with large width
            verticalScrollWidth = 40;

            //	Apply HD
            verticalScrollWidth *= DebugMenu.GetScreenDPIRatio();
        }

        public IControl Control { get; set; }

		public override void Layout() {
			Control.Layout();
		}
		
		protected override void DoRender() {
			// This changes the shared GUI.skin, so every scroll view drawn later with that skin
			// also gets this width.
			GUI.skin.verticalScrollbar.fixedWidth = verticalScrollWidth;
			GUI.skin.verticalScrollbarThumb.fixedWidth = verticalScrollWidth;
			// position carries the scroll offset across frames. Control.Rect sets the scrollable
			// content area, and Control must be set before Layout or Render.
			position = GUI.BeginScrollView( Rect, position, Control.Rect );
			Control.Render();
			GUI.EndScrollView( true );
		}
	}
}
