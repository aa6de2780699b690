/*
 * Runs one postseason bracket for the user's team. It seeds the series from slot winners and win
 * percentages, simulates the games around the user's, picks day or night for the next game, and
 * writes its state to a flat byte buffer. Setup fills the bracket; the short overload generates
 * random seeds first. SimulateUpTo then advances the series tree held in _worldSeries up to the
 * user's next game. After a user game, SimToNextGame applies stamina rollover, simulates ahead and
 * rerolls the time of day. Most queries go through GetUserSeries, and PostseasonTeamEntry ranks
 * division winners for seeding using this object's wild card list and win percentages.
 */
namespace Game
{
	using System.Collections;
	using System.Collections.Generic;
	using System;
	using System.Linq;
	using System.Text;

	using UnityEngine;

	using static Session;

	/// <summary>
	/// Contains all of the information for a complete CYVERA postseason.
	/// </summary>
	[Serializable]
	public class Postseason : AutosaveGameType, ISeason
	{
		#region Private Members

		/// <summary>
		/// Counts the seven 4-byte fields written directly by SerializeToBuffer: user team, max
		/// players, season kind, time of day, All-Star winner, roster type and RosterSize.
		/// GetObjectSize uses this count.
		/// </summary>
		private static readonly int kNumPostSeasonIntParams = 7; // Number of integer parameters serialized
		/// <summary>
		/// Counts the two 1-byte flags, _isMercy and GameHasStarted; the has-roster byte is counted
		/// separately in GetObjectSize.
		/// </summary>
		private static readonly int kNumPostSeasonBoolParams = 2; // Number of bool parameters serialized
		private const int _kPostseasonTeamCount = 10;

		public const int kWildCardPerLeague = 2;
		/// <summary>
		/// Matches the four wild card entries that SerializeToBuffer writes by index: WildCard1 and
		/// WildCard2 for each of the two leagues.
		/// </summary>
		public const int kWildCardTeamCount = 4;

		public bool GameHasStarted;

		/// <summary>
		/// Team that is played by the user.
		/// </summary>
		private int _userTeam;
		private int _rosterType;

		/// <summary>
		/// Stored as an int so it serializes as a plain 4-byte value; read and written through
		/// NextGameTimeOfDay.
		/// </summary>
		private int _nextGameTimeOfDay = (int)eDayOrNight.Day;

		/// <summary>
		/// States of the postseason's series. Includes the Wild Card, Division, Championship and World Series.
		/// </summary>
		private PostseasonSeries _worldSeries;
		/// <summary>
		/// Node count GetObjectSize reserves for the series tree rooted at _worldSeries.
		/// </summary>
		private static readonly int kNumWorldSeriesNodes = 9;
		
		/// <summary>
		/// Stats accumulated for each team during the regular season.
		/// </summary>
		private TeamPlayerStats[] _teamsPlayerStats;

		/// <summary>
		/// Stats accumulated for each team during the postseason.
		/// </summary>
		private TeamPlayerStats[] _playoffTeamPlayerStats;
		private int _maxPlayersPerTeam;

		/// <summary>
		/// Indexed by team, not by slot; Setup writes only the entries for teams placed in a
		/// postseason slot.
		/// </summary>
		private float[] _teamsWinPercentages;
		private List<eTeam> _wildCardTeams;
		private int _allStarGameWinner;
		/// <summary>
		/// Holds an eSeasonKind as an int for serialization.
		/// </summary>
		private int _seasonKind;

		private bool _isMercy;

		#endregion

		#region AutosaveGameType Members

		public override string AutosaveFileName
		{
			get 
			{
				return "postseason";
			}
		}

		public override Session.SaveSlot AutosaveSaveSlot
		{
			get
			{
				return Session.SaveSlot.Postseason;
			}
		}

		public override eGameMode GameMode
		{
			get 
			{
				return eGameMode.Postseason;
			}
		}

		public int RosterSize { get; set; }

		public SaveGame.RBIRoster ActiveRoster;

		/// <summary>
		/// Clear runs last because it resets _worldSeries and rebuilds _playoffTeamPlayerStats with
		/// _maxPlayersPerTeam, so all three must exist first. The wild card list is filled with
		/// four entries so serialization can index it before Setup replaces them.
		/// </summary>
		public Postseason(eSeasonKind seasonKind)
		{
			_seasonKind = (int)seasonKind;
			_worldSeries = new PostseasonSeries(eLeague.None, ePostseasonLevel.WorldSeries, 0);

			_teamsWinPercentages = new float[GlobalData.kTeamCount];
			_wildCardTeams = new List<eTeam>();
			_maxPlayersPerTeam = GlobalData.kDefaultMaxPlayersPerTeam;
			_playoffTeamPlayerStats = new TeamPlayerStats[30];

			this.ActiveRoster = null;

			for(int i = 0; i < kWildCardTeamCount; i++)
			{
				_wildCardTeams.Add((eTeam)i);
			}

			this.Clear();
			this.RosterSize = GlobalData.kDefaultRosterSize;
		}

