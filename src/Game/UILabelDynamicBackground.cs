/*
 * Keeps a sprite background sized to its label: setting Text writes the label, then makes the
 * background as wide as the label plus the left and right margins.
 */
using UnityEngine;

namespace Game
{
	public class UILabelDynamicBackground : MonoBehaviour
	{
		[SerializeField]
		private UILabel		_label;
		public UILabel		Label { get { return _label; } }

		[SerializeField]
		private UISprite	_background;
		public UISprite		Background { get { return _background; } }

		// Space between text and background
		[SerializeField]
		protected int		_backgroundMarginLeft;
		[SerializeField]
		protected int		_backgroundMarginRight;

		public string Text
		{
			get { return Label.text; }
			set
			{
				Label.text = value;

				// For example, margins of 10 and 12 around a 100-wide label give a background 122
				// wide.
				Background.width = _backgroundMarginLeft + Label.width + _backgroundMarginRight;
			}
		}		

		void Start()
		{
			// Reapplies the label's existing text so the background is sized once at start.
			Text = Label.text;
		}
	}
}
