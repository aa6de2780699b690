namespace Game
{
	/// <summary>
	/// Which lineup of a team is used, by the hand of the opposing starting pitcher.
	/// RBITeam.GetRosterData indexes the lineups with the eHandedness value itself, so each
	/// entry takes the value of that hand.
	/// </summary>
	public enum eRBITeamPitchingPosition
	{
		VsLeftHanded = (int)eHandedness.Left,
		VsRightHanded = (int)eHandedness.Right,
		Count,
	}
}
