namespace Game
{
	/// <summary>
	/// Content advisory data of the platform's parental control.
	/// </summary>
	public static class AdvisoryData
	{
		/// <summary>
		/// Kinds of content that parental control can filter.
		/// </summary>
		public enum FilterCategory
		{
			Roster
		}
	}
}
