/*
 * Tracks one regular season: per-team win/loss records, recent-result bit fields, streaks, player
 * stats and the user's game scores, then hands control to a Postseason once every team has played
 * its full schedule. Setup, which calls Clear, picks the user team. SimToFirstUserGame,
 * SimToNextGame and SimCurrentUserGame simulate AI games up to the user's next game, and
 * ApplyUserGameResult records the user's own results. Once Completed is true, simulation and
 * result calls are routed to the Postseason instead. SerializeToBuffer and the byte-array
 * constructor must read and write the same field order, and GetObjectSize must match it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Text;

namespace Game
{
	[Serializable]
	public partial class Season : ISeason
	{
		/// <summary>
		/// Number of low bits of each team's results bit field that GetLastGamesResults reads back.
		/// </summary>
		public const int kLastGamesResultsLength = 10;
		/// <summary>
		/// GenerateStandings reads the wild-card list at index kWildCardPerLeague - 1 (the last
		/// qualifier) and at index kWildCardPerLeague (the first team out).
		/// </summary>
		public const int kWildCardPerLeague = 2;
		/// <summary>
		/// Counts the eight standalone ints serialized: season type, user team, max players,
		/// all-star winner, roster type, roster size, time of day and year; the per-team ints are
		/// counted separately in GetObjectSize.
		/// </summary>
		private static readonly int kNumSeasonIntParams = 8;

		public int CurrentYear
		{
			get { return _currentYear; }
			set { _currentYear = value; }
		}
		private int _currentYear = Franchise.kCurrentYear;

		public int RosterSize { get; set; }
		/// <summary>
		/// Clear sets _userTeam to -1, so a freshly constructed Season reports false until Setup
		/// assigns a team.
		/// </summary>
		public bool Initialized { get { return _userTeam != -1; } }

		public bool AllGamesPlayed 
		{
			get
			{ 
				// Stays false when not initialized, and the loop stops at the first team whose
				// games played fall short of the season length.
				bool allPlayed = false;
				if(Initialized)
				{
					int possibleGamesPerSeason = SeasonTypeExt.GetLength(SeasonType, false);
					for (int i = 0; i < (int)eTeam.NormalTeamCount; ++i)
					{
						allPlayed = _teamsWinLossRecords[i].GamesPlayed == possibleGamesPerSeason;
						if(!allPlayed)
							break;
					}
				}
				return allPlayed; 
			} 
		}

		public bool Completed
		{
			get
			{
				// Playing every game is not enough; the postseason must also have been set up, so
				// Completed turns true only after SetupPostseason.
				if(AllGamesPlayed)
					return _postseason.Initialized;
				else
					return false;
			}
		}

		public bool EntireSeasonComplete
		{
			get { return Completed && Postseason.EntireSeasonComplete; }
		}

		public int GamesPlayed
		{
			get
			{
				// add 1 for allstar game if it already happened
				int gamesPlayed = GetGamesPlayed(ChosenUserTeam);
				// The all-star game changes no win/loss record, so it is added here to keep this
				// count usable as an index into UserSchedule past the all-star entry.
				int allStarGame = AllStarGameWinner != eLeague.None ? 1 : 0;
				return gamesPlayed + allStarGame;
			}
		}

		private List<GameSchedule> _userSchedule;
		public List<GameSchedule> UserSchedule
		{
			get
			{
				// Built lazily and cached; Setup and Clear null it so the next read regenerates it
				// for the new team and season type, after pointing the shared schedule generator
				// at this season's year.
				if(_userSchedule == null)
				{
					ManagerSingleton<SimulationDataManager>.Instance.CYVERASchedule.CurrentYear = _currentYear;
					_userSchedule = ManagerSingleton<SimulationDataManager>.Instance.CYVERASchedule.GenerateGameSchedule((eTeam)_userTeam, SeasonType, true);
				}
				return _userSchedule;
			}
		}

        public eSeasonType SeasonType { get { return (eSeasonType)_seasonType; } }
		private int _seasonType;

        public eTeam CurrentUserTeam
        {
            // During the all-star game the user's team is swapped for its league's all-star team,
            // so CompTeam and side checks compare against the team actually playing.
            get { return NextGame != null && NextGame.IsAllStarGame ? ((eTeam)_userTeam).CorrespondingAllStar() : (eTeam)_userTeam;  }
        }

        public eTeam ChosenUserTeam
        {
            get { return (eTeam)_userTeam; }
        }

		private int _userTeam;

		public GameSchedule NextGame
		{
			// Null once GamesPlayed reaches the schedule length; NextIsAllStarGame, HomeTeam,
			// AwayTeam and the date helpers read NextGame without a null check and so need a next
			// game to exist.
			get { return GamesPlayed < UserSchedule.Count ? UserSchedule[GamesPlayed] : null; }
		}
		public GameSchedule LastGame
		{
			// Null before the first game, since GamesPlayed - 1 would be -1.
			get { return GamesPlayed > 0 ? UserSchedule[GamesPlayed - 1] : null; }
		}

		public Postseason Postseason { get { return _postseason; } }
		private Postseason _postseason;

		public eRosterType RosterType { get { return (eRosterType)_rosterType; } private set { _rosterType = (int)value; } }
		public int MaxPlayersPerTeam { get { return _maxPlayersPerTeam; } }

		public bool NextIsAllStarGame
		{
			get { return NextGame.IsAllStarGame; }
		}

		public eLeague AllStarGameWinner 
		{ 
			get { return (eLeague)_allStarGameWinner; } 
			private set { _allStarGameWinner = (int)value; } 
		}

        public eTeam CompTeam
        {
            get { return CurrentUserTeam == HomeTeam ? AwayTeam : HomeTeam; }
        }

        public eTeam HomeTeam
        {
            get { return NextGame.HomeTeam; }
        }

        public eTeam AwayTeam
        {
            get { return NextGame.AwayTeam; }
        }

        public bool IsDayGame
		{
			get 
            { 
                // None means no override, so the schedule decides; before initialization None
                // falls through and yields false.
                if (Initialized && NextGameTimeOfDay == eDayOrNight.None)
                    return NextGame.IsDayGame;
                return NextGameTimeOfDay == eDayOrNight.Day; 
            }
			set
			{
				// The setter stores an override that lasts until SimToNextGame resets it to None.
				if (value)
					NextGameTimeOfDay = eDayOrNight.Day;
				else
					NextGameTimeOfDay = eDayOrNight.Night;	
			}
		}

		private eDayOrNight NextGameTimeOfDay { get { return (eDayOrNight)_nextGameTimeOfDay; } set { _nextGameTimeOfDay = (int)value; } }
		/// <summary>
		/// Setup replaces this default with None, so the schedule's value applies after setup.
		/// </summary>
		private int _nextGameTimeOfDay = (int)eDayOrNight.Night;

        private DateTime TimeOfNextGame
        {
            get { return NextGame.Date; }
        }

		public eSeasonKind SeasonKind
		{
			get { return eSeasonKind.RegularSeason; }
		}

		public string GetGamePrefixString(bool nextGame)
		{
			// For example, a game on the 22nd gives the localized month-and-day text, then "nd",
			// then a comma and the four-digit year.
			DateTime gameDate = nextGame ? TimeOfNextGame : LastGame.Date;
			StringBuilder prefix = new StringBuilder();
			prefix.Append(GetMonthDayString(gameDate));
			prefix.Append(GetSuffixForDate(gameDate));
			prefix.Append(gameDate.ToString(", yyyy"));
			return prefix.ToString();
		}

		public static string GetMonthDayString(DateTime date)
		{
			string[] monthFormats =
			{
				UILocalization.kCalendarMonthJanuary,
				UILocalization.kCalendarMonthFebruary,
				UILocalization.kCalendarMonthMarch,
				UILocalization.kCalendarMonthApril,
				UILocalization.kCalendarMonthMay,
				UILocalization.kCalendarMonthJune,
				UILocalization.kCalendarMonthJuly,
				UILocalization.kCalendarMonthAugust,
				UILocalization.kCalendarMonthSeptember,
				UILocalization.kCalendarMonthOctober,
				UILocalization.kCalendarMonthNovember,
				UILocalization.kCalendarMonthDecember
			};
			// Each month entry is a format string that receives the day as argument 0; a month
			// outside 1 to 12 would use an empty format and so produce an empty string.
			string monthFormat = (date.Month >= 1 && date.Month <= monthFormats.Length) ? monthFormats[date.Month - 1] : string.Empty;
			return string.Format(monthFormat, date.Day);
		}

		private string GetSuffixForDate(DateTime date)
		{
			// Days 11, 12 and 13 fall to the default and get "th", as English ordinals require.
			switch (date.Day)
			{
				case 1:
				case 21:
				case 31:
					return "st";
				case 2:
				case 22:
					return "nd";
				case 3:
				case 23:
					return "rd";
				default:
					return "th";
			}
		}

		public string NextGameSuffixString
		{
			// The leading spaces separate this from the date prefix; "h:mm tt" gives 12-hour time
			// with the AM/PM designator.
			get { return TimeOfNextGame.ToString("    h:mm tt"); }
		}

		/// <summary>
		/// Indexed by GamesPlayed at the moment each user result is applied, so entry n holds the
		/// user's nth game, counting the all-star game.
		/// </summary>
		private LWGameScore[] _gameScores;
		private WinLossRecord[] _teamsWinLossRecords;
		private TeamPlayerStats[] _teamPlayerStats;
		/// <summary>
		/// Per-team bit field of recent results; bit 0 is the most recent game and a set bit means
		/// a win.
		/// </summary>
		private int[] _teamsLastGamesResults;
		/// <summary>
		/// Length of each team's current run of identical results; the direction is given by bit 0
		/// of the matching results field.
		/// </summary>
		private int[] _teamsCurrentStreaks;
		private int _rosterType;
		private int _maxPlayersPerTeam;
		private int _allStarGameWinner;

		public Season()
		{
			// Sized for the full season whatever the season type, so the serialized size stays
			// constant and GetObjectSize can be static.
			_gameScores = new LWGameScore[SeasonTypeExt.GetLength(eSeasonType.Full, true)];
			for (int i = 0; i < _gameScores.Length; ++i)
				_gameScores[i] = new LWGameScore(0, 0, false);

			_teamsWinLossRecords = new WinLossRecord[(int)eTeam.NormalTeamCount];
			_teamPlayerStats = new TeamPlayerStats[(int)eTeam.NormalTeamCount];
			_teamsLastGamesResults = new int[(int)eTeam.NormalTeamCount];
			_teamsCurrentStreaks = new int[(int)eTeam.NormalTeamCount];
			// Must exist before Clear runs, because Clear also clears the postseason.
			_postseason = new Postseason(eSeasonKind.RegularPostSeason);
			RosterSize = 25;
			_maxPlayersPerTeam = GlobalData.kDefaultMaxPlayersPerTeam;

			// Sets _userTeam to -1 and fills the per-team arrays allocated above, which Clear
			// needs already sized.
			Clear();
		}

		public Season(byte[] data, ref int ptr)
		{
			// Reads fields in exactly the order SerializeToBuffer writes them, advancing ptr past
			// every byte consumed so the caller can continue after this object.
			_seasonType = BitConverter.ToInt32(data, ptr);
			ptr += sizeof(int);
			_userTeam = BitConverter.ToInt32(data, ptr);
			ptr += sizeof(int);
			_maxPlayersPerTeam = BitConverter.ToInt32(data, ptr);
			ptr += sizeof(int);
			// Postseason advances ptr itself through the shared reference.
			_postseason = new Postseason(data, ref ptr);

			// Don't resize when previous stored season was different size
			_gameScores = new LWGameScore[SeasonTypeExt.GetLength(eSeasonType.Full, true)];
			for (int i = 0; i < _gameScores.Length; ++i)
				_gameScores[i] = new LWGameScore(data, ref ptr);

			_teamsWinLossRecords = new WinLossRecord[(int)eTeam.NormalTeamCount];
			_teamPlayerStats = new TeamPlayerStats[(int)eTeam.NormalTeamCount];
			_teamsLastGamesResults = new int[(int)eTeam.NormalTeamCount];
			_teamsCurrentStreaks = new int[(int)eTeam.NormalTeamCount];
			// Per team, four items are interleaved: record, player stats, results bit field, then
			// streak.
			for (int i = 0; i < (int)eTeam.NormalTeamCount; ++i)
			{
				_teamsWinLossRecords[i] = new WinLossRecord(data, ref ptr);
				_teamPlayerStats[i] = new TeamPlayerStats(data, ref ptr);
				_teamsLastGamesResults[i] = BitConverter.ToInt32(data, ptr);
				ptr += sizeof(int);
				_teamsCurrentStreaks[i] = BitConverter.ToInt32(data, ptr);
				ptr += sizeof(int);
			}

			_allStarGameWinner = BitConverter.ToInt32(data, ptr);
			ptr += sizeof(int);
			_rosterType = BitConverter.ToInt32(data, ptr);
			ptr += sizeof(int);
			RosterSize = BitConverter.ToInt32(data, ptr);
			ptr += sizeof(int);
			_nextGameTimeOfDay = BitConverter.ToInt32(data, ptr);
			ptr += sizeof(int);
			_currentYear = BitConverter.ToInt32(data, ptr);
			ptr += sizeof(int);
		}

		#region Serialize / Setup Methods

		/// <summary>
		/// The buffer must hold at least GetObjectSize bytes from ptr; returns the offset just past
		/// the data written.
		/// </summary>
		public int SerializeToBuffer(ref byte[] buffer, int ptr)
		{
			// Deal with enums
			Buffer.BlockCopy(BitConverter.GetBytes(_seasonType), 0, buffer, ptr, sizeof(int));
			ptr += sizeof(int);
			Buffer.BlockCopy(BitConverter.GetBytes(_userTeam), 0, buffer, ptr, sizeof(int));
			ptr += sizeof(int);
			Buffer.BlockCopy(BitConverter.GetBytes(_maxPlayersPerTeam), 0, buffer, ptr, sizeof(int));
			ptr += sizeof(int);

			// Nested objects return their own end offset, which becomes the next write position.
			ptr = _postseason.SerializeToBuffer(ref buffer, ptr);

			for (int i = 0; i < _gameScores.Length; ++i)
				ptr = _gameScores[i].SerializeToBuffer(ref buffer, ptr);

			{
				for (int i = 0; i < (int)eTeam.NormalTeamCount; ++i)
				{
					ptr = _teamsWinLossRecords[i].SerializeToBuffer(ref buffer, ptr);
					ptr = _teamPlayerStats[i].SerializeToBuffer(ref buffer, ptr);
					Buffer.BlockCopy(BitConverter.GetBytes(_teamsLastGamesResults[i]), 0, buffer, ptr, sizeof(int));
					ptr += sizeof(int);
					Buffer.BlockCopy(BitConverter.GetBytes(_teamsCurrentStreaks[i]), 0, buffer, ptr, sizeof(int));
					ptr += sizeof(int);
				}
			}

			Buffer.BlockCopy(BitConverter.GetBytes(_allStarGameWinner), 0, buffer, ptr, sizeof(int));
			ptr += sizeof(int);
			Buffer.BlockCopy(BitConverter.GetBytes(_rosterType), 0, buffer, ptr, sizeof(int));
			ptr += sizeof(int);
			Buffer.BlockCopy(BitConverter.GetBytes(RosterSize), 0, buffer, ptr, sizeof(int));
			ptr += sizeof(int);
			Buffer.BlockCopy(BitConverter.GetBytes(_nextGameTimeOfDay), 0, buffer, ptr, sizeof(int));
			ptr += sizeof(int);
			Buffer.BlockCopy(BitConverter.GetBytes(_currentYear), 0, buffer, ptr, sizeof(int));
			ptr += sizeof(int);

			return ptr;
		}

		public static int GetObjectSize()
		{
			int size = 0;
			// Eight standalone ints, the postseason, a full season of game scores, then per team a
			// record, player stats and two ints (results bit field and streak); any field added to
			// one serialize path must be added here and in the other path.
			size = kNumSeasonIntParams * sizeof(Int32)
				+ Postseason.GetObjectSize()
				+ SeasonTypeExt.GetLength(eSeasonType.Full, true) * LWGameScore.GetObjectSize()
				+ (int)eTeam.NormalTeamCount * (WinLossRecord.GetObjectSize() + TeamPlayerStats.GetObjectSize() + 2 * sizeof(Int32));

			return size;
		}

		public void Setup(eSeasonType seasonType, eTeam team, eRosterType rosterType, int rosterSize, int year)
		{
			// Reset before Clear because Clear builds each TeamPlayerStats with
			// _maxPlayersPerTeam.
			_maxPlayersPerTeam = GlobalData.kDefaultMaxPlayersPerTeam;
			Clear();
			_seasonType = (int)seasonType;
			// Assigned after Clear, which would otherwise reset it to -1.
			_userTeam = (int)team;
			_userSchedule = null;
			RosterType = rosterType;
			RosterSize = rosterSize;
			// None lets IsDayGame defer to the schedule until the user sets an override.
			NextGameTimeOfDay = eDayOrNight.None;
			_currentYear = year;
		}

		public void Clear()
		{
			_userTeam = -1;
			_userSchedule = null;
			AllStarGameWinner = eLeague.None;
			for (int i = 0; i < (int)eTeam.NormalTeamCount; ++i)
			{
				// Fresh record objects are assigned rather than zeroed, so any record reference
				// taken before Clear no longer tracks this season.
				_teamsWinLossRecords[i] = new WinLossRecord();
				_teamsLastGamesResults[i] = 0;
				_teamsCurrentStreaks[i] = 0;
				_teamPlayerStats[i] = new TeamPlayerStats(_maxPlayersPerTeam);
			}
			_postseason.Clear();
		}

		public void InitStats()
		{
			// Uses RosterType and RosterSize as set by Setup, so it is only meaningful after
			// Setup.
			for (eTeam team = eTeam.Arizona; team < eTeam.NormalTeamCount; team++)
			{
				var rbiTeam = ManagerSingleton<SimulationDataManager>.Instance.GetRBITeam(team, RosterType);
				var homePlayers = rbiTeam.GetRosterData(true, eHandedness.Right, RosterSize);
				_teamPlayerStats[(int)team].InitLineupStats(team, homePlayers, RosterType, true);
			}
		}

		#endregion Serialize / Setup Methods
		#region Game/Player Stats Methods

		public LWGameScore GetGameScore(int gameNumber)
		{
			return _gameScores[gameNumber];
		}

		public int GetGamesPlayed(eTeam team)
		{
			return GetWinLossRecord(team).GamesPlayed;
		}

		public WinLossRecord GetWinLossRecord(eTeam team)
		{
			return _teamsWinLossRecords[(int)team];
		}

		public bool[] GetLastGamesResults(eTeam team)
		{
			int resultsBitField = _teamsLastGamesResults[(int)team];
			// Length is at most 10 and shorter early in the season; element 0 is the most recent
			// game. Example: bit field 0b101 after 3 games gives [true, false, true], a win, then
			// a loss before it, then a win.
			bool[] results = new bool[Mathf.Min(kLastGamesResultsLength, GetGamesPlayed(team))];
			for (int i = 0; i < results.Length; ++i)
				results[i] = ((resultsBitField & (1 << i)) != 0);
			return results;
		}

		public int GetCurrentStreakLength(eTeam team)
		{
			return _teamsCurrentStreaks[(int)team];
		}

		/// <summary>
		/// Adds the player statistics of a game to the team's season statistics, or to its postseason statistics once the season is completed
		/// </summary>
		public void UpdateStatsFromGame(eTeam team, TeamPlayerStats gameStats, PlayerStats.eStatUpdateMode updateMode = PlayerStats.eStatUpdateMode.eNormal)
		{
			// After the regular season, game stats go to the postseason's copy for that team so
			// regular-season totals stay fixed.
			if (Completed)
			{
				Postseason.GetPlayoffTeamPlayerStatsForTeam(team).UpdatePlayerStats(gameStats, updateMode);
			}
			else
			{
				_teamPlayerStats[(int)team].UpdatePlayerStats(gameStats, updateMode);
			}
		}

		public TeamPlayerStats GetTeamPlayerStatsForTeam(eTeam team)
		{
			return _teamPlayerStats[(int)team];
		}

		public PlayerStats GetPlayerStatsByPlayerId(int id)
		{
			// Linear scan over every team; returns the first match, or null when no player has the
			// id.
			foreach (TeamPlayerStats teamPlayerStats in _teamPlayerStats)
			{
				foreach (PlayerStats playerStats in teamPlayerStats.PlayerStatRecords)
				{
					if (playerStats.Id == id)
						return playerStats;
				}
			}
			return null;
		}

		#endregion Game/Player Stats Methods

		#region Postseason methods

		public IEnumerator SetupPostseason()
		{
			eTeam[,] postseasonSlotWinners;
			float[,] teamsWinPercentages;
			// Division winners and wild cards are taken from the final standings, then
			// Postseason.Setup runs as a coroutine on the simulation manager, and yielding it
			// makes the caller wait for it to finish.
			GetPostseasonParameters(out postseasonSlotWinners, out teamsWinPercentages);
			yield return ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(_postseason.Setup((eTeam)_userTeam, AllStarGameWinner, postseasonSlotWinners, teamsWinPercentages, RosterSize, RosterType, _maxPlayersPerTeam));
		}

		#endregion Postseason methods

		#region Regular season methods

		public IEnumerator SimToFirstUserGame()
		{
			// Only at the very start: simulates every AI game from day 0 up to the day of the
			// user's first game.
			if (GamesPlayed == 0)
			{
				var firstGame = UserSchedule[0];
				int simulationEndDay = firstGame.Date.DayOfYear;

				yield return ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(SimulateUpTo(0, simulationEndDay, false));
			}
		}

		public IEnumerator SimCurrentUserGame()
		{
			// The user's game is simulated by the AI engine, then the calendar advances to the
			// user's next game.
			if (!Completed)
				DoSimGame(NextGame);
			else
				Postseason.DoSimCurrentUserGame();

			yield return ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(SimToNextGame());
		}

		public void ApplyUserGameResult(LWGameScore score, int winPitcherId = -1, int losePitcherId = -1, int savePitcherId = -1)
		{
			if (!Completed)
			{
				// The score is stored at the current GamesPlayed and NextGame is read before the
				// record update, because updating the record raises GamesPlayed and moves NextGame
				// on.
				_gameScores[GamesPlayed] = score;

				// The all-star game changes no team record; it sets the winning league instead,
				// which adds 1 to GamesPlayed.
				if (!NextGame.IsAllStarGame)
					UpdateSeasonRecord(NextGame, score);
				else
					AllStarGameWinner = NextGame.GetTeam(score.WinningSide).GetLeague();
			}
			else
			{
				// Pitcher ids are used only on this postseason path.
				Postseason.ApplyUserGameResult(new GameResult(score.WinningSide == TeamSide.Home,
					score.GetTeamRuns(TeamSide.Home), score.GetTeamRuns(TeamSide.Away), score.WasGameSimmed),
					winPitcherId, losePitcherId, savePitcherId);
			}
		}

		public IEnumerator SimToNextGame(int startDay = -1)
		{
			// Try to simulate all the AI games between the last game played and the next user (or potentially allstar game)
			if (!Completed)
			{
				int simulationStartDay = startDay;

				// The default start is the day after the last user game, which needs at least one
				// user game to have been played.
				if (simulationStartDay == -1)
					simulationStartDay = LastGame.Date.DayOfYear + 1;

				int simulationEndDay;
				// With no user games left, the end day is unbounded so the rest of the AI schedule
				// is simulated.
				if (GamesPlayed == SeasonTypeExt.GetLength(SeasonType, true))
				{
					simulationEndDay = int.MaxValue;
				}
				else
				{
					simulationEndDay = NextGame.Date.DayOfYear;
				}

				yield return ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(SimulateUpTo(simulationStartDay, simulationEndDay, false));
			}
			else
				yield return ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(Postseason.SimToNextGame());
			// Clears any day/night override so the next game's time comes from the schedule.
			NextGameTimeOfDay = eDayOrNight.None;
		}

		public IEnumerator SimToSeasonDay(int simulationEndDay)
		{
			if(!AllGamesPlayed)
			{
				if (NextGame != null)
				{
					// Simulation of other games begins the day after NextGame, since NextGame
					// itself is simulated just below.
					int simulationStartDay = NextGame.Date.DayOfYear + 1;

					// When this function is being used it may not be in games played sequence
					// so sim the NextGame first
					DoSimGame(NextGame);
					yield return ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(SimulateUpTo(simulationStartDay, simulationEndDay, true));
				}

				// Starting the day after the target day, this then advances to the next user game,
				// so the season is left positioned on a user game.
				yield return ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(SimToNextGame(simulationEndDay + 1));
			}
		}

		#region Helper methods

		private void DoSimGame(GameSchedule game)
		{
			// Both sides are simulated by the AI engine, including user games when this is used to
			// skip them.
			var gameScore = ManagerSingleton<GlobalData>.Instance.GameSetup.SimGameEngine.SimulateAiGame(game.HomeTeam, game.AwayTeam, RosterType);

			// User games, the all-star game included, go through the same result path as played
			// games and also update the franchise; other games only touch the standings.
			if (!IsUserGame(game))
			{
				UpdateSeasonRecord(game, new GameResult(gameScore.WinningSide == TeamSide.Home,
					gameScore.GetTeamRuns(TeamSide.Home), gameScore.GetTeamRuns(TeamSide.Away), gameScore.WasGameSimmed));
			}
			else
			{
				// Equivalent to writing the results of the user game
				ApplyUserGameResult(gameScore);
				ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.ApplyUserGameResult(gameScore);
			}
		}

		private bool IsUserGame(GameSchedule game)
		{
			// The all-star game counts as a user game even though neither regular team is the
			// user's.
			return game.IsAllStarGame || (int)game.HomeTeam == _userTeam || (int)game.AwayTeam == _userTeam;
		}

		private void UpdateSeasonRecord(GameSchedule game, IGameResult gameResult)
		{
			// Both teams are updated, so each team's GamesPlayed rises by exactly 1 per game.
			eTeam winningTeam = game.GetTeam(gameResult.WinningSide);
			eTeam losingTeam = game.GetTeam(gameResult.WinningSide.OtherSide());
			UpdateTeamWinLossRecord(winningTeam, true, gameResult.WinningSide);
			UpdateTeamWinLossRecord(losingTeam, false, gameResult.WinningSide.OtherSide());
			UpdateTeamLastGameResults(winningTeam, true);
			UpdateTeamLastGameResults(losingTeam, false);
		}

		private void UpdateTeamWinLossRecord(eTeam team, bool won, TeamSide teamSide)
		{
			WinLossRecord record = GetWinLossRecord(team);
			if (won)
			{
				record.Wins++;
				// Only home results are counted separately; away totals follow from the overall
				// totals minus the home ones.
				if (teamSide == TeamSide.Home)
					record.HomeWins++;
			}
			else
			{
				record.Losses++;
				if (teamSide == TeamSide.Home)
					record.HomeLosses++;
			}
		}

		private void UpdateTeamLastGameResults(eTeam team, bool currentGameResult)
		{
			int resultsBitField = _teamsLastGamesResults[(int)team];

			// The previous game is bit 0. A team with no games has a zero field, so its first game
			// always yields a streak of 1, since 0 + 1 is 1 too.
			bool lastGameResult = ((resultsBitField & 1) != 0);
			if (lastGameResult != currentGameResult)
				_teamsCurrentStreaks[(int)team] = 1;
			else
				_teamsCurrentStreaks[(int)team]++;
			// Example: 0b011 with a streak of 2 becomes 0b0111 and 3 after a win, or 0b0110 and 1
			// after a loss; old bits shift out past bit 31, but only the low 10 are read.
			resultsBitField <<= 1;
			if (currentGameResult)
				resultsBitField |= 1;
			_teamsLastGamesResults[(int)team] = resultsBitField;
		}
		#endregion Helper methods
		#endregion Regular season methods

		#region standings methods

		void GetPostseasonParameters(out eTeam[,] postseasonSlotWinners, out float[,] teamsWinPercentages)
		{
			// Indexed by [league, postseason slot]: each division's top team fills that division's
			// slot, and the two best non-leaders fill the wild-card slots.
			postseasonSlotWinners = new eTeam[(int)eLeague.Count, (int)ePostseasonSlot.Count];
			teamsWinPercentages = new float[(int)eLeague.Count, (int)ePostseasonSlot.Count];
			for (eLeague league = eLeague.American; league < eLeague.Count; league++)
			{
				List<List<KeyValuePair<eTeam, WinLossRecord>>> sortedDivisions;
				List<KeyValuePair<eTeam, WinLossRecord>> sortedWildCardTeams;
				GetLeagueRankings(league, out sortedDivisions, out sortedWildCardTeams);
				for (eDivision division = eDivision.East; division < eDivision.NormalDivisionCount; division++)
				{
					ePostseasonSlot divisionPostseasonSlot = division.GetPostseasonSlot();
					postseasonSlotWinners[(int)league, (int)divisionPostseasonSlot] = sortedDivisions[(int)division][0].Key;
					teamsWinPercentages[(int)league, (int)divisionPostseasonSlot] = sortedDivisions[(int)division][0].Value.WinPercentage;
				}
				postseasonSlotWinners[(int)league, (int)ePostseasonSlot.WildCard1] = sortedWildCardTeams[0].Key;
				teamsWinPercentages[(int)league, (int)ePostseasonSlot.WildCard1] = sortedWildCardTeams[0].Value.WinPercentage;
				postseasonSlotWinners[(int)league, (int)ePostseasonSlot.WildCard2] = sortedWildCardTeams[1].Key;
				teamsWinPercentages[(int)league, (int)ePostseasonSlot.WildCard2] = sortedWildCardTeams[1].Value.WinPercentage;
			}
		}

		public List<List<StandingsEntry>> GenerateStandings(eLeague league)
		{
			List<List<KeyValuePair<eTeam, WinLossRecord>>> sortedDivisions;
			List<KeyValuePair<eTeam, WinLossRecord>> sortedWildCardTeams;
			GetLeagueRankings(league, out sortedDivisions, out sortedWildCardTeams);

			// These two records mark the wild-card border, used for games behind and for the
			// clinch and elimination tests.
			var worstWildCardLeaderRecord = sortedWildCardTeams[kWildCardPerLeague - 1].Value as WinLossRecord;
			var wildCardRunnerUpRecord = sortedWildCardTeams[kWildCardPerLeague].Value as WinLossRecord;

			List<List<StandingsEntry>> standings = new List<List<StandingsEntry>>();
			for (eDivision division = eDivision.East; division < eDivision.NormalDivisionCount; division++)
			{
				standings.Add(GenerateDivisionStandings(sortedDivisions[(int)division], worstWildCardLeaderRecord, wildCardRunnerUpRecord));
			}

			return standings;
		}

		void GetLeagueRankings(eLeague league, out List<List<KeyValuePair<eTeam, WinLossRecord>>> sortedDivisions, out List<KeyValuePair<eTeam, WinLossRecord>> sortedWildCardTeams)
		{
			sortedWildCardTeams = new List<KeyValuePair<eTeam, WinLossRecord>>();
			sortedDivisions = new List<List<KeyValuePair<eTeam, WinLossRecord>>>();
			for (eDivision division = eDivision.East; division < eDivision.NormalDivisionCount; division++)
			{
				var sortedDivision = GetSortedDivision(league, division);
				sortedDivisions.Add(sortedDivision);
				// Every team but the division leader enters the wild-card pool.
				sortedWildCardTeams.AddRange(sortedDivision.GetRange(1, sortedDivision.Count - 1));
			}
			// The comparison is negated to sort best first; the user's team is passed to Compare
			// along with each pair.
			sortedWildCardTeams.Sort((firstPair, secondPair) => -WinLossRecord.Compare(firstPair, secondPair, (eTeam)_userTeam));
		}

		List<StandingsEntry> GenerateDivisionStandings(List<KeyValuePair<eTeam, WinLossRecord>> divisionRecords, WinLossRecord worstWildCardLeaderRecord, WinLossRecord wildCardRunnerUpRecord)
		{
			int possibleGamesPerSeason = SeasonTypeExt.GetLength(SeasonType, false);
			List<StandingsEntry> standingsEntries = new List<StandingsEntry>();
			var divisionLeaderRecord = divisionRecords[0].Value as WinLossRecord;
			var secondDivisionLeaderRecord = divisionRecords[1].Value as WinLossRecord;
			// The leader has clinched once the runner-up's elimination number against it is zero
			// or less.
			bool isDivisionWinClinched = WinLossRecord.GetEliminationNumber(divisionLeaderRecord, secondDivisionLeaderRecord, possibleGamesPerSeason) <= 0;

			foreach (var record in divisionRecords)
			{
				eTeam team = record.Key;
				WinLossRecord winLossRecord = record.Value;
				float gamesBehindDivisionLeader = WinLossRecord.GetGamesBehind(divisionLeaderRecord, winLossRecord);
				float gamesBehindWildCardBorder = WinLossRecord.GetGamesBehind(worstWildCardLeaderRecord, winLossRecord);
				bool isEliminatedFromDivision = WinLossRecord.GetEliminationNumber(divisionLeaderRecord, winLossRecord, possibleGamesPerSeason) <= 0;
				bool isEliminatedFromWildCard = winLossRecord.CompareTo(worstWildCardLeaderRecord) <= 0 && WinLossRecord.GetEliminationNumber(worstWildCardLeaderRecord, winLossRecord, possibleGamesPerSeason) <= 0;

				eClinchingStatus clinchingStatus;
				// Reference comparison works because entries hold the shared objects from
				// _teamsWinLossRecords; another team with the same record is a different object
				// and does not count as leader.
				bool isInDivisionLead = winLossRecord == divisionLeaderRecord;
				if (isInDivisionLead && isDivisionWinClinched)
				{
					clinchingStatus = eClinchingStatus.Division;
				}
				else
				{
					// A team ahead of the first wild-card outsider whose elimination number
					// against it is zero or less is assured a playoff spot; it is labelled
					// DivisionOrWildCard while it can still win the division.
					bool isInEliminationRange = winLossRecord.CompareTo(wildCardRunnerUpRecord) > 0 && WinLossRecord.GetEliminationNumber(winLossRecord, wildCardRunnerUpRecord, possibleGamesPerSeason) <= 0;
					if (isInEliminationRange && !isEliminatedFromDivision)
					{
						clinchingStatus = eClinchingStatus.DivisionOrWildCard;
					}
					else if (isInEliminationRange)
					{
						clinchingStatus = eClinchingStatus.WildCard;
					}
					else
					{
						// Eliminated only when out of both the division race and the wild-card
						// race.
						if (isEliminatedFromDivision && isEliminatedFromWildCard)
							clinchingStatus = eClinchingStatus.Eliminated;
						else
							clinchingStatus = eClinchingStatus.None;
					}
				}

				StandingsEntry standingsEntry = new StandingsEntry(team, winLossRecord, gamesBehindDivisionLeader, gamesBehindWildCardBorder, GetLastGamesResults(team), GetCurrentStreakLength(team), clinchingStatus);
				standingsEntries.Add(standingsEntry);
			}

			return standingsEntries;
		}

		List<KeyValuePair<eTeam, WinLossRecord>> GetSortedDivision(eLeague league, eDivision division)
		{
			// Each team's record is paired with it and sorted best first, so index 0 is the
			// division leader.
			var teams = league.GetDivisionTeams(division);

			var sortedDivision = new List<KeyValuePair<eTeam, WinLossRecord>>();
			foreach (eTeam team in teams)
			{
				sortedDivision.Add(new KeyValuePair<eTeam, WinLossRecord>(team, GetWinLossRecord(team)));
			}
			sortedDivision.Sort((firstPair, secondPair) => -WinLossRecord.Compare(firstPair, secondPair, (eTeam)_userTeam));
			return sortedDivision;
		}
		#endregion standings methods

		public void ResetMonthWinsAchievement()
		{
			List<AchievementData.Achievement> achievements = ManagerSingleton<GlobalData>.Instance.AchievementList;
			int index = -1;
			for (int i = 0; i < achievements.Count; ++i)
			{
				// Picks the first play-a-game achievement whose first name text matches; its index
				// is reused for the user's progress array, so both lists must share the same
				// order.
				if ((achievements[i].Type == AchievementData.AchievementType.PlayAGame) &&
					(achievements[i].Name.Texts[0] == "Hot Streak") )
				{
                    index = i;
                    break;
				}
			}

			// Progress is reset only while below the threshold, so an achievement already earned
			// keeps its count.
			if ((index != -1) && (ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ConsoleAchievement.Achievements[index] < achievements[index].Threshold))
			{
				// Reset Monthly wins
				ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ConsoleAchievement.Achievements[index] = 0;
			}

			
		}
	}
}
