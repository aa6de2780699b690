namespace Game
{
	/// <summary>
	/// What one player has picked on the team selection screen: the device driving the side, the
	/// team entry and the index of the chosen uniform in that team's uniform list.
	/// </summary>
	public class TeamSelectionData
	{
		public PlayingUser PlayingUser { get; private set; }
		public GameFramework.Device Device { get; set; }
		public TeamData TeamData { get; set; }
		public int UniformSelectedIndex { get; set; }

		public TeamSelectionData(PlayingUser playingUser)
		{
			PlayingUser = playingUser;
			Device = GameFramework.Device.Invalid;
		}

		/// <summary>
		/// Called after TeamData changed: the chosen uniform is kept while the new team has that
		/// slot (an all-star team has only one), otherwise the first uniform is chosen.
		/// </summary>
		public void HandleTeamDataChanged()
		{
			if (TeamData != null && UniformSelectedIndex >= eUniformExtension.GetLength(TeamData.IsAllStar))
			{
				UniformSelectedIndex = 0;
			}
		}
	}
}
