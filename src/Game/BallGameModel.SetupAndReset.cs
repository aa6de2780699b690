/*
 * Sets up a ball game, tears it down, and resets state between plays. Setup pauses the simulation,
 * clears per-game flags, and opens the Setup barrier. It then builds a fresh GameInProgress from
 * GlobalData's GameSetup; when continuing a saved game, it copies back the saved innings, outs,
 * batter indexes, uniforms and scores. Unsetup runs as a coroutine: it waits out a running Reset
 * and waits for client sync, then passes through the Unsetup barrier (or calls its handler
 * directly when barriers are skipped) to dispose dispatchers, collections and trackers. ResetPlay
 * clears per-play flags, waits for client sync, then sends RPC_ResetPlay to the others and opens
 * the ResetPlay barrier. CacheGameInProgress writes the live state back to the user's saved game.
 */
using UnityEngine;
using System;
using GameFramework;
using GameFramework.debug;
using System.Collections;
using System.Collections.Generic;
using Game.debug;

namespace Game
{
    public partial class BallGameModel : ManagerSingleton<BallGameModel>, IStateSyncedObject
    {
        /// <summary>
        /// Holds the callback given to PlayIntroAnim while the outro wipe waits for scene render
        /// settings. OnSceneRenderSettingsComplete takes it and clears it.
        /// </summary>
        private System.Action _introAnimCallback;
		/// <summary>
		/// Setup using the settings from GlobalData's GameSetup object.
		/// </summary>
		public void Setup()
        {
            // The simulation stays paused through the whole setup. In this file, only the home-run
            // wipe callbacks in ResetPlay and RPC_ResetPlay unpause it.
            ManagerSingleton<SimulationManager>.Instance.SetPause(true);
            _winPitcherId = -1;
            _losePitcherId = -1;
            _isHomeRunSequencePlaying = false;

            IsMultiplayerAborted = false;
            InUnsetup = false;
            _isNoDoubter = false;
            StealAttemptOngoing = false;
			_extremeFoulDetector.ResetFlags();
			HasBallTouchedGround = false;
			_onEndPlay = null;

            // Registers the Setup barrier with OnSetupBarrier as its handler, which generates
            // network view IDs. No payload is passed.
            MultiplayerManager.NewBarrier(
                MultiplayerManager.BarrierId.Setup,
                OnSetupBarrier,
                null);
            State = eBallGameState.Instantiation;
            GameSetup gameSetup = GlobalData.GameSetup;
            // A new GameInProgress is made on every setup. When a saved game is continued,
            // CopyDataFrom below fills it with the saved data after both teams are initialized.
            _gameInProgress = new GameInProgress();
            // Each side is initialized with the opponent's pitcher handedness (home gets the away
            // value) and with the number of player stat records for that side.
            _gameInProgress.HomeTeamInfo.Initialize(
                                                gameSetup.GetTeam(TeamSide.Home),
                                                gameSetup.GetRosterType(TeamSide.Home),
                                                GlobalData.Instance.RosterSize,
                                                GlobalData.Instance.GameSetup.AwayTeamPitcherHandedness,
                                                SimulationDataManager.Instance.GetCYVERATeamInfo(gameSetup.GetTeam(TeamSide.Home)).UsesDH,
												gameSetup.GetTeamPlayerStats(TeamSide.Home).PlayerStatRecords.Length);
			_gameInProgress.AwayTeamInfo.Initialize(
                                                gameSetup.GetTeam(TeamSide.Away),
                                                gameSetup.GetRosterType(TeamSide.Away),
                                                GlobalData.Instance.RosterSize,
                                                GlobalData.Instance.GameSetup.HomeTeamPitcherHandedness,
                                                SimulationDataManager.Instance.GetCYVERATeamInfo(gameSetup.GetTeam(TeamSide.Home)).UsesDH,
												gameSetup.GetTeamPlayerStats(TeamSide.Away).PlayerStatRecords.Length);

            // Cleared on every setup so that a previously continued game does not carry over into
            // a new one.
            _isContinuingGameInProgress = false;
			if (gameSetup.IsContinuingGameInProgress)
            {
                _isContinuingGameInProgress = true;
                // Copies the main user's saved game, restores both lineup cards from it by ref,
                // then pushes the saved player stats into GameSetup's TeamPlayerStats in normal
                // update mode.
                _gameInProgress.CopyDataFrom(GlobalData.Instance.Session.MainUser.GameProgress.ActiveGameInProgress);
                HomeLineupCard.RestoreForGameInProgress(ref _gameInProgress.HomeTeamInfo);
                AwayLineupCard.RestoreForGameInProgress(ref _gameInProgress.AwayTeamInfo);

                TeamPlayerStats homePlayerSettings = gameSetup.GetTeamPlayerStats(TeamSide.Home);
                TeamPlayerStats awayPlayerSettings = gameSetup.GetTeamPlayerStats(TeamSide.Away);

                homePlayerSettings.UpdatePlayerStats(_gameInProgress.HomeTeamInfo.PlayerStats,
                                                     PlayerStats.eStatUpdateMode.eNormal);
                awayPlayerSettings.UpdatePlayerStats(_gameInProgress.AwayTeamInfo.PlayerStats,
                                                     PlayerStats.eStatUpdateMode.eNormal);
			}

			eTeam homeTeam = gameSetup.GetTeam(TeamSide.Home);
            eTeam awayTeam = gameSetup.GetTeam(TeamSide.Away);

            _executor = ManagerSingleton<SimulationManager>.Instance;
            // A continued game resumes at the saved batter index; a new game starts each side at
            // slot 0.
            HomeTeamCurrentBatterIndex = gameSetup.IsContinuingGameInProgress ?
                                            _gameInProgress.HomeTeamInfo.BatterIndex : 0;
            AwayTeamCurrentBatterIndex = gameSetup.IsContinuingGameInProgress ?
                                            _gameInProgress.AwayTeamInfo.BatterIndex : 0;
            alreadyFilled = false;
            DeadBallType = eDeadBallType.None;
            HitType = eHitType.None;

            // Index 0 is home and index 1 is away. A new game marks both pitchers as not yet
            // having faced a batter.
            _pitcherHasFacedOneBatter[0] = gameSetup.IsContinuingGameInProgress ? _gameInProgress.HomeTeamInfo.PitcherFacedOneBatter : false;
            _pitcherHasFacedOneBatter[1] = gameSetup.IsContinuingGameInProgress ? _gameInProgress.AwayTeamInfo.PitcherFacedOneBatter : false;

			var homeTeamInfo = SimulationDataManager.Instance.GetCYVERATeamInfo(homeTeam);
			var awayTeamInfo = SimulationDataManager.Instance.GetCYVERATeamInfo(awayTeam);

            {
				//--Home.
				var uniform = gameSetup.GetUniform(TeamSide.Home);
				// When continuing, the saved uniform overrides GameSetup's choice. Otherwise
				// GameSetup's choice is stored into the game in progress, so CacheGameInProgress
				// saves it later.
				if (gameSetup.IsContinuingGameInProgress)
				{
					uniform = _gameInProgress.HomeTeamInfo.Uniform;
				}
				else
				{
					_gameInProgress.HomeTeamInfo.Uniform = uniform;
				}

				// The cached uniform data (id, text info, full-body texture and colors) lives
				// until Unsetup calls Clear on it.
				_homeUniform.Id = uniform;
				_homeUniform.TextInfo = SimulationDataManager.Instance.GetCYVERAUniformTextInfo(uniform);
				_homeUniform.FullBodyTexture = homeTeamInfo.LoadFullBody(uniform);
				_homeUniform.TeamColor = homeTeamInfo.Color;
				_homeUniform.BattingGloveColor = homeTeamInfo.BattingGloveColor;
				_homeUniform.BattingHelmetColor = homeTeamInfo.BattingHelmetColor;
			}

            {
				//--Away.
				var uniform = gameSetup.GetUniform(TeamSide.Away);
				if (gameSetup.IsContinuingGameInProgress)
				{
					uniform = _gameInProgress.AwayTeamInfo.Uniform;
				}
				else
				{
					_gameInProgress.AwayTeamInfo.Uniform = uniform;
				}

				// Mirrors the home block using the away team's info and the away uniform.
				_awayUniform.Id = uniform;
				_awayUniform.TextInfo = SimulationDataManager.Instance.GetCYVERAUniformTextInfo(uniform);
				_awayUniform.FullBodyTexture = awayTeamInfo.LoadFullBody(uniform);
				_awayUniform.TeamColor = awayTeamInfo.Color;
				_awayUniform.BattingGloveColor = awayTeamInfo.BattingGloveColor;
				_awayUniform.BattingHelmetColor = awayTeamInfo.BattingHelmetColor;
			}

            // _currentInningCheat is always Inning plus one; for example, a new game has Inning 0,
            // which gives 1.
            Inning = gameSetup.IsContinuingGameInProgress ? _gameInProgress.InningInfo.CurrentInning : 0;
			_currentInningCheat = Inning+1;

            InningSide = gameSetup.IsContinuingGameInProgress ? _gameInProgress.InningInfo.CurrentInningSide : InningSide.Top;
            // A new game requests a fresh half-inning setup. A continued game resumes inside its
            // saved half-inning, so it does not.
            SetupNewHalfInning = !gameSetup.IsContinuingGameInProgress;
            Outs = gameSetup.IsContinuingGameInProgress ? _gameInProgress.InningInfo.Outs : 0;
            // A continued game that is already over, or whose saved outs reached
            // kOutPerInningSide, sets _gameInProgressForceEndPlay. Any other case clears it.
            if(gameSetup.IsContinuingGameInProgress && (_gameInProgress.IsGameOver || _gameInProgress.InningInfo.Outs >= kOutPerInningSide))
            {
                _gameInProgressForceEndPlay = true;
            }
            else
            {
                _gameInProgressForceEndPlay = false;
            }

            IsSubstitutionButtonPressAllowed = true;
            IsPauseButtonPressAllowed = false;
            Score = new GameScore();
            CurrentAtBat = null;
            PickOff = false;
            DuringPickOffPlay = false;
			FieldingMode = true;
			_isForceWinEnabled = false;
			GameOverType = eGameOverType.GameIsNotOver;
			_forfeitType = eForfeitType.NotForfeit;
			_forfeitTeam = TeamSide.None;
			IsNetworkObserver = GlobalData.Instance.GameSetup.GetUserOffense().Device == Device.LocalUserCount;
            // The scorer is built on the Score object created just above, so that assignment must
            // come first. Unsetup disposes the scorer.
            _officialScorer = new OfficialScorer(this, Score);
            ConsoleAchievementTracker = new ConsoleAchievementTracker();
            PlayLocation = eDefensePosition.ke_None;
            BestCatcherPosition = eDefensePosition.ke_None;
            BestCatcher = null;
	        _simulationObjects = new List<ISimulationObject>();
            // For each side from Home up to Count, the first (int)eLineupSize.PitcherIndex batting
            // slots on GameSetup's lineup card get a value of 1 for the FirstStat stat.
            for (TeamSide teamSide = TeamSide.Home; teamSide < TeamSide.Count; teamSide++)
            {
                LineupCard lineupCard = ManagerSingleton<GlobalData>.Instance.GameSetup.GetLineupCard(teamSide);
                for (int i = 0; i < (int)eLineupSize.PitcherIndex; i++)
                {
                    LineupCard.BatterEntry batterEntry = lineupCard.GetCurrentBatterEntry(i);
                    gameSetup.SetGameStat(teamSide, batterEntry.PlayerData.Id, PlayerStats.eStats.FirstStat, 1);
                }
            }

            ResetTimer();

            // Restoring runs after Score and _officialScorer exist, because both receive saved
            // data here. Runs are replayed inning by inning using the list position as the inning
            // index; hits and errors are added as totals.
            if (gameSetup.IsContinuingGameInProgress)
            {
                gameSetup.HomeTeamPitcherIndex = _gameInProgress.HomeTeamInfo.PitcherIndex;
                gameSetup.AwayTeamPitcherIndex = _gameInProgress.AwayTeamInfo.PitcherIndex;

                //--Score.
                for (uint i = 0; i < _gameInProgress.HomeTeamInfo.TeamScoreData.InningRuns.Count; i++)
                {
                    Score.AddRunsToInning(_gameInProgress.HomeTeamInfo.TeamScoreData.InningRuns[(int)i], i, TeamSide.Home, false);
                }
                for (uint i = 0; i < _gameInProgress.AwayTeamInfo.TeamScoreData.InningRuns.Count; i++)
                {
                    Score.AddRunsToInning(_gameInProgress.AwayTeamInfo.TeamScoreData.InningRuns[(int)i], i, TeamSide.Away, false);
                }
                Score.AddHits(_gameInProgress.HomeTeamInfo.TeamScoreData.TotalHits, TeamSide.Home);
                Score.AddHits(_gameInProgress.AwayTeamInfo.TeamScoreData.TotalHits, TeamSide.Away);
                Score.AddErrors(_gameInProgress.HomeTeamInfo.TeamScoreData.TotalErrors, TeamSide.Home);
                Score.AddErrors(_gameInProgress.AwayTeamInfo.TeamScoreData.TotalErrors, TeamSide.Away);

                _officialScorer.RestorePitcherResultData(ref _gameInProgress.ResultInfo);
            }

			// A single DH flag, read from the home team's info, is applied to both starting
			// pitchers. Without a DH, each starting pitcher also gets FirstStat set to 1, like the
			// batters; GamesStarted is set either way.
			bool dh = SimulationDataManager.Instance.GetCYVERATeamInfo(gameSetup.GetTeam(TeamSide.Home)).UsesDH;

			LineupCard.PitcherEntry currentPitcher = HomeLineupCard.GetCurrentPitcherEntry();
            gameSetup.SetGameStat(TeamSide.Home, currentPitcher.PlayerData.Id, PlayerStats.eStats.GamesStarted, 1);
            if (!dh)
                gameSetup.SetGameStat(TeamSide.Home, currentPitcher.PlayerData.Id, PlayerStats.eStats.FirstStat, 1);

            currentPitcher = AwayLineupCard.GetCurrentPitcherEntry();
            gameSetup.SetGameStat(TeamSide.Away, currentPitcher.PlayerData.Id, PlayerStats.eStats.GamesStarted, 1);
            if (!dh)
                gameSetup.SetGameStat(TeamSide.Away, currentPitcher.PlayerData.Id, PlayerStats.eStats.FirstStat, 1);

			// Fielding help follows the defending user's options. Assisted and automatic dispatch
			// receive opposite flags, and both get false for any other control type.
			User user = GlobalData.Instance.Session.FindUser(gameSetup.GetUserDefense().Device);

            this.DispatchAssistedFielding(user.Options.FieldingControlType == eFielderControlType.Assisted);
			this.DispatchAutomaticFielding(user.Options.FieldingControlType == eFielderControlType.Automatic);

            SetFieldLogos(homeTeam, awayTeam);
            // Objects are created after both uniforms are filled in, and the runner index is reset
            // after the objects exist.
            HandleObjectsCreation(true, true);
            Runner.ResetRunnerIndex();

			// GameObject.Find returns null if the scene has no object named PitchersMound.
			pitchersMound = GameObject.Find("PitchersMound");

            AddOnCameraModeChanged();
            // This only logs an error; setup continues even with fewer than two wedges.
            if(this.WedgeEditorContext.Wedges.Count < 2)
            {
                Debug.LogError("It's strongly recommended that you have more than 1 wedge!");
            }

            if (MemoryDebug.Instance != null)
            {
                MemoryDebug.Instance.ClearMem();
            }
        }

