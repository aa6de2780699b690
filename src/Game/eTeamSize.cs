namespace Game
{
	/// <summary>
	/// Roster sizes by name; each value is the number of players, so GlobalData.RosterSize can be
	/// cast to it.
	/// </summary>
	public enum eTeamSize
	{
		Classic = GlobalData.kClassicRosterSize,
	}
}
