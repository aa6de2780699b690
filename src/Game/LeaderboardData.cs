namespace Game
{
	/// <summary>
	/// One row of a leaderboard: the player's rank, tag and favourite team, and the career totals
	/// and rates recorded for him. Counting stats are long like the scores reported to the boards;
	/// rates are double so that "not enough games" can be kept as an infinity.
	/// </summary>
	public class LeaderboardData
	{
		/// <summary>
		/// The board a score is read from or reported to: one per stat the leaderboard screen sorts
		/// by.
		/// </summary>
		public enum eBoardId
		{
			Wins,
			WinPer,
			WinStreak,
			Runs,
			Hits,
			Doubles,
			Triples,
			HomeRuns,
			Walks,
			StolenBases,
			CaughtStealing,
			BattingAvg,
			Slugging,
			Era,
			Strikeouts,
			Whip,
		}

		public uint Rank { get; set; }
		public string GamerTag { get; set; }

		/// <summary>
		/// The player's favourite team, an eTeam value.
		/// </summary>
		public int FavTeam { get; set; }

		public long Wins { get; set; }
		public long Losses { get; set; }
		public double WinPer { get; set; }
		public long WinStreak { get; set; }

		// Batting
		public long Runs { get; set; }
		public long Hits { get; set; }
		public long Doubles { get; set; }
		public long Triples { get; set; }
		public long HomeRuns { get; set; }
		public long Walks { get; set; }
		public long StolenBases { get; set; }
		public long CaughtStealing { get; set; }
		public long AtBats { get; set; }
		public long SacFly { get; set; }
		public double AVG { get; set; }
		public double SluggingPer { get; set; }

		// Pitching
		public long EarnedRuns { get; set; }
		public long Strikeouts { get; set; }
		public long Outs { get; set; }
		public long HitsAgainst { get; set; }
		public long WalksAgainst { get; set; }
		public long HitsByPitch { get; set; }
		public double InningsPitched { get; set; }
		public double ERA { get; set; }
		public double Whip { get; set; }
	}
}