        /// <summary>
        /// Runs a full Setup first, then plays the outro wipe. When the wipe's current state equals
        /// its enum default, no wipe starts and callback is never invoked.
        /// </summary>
        public void PlayIntroAnim(System.Action callback = null)
        {
            Setup();

            _usingScreenWipeForIntro = true;
            if (ManagerSingleton<BladeScreenWipe>.Instance.CurrentState != default(BladeScreenWipe.eWipeState))
            {
                if ( SceneRenderSettings.Instance != null )
                {
                    if ( SceneRenderSettings.Instance.isInitialized() )
                    {
                        SceneRenderSettings.RenderLog( "SceneRenderSettings already initialized" , loglevel.normal , 1, "[*]" );
                        ManagerSingleton<BladeScreenWipe>.Instance.WipeScreenToStateWithDelay(2f, BladeScreenWipe.eWipeState.Outro, callback);
                    }
                    else
                    {
                        // If render settings are not ready yet, the outro is deferred to
                        // OnSceneRenderSettingsComplete; that path uses the stored callback.
                        _introAnimCallback = callback;
                        SceneRenderSettings.Instance.OnSceneRenderSettingsReady += OnSceneRenderSettingsComplete;
                    }
                }
                else
                {
                    SceneRenderSettings.RenderLog( "SceneRenderSettings is null" , loglevel.normal , 1, "[*]" );
                    ManagerSingleton<BladeScreenWipe>.Instance.WipeScreenToStateWithDelay(2f, BladeScreenWipe.eWipeState.Outro, callback);
                }
            }
        }

