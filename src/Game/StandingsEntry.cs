/*
 * Holds one team's standings row, which is set once in the constructor. Recent-form figures are
 * derived from a stored array of recent game results. ToString joins the record, games behind,
 * recent wins and losses, and streak into one line.
 */
namespace Game
{
	/// <summary>
	/// Entry in a standings list - standings use either StandingsEntry::Team or StandingsEntry::Player, depending on the leaderboard being shown
	/// but can inherit from this class to provide even more specific requirements (W-L streaks, etc.)
	/// </summary>
	public class StandingsEntry
	{
		private eTeam			_team;
		private WinLossRecord	_record;
		private float			_gamesBehindDivision;
		private float			_gamesBehindWildCard;
		/// <summary>
		/// One element per recent game, true for a win; element 0 is read as the most recent game.
		/// </summary>
		private bool[]			_lastGamesResults;
		private int				_streakLength;
		private eClinchingStatus _clinchingStatus;


		public StandingsEntry(eTeam team, WinLossRecord record, float gamesBehindDivision, float gamesBehindWildCard,
			bool[] lastGamesResults, int streakLength, eClinchingStatus clinchingStatus)
		{
			_team					= team;
			_record					= record;
			_gamesBehindDivision	= gamesBehindDivision;
			_gamesBehindWildCard	= gamesBehindWildCard;
			_lastGamesResults		= lastGamesResults;
			_streakLength			= streakLength;
			_clinchingStatus		= clinchingStatus;
		}

		public eTeam Team								{ get { return _team; } }
		public WinLossRecord Record						{ get { return _record; } }
		public float GamesBehindDivision				{ get { return _gamesBehindDivision; } }
		public float GamesBehindWildCard				{ get { return _gamesBehindWildCard; } }
		public int StreakLength							{ get { return _streakLength; } } // positive for winning, negative for losing
		public eClinchingStatus ClingchingStatus		{ get { return _clinchingStatus; } }
		public int LastGamesWins						{ get { return GetLastGamesResultsCount(true); } }
		public int LastGamesLosses						{ get { return GetLastGamesResultsCount(false); } }
		/// <summary>
		/// Reads element 0 without a length check, so the results array must be non-empty here.
		/// </summary>
		public bool LastGameResult						{ get { return _lastGamesResults[0]; } }

		/// <summary>
		/// Counts the elements that match the requested result; for example, {true, false, true}
		/// gives 2 wins and 1 loss.
		/// </summary>
		private int GetLastGamesResultsCount(bool win)
		{
			int count = 0;
			foreach (bool w in _lastGamesResults)
			{
				if (w == win)
				{
					++count;
				}
			}
			return count;
		}

		public override string ToString()
		{
			// The streak prints its signed length followed by W if element 0 is a win, and L
			// otherwise, including when the array is empty.
			return string.Format("{0}, {1}W-{2}L, {3}, {4} GB, {5} WCGB, {6}-{7} L10, {8}{9} STRK", 
				Team, Record.Wins, Record.Losses, Record.WinPercentage, GamesBehindDivision, GamesBehindWildCard, 
				LastGamesWins, LastGamesLosses, StreakLength, _lastGamesResults.Length > 0 && _lastGamesResults[0] ? "W" : "L");
		}
	}

}
