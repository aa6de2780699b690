namespace GameFramework.UI {
	/// <summary>
	/// Base class for Layout containers.  Provides the concept
	/// of Margin (top and left), used when laying out the contents
	/// of the layout container
	/// </summary>
	public class Layout : Container {
		/// <summary>
		/// Spacing between controls
		/// </summary>
		public float Gap { get; set; }
		
		/// <summary>
		/// The horizontal spacing between the contents of the Layout and the left edge of the Layout container
		/// </summary>
		public float MarginX { get; set; }
		
		/// <summary>
		/// The vertical spacing between the contents of the Layout container
		/// and the top edge of the Layout container
		/// </summary>
		public float MarginY { get; set; }
		
        public Layout(float x, float y) : base(x, y) {
        }
		
		/// <summary>
		/// Grows the children's bounds by the margin on every side. With MarginX 10 and MarginY 5,
		/// a child placed at (10,5) with size 100x40 gives X 0, Y 0, Width 120, Height 50.
		/// </summary>
		protected override void UpdateRect() {
			base.UpdateRect();
			X -= MarginX;
			Y -= MarginY;
			Width += MarginX * 2;
			Height += MarginY * 2;
		}
	}
}