        /// <summary>
        /// Takes the stored callback and clears it before the 0.5 second wipe, so a repeated call
        /// passes null. It then unsubscribes itself so it fires once per subscription.
        /// </summary>
        public void OnSceneRenderSettingsComplete()
        {
            System.Action introCallback = _introAnimCallback;
            _introAnimCallback = null;
            ManagerSingleton<BladeScreenWipe>.Instance.WipeScreenToStateWithDelay(0.5f, BladeScreenWipe.eWipeState.Outro, introCallback);
            SceneRenderSettings.Instance.OnSceneRenderSettingsReady -= OnSceneRenderSettingsComplete;
        }

        /// <summary>
        /// 	This is called when the setup barrier is created.
        /// </summary>
        /// <param name="o"></param>
        private void OnSetupBarrier(object o)
        {
            GenerateNetworkViewIDs();
        }

		/// <summary>
		/// Unsetups this instance and all important owned objects.
		/// </summary>
		public void Unsetup()
		{
            // Set synchronously, so callers see the flag before the coroutine's first yield. Setup
            // sets it back to false.
            InUnsetup = true;
			StartCoroutine(_Unsetup());
		}

		public IEnumerator _Unsetup()
		{
            // Dummy instances skip both the wait and the Destruction state. Otherwise this checks
            // once per frame until any running Reset leaves that state, so destruction never
            // starts in the middle of a reset.
            if(!IsDummy)
            {
        		while (State == eBallGameState.Reset)
                {
                    yield return 0;
                }
                State = eBallGameState.Destruction;
            }
            
            ManagerSingleton<SimulationManager>.Instance.SetPause(true);

			RunnerDispatcher.CleanupRunners(true);
			// Waits for RPC_ClientReceivedSyncPacket to clear _waitForClientSync. The loop also
			// ends on disconnect, or if barriers become skipped.
			if (!IsNetworkObserver && !ManagerSingleton<MultiplayerManager>.Instance.SkipBarrier)
            {
				_waitForClientSync = true;
				while (_waitForClientSync && MultiplayerManager.IsConnected && 
                       !ManagerSingleton<MultiplayerManager>.Instance.SkipBarrier)
				{
					yield return 0;
				}
			}

            // When barriers are skipped, UnsetupBarrier runs immediately inside this coroutine
            // instead of through the barrier.
            if (!ManagerSingleton<MultiplayerManager>.Instance.SkipBarrier)
            {
                MultiplayerManager.NewBarrier(
                    MultiplayerManager.BarrierId.Unsetup,
                    UnsetupBarrier,
                    null);
            }
            else
            {
                UnsetupBarrier(null);
            }

            // Runs after the barrier is opened or handled. UnsetupBarrier also sets this
            // controller to null.
            if (_aiBatterSubstitutionController != null)
            {
                _aiBatterSubstitutionController.Dispose();
                _aiBatterSubstitutionController = null;
            }

            RemoveOnCameraModeChanged();
		}

