using System.Collections.Generic;

namespace Game
{
	/// <summary>
	/// What a generic popup shows: title, description, its buttons and how they are laid out.
	/// Built fresh by PopupTransitionMap.CreatePopupData for each popup and read by GenericPopupView.
	/// </summary>
	public class PopupData
	{
		public string PopupTitle { get; set; }
		public string PopupDescription { get; set; }

		/// <summary>
		/// When true the back input closes the popup as if a Cancel button had been chosen.
		/// </summary>
		public bool IsCancelable { get; set; }

		/// <summary>
		/// Index in Data of the button that should get the initial focus.
		/// </summary>
		public int DefaultFocus { get; set; }

		public ePopupButtonSorting SortingType { get; set; }

		/// <summary>
		/// One entry per button, in display order. An empty list shows no button.
		/// </summary>
		public List<PopupButtonData> Data { get; set; }

		public PopupData()
		{
			PopupTitle = string.Empty;
			PopupDescription = string.Empty;
			Data = new List<PopupButtonData>();
		}
	}
}