		#endregion

		#region Serialization	

		/// <summary>
		/// Write order must match the byte-reading constructor field for field. Layout: base data,
		/// user team, series tree, max players, 30 pairs of win percentage plus stats, season kind,
		/// time of day, four wild card teams, mercy byte, All-Star winner, roster type, started
		/// byte, has-roster byte, the roster only if present, then RosterSize. Returns the advanced
		/// write offset.
		/// </summary>
		public int SerializeToBuffer(ref byte[] buffer, int ptr)
		{
			ptr = base.SerializeToBuffer(ref buffer, ptr);

			System.Buffer.BlockCopy(BitConverter.GetBytes(_userTeam), 0, buffer, ptr, 4); ptr += 4;
			ptr = _worldSeries.SerializeToBuffer(ref buffer, ptr);

			System.Buffer.BlockCopy(BitConverter.GetBytes(_maxPlayersPerTeam), 0, buffer, ptr, 4); ptr += 4;

			// Writes exactly 30 entries, so both arrays must hold at least 30 elements.
			for(int i = 0; i < 30; ++i)
			{
				System.Buffer.BlockCopy(BitConverter.GetBytes(_teamsWinPercentages[i]), 0, buffer, ptr, 4); ptr += 4;
				ptr = _playoffTeamPlayerStats[i].SerializeToBuffer(ref buffer, ptr);
			}

			System.Buffer.BlockCopy(BitConverter.GetBytes(_seasonKind), 0, buffer, ptr, 4); ptr += 4;
			System.Buffer.BlockCopy(BitConverter.GetBytes(_nextGameTimeOfDay), 0, buffer, ptr, 4); ptr += 4;

			for(int i = 0; i < 4; ++i)
			{
				System.Buffer.BlockCopy(BitConverter.GetBytes((int)_wildCardTeams[i]), 0, buffer, ptr, 4); ptr += 4;
			}

			System.Buffer.BlockCopy(BitConverter.GetBytes(_isMercy), 0, buffer, ptr, 1); ptr += 1;
			System.Buffer.BlockCopy(BitConverter.GetBytes(_allStarGameWinner), 0, buffer, ptr, 4); ptr += 4;

			System.Buffer.BlockCopy(BitConverter.GetBytes(_rosterType), 0, buffer, ptr, 4); ptr += 4;
			System.Buffer.BlockCopy(BitConverter.GetBytes(GameHasStarted), 0, buffer, ptr, 1); ptr += 1;

			// The flag byte lets the reader know whether roster bytes follow, since ActiveRoster
			// may be null.
			bool hasRoster = (this.ActiveRoster != null);
			System.Buffer.BlockCopy(BitConverter.GetBytes(hasRoster), 0, buffer, ptr, 1); ptr += 1;

			if(this.ActiveRoster != null)
			{
				ptr = this.ActiveRoster.SerializeToBuffer(ref buffer, ptr);
			}

			System.Buffer.BlockCopy(BitConverter.GetBytes(this.RosterSize), 0, buffer, ptr, 4); ptr += 4;

			return ptr;
		}
		/// <summary>
		/// Reads fields in exactly the order SerializeToBuffer wrote them. It advances ptr past
		/// this object so a caller can continue with the next one.
		/// </summary>
		public Postseason(byte[] data, ref int ptr) : base(data, ref ptr)
		{
			_userTeam = System.BitConverter.ToInt32(data, ptr);
			ptr += 4;
			_worldSeries = new PostseasonSeries(data, ref ptr);

			_maxPlayersPerTeam = System.BitConverter.ToInt32(data, ptr);
			ptr += 4;

			_teamsWinPercentages = new float[30];
			_playoffTeamPlayerStats = new TeamPlayerStats[30];

			for(int i = 0; i < 30; ++i)
			{
				_teamsWinPercentages[i] = BitConverter.ToSingle(data, ptr);
				ptr += 4;
				_playoffTeamPlayerStats[i] = new TeamPlayerStats(data, ref ptr);
			}

			_seasonKind = BitConverter.ToInt32(data, ptr);
			ptr += 4;
			_nextGameTimeOfDay = BitConverter.ToInt32(data, ptr);
			ptr += 4;

			// Rebuilt from the four stored ints, so the list has four entries again after loading.
			_wildCardTeams = new List<eTeam>();

			for(int i = 0; i < 4; ++i)
			{
				_wildCardTeams.Add((eTeam)BitConverter.ToInt32(data, ptr));
				ptr += 4;
			}

			_isMercy = BitConverter.ToBoolean(data, ptr);
			ptr += 1;
			this._allStarGameWinner = BitConverter.ToInt32(data, ptr);
			ptr += 4;

			this._rosterType = BitConverter.ToInt32(data, ptr);
			ptr += 4;
			this.GameHasStarted = BitConverter.ToBoolean(data, ptr);
			ptr += 1;

			bool hasRoster = BitConverter.ToBoolean(data, ptr);
			ptr += 1;

			// With the flag clear, no roster bytes were written, so the next bytes belong to
			// RosterSize.
			if(hasRoster)
			{
				this.ActiveRoster = new SaveGame.RBIRoster(data, ref ptr);
			}
			else
			{
				this.ActiveRoster = null;
			}

			this.RosterSize = BitConverter.ToInt32(data, ptr);
			ptr += 4;
		}