		/// <summary>
		/// Expects Setup to have created the scorer, tracker, dispatchers and collections, since it
		/// disposes each of them without a null check and then nulls the reference.
		/// </summary>
		private void UnsetupBarrier(object o)
        {
            HandleObjectsDestruction(true);

            _officialScorer.Dispose();
            _officialScorer = null;

            ConsoleAchievementTracker.Dispose();
            ConsoleAchievementTracker = null;

            if (this.XboLiveStatsTracker != null)
            {
                this.XboLiveStatsTracker.Dispose();
                this.XboLiveStatsTracker = null;
            }

			if (_aiPitcherSubstitutionController != null)
			{
				_aiPitcherSubstitutionController.Dispose();
				_aiPitcherSubstitutionController = null;
			}

            _aiBatterSubstitutionController = null;
            RunnerDispatcher.Dispose();
            RunnerDispatcher = null;
            FielderDispatcher.Dispose();
            FielderDispatcher = null;
            UmpireDispatcher.Dispose();
            UmpireDispatcher = null;

            RunnerCollection.Dispose();
            RunnerCollection = null;
            FielderCollection.Dispose();
            FielderCollection = null;
            UmpireCollection.Dispose();
            UmpireCollection = null;

			_homeUniform.Clear();
			_awayUniform.Clear();

            // Returns the match counters and flags to the same starting values a new game gets in
            // Setup.
            HomeTeamCurrentBatterIndex = 0;
            AwayTeamCurrentBatterIndex = 0;
            _waitForClientSync = false;
            _syncPacketRPCSent = false;
            Inning = 0;
			_currentInningCheat = Inning+1;
			InningSide = InningSide.Top;
            SetupNewHalfInning = true;
            Outs = 0;
            Score = null;
            CurrentAtBat = null;
            PickOff = false;
            DuringPickOffPlay = false;
			FieldingMode = true;
            _simulationObjects = new List<ISimulationObject>();
			BatterBoxes = null;

			// Both network views are cleared, so the next Setup's barrier can generate new view
			// IDs.
			ManagerSingleton<MultiplayerManager>.Instance.StateSyncNetworkView.ClearNetworkView();
			ManagerSingleton<MultiplayerManager>.Instance.InputSyncNetworkView.ClearNetworkView();

			if (ManagerSingleton<DebugMenu>.IsValid() && ManagerSingleton<DebugMenu>.Instance.IsVisible())
			{
				ManagerSingleton<DebugMenu>.Instance.Hide();
			}

			if (ManagerSingleton<ReplayManager>.Instance != null && ManagerSingleton<ReplayManager>.Instance.IsVisible)
			{
				ManagerSingleton<ReplayManager>.Instance.ShowHide();
			}
            // UnsetupCoroutine checks once per frame until IsDestroying is false, then calls
            // OnUnsetupCompleted.
            base.StartCoroutine(UnsetupCoroutine());
		}

