namespace GameFramework.UI {
	/// <summary>
	/// Horizontal Layout container.  Lays out its contained
	/// controls side-by-side horizontally, separated by Gap
	/// </summary>
	public class HLayout : Layout {
        public HLayout(float x, float y) : base(x, y) {
        }

        /// <summary>
        /// Each child starts Gap past the previous right edge. Widths 30 and 40 with Gap 5 and
        /// MarginX 0 give X 0 and 35.
        /// </summary>
        protected override void DoLayout() {
			base.DoLayout();
			float posX = MarginX;
			foreach ( var c in Controls ) {
				c.X = posX;
				c.Y = MarginY;
				posX += c.Width + Gap;
			}
		}
	}
}
