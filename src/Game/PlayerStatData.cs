namespace Game
{
	/// <summary>
	/// One row of the player stats and league leaders lists: who the player is and his stats
	/// record, with each stats column given as the text the row shows.
	/// </summary>
	public class PlayerStatData
	{
		/// <summary>
		/// Pitching columns, in the order of the screens' column titles.
		/// </summary>
		public enum PitchingScreenStats
		{
			GamesPlayed,
			GamesStarted,
			Wins,
			Losses,
			Saves,
			InningsPitched,
			Strikeouts,
			BaseOnBalls,
			EarnedRunAverage,
			WHIP,
			Hits,
			HomeRuns,
			Runs,
			EarnedRuns,
			BattingAverageAgainst,
		}

		/// <summary>
		/// Batting columns, in the order of the screens' column titles.
		/// </summary>
		public enum BattingScreenStats
		{
			GamesPlayed,
			AtBats,
			Runs,
			Hits,
			Doubles,
			Triples,
			HomeRuns,
			RunsBattedIn,
			BaseOnBalls,
			StrikeOuts,
			StolenBases,
			CaughtStealing,
			BattingAverage,
			OnBasePercentage,
			OnBaseSlugging,
		}

		public eRBITeamPosition Position { get; set; }
		public string PlayerFirstName { get; set; }
		public string PlayerLastName { get; set; }
		public eTeam PlayerTeam { get; set; }

		/// <summary>
		/// The row's place in the sorted list, set by the screen that fills the list.
		/// </summary>
		public int RankNumber { get; set; }

		public PlayerStats StatsObj { get; set; }

		/// <summary>
		/// Counting stats are the regular plus simulated totals; innings are written as whole
		/// innings, a dot and the extra outs; ERA and WHIP read "INF" when runs or runners came with
		/// no out recorded.
		/// </summary>
		public string GetPitchingStats(PitchingScreenStats stat)
		{
			switch (stat)
			{
				case PitchingScreenStats.GamesPlayed:
					return StatsObj.GetTotalStat(PlayerStats.eStats.PitcherGames).ToString();
				case PitchingScreenStats.GamesStarted:
					return StatsObj.GetTotalStat(PlayerStats.eStats.GamesStarted).ToString();
				case PitchingScreenStats.Wins:
					return StatsObj.GetTotalStat(PlayerStats.eStats.Wins).ToString();
				case PitchingScreenStats.Losses:
					return StatsObj.GetTotalStat(PlayerStats.eStats.Losses).ToString();
				case PitchingScreenStats.Saves:
					return StatsObj.GetTotalStat(PlayerStats.eStats.Saves).ToString();
				case PitchingScreenStats.InningsPitched:
					return StatsObj.GetInningsPitchedAsString();
				case PitchingScreenStats.Strikeouts:
					return StatsObj.GetTotalStat(PlayerStats.eStats.StrikeOutsThrown).ToString();
				case PitchingScreenStats.BaseOnBalls:
					return StatsObj.GetTotalStat(PlayerStats.eStats.WalksAgainst).ToString();
				case PitchingScreenStats.EarnedRunAverage:
					return StatsObj.GetERAasString();
				case PitchingScreenStats.WHIP:
					return StatsObj.GetWHIPasString();
				case PitchingScreenStats.Hits:
					return StatsObj.GetTotalStat(PlayerStats.eStats.HitsAgainst).ToString();
				case PitchingScreenStats.HomeRuns:
					return StatsObj.GetTotalStat(PlayerStats.eStats.HomeRunsAgainst).ToString();
				case PitchingScreenStats.Runs:
					return StatsObj.GetTotalStat(PlayerStats.eStats.RunsAgainst).ToString();
				case PitchingScreenStats.EarnedRuns:
					return StatsObj.GetTotalStat(PlayerStats.eStats.EarnedRuns).ToString();
				case PitchingScreenStats.BattingAverageAgainst:
					return StatsObj.GetPitchingAvgAsString();
			}
			return string.Empty;
		}

		public string GetBattingStats(BattingScreenStats stat)
		{
			switch (stat)
			{
				case BattingScreenStats.GamesPlayed:
					return StatsObj.GetTotalStat(PlayerStats.eStats.BatterGames).ToString();
				case BattingScreenStats.AtBats:
					return StatsObj.GetTotalStat(PlayerStats.eStats.AtBats).ToString();
				case BattingScreenStats.Runs:
					return StatsObj.GetTotalStat(PlayerStats.eStats.Runs).ToString();
				case BattingScreenStats.Hits:
					return StatsObj.GetTotalStat(PlayerStats.eStats.Hits).ToString();
				case BattingScreenStats.Doubles:
					return StatsObj.GetTotalStat(PlayerStats.eStats.Doubles).ToString();
				case BattingScreenStats.Triples:
					return StatsObj.GetTotalStat(PlayerStats.eStats.Triples).ToString();
				case BattingScreenStats.HomeRuns:
					return StatsObj.GetTotalStat(PlayerStats.eStats.HomeRuns).ToString();
				case BattingScreenStats.RunsBattedIn:
					return StatsObj.GetTotalStat(PlayerStats.eStats.RunsBattedIn).ToString();
				case BattingScreenStats.BaseOnBalls:
					return StatsObj.GetTotalStat(PlayerStats.eStats.Walks).ToString();
				case BattingScreenStats.StrikeOuts:
					return StatsObj.GetTotalStat(PlayerStats.eStats.StrikeOuts).ToString();
				case BattingScreenStats.StolenBases:
					return StatsObj.GetTotalStat(PlayerStats.eStats.StolenBases).ToString();
				case BattingScreenStats.CaughtStealing:
					return StatsObj.GetTotalStat(PlayerStats.eStats.CaughtStealing).ToString();
				case BattingScreenStats.BattingAverage:
					return StatsObj.GetAVGasString();
				case BattingScreenStats.OnBasePercentage:
					return StatsObj.GetOBPasString();
				case BattingScreenStats.OnBaseSlugging:
					return StatsObj.GetOPSasString();
			}
			return string.Empty;
		}
	}
}
