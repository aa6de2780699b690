namespace Game
{
	/// <summary>
	/// One popup button: the answer it stands for and the text shown on it. The chosen button is
	/// handed back to the screen that opened the popup through PopupFeedbackComponent.
	/// </summary>
	public class PopupButtonData
	{
		public enum eButtonType
		{
			PositiveAnswer,
			NegativeAnswer,
			Cancel,
			Choice1,
			Choice2,
			Choice3,
		}

		public eButtonType Type { get; set; }
		public string Label { get; set; }
	}
}