        private IEnumerator UnsetupCoroutine()
        {
            while(IsDestroying)
            {
                yield return 0;
            }
            OnUnsetupCompleted();
        }

        public Transform GetDefenseTransformWithRunnerOn(eDefensePosition defensePosition)
        {
			// Indexed by the enum's integer value, so the array must have an entry for every
			// position passed in.
			return _defensePositionsWithRunnerOn[(int)defensePosition];
		}

		/// <summary>
		/// Also tells ReplayManager that a new play has started. An AI controller is created lazily
		/// while its side is played by the AI and disposed once a non-AI device takes that side.
		/// Running at each ResetPlay keeps the controllers matched to the current offense and
		/// defense.
		/// </summary>
		private void ResetSubstitutionControllers()
        {
            if (ManagerSingleton<ReplayManager>.Instance != null)
            {
                ManagerSingleton<ReplayManager>.Instance.OnNewPlay();
            }

			if (GlobalData.Instance.GameSetup.GetUserOffense().Device == Device.Ai)
			{
				if (_aiBatterSubstitutionController == null)
				{
					_aiBatterSubstitutionController = new AIBatterSubstitionController();
				}
			}
			else
			{
				if (_aiBatterSubstitutionController != null)
				{
					_aiBatterSubstitutionController.Dispose();
				}
				_aiBatterSubstitutionController = null;
			}

			if (GlobalData.Instance.GameSetup.GetUserDefense().Device == Device.Ai)
			{
				if (_aiPitcherSubstitutionController == null)
				{
					_aiPitcherSubstitutionController = new AIPitcherSubstitutionController();
				}
			}
			else
			{
				if (_aiPitcherSubstitutionController != null)
				{
					_aiPitcherSubstitutionController.Dispose();
				}
				_aiPitcherSubstitutionController = null;
			}
		}

