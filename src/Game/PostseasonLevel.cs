/*
 * Gives postseason series rules by indexing static tables with the ePostseasonLevel value: wins
 * needed, maximum series length, and which team hosts each game. GetTeamSide works by asking which
 * series side the home team holds for that game.
 */
namespace Game
{
	/// <summary>
	/// Extensions to check home and away, and get # of wins required, all based on the ePostseasonLevel type
	/// </summary>
	public static class PostseasonLevelExt
	{
		private static readonly bool[] _k1GameSeriesHomeGames = new[] { true };
		private static readonly bool[] _k5GameSeriesHomeGames = new[] { true, true, false, false, true };
		private static readonly bool[] _k7GameSeriesHomeGames = new[] { true, true, false, false, false, true, true };
		/// <summary>
		/// Indexed by (int)level, so the entries must stay in the same order as the enum values.
		/// </summary>
		private static readonly int[] _kWinsNeeded = new[] { 1, 3, 4, 4 };

		public static int WinsNeeded(this ePostseasonLevel level)
		{
			return _kWinsNeeded[(int)level];
		}

		public static int MaxLength(this ePostseasonLevel level)
		{
			// A series ends once one team reaches the wins needed, so it lasts at most twice that
			// minus one; for example, 4 wins gives 7 games.
			return (level.WinsNeeded() * 2) - 1;
		}

		public static ePostseasonSeriesSide GetTeamPostseasonSide(this ePostseasonLevel level, TeamSide side, int gameNumber)
		{
			bool[] homeGames;
			switch (level)
			{
				case ePostseasonLevel.WildCardSeries: homeGames = _k1GameSeriesHomeGames;
					break;
				case ePostseasonLevel.DivisionSeries: homeGames = _k5GameSeriesHomeGames;
					break;
				case ePostseasonLevel.ChampionshipSeries: 
				case ePostseasonLevel.WorldSeries: homeGames = _k7GameSeriesHomeGames;
					break;
				default: homeGames = null;
					break;
			}

			// gameNumber indexes the table from zero, and true means the home-field-advantage team
			// hosts; for example, game 2 of a division series is false, so Home maps to OtherTeam.
			switch (side)
			{
				case TeamSide.Home: return homeGames[gameNumber] ? ePostseasonSeriesSide.HomeFieldAdvantageTeam : ePostseasonSeriesSide.OtherTeam;
				case TeamSide.Away: return homeGames[gameNumber] ? ePostseasonSeriesSide.OtherTeam : ePostseasonSeriesSide.HomeFieldAdvantageTeam;
				default: return ePostseasonSeriesSide.None;
			} 
		}

		public static TeamSide GetTeamSide(this ePostseasonLevel level, ePostseasonSeriesSide side, int gameNumber)
		{
			// If the home team holds the requested series side for this game, Home is returned;
			// otherwise Away is returned.
			return level.GetTeamPostseasonSide(TeamSide.Home, gameNumber) == side ? TeamSide.Home : TeamSide.Away;
		}
	}

	/// <summary>
	/// Extensions for ePostseasonSeries slot enum
	/// </summary>
	public static class PostseasonSlotExt
	{
		public static bool IsWildCardSlot(this ePostseasonSlot slot)
		{
			return slot == ePostseasonSlot.WildCard1 || slot == ePostseasonSlot.WildCard2;
		}
	}
}
