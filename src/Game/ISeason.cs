/*
 * Read-mostly view of a season: its teams, games played, roster settings and per-team player
 * stats.
 */
namespace Game
{
	public interface ISeason
	{
		int GamesPlayed { get; }

		eTeam ChosenUserTeam { get; }

		eTeam CurrentUserTeam { get; }

		eTeam CompTeam { get; }

		eTeam HomeTeam { get; }

		eTeam AwayTeam { get; }

		/// <summary>
		/// IsDayGame and RosterSize are the only members with setters.
		/// </summary>
		bool IsDayGame { get; set; }

		eSeasonKind SeasonKind { get; }

		int MaxPlayersPerTeam { get; }

		TeamPlayerStats GetTeamPlayerStatsForTeam(eTeam team);

		int RosterSize { get; set; }

		bool Initialized { get; }

		string GetGamePrefixString(bool nextGame);

		string NextGameSuffixString { get; }

		eRosterType RosterType { get; }
	}
}