        public void ResetAnimations()
        {
            OnAnimationReset();
        }

		/// <summary>
		/// Receives the host's decisions about a new half-inning, a new batter and a home run, so
		/// both sides use the same values instead of computing their own. The simulation is
		/// unpaused only in the home-run wipe callback.
		/// </summary>
		[RPC]
		private void RPC_ResetPlay(bool rpc_NewHalfInning, bool rpc_NewBatter, bool rpc_IsHomeRun)
		{
			ManagerSingleton<SimulationManager>.Instance.SetPause(true);
			State = eBallGameState.Reset;

			SetupNewBatter = rpc_NewBatter;
			SetupNewHalfInning = rpc_NewHalfInning;

			if (SetupNewBatter)
			{
				InitNextAtBat();
			}

			MultiplayerManager.NewBarrier(
                MultiplayerManager.BarrierId.ResetPlay,
                OnResetPlayBarrier,
                new ResetPlayBarrierData(SetupNewHalfInning, SetupNewBatter));

            if (rpc_IsHomeRun)
            {
	        	ManagerSingleton<BladeScreenWipe>.Instance.WipeScreenToStateWithDelay(
						2,
		                BladeScreenWipe.eWipeState.Outro,
		                () =>
                {
                    ManagerSingleton<SimulationManager>.Instance.SetPause(false);
                    if (_isHomeRunSequencePlaying)
                    {
                        _isHomeRunSequencePlaying = false;
                        UIScreenFactory.HUDMenuViewInstance.SetCurrentBatterInformationsVisibility(true);
                    }
                    IsSubstitutionButtonPressAllowed = true;
				});
            }
            else
            {
                IsSubstitutionButtonPressAllowed = true;
            }
		}

