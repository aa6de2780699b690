using UnityEngine;

namespace Game
{
	/// <summary>
	/// Scene-wide text colours of menu entries, set on the object in the scene: the colour of the
	/// focused entry and of the other entries. The defaults are the blue and half-transparent
	/// white that GenericPopupView gives focused and unfocused vertical popup entries.
	/// </summary>
	public class MenuColors : ManagerSingleton<MenuColors>
	{
		[SerializeField]
		private Color _focusTextColor = new Color(23 / 255.0f, 148 / 255.0f, 1.0f, 1.0f);
		[SerializeField]
		private Color _unFocusTextColor = new Color(0.99f, 0.99f, 0.99f, 0.50f);

		public Color FocusTextColor { get { return _focusTextColor; } }
		public Color UnFocusTextColor { get { return _unFocusTextColor; } }
	}
}
