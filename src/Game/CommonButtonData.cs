namespace Game
{
	/// <summary>
	/// One menu or stepper entry: an id the owning component switches on, the texts a
	/// UICommonRenderer shows and whether the entry can be chosen.
	/// </summary>
	public class CommonButtonData
	{
		/// <summary>
		/// Id chosen by the owner, usually an enum value cast to int.
		/// </summary>
		public int Uid { get; set; }

		/// <summary>
		/// Upper text of the button. A null text leaves the renderer's label as it is.
		/// </summary>
		public string Label { get; set; }
		public string Description { get; set; }
		public string Control { get; set; }

		/// <summary>
		/// Text of the action button beside the entry (options screen).
		/// </summary>
		public string LabelButton { get; set; }

		/// <summary>
		/// A locked entry is shown but selecting it only plays the error sound.
		/// </summary>
		public bool IsLocked { get; set; }
		public bool IsVisible { get; set; }
	}
}
