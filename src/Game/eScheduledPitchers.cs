namespace Game
{
	/// <summary>
	/// How the starting pitchers of a scheduled game are chosen.
	/// </summary>
	public enum eScheduledPitchers
	{
		PreMatched,
	}
}
