/*
 * Keeps an in-stadium scoreboard in step with the running ball game: count, inning-by-inning line
 * score, batting order, current batter, fielders and pitcher. Start moves each panel onto a named
 * locator object in the scene and subscribes to the game model's setup event. After setup
 * completes, a logic-tick callback waits until the game leaves its instantiation state, then runs
 * Init once. Init caches both teams' info and colours, subscribes to game and score events, fills
 * every panel and turns the panels on. After that, event handlers refresh only the panels a given
 * event affects, and OnDestroy removes the subscriptions.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game
{
	/// <summary>
	/// Games stadium score-board.
	/// </summary>
	public class StadiumScoreboard : Sellaria_GameObject 
	{
		#region Delegates
		//------------------------------------------

		#endregion
		// Delegates \\
		#region Fields
		//------------------------------------------
		[SerializeField]
		private GameObject _countPanel = null;
		[SerializeField]
		private GameObject _inningScorePanel = null;
		[SerializeField]
		private GameObject _battingOrderPanel = null;
		[SerializeField]
		private GameObject _currentBatterPanel = null;
		[SerializeField]
		private GameObject _fieldingPanel = null;
		[SerializeField]
		private GameObject _pitcherPanel = null;

		// Count Panel
		[SerializeField]
		private UILabel _outCount = null;
		[SerializeField]
		private UILabel _strikeCount = null;
		[SerializeField]
		private UILabel _ballCount = null;

		// Inning Score Panel
		// Home Team
		[SerializeField]
		private UILabel	_homeNameInningBoardLabel	= null;
		[SerializeField] 
		private UILabel[]	_homeScoreLabels			= new UILabel[10];
		[SerializeField]
		private UILabel _homeErrors						= null;
		[SerializeField]
		private UILabel	_homeHits						= null;
		[SerializeField]
		private UILabel _homeRuns						= null;
		[SerializeField]
		private UISprite	_homeTeamTint				= null;
		// Away Team
		[SerializeField]
		private UILabel _awayNameInningBoardLabel		= null;
		[SerializeField]
		private UILabel[] _awayScoreLabels				= new UILabel[10];
		[SerializeField]
		private UILabel _awayErrors						= null;
		[SerializeField]
		private UILabel _awayHits						= null;
		[SerializeField]
		private UILabel _awayRuns						= null;
		[SerializeField]
		private UISprite	_awayTeamTint				= null;

		// Defense Panel
		[SerializeField]
		private UILabel[] _fielderLabels				= new UILabel[8];

		// Batting Panel
		[SerializeField]	
		private UILabel[]	_battingLabels				= new UILabel[9];
		[SerializeField]
		private UILabel[]	_avgLabels					= new UILabel[9];
		[SerializeField]
		private UIWidget[]	_labelLocations				= new UIWidget[9];
		[SerializeField]
		private UISprite[]	_battingTeamTints			= new UISprite[9];
		[SerializeField]
		private UISprite[]	_fieldingTeamTints			= new UISprite[7];
		[SerializeField]
		private UISprite	_battingPanelTint			= null;

		[SerializeField]
		private UILabel _avgStat						= null;
		[SerializeField]
		private UILabel _hrStat							= null;
		[SerializeField]
		private UILabel _rbiStat						= null;
		[SerializeField]
		private UILabel _sbStat							= null;
		[SerializeField]
		private UILabel _curBatterFirstName				= null;
		[SerializeField]
		private UILabel _curBatterLastName				= null;
		[SerializeField]
		private UILabel _curBatterNumber				= null;
		[SerializeField]
		private UITexture _playerPicture				= null;
		[SerializeField]
		private UITexture _teamLogo						= null;
		[SerializeField]
		private UITexture _battingNameLogo				= null;

		//Pitcher Panel
		[SerializeField]
		private UILabel _pitcherName					= null;
		[SerializeField]
		private UILabel _eraStat						= null;
		[SerializeField]
		private UILabel _soStat							= null;
		[SerializeField]
		private UILabel _whipStat						= null;
		[SerializeField]
		private UITexture _pitcherPicture				= null;
		[SerializeField]
		private UITexture _pitchingNameLogo				= null;

		/// <summary>
		/// Resources folder prefixes; the upper-cased team abbreviation is appended to build a load
		/// path, e.g. abbreviation "abc" gives "TeamNameLogos/ABC".
		/// </summary>
		readonly string kTeamTexturePath				= "HighResTeamIcons/";
		readonly string kNameLogoPath					= "TeamNameLogos/";

		/// <summary>
		/// Set the first time Execute sees the game past instantiation, so Init runs only once even
		/// if another logic tick has already been queued.
		/// </summary>
		private bool		_registered					= false;
		private eTeam		_homeTeam;
		private eTeam		_awayTeam;
		/// <summary>
		/// Cached by Init and read by the panel updates for abbreviations; null until Init runs, so
		/// those updates must not be called earlier.
		/// </summary>
		CYVERATeamInfo			_homeTeamInfo;	
		CYVERATeamInfo			_awayTeamInfo;
		private UITexture	_homeNameLogo;
		private UITexture	_awayNameLogo;
		/// <summary>
		/// Tint3 colours looked up in Init by team Id; every panel tint reads these rather than
		/// querying the team colour table again.
		/// </summary>
		private Color		_homeTeamUIColor;
		private Color		_awayTeamUIColor;
		#endregion
		// Fields \\
		#region Properties
		//------------------------------------------
		#endregion
		// Properties \\
		#region Methods
		//------------------------------------------
		/// <summary>
		/// Enforce ordering here before execution in other.
		/// </summary>
		protected override void Start()
		{
			// Runs the base Start before subscribing; OnSetupComplete then hooks Execute into the
			// logic tick.
			base.Start();
			ManagerSingleton<BallGameModel>.Instance.OnSetupCompleted += OnSetupComplete;
			// Positions the panels and hides them right away, so nothing shows until Init turns
			// them back on.
			PlaceScoreboardPanels();
		}

		/// <summary>
		/// Initialize score board scene.
		/// </summary>
		void Init()
		{
			_homeTeam = ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeam(TeamSide.Home);
			_awayTeam = ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeam(TeamSide.Away);
			// Team info is cached before the colour lookup and the panel updates below, which read
			// these fields.
			_homeTeamInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(_homeTeam);
			_awayTeamInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(_awayTeam);

			// Add delegates
			ManagerSingleton<BallGameModel>.Instance.AddStrikeCountDelegate(OnStrikeCount);
			ManagerSingleton<BallGameModel>.Instance.OnOut += OnOut;
			ManagerSingleton<BallGameModel>.Instance.OnGameOver += OnGameOver;
			ManagerSingleton<BallGameModel>.Instance.OnPlayReset += OnPlayReset;
			ManagerSingleton<BallGameModel>.Instance.Score.OnUpdatedInningRuns += OnUpdatedInningRuns;
			ManagerSingleton<BallGameModel>.Instance.Score.OnUpdatedHits += OnUpdatedHits;
			ManagerSingleton<BallGameModel>.Instance.Score.OnUpdatedErrors += OnUpdatedErrors;

			//Initialize UIColors
			_homeTeamUIColor = ManagerSingleton<SimulationDataManager>.Instance.TeamColors.TeamColors[(int)_homeTeamInfo.Id].Tint3Color;
			_awayTeamUIColor = ManagerSingleton<SimulationDataManager>.Instance.TeamColors.TeamColors[(int)_awayTeamInfo.Id].Tint3Color;

			// sync the board
			PlaceScoreboardPanels();
			SyncInningScores();
			UpdateFielderPanel();
			UpdateCurrentBatter();
			UpdatePitcherPanel();
			UpdateBattingOrderPanel();

			// Only the inning-board team tints are set here; the other tints are coloured inside
			// the update methods above.
			_homeTeamTint.color = _homeTeamUIColor;
			_awayTeamTint.color = _awayTeamUIColor;

			// Every panel is switched on together, after all of them hold current data.
			_countPanel.SetActive(true);
			_inningScorePanel.SetActive(true);
			_battingOrderPanel.SetActive(true);
			_currentBatterPanel.SetActive(true);
			_fieldingPanel.SetActive(true);
			_pitcherPanel.SetActive(true);
		}

		protected override void OnDestroy()
		{
			if( ManagerSingleton<SimulationManager>.IsValid() )
			{	
			}
			// Each handler attached in Init or Start is detached; the Score events are detached
			// only when Score exists, to avoid dereferencing null while the model is being torn
			// down.
			if( ManagerSingleton<BallGameModel>.Instance != null )
			{
				ManagerSingleton<BallGameModel>.Instance.RemoveStrikeCountDelegate(OnStrikeCount);
				ManagerSingleton<BallGameModel>.Instance.OnOut -= OnOut;
				ManagerSingleton<BallGameModel>.Instance.OnSetupCompleted -= OnSetupComplete;
				ManagerSingleton<BallGameModel>.Instance.OnGameOver -= OnGameOver;
				ManagerSingleton<BallGameModel>.Instance.OnPlayReset -= OnPlayReset;
				if( ManagerSingleton<BallGameModel>.Instance.Score != null )
				{
					ManagerSingleton<BallGameModel>.Instance.Score.OnUpdatedInningRuns -= OnUpdatedInningRuns;
					ManagerSingleton<BallGameModel>.Instance.Score.OnUpdatedHits -= OnUpdatedHits;
					ManagerSingleton<BallGameModel>.Instance.Score.OnUpdatedErrors -= OnUpdatedErrors;
				}
			}
		}

		/// <summary>
		/// For each locator found by name, the matching panel takes its world position, rotation
		/// and local scale, and then both objects are hidden. A locator that is missing leaves its
		/// panel where it is and active.
		/// </summary>
		void PlaceScoreboardPanels()
		{
			GameObject countPanel = GameObject.Find("CountPanelLocator");
			GameObject inningScorePanel = GameObject.Find("InningScoreLocator");
			GameObject battingOrderPanel = GameObject.Find("BattingOrderLocator");
			GameObject currentBatterPanel = GameObject.Find("CurrentBatterLocator");
			GameObject fieldingPanel = GameObject.Find("FieldingPanelLocator");
			GameObject pitcherPanel = GameObject.Find("PitcherPanelLocator");
			
			if( countPanel != null )
			{
				_countPanel.transform.position = countPanel.transform.position;
				_countPanel.transform.rotation = countPanel.transform.rotation;
				_countPanel.transform.localScale = countPanel.transform.localScale;
				countPanel.SetActive(false);
				_countPanel.SetActive(false);
			}
			
			if( inningScorePanel != null )
			{
				_inningScorePanel.transform.position = inningScorePanel.transform.position;
				_inningScorePanel.transform.rotation = inningScorePanel.transform.rotation;
				_inningScorePanel.transform.localScale = inningScorePanel.transform.localScale;
				inningScorePanel.SetActive(false);
				_inningScorePanel.SetActive(false);
			}

			if( battingOrderPanel != null )
			{
				_battingOrderPanel.transform.position = battingOrderPanel.transform.position;
				_battingOrderPanel.transform.rotation = battingOrderPanel.transform.rotation;
				_battingOrderPanel.transform.localScale = battingOrderPanel.transform.localScale;
				battingOrderPanel.SetActive(false);
				_battingOrderPanel.SetActive(false);
			}

			if( currentBatterPanel != null )
			{
				_currentBatterPanel.transform.position = currentBatterPanel.transform.position;
				_currentBatterPanel.transform.rotation = currentBatterPanel.transform.rotation;
				_currentBatterPanel.transform.localScale = currentBatterPanel.transform.localScale;
				currentBatterPanel.SetActive(false);
				_currentBatterPanel.SetActive(false);
			}

			if( fieldingPanel != null )
			{
				_fieldingPanel.transform.position = fieldingPanel.transform.position;
				_fieldingPanel.transform.rotation = fieldingPanel.transform.rotation;
				_fieldingPanel.transform.localScale = fieldingPanel.transform.localScale;
				fieldingPanel.SetActive(false);
				_fieldingPanel.SetActive(false);
			}

			if( pitcherPanel != null )
			{
				_pitcherPanel.transform.position = pitcherPanel.transform.position;
				_pitcherPanel.transform.rotation = pitcherPanel.transform.rotation;
				_pitcherPanel.transform.localScale = pitcherPanel.transform.localScale;
				pitcherPanel.SetActive(false);
				_pitcherPanel.SetActive(false);
			}

		}

		#endregion
		// Methods \\
		#region Event Handlers
		//------------------------------------------
		void OnSetupComplete()
		{
			// Execute is attached to the logic tick here rather than in Start, so polling begins
			// only after game setup has finished.
			ManagerSingleton<SimulationManager>.Instance.OnLogic += Execute;
		}
		/// <summary>
		/// Called in the SimulationManager sequence for the highest update priority.
		/// </summary>
		void Execute(float deltaTime)
		{
			// Polls each logic tick; the first tick whose state is past Instantiation detaches
			// this handler and runs Init, so Init sees a fully built game.
			if( !_registered && ManagerSingleton<BallGameModel>.Instance.State != eBallGameState.Instantiation )
			{
				_registered = true;
				ManagerSingleton<SimulationManager>.Instance.OnLogic -= Execute;
				Init();	// delayed initialize to be consistent with when the user gets control
			}
		}

		/// <summary>
		/// Called when a strike count has been called.
		/// </summary>
		/// <param name="change">Change.</param>
		/// <param name="foul">If set to <c>true</c> foul.</param>
		void OnStrikeCount (eStrikeCountChange change, bool foul, PitchData pitchData) 
		{
			// The count is read back from the model rather than taken from the change argument, so
			// the labels always match the model's current at-bat.
			UpdatePitchCounter();
		}

		/// <summary>
		/// Called when a runner is out.
		/// </summary>
		/// <param name="runner">Runner.</param>
		/// <param name="outType">Out type.</param>
		/// <param name="playOutCount">Play out count.</param>
		void OnOut (Runner runner, eOutType outType, int playOutCount) 
		{
			// An out changes the out count and can end the inning, so the batting order is redrawn
			// as well as the count.
			UpdatePitchCounter();
			UpdateBattingOrderPanel();
		}
		
		void UpdatePitchCounter()
		{
			// Strikes and balls come from the current at-bat and outs from the game as a whole, so
			// the numbers reset when the model starts a new at-bat.
			_strikeCount.text 	= ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.Strikes.ToString();
			_ballCount.text 	= ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.Balls.ToString();
			_outCount.text 		= ManagerSingleton<BallGameModel>.Instance.Outs.ToString();
		}

		/// <summary>
		/// Called when the game is over.
		/// </summary>
		/// <param name="teamSide">Team side.</param>
		/// <param name="forfeitType">Forfeit type.</param>
		void OnGameOver (TeamSide teamSide, BallGameModel.eForfeitType forfeitType) 
		{
			SyncInningScores();
		}

		void OnPlayReset(bool newHalfInning, bool newBatter)
		{
			// A new half-inning swaps offense and defense, so every side-dependent panel is
			// redrawn and the line score is resynced in full.
			if(newHalfInning)
			{
				UpdateFielderPanel();
				UpdatePitcherPanel();
				UpdateBattingOrderPanel();
				SyncInningScores();
			}
			// A new batter only moves the row highlight and refreshes the current batter's card.
			if(newBatter)
				UpdateCurrentBatter();
		}

		/// <summary>
		/// Called when updated inning runs.
		/// </summary>
		/// <param name="inning">Inning.</param>
		/// <param name="teamSide">Team side.</param>
		void OnUpdatedInningRuns (uint inning, TeamSide teamSide) 
		{
			// inning is a zero-based index into the team's detailed run list; the total runs label
			// is refreshed along with the cell.
			if(teamSide == TeamSide.Home)
			{
				// Innings past the last label share the last label. With ten labels, inning index
				// 11 is written to label 9, overwriting whatever the previous extra inning showed.
				if(inning <= _homeScoreLabels.Length - 1)
				{
					_homeScoreLabels[inning].cachedGameObject.SetActive(true);
					_homeScoreLabels[inning].text = ManagerSingleton<BallGameModel>.Instance.Score.GetDetailedTeamRuns(teamSide)[(int)inning].ToString();
				}
				else
				{
					_homeScoreLabels[_homeScoreLabels.Length - 1].cachedGameObject.SetActive(true);
					_homeScoreLabels[_homeScoreLabels.Length - 1].text = ManagerSingleton<BallGameModel>.Instance.Score.GetDetailedTeamRuns(teamSide)[(int)inning].ToString();
				}
				_homeRuns.text = ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(teamSide).ToString();
			}
			else
			{
				// The away branch bounds-checks against the home label array's length, so it
				// relies on both label arrays having the same length.
				if(inning <= _homeScoreLabels.Length - 1)
				{
					_awayScoreLabels[inning].cachedGameObject.SetActive(true);
					_awayScoreLabels[inning].text = ManagerSingleton<BallGameModel>.Instance.Score.GetDetailedTeamRuns(teamSide)[(int)inning].ToString();
				}
				else
				{
					_awayScoreLabels[_homeScoreLabels.Length - 1].cachedGameObject.SetActive(true);
					_awayScoreLabels[_homeScoreLabels.Length - 1].text = ManagerSingleton<BallGameModel>.Instance.Score.GetDetailedTeamRuns(teamSide)[(int)inning].ToString();
				}
				_awayRuns.text = ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(teamSide).ToString();
			}
		}

		/// <summary>
		/// Called when updated hits.
		/// </summary>
		/// <param name="teamSide">Team side.</param>
		void OnUpdatedHits (TeamSide teamSide) 
		{
			// Only the side named by the event is redrawn; the other side's hit total stays as
			// last set.
			if(teamSide == TeamSide.Home)
			{
				_homeHits.text = ManagerSingleton<BallGameModel>.Instance.Score.GetTotalHits(teamSide).ToString();
			}
			else
			{
				_awayHits.text = ManagerSingleton<BallGameModel>.Instance.Score.GetTotalHits(teamSide).ToString();
			}
		}

		/// <summary>
		/// Called when updated errors.
		/// </summary>
		/// <param name="teamSide">Team side.</param>
		void OnUpdatedErrors (TeamSide teamSide) 
		{
			// Only the side named by the event is redrawn; the other side's error total stays as
			// last set.
			if(teamSide == TeamSide.Home)
			{
				_homeErrors.text = ManagerSingleton<BallGameModel>.Instance.Score.GetTotalErrors(teamSide).ToString();
			}
			else
			{
				_awayErrors.text = ManagerSingleton<BallGameModel>.Instance.Score.GetTotalErrors(teamSide).ToString();
			}
		}

		/// <summary>
		/// Rebuilds the whole line score from the model: team names, run, hit and error totals, and
		/// every inning cell played so far. Later innings reuse the last cell the same way as in
		/// OnUpdatedInningRuns.
		/// </summary>
		void SyncInningScores()
		{
			GameSetup setup 							= ManagerSingleton<GlobalData>.Instance.GameSetup;
			eTeam homeTeam = setup.GetTeam(TeamSide.Home);
			eTeam	awayTeam = setup.GetTeam(TeamSide.Away);
			
			_homeNameInningBoardLabel.text 				= ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(homeTeam).Name;
			_awayNameInningBoardLabel.text 				= ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(awayTeam).Name;
			_homeRuns.text								= ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(TeamSide.Home).ToString();
			_awayRuns.text								= ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(TeamSide.Away).ToString();
			_homeHits.text								= ManagerSingleton<BallGameModel>.Instance.Score.GetTotalHits(TeamSide.Home).ToString();
			_awayHits.text								= ManagerSingleton<BallGameModel>.Instance.Score.GetTotalHits(TeamSide.Away).ToString();
			_homeErrors.text							= ManagerSingleton<BallGameModel>.Instance.Score.GetTotalErrors(TeamSide.Home).ToString();
			_awayErrors.text							= ManagerSingleton<BallGameModel>.Instance.Score.GetTotalErrors(TeamSide.Away).ToString();
			
			List<int> scores = ManagerSingleton<BallGameModel>.Instance.Score.GetDetailedTeamRuns(TeamSide.Home);
			// Cells past scores.Count are left as they were, so a cell that was never shown stays
			// hidden.
			for(int i = 0; i < scores.Count; i++)
			{
				if(i <= _homeScoreLabels.Length - 1)
				{
					_homeScoreLabels[i].cachedGameObject.SetActive(true);
					_homeScoreLabels[i].text = scores[i].ToString();
				}
				else
				{
					_homeScoreLabels[_homeScoreLabels.Length - 1].cachedGameObject.SetActive(true);
					_homeScoreLabels[_homeScoreLabels.Length - 1].text = scores[i].ToString();
				}
			}
			
			scores = ManagerSingleton<BallGameModel>.Instance.Score.GetDetailedTeamRuns(TeamSide.Away);
			for(int i = 0; i < scores.Count; i++)
			{
				if(i <= _homeScoreLabels.Length - 1)
				{
					_awayScoreLabels[i].cachedGameObject.SetActive(true);
					_awayScoreLabels[i].text = scores[i].ToString();
				}
				else
				{
					_awayScoreLabels[_homeScoreLabels.Length - 1].cachedGameObject.SetActive(true);
					_awayScoreLabels[_homeScoreLabels.Length - 1].text = scores[i].ToString();
				}
			}
		}

		#endregion
		// Event Handlers \\
		#region Interface Implementations
		//------------------------------------------		
		#endregion
		// Interface Implementations \\
		#region Coroutines
		//------------------------------------------
		#endregion
		// Coroutines \\
		#region Privates/Protected
		//------------------------------------------

		/// <summary>
		/// Updates the panels.
		/// </summary>
		public void UpdatePanels()
		{
			// Redraws every side-dependent panel except the count and line score; it reads the
			// cached team info, so it needs Init to have run first.
			UpdateCurrentBatter();
			UpdateFielderPanel();
			UpdatePitcherPanel();
			UpdateBattingOrderPanel();
		}

		void UpdateFielderPanel()
		{
			string logoPath = kNameLogoPath;
			string fielderEntry;
			//initialize fielding panel
			int index = 0;
			// index walks _fielderLabels separately from i, so the first position in the loop
			// lands in label 0.
			for(int i = (int)eDefensePosition.ke_Catcher; i < (int)eDefensePosition.ke_Count; i++)//Start at skipping Pitcher, cause he's not on the field on a pickofff
			{
				PlayerData fielderData = ManagerSingleton<BallGameModel>.Instance.GetFielder((eDefensePosition)i).PlayerData;
			 	// Shows the first initial and last name, e.g. a first name starting with "J" gives
			 	// "J. " followed by the last name; an empty FirstName would throw here.
			 	fielderEntry = fielderData.FirstName[0] + ". " + fielderData.LastName;
				
				_fielderLabels[index].text = fielderEntry;
				index++;
			}

			
			// The defending side picks both the fielding tint colour and the team name logo shown
			// on the pitching panel.
			if( ManagerSingleton<BallGameModel>.Instance.GetDefenseSide() == TeamSide.Home)
			{
				foreach(UISprite sprite in _fieldingTeamTints)
				{
					sprite.color = _homeTeamUIColor;
				}
				logoPath = logoPath + _homeTeamInfo.Abbreviation.ToUpper();
			}
			else
			{
				foreach(UISprite sprite in _fieldingTeamTints)
				{
					sprite.color = _awayTeamUIColor;
				}
				logoPath = logoPath + _awayTeamInfo.Abbreviation.ToUpper();
			}

			// The logo goes to the pitching panel, which belongs to the defending team like the
			// fielding panel.
			_pitchingNameLogo.mainTexture = Resources.Load<Texture2D>(logoPath);
		}

		void UpdatePitcherPanel()
		{
			GameSetup setup = ManagerSingleton<GlobalData>.Instance.GameSetup;
			PlayerData pitcher = ManagerSingleton<BallGameModel>.Instance.GetCurrentPitcher();
			string pitcherName = pitcher.FirstName[0] + ". " + pitcher.LastName;
			int pitcherId = pitcher.Id;
			TeamSide defenseSide 	= ManagerSingleton<BallGameModel>.Instance.GetDefenseSide();
			eRosterType pitcherRosterType = ManagerSingleton<GlobalData>.Instance.GameSetup.GetRosterType(defenseSide);
			eTeam defenseTeam 					= setup.GetTeam(defenseSide);
			// Defaults shown when no game mode below matches.
			string pitcherERA = "0.00";
			string pitcherWHIP = "0.00";
			int pitcherStrikeouts = 0;

			bool statsFound = true;

			switch(setup.GameMode)
			{
				// Exhibition shows the stats stored on the pitcher's own data, formatted to two
				// decimals.
				case eGameMode.Exhibition:
					pitcherERA = pitcher.PitchingStats.GetStat(eStats.ERA).ToString("0.00");
					pitcherWHIP = pitcher.PitchingStats.GetStat(eStats.WHIP).ToString("0.00");
					pitcherStrikeouts = (int)pitcher.PitchingStats.GetStat(eStats.SO);
					break;
				
				// In Franchise mode the stored record is chosen from the season or the postseason.
				// Only when the defense is not an all-star team and the record comes from the
				// regular season before it is completed, or from a championship-level playoff
				// series after it, is the record copied and updated with this game's stats.
				case eGameMode.Franchise:
				{
					PlayerStats playerRecord;

					eTeam teamQuery = defenseTeam;
					
					// All-star teams have no record of their own, so the query falls back to the
					// pitcher's own team and the stored record is shown without this game's stats.
					if(defenseTeam.IsAllStar())
					{
						statsFound = false;
						teamQuery = pitcher.Team;
					}

					// Once the season is completed, a user series below championship level shows
					// the regular-season record without live stats; championship level and above
					// uses the playoff record.
					if(ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.Completed)
					{
						ePostseasonLevel postSeasonLevel = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.Postseason.GetUserSeries().Level;
						if(postSeasonLevel >= ePostseasonLevel.ChampionshipSeries)
							playerRecord = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.Postseason.GetPlayoffTeamPlayerStatsForTeam(teamQuery).GetPlayerStatsRecord(pitcherId);
						else
						{
							statsFound = false;
							playerRecord = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.GetTeamPlayerStatsForTeam(teamQuery).GetPlayerStatsRecord(pitcherId);
						}
					}
					else
						playerRecord = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.GetTeamPlayerStatsForTeam(teamQuery).GetPlayerStatsRecord(pitcherId);

					PlayerStats currentPlayerStats;

					// The record is copied into a new PlayerStats before UpdatePlayerStats is
					// applied with this game's record, so the season record itself is not passed
					// to that call.
					if(statsFound)
					{
						currentPlayerStats = new PlayerStats();
						currentPlayerStats.InitRecord(pitcherId, playerRecord.MaxStamina);
						currentPlayerStats.SetPlayerStats(playerRecord);
						currentPlayerStats.UpdatePlayerStats(setup.GetTeamPlayerStats(defenseSide).GetPlayerStatsRecord(pitcherId));
					}
					else
						currentPlayerStats = playerRecord;

					pitcherERA 	= currentPlayerStats.GetERAasString();
					pitcherWHIP = currentPlayerStats.GetWHIPasString();
					pitcherStrikeouts = currentPlayerStats.GetTotalStat(PlayerStats.eStats.StrikeOutsThrown);
					break;
				}
				// In standalone postseason mode only series at championship level or above read a
				// playoff record; lower levels fall back to the pitcher's own stored stats, as
				// Exhibition does.
				case eGameMode.Postseason:
				{
					PlayerStats playerRecord = null;
					ePostseasonLevel postSeasonLevel = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.GetUserSeries().Level;
					if(postSeasonLevel >= ePostseasonLevel.ChampionshipSeries)
						playerRecord = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.GetPlayoffTeamPlayerStatsForTeam(defenseTeam).GetPlayerStatsRecord(pitcherId);
					else
						statsFound = false;
					

					if(statsFound)
					{
						PlayerStats currentPlayerStats = new PlayerStats();
						currentPlayerStats.InitRecord(pitcherId, playerRecord.MaxStamina);
						currentPlayerStats.SetPlayerStats(playerRecord);
						currentPlayerStats.UpdatePlayerStats(setup.GetTeamPlayerStats(defenseSide).GetPlayerStatsRecord(pitcherId));

						pitcherERA 	= currentPlayerStats.GetERAasString();
						pitcherWHIP = currentPlayerStats.GetWHIPasString();
						pitcherStrikeouts = currentPlayerStats.GetTotalStat(PlayerStats.eStats.StrikeOutsThrown);
					}
					else
					{
						pitcherERA = pitcher.PitchingStats.GetStat(eStats.ERA).ToString("0.00");
						pitcherWHIP = pitcher.PitchingStats.GetStat(eStats.WHIP).ToString("0.00");
						pitcherStrikeouts = (int)pitcher.PitchingStats.GetStat(eStats.SO);
					}


					break;
				}
			}
			
			_pitcherName.text = pitcherName;
			_eraStat.text = pitcherERA;
			_soStat.text = pitcherStrikeouts.ToString();
			_whipStat.text = pitcherWHIP;

			// The photo is looked up by player Id together with the defending side's roster type.
			_pitcherPicture.mainTexture = ManagerSingleton<TeamAssets>.Instance.GetPlayerPicture(pitcherId, pitcherRosterType);
		}

		/// <summary>
		/// Redraws the order of whichever team is batting: name and average per slot, the team
		/// tints and both team logos. Only the average is kept from GetBatterStats here.
		/// </summary>
		void UpdateBattingOrderPanel()
		{
			LineupCard currentBattingLineup 	= ManagerSingleton<BallGameModel>.Instance.GetOffenseLineup();
			TeamSide battingSide = ManagerSingleton<BallGameModel>.Instance.GetOffenseSide();

			int hr;
			int sb;
			int rbi;
			string avg;
			string teamTexturePath 				= kTeamTexturePath;
			string logoPath						= kNameLogoPath;
			LineupCard.BatterEntry battingOrderEntry;
			
			// The batting side chooses the resource paths and the panel tint; the same side picks
			// the row tints further down.
			if(battingSide == TeamSide.Home)
			{
				teamTexturePath = teamTexturePath + _homeTeamInfo.Abbreviation.ToUpper();
				logoPath = logoPath + _homeTeamInfo.Abbreviation.ToUpper();
				_battingPanelTint.color = _homeTeamUIColor;
			}
			else
			{
				teamTexturePath = teamTexturePath + _awayTeamInfo.Abbreviation.ToUpper();
				logoPath = logoPath + _awayTeamInfo.Abbreviation.ToUpper();
				_battingPanelTint.color = _awayTeamUIColor;
			}

			//initialize batting panel
			for(int i = 0; i < _battingLabels.Length; i++)
			{
				// The entry for slot i is read through GetCurrentBatterEntry, so the rows show the
				// lineup as it stands now.
				battingOrderEntry = currentBattingLineup.GetCurrentBatterEntry(i);
				
				// Slot 0 prints "1.   " followed by the first initial, ". " and the last name.
				_battingLabels[i].text = (i + 1) + ".   " + battingOrderEntry.PlayerData.FirstName[0] + ". " + battingOrderEntry.PlayerData.LastName;

				GetBatterStats(battingOrderEntry.PlayerData, out hr, out sb, out avg, out rbi);

				_avgLabels[i].text = avg;
			}
			
			Color uiColor;
			if(battingSide == TeamSide.Home)
				uiColor = _homeTeamUIColor;
			else uiColor = _awayTeamUIColor;
			
			foreach(UISprite sprite in _battingTeamTints)
			{
				sprite.color = uiColor;
			}
			
			// The path is the folder prefix plus the upper-cased abbreviation; no texture is
			// loaded for a path that matches nothing.
			_teamLogo.mainTexture 			= Resources.Load<Texture2D>(teamTexturePath);
			_battingNameLogo.mainTexture 	= Resources.Load<Texture2D>(logoPath);
		}

        // when a team goes from hitting to fielding and vice versa
        void SwitchOffenceSides()
        {
            // Same redraw order as the half-inning branch of OnPlayReset, minus the line-score
            // sync.
            UpdateFielderPanel();
            UpdatePitcherPanel();
            UpdateBattingOrderPanel();
        }

		/// <summary>
		/// Updates the stats of the current batter on strike count panel.
		/// </summary>
		void UpdateCurrentBatter()
		{
			PlayerData batter					= ManagerSingleton<BallGameModel>.Instance.GetCurrentBatter();
			TeamSide battingSide = ManagerSingleton<BallGameModel>.Instance.GetOffenseSide();

			// The batter index picks which anchor the highlight tint moves to, so it must stay
			// within 0 to 8 to fit the nine anchors.
			int batterIndex						= ManagerSingleton<BallGameModel>.Instance.GetTeamBatterIndex(battingSide);
			_battingPanelTint.transform.position = _labelLocations[batterIndex].transform.position;

			string avg;
			int hr;
			int sb;
			int rbi;

			GetBatterStats(batter, out hr, out sb, out avg, out rbi);

			// The current batter card shows the full first name, while the lineup rows show only
			// the initial.
			_curBatterFirstName.text 			= batter.FirstName;
			_curBatterLastName.text				= batter.LastName;
			_curBatterNumber.text				= batter.Number.ToString();
			_avgStat.text						= avg;
			_hrStat.text						= hr.ToString();
			_sbStat.text						= sb.ToString();
			_rbiStat.text						= rbi.ToString();
			// The photo is looked up by batter Id together with the batting side's roster type.
			_playerPicture.mainTexture			= ManagerSingleton<TeamAssets>.Instance.GetPlayerPicture(batter.Id, ManagerSingleton<GlobalData>.Instance.GameSetup.GetRosterType(battingSide));
		}

		/// <summary>
		/// Returns the batter's average, home runs, steals and runs batted in. It follows the same
		/// mode and record rules as the pitcher stats in UpdatePitcherPanel, using the offense side
		/// in place of the defense.
		/// </summary>
		void GetBatterStats(PlayerData batterData, out int batterHr, out int batterSb, out string batterAvg, out int batterRbi)
		{
			GameSetup setup 					= ManagerSingleton<GlobalData>.Instance.GameSetup;
			TeamSide battingSide = ManagerSingleton<BallGameModel>.Instance.GetOffenseSide();
			eTeam offenseTeam = setup.GetTeam(battingSide);
			// Defaults are returned unchanged when no game mode below matches.
			batterAvg	= ".000";
			batterHr	= 0;
			batterSb	= 0;
			batterRbi	= 0;

			int batterId = batterData.Id;

			bool statsFound = true;

			switch(setup.GameMode)
			{
				case eGameMode.Exhibition:
					// The ".000" format drops the leading zero, e.g. 0.275 becomes ".275", while
					// 1.0 becomes "1.000".
					batterAvg					= batterData.BattingStats.GetStat(eStats.Avg).ToString(".000");
					batterHr		    		= (int)batterData.BattingStats.GetStat(eStats.HR);
					batterSb					= (int)batterData.BattingStats.GetStat(eStats.SB);
					batterRbi					= (int)batterData.BattingStats.GetStat(eStats.RBI);
					break;

				case eGameMode.Franchise:
				{
					PlayerStats playerRecord;

					eTeam teamQuery = offenseTeam;

					// All-star lineups look up the batter's own team and show the stored record
					// without this game's stats.
					if(offenseTeam.IsAllStar())
					{
						statsFound = false;
						teamQuery = batterData.Team;
					}

					// Once the season is completed, only championship-level series or above get
					// the live-merged playoff record; lower series show the regular-season record
					// as stored.
					if(ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.Completed)
					{
						ePostseasonLevel postSeasonLevel = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.Postseason.GetUserSeries().Level;
						if(postSeasonLevel >= ePostseasonLevel.ChampionshipSeries)
							playerRecord = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.Postseason.GetPlayoffTeamPlayerStatsForTeam(teamQuery).GetPlayerStatsRecord(batterId);
						else
						{
							statsFound = false;
							playerRecord = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.GetTeamPlayerStatsForTeam(teamQuery).GetPlayerStatsRecord(batterId);
						}
					}
					else
						playerRecord = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.GetTeamPlayerStatsForTeam(teamQuery).GetPlayerStatsRecord(batterId);

					PlayerStats currentPlayerStats;

					// The copy receives this game's record for the batter through
					// UpdatePlayerStats, leaving the stored record unchanged.
					if(statsFound)
					{
						currentPlayerStats = new PlayerStats();
						currentPlayerStats.InitRecord(batterId, playerRecord.MaxStamina);
						currentPlayerStats.SetPlayerStats(playerRecord);
						currentPlayerStats.UpdatePlayerStats(setup.GetTeamPlayerStats(battingSide).GetPlayerStatsRecord(batterId));
					}
					else
						currentPlayerStats = playerRecord;

					batterAvg	= currentPlayerStats.GetAVGasString();
					batterHr	= currentPlayerStats.GetTotalStat(PlayerStats.eStats.HomeRuns);
					batterSb	= currentPlayerStats.GetTotalStat(PlayerStats.eStats.StolenBases);
					batterRbi	= currentPlayerStats.GetTotalStat(PlayerStats.eStats.RunsBattedIn);

					break;
				}

				// Below championship level, playerRecord stays null and is never read, because the
				// else branch uses the batter's own stored stats.
				case eGameMode.Postseason:
				{
					PlayerStats playerRecord = null;
					ePostseasonLevel postSeasonLevel = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.GetUserSeries().Level;
					if(postSeasonLevel >= ePostseasonLevel.ChampionshipSeries)
						playerRecord = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.GetPlayoffTeamPlayerStatsForTeam(offenseTeam).GetPlayerStatsRecord(batterId);
					else
						statsFound = false;
				
					if(statsFound)
					{
						PlayerStats currentPlayerStats = new PlayerStats();
						currentPlayerStats.InitRecord(batterId, playerRecord.MaxStamina);
						currentPlayerStats.SetPlayerStats(playerRecord);
						currentPlayerStats.UpdatePlayerStats(setup.GetTeamPlayerStats(battingSide).GetPlayerStatsRecord(batterId));
						batterAvg	= currentPlayerStats.GetAVGasString();
						batterHr	= currentPlayerStats.GetTotalStat(PlayerStats.eStats.HomeRuns);
						batterSb	= currentPlayerStats.GetTotalStat(PlayerStats.eStats.StolenBases);
						batterRbi	= currentPlayerStats.GetTotalStat(PlayerStats.eStats.RunsBattedIn);
					}
					else
					{
						batterAvg					= batterData.BattingStats.GetStat(eStats.Avg).ToString(".000");
						batterHr		    		= (int)batterData.BattingStats.GetStat(eStats.HR);
						batterSb					= (int)batterData.BattingStats.GetStat(eStats.SB);
						batterRbi					= (int)batterData.BattingStats.GetStat(eStats.RBI);
					}
					break;
				}
			}
		}
		#endregion
		// Privates/Protected \\
	}
}
