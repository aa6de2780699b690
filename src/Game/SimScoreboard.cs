using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game {
	public class SimScoreboard {

		/// <summary>
		/// Pairs a player with his stat record for this game. _responsiblePitcherId starts at -1
		/// and is set only when the player reaches base, so any runs he scores are charged to that
		/// pitcher.
		/// </summary>
		public class SimPlayerInfo {
			public PlayerData _playerData;
			public PlayerStats _stats;
			public int _responsiblePitcherId;
			public bool _earnedRun;

			public SimPlayerInfo(PlayerData playerData, PlayerStats statsObj) {
				_playerData = playerData;
				_stats = statsObj;
				_responsiblePitcherId = -1;
			}
		}

		private eTeam[] _teams;
		private int[] _scores;
		private int[] _errors;
		private int[] _batterIndices;
		private int _inning;
		private InningSide _inningSide;
		private int _outs;
		private int _atBatsThisInning;
		private int _hitsThisInning;
		private BallGameModel.eGameOverType _gameOverType;
		private List<PlayerData> _homePitcherList;			// Home team's pitchers
		private List<PlayerData> _awayPitcherList;			// Away team's pitchers
		private TeamPlayerStats[] _teamPlayerGameStats;		// Players' statistics for the current game (not the saved stat total!)
		private LineupCard[] _lineupCards;					// Info detailing the rosters (including stats for each used player in the current game) and current substitution info
		private float _avgPitchStaminaCost;					// The average stamina cost of a pitch
		private SimPlayerInfo[] _runnersOnBase;				// Indicates the runners on base, including if a particular spot is empty
		private int[] _pitchersInitialLead;					// Used to help with determining save credit
		private int[] _pitchersInitialBaserunnerCount;		// Used to help with determining save credit
		private int _winningPitcherId;						// Will be -1 if neither team wins a game (e.g. tie game because of a rain out), and will be ignored in the post game logic
		private int _losingPitcherId;						// Will be -1 if neither team wins a game (e.g. tie game because of a rain out), and will be ignored in the post game logic
		private SimDataContext _simData;
		private bool _useMercyRule;
		private bool _useDebugStats;


		public SimScoreboard(SimDataContext simData) {
			_simData = simData;
			_homePitcherList = new List<PlayerData>();
			_awayPitcherList = new List<PlayerData>();
		}


		#region Accessors
		public eTeam[] Teams {
			get { return _teams; }
			set { _teams = value; }
		}
		public eTeam HomeTeam {
			get { return _teams[(int)TeamSide.Home]; }
			set { _teams[(int)TeamSide.Home] = value; }
		}
		public eTeam AwayTeam {
			get { return _teams[(int)TeamSide.Away]; }
			set { _teams[(int)TeamSide.Away] = value; }
		}

		public int[] Scores {
			get { return _scores; }
			set { _scores = value; }
		}
		// Convenience properties
		public int HomeScore {
			get { return _scores[(int)TeamSide.Home]; }
			set { _scores[(int)TeamSide.Home] = value; }
		}
		public int AwayScore {
			get { return _scores[(int)TeamSide.Away]; }
			set { _scores[(int)TeamSide.Away] = value; }
		}

		public int[] Errors {
			get { return _errors; }
			set { _errors = value; }
		}
		// Convenience properties
		public int HomeErrors {
			get { return _errors[(int)TeamSide.Home]; }
			set { _errors[(int)TeamSide.Home] = value; }
		}
		public int AwayErrors {
			get { return _errors[(int)TeamSide.Away]; }
			set { _errors[(int)TeamSide.Away] = value; }
		}

		public int[] BatterIndices {
			get { return _batterIndices; }
			set { _batterIndices = value; }
		}
		// Convenience properties
		public int HomeTeamCurrentBatterIndex {
			get { return _batterIndices[(int)TeamSide.Home]; }
			set { _batterIndices[(int)TeamSide.Home] = value; }
		}
		public int AwayTeamCurrentBatterIndex {
			get { return _batterIndices[(int)TeamSide.Away]; }
			set { _batterIndices[(int)TeamSide.Away] = value; }
		}

		public int Inning {
			get { return _inning; }
		}

		public InningSide InningSide {
			get { return _inningSide; }
		}

		public eTeam GetTeam(TeamSide teamSide) {
			return _teams[(int)teamSide];
		}
		
		public TeamSide GetOffenseSide() {
			return _inningSide == InningSide.Top ? TeamSide.Away : TeamSide.Home;
		}

		public TeamSide GetDefenseSide() {
			return _inningSide == InningSide.Top ? TeamSide.Home : TeamSide.Away;
		}

		public int Outs {
			get { return _outs; }
			set { _outs = value; }
		}

		public int AtBatsThisInning {
			get { return _atBatsThisInning; }
			set { _atBatsThisInning = value; }
		}

		public int HitsThisInning {
			get { return _hitsThisInning; }
			set { _hitsThisInning = value; }
		}

		public bool GameIsOver {
			get { return (_gameOverType != BallGameModel.eGameOverType.GameIsNotOver); }
		}

		public List<PlayerData> HomePitcherList {
			get { return _homePitcherList; }
		}

		public List<PlayerData> AwayPitcherList {
			get { return _awayPitcherList; }
		}

		public TeamPlayerStats[] TeamPlayerGameStats {
			get { return _teamPlayerGameStats; }
			set { _teamPlayerGameStats = value; }
		}

		public LineupCard[] LineupCards {
			get { return _lineupCards; }
			set { _lineupCards = value; }
		}

		public float AvgPitchStaminaCost {
			get { return _avgPitchStaminaCost; }
		}

		#endregion			// Accessors


		/// <summary>
		/// Ends a half-inning. Outs and bases are cleared first, so every path, including a
		/// game-ending one, leaves the per-inning state empty.
		/// </summary>
		public void ChangeSides() {

			ResetInningVars();

			if(_inningSide == InningSide.Top) {
				// A 10-run home lead after the top half ends the game, because the home team
				// cannot lose it without batting again.
				if(_useMercyRule && (HomeScore - AwayScore) >= 10) {
					if(_simData.DisplayGameState) {
						SimEngine.SimLog += "@@@ Game ending because home team wins by mercy rule\n";
					}
					_gameOverType = BallGameModel.eGameOverType.MercyEnding;
				}
				else if(_inning >= 9 && HomeScore > AwayScore) {
					if(_simData.DisplayGameState) {
						SimEngine.SimLog += "@@@ Game ending because home team leads entering the bottom of the 9th\n";
					}
					_gameOverType = BallGameModel.eGameOverType.NormalEnding;
				}
				else {
					_inningSide = InningSide.Bottom;
				}
			}
			else { // Bottom
				if(_useMercyRule && (AwayScore - HomeScore) >= 10) {
					if(_simData.DisplayGameState) {
						SimEngine.SimLog += "@@@ Game ending because away team wins by mercy rule\n";
					}
					_gameOverType = BallGameModel.eGameOverType.MercyEnding;
				}
				else if(_inning >= 9 && HomeScore == AwayScore) {
					_inning += 1;
					_inningSide = InningSide.Top;
				}
				else if(_inning < 9) {
					_inning += 1;
					_inningSide = InningSide.Top;
				}
				else {
					if(_simData.DisplayGameState) {
						SimEngine.SimLog += "@@@ Game ending normally\n";
					}
					_gameOverType = BallGameModel.eGameOverType.NormalEnding;
				}
			}

			if(_simData.DisplayGameState) {
				if(_gameOverType == BallGameModel.eGameOverType.GameIsNotOver) {
					SimEngine.SimLog += "===== INNING HALF OVER =====\n";
					string tempStr = SimEngine.SimLog;
					SimEngine.SimLog = tempStr + "@@@ Entering the " + _inningSide + " of the " + _inning + "\n";
				}
				else {
					SimEngine.SimLog += "============ GAME IS OVER ============\n";
				}
			}
		}

		/// <summary>
		/// Called before simulations so that data members/containers are properly initialized
		/// </summary>
		/// <param name="homeTeam">Home team</param>
		/// <param name="awayTeam">Away team</param>
		public void PrepareForGame(eTeam homeTeam, eTeam awayTeam) {

			_useDebugStats = _simData.UseDebugStats;
			_useMercyRule = ManagerSingleton<GlobalData>.Instance.GameSetup.GetMercyRule();

			// Set team info
			_teams = new eTeam[2];
			_teams[(int)TeamSide.Home] = homeTeam;
			_teams[(int)TeamSide.Away] = awayTeam;

			// Calculate avg pitch cost
			float avg = 0.0f;
			if(ManagerSingleton<GlobalData>.Instance.RosterSize == 16) {
				avg = ManagerSingleton<PitchCalculator>.Instance.PitchConstants.StaminaCostFastClassic +
				                                            ManagerSingleton<PitchCalculator>.Instance.PitchConstants.StaminaCostMediumClassic +
				                                            ManagerSingleton<PitchCalculator>.Instance.PitchConstants.StaminaCostSlowClassic;
			}
			else {
				avg = ManagerSingleton<PitchCalculator>.Instance.PitchConstants.StaminaCostFastFull +
				                                            ManagerSingleton<PitchCalculator>.Instance.PitchConstants.StaminaCostMediumFull +
				                                            ManagerSingleton<PitchCalculator>.Instance.PitchConstants.StaminaCostSlowFull;
			}
			avg = avg / 3.0f;
			_avgPitchStaminaCost = avg;

			// Reset data members
			Reset();
			ResetInningVars();
		}

		public void Reset() {

			_scores = new int[2];
			_errors = new int[2];
			_batterIndices = new int[2];

			for(int i = 0; i < 2; ++i) {
				_scores[i] = 0;
				_errors[i] = 0;
				_batterIndices[i] = 0;
			}

			// Initialize the members that use premade values
			_inning = 1;
			_inningSide = InningSide.Top;
			_gameOverType = BallGameModel.eGameOverType.GameIsNotOver;

			_winningPitcherId = -1;
			_losingPitcherId = -1;

			// Clear members that use members that need to be constructed in code
			_homePitcherList.Clear();
			_awayPitcherList.Clear();
			_lineupCards = new LineupCard[2];
			_teamPlayerGameStats = new TeamPlayerStats[2];
			_pitchersInitialLead = new int[2];
			_pitchersInitialBaserunnerCount = new int[2];
			_runnersOnBase = new SimPlayerInfo[3];
			// _runnersOnBase must be allocated before ClearBases, which indexes all three slots.
			ClearBases(false);		// Use false in the function call otherwise it will make improper stat updates
		}

		/// <summary>
		/// Clear per-inning vars
		/// </summary>
		public void ResetInningVars() {
			// Clear data members that get used each inning
			_outs = 0;
			_atBatsThisInning = 0;
			_hitsThisInning = 0;
			ClearBases(false); // Use false in the function call otherwise it will make improper stat updates
		}

		/// <summary>
		/// Pitchers now need to be stored a little differently on the sim side, so more of the processing needs
		/// to take place here instead of the Rics side.
		/// As a result, this will fill two loosely equivalent containers with entries.
		/// </summary>
		/// <param name="rosterType">Respective team's roster</param>
		/// <param name="teamSide">Which team is being constructed</param>
		public void PreparePitchers(eRosterType rosterType, TeamSide teamSide) {

			eTeam team = GetTeam(teamSide);

			RBITeam teamData = ManagerSingleton<SimulationDataManager>.Instance.GetRBITeam(team, rosterType);

			List<RBITeam.PitcherInfo> pitcherList;
			if(ManagerSingleton<GlobalData>.Instance.RosterSize == 16) {
				pitcherList = teamData.ClassicPitcherList;
			}
			else {
				pitcherList = teamData.FullPitcherList;
			}

			// Pitchers are added in roster-list order to the list for the given side. Nothing is
			// cleared here, so each side should be prepared once after Reset.
			for(int i = 0; i < pitcherList.Count; ++i) {
				PlayerData pitcherData = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(pitcherList[i].PlayerId);
				if(teamSide == TeamSide.Home) {
					_homePitcherList.Add(pitcherData);
				} else {
					_awayPitcherList.Add(pitcherData);
				}
			}
		}

		/// <summary>
		/// Retrieves the most recent pitcher from the defense team's list.
		/// </summary>
		/// <returns>The most recent pitcher and his associated stat record.</returns>
		public SimPlayerInfo GetCurrentPitcher() {
			LineupCard lc = _lineupCards[(int)GetDefenseSide()];
			PlayerData pData = lc.UsedPitchers[lc.UsedPitchers.Count - 1].PlayerData;
			SimPlayerInfo spi = new SimPlayerInfo(pData, _teamPlayerGameStats[(int)GetDefenseSide()].GetPlayerStatsRecord(pData.Id));
			return spi;
		}

		/// <summary>
		/// Retrieves the next batter on the offense team's list.
		/// </summary>
		/// <returns>The next batter and his associated stat record.</returns>
		public SimPlayerInfo GetCurrentBatter() {
			int offenseSide = (int)GetOffenseSide();
			// Each team keeps its own batting position, so the order carries over between innings.
			int batterIndex = GetOffenseSide() == TeamSide.Home ? HomeTeamCurrentBatterIndex : AwayTeamCurrentBatterIndex;
			LineupCard.BatterEntry batterListEntry = _lineupCards[offenseSide].GetCurrentBatterEntry(batterIndex);
			SimPlayerInfo spi = new SimPlayerInfo(batterListEntry.PlayerData, _teamPlayerGameStats[offenseSide].GetPlayerStatsRecord(batterListEntry.PlayerData.Id));
			return spi;
		}

		/// <summary>
		/// Just increments an index on the offense team's batter list, wrapping if necessary.
		/// This should only be called at the end of each batter.
		/// </summary>
		public void AdvanceToNextBatter() {
			if(GetOffenseSide() == TeamSide.Home) {
				++HomeTeamCurrentBatterIndex;
				if(HomeTeamCurrentBatterIndex == 9) {
					HomeTeamCurrentBatterIndex = 0;
				}
			}
			else {
				++AwayTeamCurrentBatterIndex;
				if(AwayTeamCurrentBatterIndex == 9) {
					AwayTeamCurrentBatterIndex = 0;
				}
			}
		}

		/// <summary>
		/// Convenience method to see if any base is occupied.
		/// </summary>
		/// <returns><c>true</c> if there are runners on base, else <c>false</c>.</returns>
		public bool AreRunnersOnBase() {
			return (NumRunnersOnBase() > 0);
		}

		/// <summary>
		/// Convenience method to see how many base are occupied.
		/// </summary>
		/// <returns>Number of runners on base.</returns>
		public int NumRunnersOnBase() {
			int numRunners = 0;
			for(int b = 0; b < 3; ++b) {
				if(_runnersOnBase[b] != null) {
					++numRunners;
				}
			}
			return numRunners;
		}

		/// <summary>
		/// Clears _runnersOnBase indexes, so the list will be empty.
		/// </summary>
		public void ClearBases(bool wasHomeRun = false) {
			// Update scoring stats if necessary
			for(int b = 0; b < 3; ++b) {
				if(wasHomeRun && _runnersOnBase[b] != null) {
					_runnersOnBase[b]._stats.UpdatePlayerStat(PlayerStats.eStats.Runs, PlayerStats.eStatUpdateMode.eSimulated);
					PlayerStats pStats = _teamPlayerGameStats[(int)GetDefenseSide()].GetPlayerStatsRecord(_runnersOnBase[b]._responsiblePitcherId);
					pStats.UpdatePlayerStat(PlayerStats.eStats.RunsAgainst, PlayerStats.eStatUpdateMode.eSimulated);
					pStats.UpdatePlayerStat(PlayerStats.eStats.EarnedRuns, PlayerStats.eStatUpdateMode.eSimulated);

					UpdateScore(1);
				}
				_runnersOnBase[b] = null;
			}
		}

		public void RemoveRunnerForDoublePlay() {

			// Choose a random runner, which will always be at least 1 due to the check before this function was called
			int randomRunner = UnityEngine.Random.Range(1, NumRunnersOnBase() + 1);

			// Remove the runner
			int numCurrentRunners = 0;
			// Counts only occupied bases, so the pick maps to the Nth runner from first base, not
			// to a base index.
			for(int b = 0; b < 3; ++b) {
				if(_runnersOnBase[b] != null) {
					++numCurrentRunners;

					if(numCurrentRunners == randomRunner) {
						// Clear and exit function
						_runnersOnBase[b] = null;
						break;
					}
				}
			}
		}


		#region Diagnostic Functions

		public void PrintCurrentGameState() {

			if(!_simData.DisplayGameState) {
				return;
			}

			if(NumRunnersOnBase() > 0) {
				for(int b = 0; b < 3; ++b) {
					if(_runnersOnBase[b] != null) {
						SimEngine.SimLog += "@@@ Runner on: " + (eBaseType)b + ": " + _runnersOnBase[b]._playerData.FirstName + " " + _runnersOnBase[b]._playerData.LastName + "\n";
					}
				}
			}
			else {
				SimEngine.SimLog += "@@@ Bases are empty\n";
			}

			SimEngine.SimLog += "@@@ Inning: " + _inningSide + " of the " + _inning + " Outs: " + _outs + "\n";
			SimEngine.SimLog += "@@@ Score: Away: " + _scores[(int)TeamSide.Away] + " (E: " + _errors[(int)TeamSide.Away] + ")" +
				" - Home: " + _scores[(int)TeamSide.Home] + " (E: " + _errors[(int)TeamSide.Home] + ")" + "\n";
		}


		#endregion Diagnostic Functions


		/// <summary>
		/// This will process base advancement on a hit, plus set the current batter to the base after the advancement.
		/// </summary>
		/// <param name="numBasesToAdvance">How many bases the hit advances</param>
		public void ProcessHit(int numBasesToAdvance, bool countHitThisInning = true, bool countRBIs = true, bool forcedRunnersOnly = false) {
			SimPlayerInfo batter = GetCurrentBatter();
			AdvanceRunners(numBasesToAdvance, batter, countRBIs, forcedRunnersOnly);

			if(countHitThisInning) {
				++_hitsThisInning;
			}

			// The batter is charged to the current pitcher, so runs he later scores count against that pitcher.
			batter._responsiblePitcherId = GetCurrentPitcher()._playerData.Id;
			_runnersOnBase[numBasesToAdvance - 1] = batter;
		}

		public void AdvanceRunners(int numBasesToAdvance, SimPlayerInfo batterData, bool countRBIs = true, bool forcedRunnersOnly = false) {
			// On a walk only the runners behind whom every base is taken move: those below the first empty base.
			int firstEmptyBase = forcedRunnersOnly ? Array.IndexOf(_runnersOnBase, null) : -1;
			if(numBasesToAdvance > 0) {
				// Goes from third base down so a runner moves into a base that is already empty.
				// For example, with runners on first and second and a single, second moves to
				// third, then first moves to second.
				for(int r = 2; r >= 0; --r) {
					if(_runnersOnBase[r] != null && (firstEmptyBase == -1 || r < firstEmptyBase)) {
						// Indexes 0 to 2 are first to third, so reaching index 3 or more means the
						// runner scores. A double scores runners from second (1+2=3) and third but
						// moves a runner on first only to third.
						if(r + numBasesToAdvance >= 3) {
							_runnersOnBase[r]._stats.UpdatePlayerStat(PlayerStats.eStats.Runs, PlayerStats.eStatUpdateMode.eSimulated);
							PlayerStats pStats = _teamPlayerGameStats[(int)GetDefenseSide()].GetPlayerStatsRecord(_runnersOnBase[r]._responsiblePitcherId);
							pStats.UpdatePlayerStat(PlayerStats.eStats.RunsAgainst, PlayerStats.eStatUpdateMode.eSimulated);
							_runnersOnBase[r] = null;
							// When countRBIs is false, the run still counts against the pitcher's
							// runs but not his earned runs, and the batter gets no RBI.
							if(countRBIs) {
								batterData._stats.UpdatePlayerStat(PlayerStats.eStats.RunsBattedIn, PlayerStats.eStatUpdateMode.eSimulated);
								pStats.UpdatePlayerStat(PlayerStats.eStats.EarnedRuns, PlayerStats.eStatUpdateMode.eSimulated);
							}
							UpdateScore(1);
						}
						else {
							_runnersOnBase[r + numBasesToAdvance] = _runnersOnBase[r];
							_runnersOnBase[r] = null;
						}
						// Need to stop processing if inning is over
						if(IsInningOver()) {
							break;
						}
					}
				}
			}
		}


		/// <summary>
		/// Gives each runner one chance to take an extra base, again from third base down. The
		/// batter, who may already be on base after ProcessHit, may try only when CanBatterAdvance
		/// is set.
		/// </summary>
		public void RunnerAdvanceCheck(bool countRBIs = true) {
			SimPlayerInfo batter = GetCurrentBatter();
			SimPlayerInfo pitcher = GetCurrentPitcher();
			bool bPrintState = false;
			for(int b = 2; b >= 0; --b) {
				if(_runnersOnBase[b] != null) {
					// The batter is recognised by player id, because GetCurrentBatter returns a
					// new SimPlayerInfo and not the one on base.
					bool batterIsRunner = (_runnersOnBase[b]._playerData.Id == batter._playerData.Id);
					if((!batterIsRunner || (batterIsRunner && _simData.CanBatterAdvance)) && (b + 1 >= 3 || _runnersOnBase[b + 1] == null)) {
						int advanceAttemptStat = 0;
						if(_simData.UseDebugStats) {
							advanceAttemptStat = (int)(_simData.BatterSpeedStat * _simData.AdvanceAttemptPercent);
						}
						else {
							advanceAttemptStat = (int)(_runnersOnBase[b]._playerData.BattingStats.GetStat(eStats.Speed) * _simData.AdvanceAttemptPercent);
						}
						if(_simData.DisplaySimAdvanceRunnerInfo) {
							SimEngine.SimLog += "@@@ Advance Check - " + _runnersOnBase[b]._playerData.FirstName + " " + _runnersOnBase[b]._playerData.LastName + ": AttemptVal: " + advanceAttemptStat + "\n";
						}
						// Two rolls: first whether the runner tries, then whether he makes it.
						// Range(0, 100) returns 0 to 99, so a value of 40 passes on 41 of 100
						// rolls, and a value of 0 still passes one time in 100.
						if(advanceAttemptStat >= UnityEngine.Random.Range(0, 100)) {
							bPrintState = true;
							int advanceSuccessStat = 0;
							if(_simData.UseDebugStats) {
								advanceSuccessStat = (int)(_simData.BatterSpeedStat * _simData.AdvanceSuccessPercent);
							}
							else {
								advanceSuccessStat = (int)(_runnersOnBase[b]._playerData.BattingStats.GetStat(eStats.Speed) * _simData.AdvanceSuccessPercent);
							}
							if(_simData.DisplaySimAdvanceRunnerInfo) {
								SimEngine.SimLog += "@@@ Success Check - " + _runnersOnBase[b]._playerData.FirstName + " " + _runnersOnBase[b]._playerData.LastName + ": SuccessVal: " + advanceSuccessStat + "\n";
							}
							if(advanceSuccessStat >= UnityEngine.Random.Range(0, 100)) {
								// Advanced
								if(b + 1 >= 3) {
									if(_simData.DisplaySimAdvanceRunnerInfo) {
										SimEngine.SimLog += "@@@ Advance runner - " + _runnersOnBase[b]._playerData.FirstName + " " + _runnersOnBase[b]._playerData.LastName + ": Scored\n";
									}
									_runnersOnBase[b]._stats.UpdatePlayerStat(PlayerStats.eStats.Runs, PlayerStats.eStatUpdateMode.eSimulated);
									PlayerStats pStats = _teamPlayerGameStats[(int)GetDefenseSide()].GetPlayerStatsRecord(_runnersOnBase[b]._responsiblePitcherId);
									pStats.UpdatePlayerStat(PlayerStats.eStats.RunsAgainst, PlayerStats.eStatUpdateMode.eSimulated);
									_runnersOnBase[b] = null;
									if(countRBIs) {
										batter._stats.UpdatePlayerStat(PlayerStats.eStats.RunsBattedIn, PlayerStats.eStatUpdateMode.eSimulated);
										pStats.UpdatePlayerStat(PlayerStats.eStats.EarnedRuns, PlayerStats.eStatUpdateMode.eSimulated);
									}
									UpdateScore(1);
								}
								else { // Runner just advances
									if(_simData.DisplaySimAdvanceRunnerInfo) {
										SimEngine.SimLog += "@@@ Advance runner - " + _runnersOnBase[b]._playerData.FirstName + " " + _runnersOnBase[b]._playerData.LastName + ": advanced to " + (eBaseType)(b + 1) + "\n";
									}
									_runnersOnBase[b + 1] = _runnersOnBase[b];
									_runnersOnBase[b] = null;
								}
							}
							else { // Failed to advance
								if(_simData.DisplaySimAdvanceRunnerInfo) {
									SimEngine.SimLog += "@@@ Advance runner - " + _runnersOnBase[b]._playerData.FirstName + " " + _runnersOnBase[b]._playerData.LastName + ": failed, put out\n";
								}
								// A failed attempt is an out credited to the current pitcher. It
								// can end the inning, which the check below catches.
								++_outs;
								_runnersOnBase[b] = null;
								pitcher._stats.UpdatePlayerStat(PlayerStats.eStats.OutsRecorded, PlayerStats.eStatUpdateMode.eSimulated);
							}
						}
					}

					// Need to stop processing if inning is over
					if(IsInningOver()) {
						if(_simData.DisplaySimAdvanceRunnerInfo) {
							SimEngine.SimLog += "@@@ Advance runner - triggered inning over\n";
						}
						break;
					}
				}
			}
			if(bPrintState) {
				PrintCurrentGameState();
			}
		}

		public void StealBaseCheck() {
			// Only a steal of second is simulated, and only when first is occupied and second is
			// open.
			if(_runnersOnBase[(int)eBaseType.ke_FirstBase] != null && _runnersOnBase[(int)eBaseType.ke_SecondBase] == null) {
				int batterStat = 0;
				if(_useDebugStats) {
					batterStat = _simData.BatterStealStat;
				}
				else {
					batterStat = (int)_runnersOnBase[(int)eBaseType.ke_FirstBase]._playerData.BattingStats.StealingAttribute;
				}
				float stealAttemptPercent = 0.0f;
				// The thresholds are checked from 1 down and the first match wins. A stat below
				// all three leaves the percent at 0.
				if(batterStat >= _simData.StealAttributeThreshold1) {
					stealAttemptPercent = _simData.StealAttemptPercent1;
				}
				else if(batterStat >= _simData.StealAttributeThreshold2) {
					stealAttemptPercent = _simData.StealAttemptPercent2;
				}
				else if(batterStat >= _simData.StealAttributeThreshold3) {
					stealAttemptPercent = _simData.StealAttemptPercent3;
				}

				// For example, a stat of 80 with a 50 percent attempt rate gives 40, which passes
				// on 41 of 100 rolls. A value of 0 still passes when the roll is 0.
				int stealAttemptValue = (int)(batterStat * (stealAttemptPercent / 100.0f));
				if(_simData.DisplaySimStealInfo) {
					SimEngine.SimLog += "@@@ Steal Check - " + _runnersOnBase[0]._playerData.FirstName + " " + _runnersOnBase[0]._playerData.LastName + ": Stat: " + batterStat + " Attempt%: " + stealAttemptPercent + " AttemptCheck: " + stealAttemptValue + "\n";
				}
				if(stealAttemptValue >= UnityEngine.Random.Range(0, 100)) {						// Steal attempt passed check
					int stealSuccessValue = (int)(batterStat * (_simData.StealSuccessPercent / 100.0f));
					if(_simData.DisplaySimStealInfo) {
						SimEngine.SimLog += "@@@ Steal Check - " + _runnersOnBase[0]._playerData.FirstName + " " + _runnersOnBase[0]._playerData.LastName + ": Stat: " + batterStat + " Success%: " + _simData.StealSuccessPercent + " SuccessCheck: " + stealSuccessValue + "\n";
					}
					if(stealSuccessValue >= UnityEngine.Random.Range(0, 100)) {						// Advanced
						if(_simData.DisplaySimStealInfo) {
							SimEngine.SimLog += "@@@ Steal Check - " + _runnersOnBase[0]._playerData.FirstName + " " + _runnersOnBase[0]._playerData.LastName + ": Success! Now on " + eBaseType.ke_SecondBase + "\n";
						}
						_runnersOnBase[0]._stats.UpdatePlayerStat(PlayerStats.eStats.StolenBases, PlayerStats.eStatUpdateMode.eSimulated);
						_runnersOnBase[1] = _runnersOnBase[0];
						_runnersOnBase[0] = null;
					}
					else { // Failed to steal
						if(_simData.DisplaySimStealInfo) {
							SimEngine.SimLog += "@@@ Steal Check - " + _runnersOnBase[0]._playerData.FirstName + " " + _runnersOnBase[0]._playerData.LastName + ": Failed!\n";
						}
						_runnersOnBase[0]._stats.UpdatePlayerStat(PlayerStats.eStats.CaughtStealing, PlayerStats.eStatUpdateMode.eSimulated);
						_runnersOnBase[0] = null;
						// Caught stealing is an out credited to the current pitcher. This method
						// does not check whether the inning is over.
						++_outs;

						GetCurrentPitcher()._stats.UpdatePlayerStat(PlayerStats.eStats.OutsRecorded, PlayerStats.eStatUpdateMode.eSimulated);
					}
					PrintCurrentGameState();
				}
			}
		}


		/// <summary>
		/// Checks outs, and scoring differentials.
		/// Cannot change sides if the bottom half needs to be played.
		/// </summary>
		/// <returns>Whether inning is over</returns>
		public bool IsInningOver() {
			bool isInningOver = false;

			if(_outs >= 3) {
				isInningOver = true;
			}

			// Check if home team is leading in bottom of inning. If so, the inning will either end in a win, or they'll exceed the lead leading to a mercy.
			if(!isInningOver && _inningSide == InningSide.Bottom) {
				// A walk-off ends the half as soon as the home team leads in the 9th or later.
				if(_inning >= 9 && HomeScore > AwayScore) {
					if(_simData.DisplayGameState) {
						SimEngine.SimLog += "@@@ Inning ending because home team leads in the bottom of the 9th\n";
					}
					isInningOver = true;
				}
				if(_useMercyRule && (HomeScore - AwayScore) >= 10) {
					if(_simData.DisplayGameState) {
						SimEngine.SimLog += "@@@ Inning ending because home team won by mercy rule\n";
					}
					isInningOver = true;
				}
			}

			return isInningOver;
		}

		/// <summary>
		/// Returns true only when a new pitcher was actually put in. Staying with the current
		/// pitcher, including when no reliever can be found, returns false.
		/// </summary>
		public bool PitcherStaminaSubCheck() {
			SimPlayerInfo pitcherInfo = GetCurrentPitcher();
			float pitcherSavedStamina = pitcherInfo._stats.SavedStamina;
			int pitcherEarnedRuns = pitcherInfo._stats.GetTotalStat(PlayerStats.eStats.EarnedRuns);

			float pitcherStaminaStat;
			if(_useDebugStats) {
				pitcherStaminaStat = _simData.PitcherStaminaStat;
			}
			else {
				pitcherStaminaStat = pitcherInfo._stats.MaxStamina;
			}
			bool shouldSubPitcher = PitcherSubstitutionUtility.ShouldPitcherSubstituteBasedOnRAT(pitcherSavedStamina, pitcherStaminaStat, pitcherEarnedRuns);
			if(shouldSubPitcher) {
				return SubstitutePitcher();
			}
			return false;
		}

		public bool ShouldSubForCloser() {

			// Get closer
			int defenseSide = (int)GetDefenseSide();
			// A null closer is treated as meaning he has already been used, so no second
			// substitution is tried.
			PlayerData closerData = _lineupCards[defenseSide].GetCloserPitcher();
			if(closerData == null) {
				if(_simData.DisplaySimPitcherSubSelectInfo) {
					SimEngine.SimLog += "@@@ Closer has already entered the game\n";
				}
				return false;
			}

			bool subCloser = false;

			// Check if closer can factor into a save situation (1 - 3 run lead with the tying run on base or up to deck)
			if(_inning >= 9) {
				int runDiff = (_scores[defenseSide] - _scores[(int)GetOffenseSide()]);
				if(closerData != null && runDiff > 0 && _lineupCards[defenseSide].GetPitcherEntryByPlayerId(closerData.Id) == null && CanPitcherCompleteGame(closerData)) {
					if(
						(_outs == 0 && runDiff <= 3) ||										// lead of at most 3 runs with no outs
						(runDiff <= (NumRunnersOnBase() + 2))								// tying run on base, at bat or on deck
						) {
						if(_simData.DisplaySimPitcherSubSelectInfo) {
							SimEngine.SimLog += "@@@ Save situation, bring in the closer.\n";
						}
						subCloser = true;
					}
					else {
						if(_simData.DisplaySimPitcherSubSelectInfo) {
							SimEngine.SimLog += "@@@ Not a save situation, no need for closer.\n";
						}
					}
				}
			}

			return subCloser;
		}

		/// <summary>
		/// Checks whether a pitcher has enough stamina left to pitch the rest of the game.
		/// </summary>
		/// <returns>Whether the pitcher can complete the game</returns>
		private bool CanPitcherCompleteGame(PlayerData pitcherToCheck) {

			// Remaining innings include the current one: in the 7th this is 3. For example, 15
			// pitches per inning at a cost of 2 in the 9th needs 30 stamina. From the 10th on, the
			// count is 0 or less, so any stamina is enough.
			float staminaToFinishGame = _simData.AvgPitchesPerInning * _avgPitchStaminaCost * (9 - _inning + 1);
			float pitcherCurrentStamina = _teamPlayerGameStats[(int)GetDefenseSide()].GetPlayerStatsRecord(pitcherToCheck.Id).SavedStamina;
			if(_simData.DisplaySimPitcherSubSelectInfo) {
				SimEngine.SimLog += "@@@ Checking if " + pitcherToCheck.FirstName + " " + pitcherToCheck.LastName + " has enough stamina to finish the game:\n";
				SimEngine.SimLog += "\t\tCurrent inning is " + _inning + ". AvgPitches per inning (" + _simData.AvgPitchesPerInning + ") * AvgPitchCost (" + _avgPitchStaminaCost + ") *  remaining innings (" + (9 - _inning + 1) + ")\n";
				SimEngine.SimLog += "\t\tStamina needed to finish game: " + staminaToFinishGame + "  Pitcher's current stamina: " + pitcherCurrentStamina + "\n";
			}
			if(pitcherCurrentStamina >= staminaToFinishGame) {
				if(_simData.DisplaySimPitcherSubSelectInfo) {
					SimEngine.SimLog += "\t\tAble to complete game\n";
				}
				return true;
			}
			else {
				if(_simData.DisplaySimPitcherSubSelectInfo) {
					SimEngine.SimLog += "\t\tUnable to complete game\n";
				}
				return false;
			}
		}

		/// <summary>
		/// Substitutes a new pitcher for the defense side depending on which one was the better choice.
		/// </summary>
		private bool SubstitutePitcher() {
			int defenseSide = (int)GetDefenseSide();
			List<RBITeam.PitcherInfo> bullpen = _lineupCards[defenseSide].GetAvailablePitchers();
			PlayerData pitcherToInsert = null;
			eRosterType rosterType = _lineupCards[defenseSide].RosterType;

			// Kept at least 1, so that pitchers chosen in the 9th or in extra innings are still
			// judged against a full inning.
			int inningsRemainingInGame = 9 - _inning;
			if(inningsRemainingInGame < 1) {
				inningsRemainingInGame = 1;
			}

			// So, I don't think there will ever be a case where the game state is switched before the inning is over, so this isn't really needed
			// since this function is always called while still playing the top or bottom half.
			int runDiff = _scores[(int)GetOffenseSide()] - _scores[(int)GetDefenseSide()];

			if(bullpen.Count == 0) {												// No pitchers are left in the bullpen
				if(_simData.DisplaySimPitcherSubSelectInfo) {
					SimEngine.SimLog += "@@@ No pitchers left in the bullpen!\n";
				}
				return false;
			}

			TeamPlayerStats tpStats = _teamPlayerGameStats[defenseSide];
			List<RBITeam.PitcherInfo> bullpenQualifiedAndRested = PitcherSubstitutionUtility.FilterPitchersByStaminaThreshold(bullpen,
			                                                                                                                  _lineupCards[defenseSide],
																															  tpStats);

			// if in a 25 man roster then the relief pitchers have already been identified in CreateLineupCard()
			// in the 16 man roster they are the 4th and 5th in the RBITeams pitcher list, although they are not identified as relief, so
			// an extra check will be necessary to identify those 2 pitchers.
			// Bullpen pitchers are simply those without a rotation position, so no assumptions are needed.
			List<RBITeam.PitcherInfo> bullpenPitchers = PitcherSubstitutionUtility.FilterPitchersByPredicate(bullpen, f => f.RotationPosition == -1);
			// On 16-man rosters no pitcher is marked as a reliever, so the pool is the
			// stamina-qualified list, or every available pitcher when none qualifies, not the
			// pitchers without a rotation slot.
			if(ManagerSingleton<GlobalData>.Instance.RosterSize == 16) {
				bullpenPitchers = bullpenQualifiedAndRested.Count > 0 ? bullpenQualifiedAndRested : bullpen;
			}
			// If no one meets the stamina threshold, a pitcher is still picked from the bullpen
			// pool, with the last argument set to true.
			if(bullpenQualifiedAndRested.Count == 0) {										// Not enough pitchers have enough stamina, uh oh!
				pitcherToInsert = PitcherSubstitutionUtility.SelectFinalPitcher(bullpenPitchers, tpStats, rosterType, inningsRemainingInGame, runDiff, true);
			}
			else {
				if(ManagerSingleton<GlobalData>.Instance.RosterSize == 25) {
					// Blacklist the starter to make relief pitchers with the lowest minimum stamina easier to identify
					bullpenQualifiedAndRested = PitcherSubstitutionUtility.FilterPitchersByPredicate(bullpenQualifiedAndRested, f => f.RotationPosition == -1);
				}
				if(bullpenQualifiedAndRested.Count > 0) {
					pitcherToInsert = PitcherSubstitutionUtility.SelectSubstitutePitcher(bullpenQualifiedAndRested, bullpenPitchers, GetDefenseSide(), rosterType, tpStats, runDiff, _inning, true);
				}
			}

			if(pitcherToInsert != null) {
				if(_simData.DisplaySimPitcherSubSelectInfo) {
					SimEngine.SimLog += "@@@ Selected " + pitcherToInsert.FirstName + " " + pitcherToInsert.LastName + " as sub\n";
				}
				_lineupCards[defenseSide].ReplacePitcher(pitcherToInsert, GetTeam((TeamSide)defenseSide));
				UpdatePitcherEntryData();
				return true;
			}
			else{
				if(_simData.DisplaySimPitcherSubSelectInfo) {
					SimEngine.SimLog += "@@@ Failed to find/select a pitcher\n";
				}
				return false;		// Exhausted relief pitchers and never entered one (i.e. stay with the same pitcher)
			}
		}
		public void SubInCloser() {
			TeamSide defenseSide = GetDefenseSide();
			_lineupCards[(int)defenseSide].ReplacePitcher(_lineupCards[(int)defenseSide].GetCloserPitcher(), GetTeam(defenseSide));
			UpdatePitcherEntryData();
		}

		private void UpdatePitcherEntryData() {
			int defenseSide = (int)GetDefenseSide();
			_pitchersInitialLead[defenseSide] = _scores[defenseSide] - _scores[(int)GetOffenseSide()];
			_pitchersInitialBaserunnerCount[defenseSide] = NumRunnersOnBase();
		}

		/// <summary>
		/// Runs always go to the team at bat. When the batting team goes from tied or behind into
		/// the lead, the two current pitchers become the winning and losing pitchers, and each
		/// later lead change replaces them.
		/// </summary>
		public void UpdateScore(int numRuns) {
			// For example, trailing 2 to 3 and scoring 2 runs goes from a lead of -1 to +1, which
			// sets the ids. Tying the game leaves the earlier ids as they are.
			int preScoringLead = _scores[(int)GetOffenseSide()] - _scores[(int)GetDefenseSide()];
			_scores[(int)GetOffenseSide()] += numRuns;
			int postScoringLead = _scores[(int)GetOffenseSide()] - _scores[(int)GetDefenseSide()];

			// if preScoringLead <= 0 and postScoringLead > 0, set the winning and losing pitcher ids
			// By doing it using scoring instead of end of game logic, this'll make it easier to keep track of winning/losing pitchers if and when the sim gets extra innings/ties
			// IDs will just constantly get updated to the relevant values
			if(preScoringLead <= 0 && postScoringLead > 0) {
				LineupCard lc = _lineupCards[(int)GetOffenseSide()];
				_winningPitcherId = lc.UsedPitchers[lc.UsedPitchers.Count - 1].PlayerData.Id;
				_losingPitcherId = GetCurrentPitcher()._playerData.Id;
			}
		}

		public void RecordError() {
			++_errors[(int)GetDefenseSide()];
		}

		/// <summary>
		/// Credits the win, the loss and the save. It relies on the ids from UpdateScore and on the
		/// lead and runner counts recorded for the winning side.
		/// </summary>
		public void SetPostGameStats() {
			// A tie picks the away side, but the ids stay -1 only if no team ever took the lead.
			TeamSide winTeamSide = ((_scores[(int)TeamSide.Home] - _scores[(int)TeamSide.Away]) > 0 ? TeamSide.Home : TeamSide.Away);
			LineupCard winTeam = _lineupCards[(int)winTeamSide];

			if(_winningPitcherId != -1) {

				// Update winning and losing pitchers' stats
				PlayerStats pStats = _teamPlayerGameStats[(int)winTeamSide].GetPlayerStatsRecord(_winningPitcherId);
				// A starter keeps the win only with 15 outs, which is 5 innings, or on a mercy
				// ending. Otherwise a reliever chosen by the lineup card may get the win instead.
				if(_winningPitcherId == winTeam.UsedPitchers[0].PlayerData.Id) {									// Starter is the winning pitcher
					if(_gameOverType == BallGameModel.eGameOverType.MercyEnding
					   || pStats.GetTotalStat(PlayerStats.eStats.OutsRecorded) >= 15) {		// Mercy or complete game, make it a win for the starter
						pStats.UpdatePlayerStat(PlayerStats.eStats.Wins, PlayerStats.eStatUpdateMode.eSimulated);
					}
					else {																	// Check if there is a reliever that worked enough innings (i.e. threw 5 innings)
						LineupCard.PitcherEntry reliever = winTeam.DetermineReliefWinnerForStarter(_teamPlayerGameStats[(int)winTeamSide]);
						if(reliever != null) {
							// Overwritten so the save check below skips the reliever who got the
							// win.
							_winningPitcherId = reliever.PlayerData.Id; // Update the value, even though it'll get used once in LeaderboardsManager
							_teamPlayerGameStats[(int)winTeamSide].GetPlayerStatsRecord(reliever.PlayerData.Id).UpdatePlayerStat(PlayerStats.eStats.Wins, PlayerStats.eStatUpdateMode.eSimulated);
						}
						else {
							pStats.UpdatePlayerStat(PlayerStats.eStats.Wins, PlayerStats.eStatUpdateMode.eSimulated);
						}
					}
				}
				else {																	// A relief pitcher is the winning pitcher
					pStats.UpdatePlayerStat(PlayerStats.eStats.Wins, PlayerStats.eStatUpdateMode.eSimulated);
				}
			}

			if(_losingPitcherId != -1) {	// All other relief pitchers don't count for anything
				_teamPlayerGameStats[(int)TeamSideExt.OtherSide(winTeamSide)].GetPlayerStatsRecord(_losingPitcherId).UpdatePlayerStat(PlayerStats.eStats.Losses, PlayerStats.eStatUpdateMode.eSimulated);
			}

			// Save stuff
			int lastPitcherId = winTeam.UsedPitchers[winTeam.UsedPitchers.Count-1].PlayerData.Id;
			PlayerStats saveStats = _teamPlayerGameStats[(int)winTeamSide].GetPlayerStatsRecord(lastPitcherId);
			// The save can go only to the last pitcher on the winning side, and only if he did not
			// get the win and recorded at least one out.
			if(lastPitcherId != _winningPitcherId && saveStats.GetTotalStat(PlayerStats.eStats.OutsRecorded) >= 1) {
				// && binds tighter than ||, so this passes on any one of three: a 1 to 3 run lead
				// at entry with 3 or more outs, a lead at entry of no more than the runners then
				// on base plus 2, or 9 or more outs.
				if(_pitchersInitialLead[(int)winTeamSide] > 0 && _pitchersInitialLead[(int)winTeamSide] <= 3 && saveStats.GetTotalStat(PlayerStats.eStats.OutsRecorded) >= 3
				   || _pitchersInitialLead[(int)winTeamSide] <= _pitchersInitialBaserunnerCount[(int)winTeamSide] + 2 || saveStats.GetTotalStat(PlayerStats.eStats.OutsRecorded) >= 9
				) {
					saveStats.UpdatePlayerStat(PlayerStats.eStats.Saves, PlayerStats.eStatUpdateMode.eSimulated);
				}
			}
		}

	} // end of class
} // end of namespace