		/// <summary>
		/// Works like RPC_ResetPlay but enters RestoreInProgressGame. It uses the
		/// RestoreGameInProgress barrier with the same OnResetPlayBarrier handler and no payload.
		/// </summary>
		[RPC]
		private void RPC_RestoreInProgressGame(bool rpc_NewHalfInning, bool rpc_NewBatter)
		{
			ManagerSingleton<SimulationManager>.Instance.SetPause(true);
			State = eBallGameState.RestoreInProgressGame;

			SetupNewBatter = rpc_NewBatter;
			SetupNewHalfInning = rpc_NewHalfInning;

			if (SetupNewBatter)
			{
				InitNextAtBat();
			}

			MultiplayerManager.NewBarrier(
                MultiplayerManager.BarrierId.RestoreGameInProgress,
                OnResetPlayBarrier,
                null);
		}

		[RPC]
		private void RPC_ClientReceivedSyncPacket()
		{
			// Ends the per-frame wait loops in ResetPlay and _Unsetup.
			_waitForClientSync = false;
		}

		/// <summary>
		/// Host-side reset between plays. It clears per-play state, decides whether a new batter is
		/// needed, waits for client sync, then sends RPC_ResetPlay to the others and opens the
		/// ResetPlay barrier with the same data.
		/// </summary>
		public IEnumerator ResetPlay()
		{
            ManagerSingleton<AIManager>.Instance.ResetTimings();
            ManagerSingleton<SimulationManager>.Instance.SetPause(true);
            State = eBallGameState.Reset;
            PickOff = false;
            DuringPickOffPlay = false;
            WasBallPitched = false;
            ResetSubstitutionControllers();

            // With no current pitcher, the reset stops here until a forced substitution picks one.
            if (GetCurrentPitcherEntry() == null)
            {
                yield return StartCoroutine(WaitForForcedPitcherSub());
            }

            _currentPlayOutCount = 0;
            DeadBallType = eDeadBallType.None;
            HitType = eHitType.None;
            StealAttemptOngoing = false;
            WasPitchCaught = false;
            WasBallTouchedByFielder = false;
            InfieldFlyCalled = false;
            WasFieldersChoice = false;
            DidRunnerAdvance = false;
            _currentHomeRunTotal = 0;
            // The half-inning flag is passed along so runner cleanup can tell a new half-inning
            // apart from a normal play.
            RunnerDispatcher.CleanupRunners(SetupNewHalfInning);
            EnableFoulPollColliders(true);
			
			FacialAnimHelper.UpdateFacialMood( FacialAnimHelper.AnimType.Default, FielderCollection.Find( p=> p.DefensivePosition == eDefensePosition.ke_Pitcher ));

			// The new-batter decision is made here and then forwarded to the others in the RPC and
			// in the barrier data.
			SetupNewBatter = IsNewAtBatRequired;
			if (SetupNewBatter)
			{
				InitNextAtBat();
			}

			// The RPC is only sent after the sync packet is acknowledged, or right away if the
			// connection drops.
			_waitForClientSync = true;
			while(_waitForClientSync && MultiplayerManager.IsConnected)
			{
				yield return 0;
			}

			SendServerToClientRPC("RPC_ResetPlay", RPCMode.Others,
                SetupNewHalfInning, SetupNewBatter, Baseball.IsHomeRun);

			MultiplayerManager.NewBarrier(
                MultiplayerManager.BarrierId.ResetPlay,
                OnResetPlayBarrier,
                new ResetPlayBarrierData(SetupNewHalfInning, SetupNewBatter));

            // Covers both regular and foul-pole home runs. In the wipe callback the simulation is
            // unpaused last, after the HUD and the stamina check are updated.
            if(Baseball.IsHomeRun || Baseball.IsFoulPoleHomeRun)
            {
				ManagerSingleton<BladeScreenWipe>.Instance.WipeScreenToStateWithDelay(
						2,
		                BladeScreenWipe.eWipeState.Outro,
		                () =>
                {
                    if (_isHomeRunSequencePlaying)
                    {
                        _isHomeRunSequencePlaying = false;
                        UIScreenFactory.HUDMenuViewInstance.SetCurrentBatterInformationsVisibility(true);
                    }
                    IsSubstitutionButtonPressAllowed = true;
                    UIScreenFactory.HUDMenuViewInstance.CheckPitcherStamina();
                    ManagerSingleton<SimulationManager>.Instance.SetPause(false);
				});
            }
            else
            {
                IsSubstitutionButtonPressAllowed = true;
            }
		}

