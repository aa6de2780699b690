namespace Game
{
	/// <summary>
	/// Text helpers for NGUI labels.
	/// </summary>
	public static class UILabelExtensions
	{
		/// <summary>
		/// The text in upper case wrapped in NGUI's bold markup, e.g. "p1" gives "[b]P1[/b]".
		/// </summary>
		public static string ToUpperAndBold(this string text)
		{
			return "[b]" + text.ToUpper() + "[/b]";
		}
	}
}