		/// <summary>
		/// Space is reserved for an RBIRoster whether or not one is written, so the total is an
		/// upper bound on what SerializeToBuffer produces. The GameInProgress size is added on top
		/// of the parent and postseason fields.
		/// </summary>
		public static int GetObjectSize()
		{
			int objSize = 0;

			objSize = AutosaveGameType.GetObjectSize() //Parent's size
					  + kNumPostSeasonIntParams * 4 //int parameters
					  + kNumPostSeasonBoolParams * 1 //bool parameters
					  + 16 // 4 eTeams
					  + 30 * (4 + TeamPlayerStats.GetObjectSize())
					  + kNumWorldSeriesNodes * PostseasonSeries.GetObjectSize()
					  + SaveGame.RBIRoster.GetObjectSize()
					  + 1 // has active roster
					  + GameInProgress.GetObjectSize();

			return objSize;
		}
		#endregion

		#region ISeason Members

		public bool Initialized
		{
			get 
			{
				// Compares the user team against eTeam.None; Clear stores -1 in _userTeam.
				return (CurrentUserTeam != eTeam.None);
			}
		}

		/// <summary>
		/// Passing createNew, or having no saved roster, builds a fresh roster from the current
		/// team list, keyed by game mode name and the user's roster type option. Otherwise the
		/// saved roster type is written back into the user's options and the saved team list is
		/// loaded.
		/// </summary>
		public void LoadSavedRoster(bool createNew = false)
		{
			if(this.ActiveRoster == null || createNew == true)
			{
				this.ActiveRoster = ManagerSingleton<SimulationDataManager>.Instance.CreateRosterFromCurrentTeamList(ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode.ToString(), ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.RosterType);
			}
			else
			{
				ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.RosterType = this.RosterType;
				ManagerSingleton<SimulationDataManager>.Instance.SetRBITeamList(this.ActiveRoster.TeamList, this.RosterType);
			}
		}

		/// <summary>
		/// Loads any saved roster before setup. The user is treated as home when the active
		/// season's user team matches this postseason's home team for the next game.
		/// </summary>
		public override void PrepareGame(bool continueGame)
		{
			var gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;
			LoadSavedRoster(false);
			ISeason activeSeason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason;

			gameSetup.PrepareGame(this.HomeTeam, this.AwayTeam, activeSeason.CurrentUserTeam == this.HomeTeam, 9, continueGame);
		}

		/// <summary>
		/// Once the regular season is complete, this function is called to calculate the standings and 
		/// seed the initial postseason conditions (in a dynamic scenario)
		/// </summary>
		/// <param name="userTeam"></param>
		/// <param name="rosterSize"></param>
		/// <param name="rosterType"></param>
		public IEnumerator Setup(eTeam userTeam, int rosterSize, eRosterType rosterType)
		{
			eLeague allStarGameWinner;
			eTeam[,] slotWinners;
			float[,] teamsWinPercentages;
			GenerateRandomPostseasonParameters(userTeam, out allStarGameWinner, out slotWinners, out teamsWinPercentages, new System.Random());
			ManagerSingleton<GlobalData>.Instance.ShouldCreatePostSeasonData = true;

			yield return ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(Setup(userTeam, allStarGameWinner, slotWinners, teamsWinPercentages, rosterSize, rosterType, GlobalData.kDefaultMaxPlayersPerTeam));

			this.RecalculateTimeOfNextGame();
		}