        /// <summary>
        /// Sets _forcedPitcherSub, switches to the bat camera, and requests pitcher selection once
        /// the outro wipe finishes. It then polls at the end of each frame until a pitcher entry
        /// exists and waits one more second.
        /// </summary>
        private IEnumerator WaitForForcedPitcherSub()
        {
            _forcedPitcherSub = true;
            ManagerSingleton<CameraManager>.Instance.ChangeMode(CameraMode.Bat, -1);
            ManagerSingleton<BladeScreenWipe>.Instance.WipeScreenToStateWithDelay(
                0,
                BladeScreenWipe.eWipeState.Outro,
                () =>
                {
                    OnNeedToForcePitcherSelect();
                });
            while(GetCurrentPitcherEntry() == null)
            {
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForSeconds(1f);
        }

        /// <summary>
        /// Clears the saved game, copies the live state into it and marks it valid. Setup reads
        /// this data back when IsContinuingGameInProgress is set.
        /// </summary>
        public void CacheGameInProgress()
        {
            GameInProgress gameInProgress = GlobalData.Instance.Session.MainUser.GameProgress.ActiveGameInProgress;
            gameInProgress.Clear();
            gameInProgress.CopyDataFrom(_gameInProgress);
            gameInProgress.IsDataValid = true;
        }
    }
}
