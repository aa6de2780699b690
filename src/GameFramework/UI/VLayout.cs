/*
 * Stacks child controls vertically and adds keyboard-style navigation with one selected child at a
 * time. OnUp and OnDown let the selected child handle the move first and otherwise step the
 * selection. Changing the selection unfocuses the old child and focuses the new one.
 */
namespace GameFramework.UI
{
	using GameFramework;
	using GameFramework.debug;
	
	/// <summary>
	/// Vertical Layout container.  Lays out its contained
	/// controls stacked vertically, separated by Gap
	/// </summary>
	public class VLayout : Layout
	{
		/// <summary>
		/// -1 means nothing is selected; OnUnfocus returns to it.
		/// </summary>
		int __selectedIndex = -1;

		public VLayout(float x, float y) : base(x, y) {
        }

		protected override void DoLayout() {
			base.DoLayout();
			// For example, MarginY 5, Gap 2 and heights 10 and 20 put the children at Y 5 and 17.
			float posY = MarginY;
			foreach ( var c in Controls ) {
				c.X = MarginX;
				c.Y = posY;
				posY += c.Height + Gap;
			}
		}

		public override bool OnUp () {
			var firedEvent = Selected != null && Selected.OnUp ();
			if (!firedEvent && SelectedIndex > 0) {
				SelectedIndex--;
				firedEvent = true;
			}
			return firedEvent;
		}

		public override bool OnDown () {
			var firedEvent = Selected != null && Selected.OnDown ();
			// Stops at the last child and returns false when neither the child nor the list moved,
			// leaving the move to the caller.
			if (!firedEvent && SelectedIndex < Controls.Count - 1) {
				SelectedIndex++;
				firedEvent = true;
			}
			return firedEvent;
		}

		public override void OnEnter () {
			if (Selected != null) {
				if (Selected is Button) {
					(Selected as Button).Click ();
				} else if (Selected is INavigatable) {
					Selected.OnEnter ();
				}
			}
		}

		public override void OnFocus () {
			SelectedIndex = 0;
		}

		public override void OnUnfocus () {
			SelectedIndex = -1;
		}

		IControl Selected {
			get {
				IControl selected = null;
				if ( SelectedIndex >= 0 && SelectedIndex < Controls.Count ) {
					selected = Controls[SelectedIndex];
				}
				return selected;
			}
		}

		int SelectedIndex {
			get {
				return __selectedIndex;
			}
			set {
				// Assigning the current index does nothing, so no focus events repeat.
				if ( SelectedIndex != value ) {
					if ( Selected != null ) {
						Selected.OnUnfocus();
					}
					this.__selectedIndex = value;
					if ( Selected != null ) {
						Selected.OnFocus();
					}
				}
			}
		}
	}
}