		/// <summary>
		/// When the regular season is complete, this function is called to calculate the standings and
		/// seed the postseason for a static scenario.
		/// </summary>
		/// <param name="userTeam"></param>
		/// <param name="allStarGameWinner"></param>
		/// <param name="postseasonSlotWinners"></param>
		/// <param name="teamWinPercentages"></param>
		/// <param name="rosterSize"></param>
		/// <param name="rosterType"></param>
		/// <param name="maxPlayersPerTeam"></param>
		public IEnumerator Setup(eTeam userTeam, eLeague allStarGameWinner, eTeam[,] postseasonSlotWinners, float[,] teamsWinPercentages, int rosterSize, eRosterType rosterType, int maxPlayersPerTeam)
		{
			// Must precede Clear, which builds each team's stats with _maxPlayersPerTeam.
			this._maxPlayersPerTeam = maxPlayersPerTeam;
			// Clear resets _userTeam to -1, so the user team is assigned after it.
			Clear();
			// InitStats reads RosterSize, so this assignment must come first.
			this.RosterSize = rosterSize;
			InitStats(rosterType);

			_userTeam = (int)userTeam;
			_allStarGameWinner = (int)allStarGameWinner;

			_wildCardTeams.Clear();

			// Walks slots EastDivision through WildCard2, which assumes the division slots precede
			// both wild card slots in ePostseasonSlot. The wild card list ends up holding American
			// WildCard1, WildCard2, then National WildCard1, WildCard2.
			for(eLeague l = eLeague.American; l < eLeague.Count; ++l)
			{
				for(ePostseasonSlot s = ePostseasonSlot.EastDivision; s <= ePostseasonSlot.WildCard2; ++s)
				{
					var team = postseasonSlotWinners[(int)l, (int)s];
					float winPercentage = teamsWinPercentages[(int)l, (int)s];
					_teamsWinPercentages[(int)team] = winPercentage;

					if(s.IsWildCardSlot())
					{
						_wildCardTeams.Add(team);
					}
				}
			}

			for(eLeague l = eLeague.American; l < eLeague.Count; ++l)
			{
				// Wildcard Series
				var wildCardSeries = GetSeries(l, ePostseasonLevel.WildCardSeries, 0);
				// WildCard1 hosts the wild card series against WildCard2.
				wildCardSeries.HomeFieldAdvantageTeam = postseasonSlotWinners[(int)l, (int)ePostseasonSlot.WildCard1];
				wildCardSeries.OtherTeam = postseasonSlotWinners[(int)l, (int)ePostseasonSlot.WildCard2];

				// ALDS or NLDS
				List<PostseasonTeamEntry> divisionWinners = new List<PostseasonTeamEntry>();
				divisionWinners.Add(new PostseasonTeamEntry(this, ePostseasonLevel.DivisionSeries, postseasonSlotWinners[(int)l, (int)ePostseasonSlot.EastDivision]));
				divisionWinners.Add(new PostseasonTeamEntry(this, ePostseasonLevel.DivisionSeries, postseasonSlotWinners[(int)l, (int)ePostseasonSlot.CentralDivision]));
				divisionWinners.Add(new PostseasonTeamEntry(this, ePostseasonLevel.DivisionSeries, postseasonSlotWinners[(int)l, (int)ePostseasonSlot.WestDivision]));
				// CompareTo sorts ascending, so index 2 holds the best-ranked division winner.
				// Example: East .600, Central .550, West .500 sorts to West, Central, East. East
				// then hosts series 1, and Central hosts West in series 2. The other side of
				// series 1 is not set here.
				divisionWinners.Sort();

				var divisionSeries1 = GetSeries(l, ePostseasonLevel.DivisionSeries, 0);
				var divisionSeries2 = GetSeries(l, ePostseasonLevel.DivisionSeries, 1);

				divisionSeries1.HomeFieldAdvantageTeam = divisionWinners[2].Team;
				divisionSeries2.HomeFieldAdvantageTeam = divisionWinners[1].Team;
				divisionSeries2.OtherTeam = divisionWinners[0].Team;
			}


			// An eliminated or unqualified user has no games to wait on, so the whole bracket is
			// simulated through the World Series maximum length.
			if(this.IsUserEliminated) //Fake conditions for eliminated teams to get to the World Series
			{
                yield return ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(
                    SimulateUpTo(ePostseasonLevel.WorldSeries, PostseasonLevelExt.MaxLength(ePostseasonLevel.WorldSeries)));
            }
			else
			{
				var userSeries = GetUserSeries();

                // Simulation stops at the user's series level and games played, leaving the user's
                // next game unplayed.
                yield return ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(
                    SimulateUpTo(userSeries.Level, userSeries.GamesPlayed));
            }
		}

		#endregion

		#region Public Properties

		public bool IsMercy
		{
			get { return _isMercy; }
			set { _isMercy = value; }
		}

		public eTeam CurrentUserTeam
		{
			get { return (eTeam)_userTeam; }
		}

		public eTeam ChosenUserTeam
		{
			get { return this.CurrentUserTeam; }
		}

		public eRosterType RosterType
		{
			get
			{
				return (eRosterType)this._rosterType;
			}
			private set
			{
				this._rosterType = (int)value;
			}
		}

		public int MaxPlayersPerTeam
		{
			get
			{
				return this._maxPlayersPerTeam;
			}
		}

		/// <summary>
		/// Returns whether or not the user has qualified for the Postseason.
		/// </summary>
		public bool IsUserQualified
		{
			get { return (this.GetUserSeries() != null); }
		}

		/// <summary>
		/// Returns whether or not the user has lost the last Postseason series.
		/// </summary>
		public bool IsUserEliminated
		{
			get 
			{ 
				var userSeries = this.GetUserSeries();
				// The qualification check short-circuits first, so userSeries is never
				// dereferenced when it is null.
				return (!this.IsUserQualified || (userSeries.IsComplete && userSeries.Winner != this.CurrentUserTeam));
			}
		}

