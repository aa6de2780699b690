namespace Game
{
	/// <summary>
	/// Content advisory categories that parental controls can filter.
	/// </summary>
	public class AdvisoryData
	{
		public enum FilterCategory
		{
			/// <summary>
			/// Rosters downloaded from the online service.
			/// </summary>
			Roster,
		}
	}
}