		/// <summary>
		/// Returns whether or not the user's Postseason is complete.
		/// </summary>
		public bool EntireSeasonComplete
		{
			get 
			{
				if(this.IsUserEliminated)
				{
					return true;
				}
				else if(this.GetUserSeries().IsComplete && this.GetUserSeries().Level == ePostseasonLevel.WorldSeries)
				{
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// AL or NL depending on the winner of the All Star Game that week.
		/// Used to determine home field advantage in the postseason.
		/// </summary>
		public eLeague AllStarGameWinner
		{
			get { return (eLeague)_allStarGameWinner; }
		}

		/// <summary>
		/// Gets all the games played by the user in the Postseason. Used for achievements.
		/// </summary>
		public int GamesPlayed
		{
			get
			{
				return this.GetTotalGamesPlayed(this.CurrentUserTeam);
			}
		}

		public eTeam CompTeam
		{
			get 
			{
				// Whichever side the user is not on for the next game.
				return ((this.CurrentUserTeam == this.HomeTeam) ? this.AwayTeam : this.HomeTeam);
			}
		}

		public eTeam HomeTeam
		{
			get
			{
				// The side is resolved for game index GamesPlayed, which is the next game in the
				// series, so home and away can swap between games.
				return (this.GetUserSeries().GetTeam(TeamSide.Home, this.GetUserSeries().GamesPlayed));
			}
		}

		public eTeam AwayTeam
		{
			get
			{
				return (this.GetUserSeries().GetTeam(TeamSide.Away, this.GetUserSeries().GamesPlayed));
			}
		}

		#endregion

		#region Time of Day Calculation

		private eDayOrNight NextGameTimeOfDay
		{
			get
			{
				return (eDayOrNight)this._nextGameTimeOfDay;
			}
			set
			{
				this._nextGameTimeOfDay = (int)value;
			}
		}

		public bool IsDayGame
		{
			get
			{
				// Any value other than Night counts as a day game.
				switch(this.NextGameTimeOfDay)
				{
					case eDayOrNight.Night:
						return false;
					case eDayOrNight.Day:
					default:
						return true;
				}
			}
			set
			{
				if(value == true)
				{
					this.NextGameTimeOfDay = eDayOrNight.Day;
				}
				else
				{
					this.NextGameTimeOfDay = eDayOrNight.Night;
				}
			}
		}

		/// <summary>
		/// Returns true for a day game. Random.Range with ints excludes the upper bound, so random
		/// is 1 to 100. Example: a Division Series roll of 35 or less, a 35% chance, gives a day
		/// game. The roll is drawn before the level switch even for levels that ignore it.
		/// </summary>
		private bool ReRollIsDayGame()
		{
			var series = this.GetUserSeries();

			// If win-clinching game, don't reroll time of day as there is no next game
			if(series.GamesPlayed + 1 >= series.Level.WinsNeeded())
			{
				return false;
			}

			int random = UnityEngine.Random.Range(1, 101);
			switch(series.Level)
			{
				case ePostseasonLevel.WildCardSeries:
				case ePostseasonLevel.WorldSeries:
					return false; // No Earlier Starts for Wildcard and WorldSeries
				case ePostseasonLevel.DivisionSeries:
					return (random <= 35); // (NOTE: the % values here correspond with the probability of getting a day game)
				case ePostseasonLevel.ChampionshipSeries:
					return (random <= 20); // (NOTE: the % values here correspond with the probability of getting a day game)
				default:
					return true;
			}
		}

		private void RecalculateTimeOfNextGame()
		{
			if(this.ReRollIsDayGame())
			{
				this.NextGameTimeOfDay = eDayOrNight.Day;
			}
			else
			{
				this.NextGameTimeOfDay = eDayOrNight.Night;
			}
		}

		public eSeasonKind SeasonKind
		{
			get
			{
				return (eSeasonKind)this._seasonKind;
			}
		}

		#endregion

		#region Display Strings

		/// <summary>
		/// Builds a localized label such as the series name followed by a game number. With
		/// nextGame true and two games played, the number is 3. Series with WinsNeeded of 1 get an
		/// empty number.
		/// </summary>
		public string GetGamePrefixString(bool nextGame)
		{
			StringBuilder prefix = new StringBuilder();
			PostseasonSeries series = this.GetUserSeries();
			bool isAmericanLeague = (series.League == eLeague.American);

			switch(series.Level)
			{
				case ePostseasonLevel.DivisionSeries:
					if(isAmericanLeague)
					{
						prefix.Append(UILocalization.kNewsPaperALDS);
					}
					else
					{
						prefix.Append(UILocalization.kNewsPaperNLDS);
					}
					break;
				case ePostseasonLevel.ChampionshipSeries:
					if(isAmericanLeague)
					{
						prefix.Append(UILocalization.kNewsPaperALCS);
					}
					else
					{
						prefix.Append(UILocalization.kNewsPaperNLCS);
					}
					break;
				case ePostseasonLevel.WorldSeries:
					prefix.Append(UILocalization.kNewsPaperWorldSeries);
					break;
				case ePostseasonLevel.WildCardSeries:
					if(isAmericanLeague)
					{
						prefix.Append(UILocalization.kALWildCard);
					}
					else
					{
						prefix.Append(UILocalization.kNLWildCard);
					}
					break;
			}

			prefix.Append(" ");

			string gameNumber = string.Empty;
			// A single-win series gets no number, but the format string is still applied with an
			// empty argument.
			if(series.Level.WinsNeeded() > 1)
			{
				int number = nextGame ? series.GamesPlayed + 1 : series.GamesPlayed;
				gameNumber = number.ToString();
			}

			prefix.Append(string.Format(UILocalization.kPostSeasonGameNumberFormat, gameNumber));
			return prefix.ToString();
		}

		public string NextGameSuffixString
		{
			get
			{
				return string.Empty;
			}
		}

		#endregion

		#region Internal Logic

		/// <summary>
		/// Refills 'kTeamCount' stats entries using the current _maxPlayersPerTeam, so that value
		/// must be set before calling. Mercy defaults to on after every clear.
		/// </summary>
		public override void Clear()
		{
			GameHasStarted = false;
			// A value of -1 indicates the user has not selected a team.
			_userTeam = -1;

			_worldSeries.Clear();
			for(int i = 0; i < GlobalData.kTeamCount; i++)
			{
				// Replaces each entry with a fresh object, discarding any accumulated postseason
				// stats.
				_playoffTeamPlayerStats[i] = new TeamPlayerStats(_maxPlayersPerTeam);
			}

			_isMercy = true;
		}

		private void InitStats(eRosterType rosterType)
		{
			this.RosterType = rosterType;
			// Iterates every regular team. Because it reads this.RosterSize, RosterSize must
			// already be set before this runs.
			for(eTeam t = eTeam.Arizona; t < eTeam.NormalTeamCount; ++t)
			{
				// Team data comes from the current roster type, which was set just above.
				var rosterTeam = ManagerSingleton<SimulationDataManager>.Instance.GetRBITeam(t, this.RosterType);
				RBITeam.RosterData rosterData = rosterTeam.GetRosterData(true, eHandedness.Right, this.RosterSize);

				_playoffTeamPlayerStats[(int)t].InitLineupStats(t, rosterData, this.RosterType, true);
			}
		}

		public TeamPlayerStats GetPlayoffTeamPlayerStatsForTeam(eTeam team)
		{
			return _playoffTeamPlayerStats[(int)team];
		}

		/// <summary>
		/// Returns the postseason stats array entry, the same as GetPlayoffTeamPlayerStatsForTeam.
		/// </summary>
		public TeamPlayerStats GetTeamPlayerStatsForTeam(eTeam team)
		{
			return GetPlayoffTeamPlayerStatsForTeam(team);
		}

		/// <summary>
		/// Collects every series in the tree that includes the team and sums their GamesPlayed.
		/// Example: 4 division games plus 6 championship games gives 10.
		/// </summary>
		public int GetTotalGamesPlayed(eTeam team)
		{
			int gamesPlayed = 0;
			List<PostseasonSeries> teamSeries = new List<PostseasonSeries>();
			_worldSeries.GetAllTeamSeries(team, teamSeries);

			foreach(PostseasonSeries series in teamSeries)
			{
				gamesPlayed += series.GamesPlayed;
			}

			return gamesPlayed;
		}

		#endregion 
 
		#region Series State Control

		/// <summary>
		/// Apply the desired result for the current user's game.
		/// </summary>
		public void ApplyUserGameResult(GameResult result, int winPitcherId = -1, int losePitcherId = -1, int savePitcherId = -1)
		{
			PostseasonSeries series = GetUserSeries();

			// Pitcher ids default to -1 when the caller supplies none.
			series.ApplyGameResult(result, winPitcherId, losePitcherId, savePitcherId);
		}

		/// <summary>
		/// Simulate the current user game and apply the results.
		/// Also simulate any other games that need to be simulated before the next game.
		/// </summary>
		public IEnumerator SimCurrentUserGame()
		{
			// The user's game is applied first, so SimToNextGame sees the updated series state.
			DoSimCurrentUserGame();
			yield return ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(SimToNextGame());
		}

		/// <summary>
		/// Simulate the current user game and apply the results.
		/// </summary>
		public void DoSimCurrentUserGame()
		{
			var series = GetUserSeries();

			// Does nothing when the user has no series, that is, when they did not qualify.
			if(series != null)
			{
				var score = ManagerSingleton<GlobalData>.Instance.GameSetup.SimGameEngine.SimulateAiGame(series.GetTeam(TeamSide.Home, series.GamesPlayed), series.GetTeam(TeamSide.Away, series.GamesPlayed), this.RosterType);
				// The first argument is true when the home side won; runs are passed home then
				// away.
				ApplyUserGameResult(new GameResult(score.WinningSide == TeamSide.Home, score.GetTeamRuns(TeamSide.Home), score.GetTeamRuns(TeamSide.Away), score.WasGameSimmed));
			}
		}

		/// <summary>
		/// Simulate all remaining games until the next game the user has to play.
		/// </summary>
		public IEnumerator SimToNextGame()
		{
			var userSeries = GetUserSeries();

			int rolloverNumDays = 0; // The number of infield/relief days to rollover due to pregame
			ePostseasonLevel simulationLevel;
			int simulationGamesCount;
			if(IsUserEliminated)
			{
				simulationLevel = ePostseasonLevel.WorldSeries;
				simulationGamesCount = PostseasonLevelExt.MaxLength(simulationLevel);
			}
			else if(userSeries.IsComplete && userSeries.Level < ePostseasonLevel.WorldSeries)
			{
				// The unplayed games plus two off days roll over. Example: a series with a maximum
				// length of 5 that ended after 3 games rolls over 5 - 3 + 2 = 4 days.
				rolloverNumDays = PostseasonLevelExt.MaxLength(userSeries.Level) - userSeries.GamesPlayed + 2;
				// Relies on postseason levels being consecutive enum values, so +1 is the next
				// round.
				simulationLevel = userSeries.Level + 1;
				simulationGamesCount = 0;
			}
			else
			{
				// Mid-series, one day passes before the next game.
				rolloverNumDays = 1;
				simulationLevel = userSeries.Level;
				simulationGamesCount = userSeries.GamesPlayed;
			}

			if(rolloverNumDays > 0 && this.RosterSize == GlobalData.kDefaultRosterSize) //Don't start applying rollover until the user picks their initial roster.
			{
				userSeries.StaminaRollover(rolloverNumDays, this);
			}

			yield return ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(SimulateUpTo(simulationLevel, simulationGamesCount));
			RecalculateTimeOfNextGame();
		}

		/// <summary>
		/// Maps the winning TeamSide to a series side using the current game index. It returns true
		/// only if that side is not the user and already has WinsNeeded - 1 wins. Example: with 4
		/// wins needed, an opponent sitting on 3 wins clinches with this game.
		/// </summary>
		public bool GameResultWillEliminateUser(IGameResult gameResult)
		{
			PostseasonSeries userSeries = GetUserSeries();
			ePostseasonSeriesSide side = userSeries.Level.GetTeamPostseasonSide(gameResult.WinningSide, userSeries.GamesPlayed);
			bool winnerIsEliminated = (userSeries.GetTeam(side) != this.CurrentUserTeam);
			bool gameWouldEliminateSeries = (userSeries.GetWins(side) == PostseasonLevelExt.WinsNeeded(userSeries.Level) - 1);
			return (winnerIsEliminated && gameWouldEliminateSeries);
		}

		public IEnumerator SimulateUpTo(ePostseasonLevel level, int simulationGameCount)
		{
			// Delegates to the series tree, which receives this object for access to teams, stats
			// and the roster type.
			yield return ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(_worldSeries.SimulateUpTo(level, simulationGameCount, this));
		}

		#endregion

		#region Misc

		/// <summary>
		/// Used to keep track of Postseason progression. 
		/// This is similar to the ConferenceChampionship int in the Season class.
		/// </summary>
		public PostseasonSeries GetSeries(eLeague league, ePostseasonLevel level, int number)
		{
			return _worldSeries.GetSeries(league, level, number);
		}

		/// <summary>
		/// The series that the user's team is playing in
		/// </summary>
		public PostseasonSeries GetUserSeries()
		{
			// May return null when the user's team is in no series; callers such as
			// IsUserQualified rely on that.
			return _worldSeries.GetTeamSeries(CurrentUserTeam);
		}
		
		public float GetWinPercentage(eTeam team)
		{
			return _teamsWinPercentages[(int)team];
		}

		public bool IsWildCardTeam(eTeam team)
		{
			return _wildCardTeams.Contains(team);
		}

		/// <summary>
		/// Wild card teams come first, then each division series participant not already listed.
		/// Unset sides equal to eTeam.None are skipped.
		/// </summary>
		public List<eTeam> GetPlayoffTeams()
		{
			List<eTeam> teams = new List<eTeam>();
			teams.AddRange(_wildCardTeams);
			for(eLeague l = eLeague.American; l < eLeague.Count; l++)
			{
				for(int seriesNum = 0; seriesNum < 2; seriesNum++)
				{
					PostseasonSeries series = GetSeries(l, ePostseasonLevel.DivisionSeries, seriesNum);
					if(series.HomeFieldAdvantageTeam != eTeam.None && !teams.Contains(series.HomeFieldAdvantageTeam))
					{
						teams.Add(series.HomeFieldAdvantageTeam);
					}
					if(series.OtherTeam != eTeam.None && !teams.Contains(series.OtherTeam))
					{
						teams.Add(series.OtherTeam);
					}
				}
			}
			return teams;
		}

		/// <summary>
		/// Per league, each division winner is drawn at random, excluding the user's team. The
		/// winner's rivals become wild card candidates. In the user's league the user takes
		/// WildCard1, so the user qualifies. WildCard2 is drawn from the remaining candidates. Each
		/// win percentage is uniform in [0, 1).
		/// </summary>
		private static void GenerateRandomPostseasonParameters(eTeam userTeam, out eLeague allStarGameWinner, out eTeam[,] postseasonSlotWinners, out float[,] teamsWinPercentages, System.Random randomGenerator) 
		{
			allStarGameWinner = (randomGenerator.NextDouble() < 0.5) ? eLeague.American : eLeague.National;
			postseasonSlotWinners = new eTeam[(int)eLeague.Count,(int)ePostseasonSlot.WildCard2+1];
			teamsWinPercentages = new float[(int)eLeague.Count,(int)ePostseasonSlot.WildCard2+1];
			
			for(eLeague l = eLeague.American; l < eLeague.Count; ++l)
			{
				List<eTeam> potentialWildCardTeams = new List<eTeam>();
				for(eDivision d = eDivision.East; d < eDivision.NormalDivisionCount; ++d)
				{
					List<eTeam> teams = l.GetDivisionTeams(d);
					// Removing the user here keeps them out of both the division winner draw and
					// the wild card candidate list.
					if(userTeam.GetDivision() == d && userTeam.GetLeague() == l)
						teams.Remove(userTeam);
					eTeam winner = teams[randomGenerator.Next(teams.Count)];
					float winnerTeamsWinPercentage = (float)randomGenerator.NextDouble();
					ePostseasonSlot slot = d.GetPostseasonSlot();
					postseasonSlotWinners[(int)l,(int)slot] = winner;
					teamsWinPercentages[(int)l,(int)slot] = winnerTeamsWinPercentage;
					teams.Remove(winner);
					potentialWildCardTeams.AddRange(teams);
				}
				if(userTeam.GetLeague() == l)
				{
					postseasonSlotWinners[(int)l,(int)ePostseasonSlot.WildCard1] = userTeam;
				}
				else
				{
					eTeam wildcard1 = potentialWildCardTeams[randomGenerator.Next(potentialWildCardTeams.Count)];
					postseasonSlotWinners[(int)l,(int)ePostseasonSlot.WildCard1] = wildcard1;
					// Removed so WildCard2 cannot repeat the same team.
					potentialWildCardTeams.Remove(wildcard1);
				}
				teamsWinPercentages[(int)l,(int)ePostseasonSlot.WildCard1] = (float)randomGenerator.NextDouble();
				eTeam wildcard2 = potentialWildCardTeams[randomGenerator.Next(potentialWildCardTeams.Count)];
				postseasonSlotWinners[(int)l,(int)ePostseasonSlot.WildCard2] = wildcard2;
				teamsWinPercentages[(int)l,(int)ePostseasonSlot.WildCard2] = (float)randomGenerator.NextDouble();
			}
		}

		#endregion
	}

	/// <summary>
	/// Wraps a team so List.Sort can rank division winners by seeding, reading wild card status and
	/// win percentage from the owning postseason.
	/// </summary>
	public class PostseasonTeamEntry : IComparable<PostseasonTeamEntry>
	{
		private Postseason _postseason;
		private eTeam _team;

		public PostseasonTeamEntry(Postseason postseason, ePostseasonLevel level, eTeam team)
		{
			_postseason = postseason;
			_team = team;
		}

		public eTeam Team
		{
			get { return _team; }
		}

		/// <summary>
		/// Orders ascending: wild card teams before non-wild card teams, then lower win percentage
		/// first. On a tie, the user's team sorts after others, then the higher enum value sorts
		/// later. It returns 0 only for the same team, so distinct teams are strictly ordered.
		/// </summary>
		public int CompareTo(PostseasonTeamEntry otherEntry)
		{
			// Compare the current entry with other entry
			if(_team == otherEntry._team)
			{
				return 0;
			}

			// At this point the teams are different
			bool isTeamWildCard = _postseason.IsWildCardTeam(_team);
			bool isOtherTeamWildCard = _postseason.IsWildCardTeam(otherEntry._team);

			float winPct1 = _postseason.GetWinPercentage(_team);
			float winPct2 = _postseason.GetWinPercentage(otherEntry._team);

			if(!isTeamWildCard && isOtherTeamWildCard)
			{
				return 1;
			}

			if(isTeamWildCard && !isOtherTeamWildCard)
			{
				return -1;
			}

			if(winPct1 > winPct2)
			{
				return 1;
			}

			if(winPct1 < winPct2)
			{
				return -1;
			}

			if(_team == _postseason.CurrentUserTeam)
			{
				return 1;
			}

			if(otherEntry._team == _postseason.CurrentUserTeam)
			{
				return -1;
			}

			return (_team > otherEntry._team) ? 1 : -1;
		}
	}
}
