/*
 * Holds the live state of a baseball match in one partial class: tuning constants and scene
 * references behind read-only accessors, play flags set during a pitch, and yes/no checks built
 * from the ball, runner collections, outs and game state. Several play flags are mirrored to other
 * network peers with one pattern. The private setter returns early when the value is unchanged;
 * otherwise it calls SendServerToClientRPC with RPCMode.Others before storing. A matching [RPC]
 * method assigns through that same setter. A game timer built on Time.time uses -1 as its "not
 * set" value, and its readings are formatted as hour and minute strings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using Debug = UnityEngine.Debug;



namespace Game
{
    public partial class BallGameModel : ManagerSingleton<BallGameModel>, IStateSyncedObject
    {
        public eAiDifficulty AIDifficulty { get { return _aiDifficulty; } }
        public DifficultyConstants DifficultyConstants { get { return _difficultyConstants; } }
        public bool IsForceWinEnabled { get { return _isForceWinEnabled; } }

        public FenceSimpleCollisionDetection fenceCollisionSystem { get; set; }

        [DefaultValue(eBallGameState.Uninitialized)]
        public eBallGameState State { get; set; }

        public FieldDimensionConstants FieldDimensionConstants { get { return _fieldDimensionConstants; } }
        public BatConstants BatConstants { get { return _batConstants; } }
        public BallPhysicsContext BallPhysicsContext { get { return _ballPhysicsContext; } }
        public BallPhysicsContext ThrownBallPhysicsContext { get { return _thrownBallPhysicsContext; } }
        public CatchErrorConstants CatchErrorConstants { get { return _catchErrorConstants; } }
        public BaseRoundingContext BaseRoundingContext { get { return _baseRoundingContext; } }
        public RunDownContext RunDownContext { get { return _runDownContext; } }
        public DefensivePlaybookContext DefensivePlaybookContext { get { return _defensivePlaybook; } }
        public WedgeEditorContext WedgeEditorContext { get { return _wedgeEditor; } }
        public DefensiveShiftingContext DefensiveShifting { get { return _defensiveShifting; } }
        public DifficultyContext DifficultyContext { get { return _difficultyContext; } }
        public RunningConstants RunningConstants { get { return _runningConstants; } }
        public FielderConstants FielderConstants { get { return _fielderConstants; } }
        public InfieldFlyRuleConstants InfieldFlyRuleConstants { get { return _infieldFlyRuleConstants; } }
        public AnimationConstants AnimationConstants { get { return _animationConstants; } }
        public AttributeEditorContext AttributeContext { get { return _attributeContext; } }
        public BattingInputContext BattingInputContexts { get { return _battingInputContext; } }
        public RankModeConstants RankConstants { get { return _rankModeConstants; } }
        public SwingContext SwingContext { get { return _swingContext; } }

        public float PrePitchIdleTime { get { return _prePitchIdleTime; } }
        public float PostPlayIdleTime { get { return _postPlayIdleTime; } }

        /// <summary>
        /// In Ranked mode the online delay from RankConstants is used, otherwise the locally
        /// configured delay; the game mode is read from GlobalData on every access, so a mode
        /// change takes effect at once.
        /// </summary>
        public float NoRunnersOnResetDelay
        {
            get
            {
                return (GlobalData.GameSetup.GameMode == eGameMode.Ranked)
                    ? RankConstants.NoRunnersOnResetDelayOnline
                    : _noRunnersOnResetDelay;
            }
        }

        /// <summary>
        /// Same Ranked/local choice as NoRunnersOnResetDelay, but for the delay used when runners
        /// are on base.
        /// </summary>
        public float RunnersOnResetDelay
        {
            get
            {
                return (GlobalData.GameSetup.GameMode == eGameMode.Ranked)
                    ? RankConstants.RunnersOnResetDelayOnline
                    : _runnersOnResetDelay;
            }
        }

        public float BattingModeResetDelay { get { return _battingModeResetDelay; } }
        public float BattingModeResetDelayNoDoubter { get { return _battingModeResetDelayNoDoubter; } }
        public bool IsNoDoubter { get { return _isNoDoubter; } }
        public float BattingModeResetDelayHomeRun { get { return _battingModeResetDelayHomeRun; } }
        public float BattingModeResetDelayWalk { get { return _battingModeResetDelayWalk; } }
        public float BattingModeResetDelayOut { get { return _battingModeResetDelayOut; } }

        public Transform[] DefenseDefaultPositions { get { return _defenseDefaultPositions; } }
        public Transform[] DefensePositionsWithRunnerOn { get { return _defensePositionsWithRunnerOn; } }

        /// <summary>
        /// Indexes _coverDistanceFromBase by the enum's integer value, so the array must be in
        /// eCoverType order; a value past the array's end throws IndexOutOfRangeException.
        /// </summary>
        public float GetCoverDistance(eCoverType coverPos)
        {
            return _coverDistanceFromBase[(int)coverPos];
        }

        public Transform LeftHandedBatterTransform { get { return _leftHandedBatterPosition; } }
        public Transform RightHandedBatterTransform { get { return _rightHandedBatterPosition; } }

        /// <summary>
        /// Reads the anchor transform's position on each access, so moving that object in the scene
        /// moves the returned point.
        /// </summary>
        public Vector3 CutoffAnchor { get { return _cutoffAnchor.position; } }

        public ThrowLocation PitchOutLocation { get { return _pitchOutLocation; } }
        public ThrowLocation CutoffLocation { get { return _cutoffLocation; } }
        public float CutoffDistance { get { return _cutoffDistance; } }

        public PositionStatsList PositionStatsList { get { return _positionStatsList; } }


        public bool IsExtremeFoul { get { return _extremeFoulDetector.PlayIsExtremeFoul; } }


        public eForfeitType ForfeitType { get { return _forfeitType; } }

        public int WinPitcherId { get { return _winPitcherId; } set { _winPitcherId = value; } }
        public int LosePitcherId { get { return _losePitcherId; } set { _losePitcherId = value; } }
        public int SavePitcherId { get { return _savePitcherId; } set { _savePitcherId = value; } }

        private int HomeTeamCurrentBatterIndex { get { return _homeTeamCurrentBatterIndex; } set { _homeTeamCurrentBatterIndex = value; } }
        private int AwayTeamCurrentBatterIndex { get { return _awayTeamCurrentBatterIndex; } set { _awayTeamCurrentBatterIndex = value; } }

        public eThrowLocation ThrowTargetLocation { get { return _throwTargetLocation; } }

        public int CurrentHomeRunTotal { get { return _currentHomeRunTotal; } set { _currentHomeRunTotal = value; } }

        public bool ClosePlayRunHasScored { get; set; }


        /// <summary>
        /// One flag is kept per team, indexed by the current defense side cast to int, so the value
        /// read changes when the fielding team changes between half innings.
        /// </summary>
        public bool CurrentPitcherHasFacedOneBatter 
        { 
            get 
            { 
                return _pitcherHasFacedOneBatter[(int)this.GetDefenseSide()]; 
            } 
            private set
            {
                // Skipping unchanged values keeps a redundant RPC from being sent.
                if (value == this.CurrentPitcherHasFacedOneBatter) 
                	return;

                // The side index is resolved again on each peer when the value is stored, so every
                // peer writes into its own current defense-side entry.
                SendServerToClientRPC("RPC_SetCurrentPitcherHasFacedOneBatter", RPCMode.Others, value);
                _pitcherHasFacedOneBatter[(int)this.GetDefenseSide()] = value; 
            }
        }

        /// <summary>
        /// Assigning through the private setter means the handler also gets the equality check and
        /// the per-side storage.
        /// </summary>
        [RPC]
        void RPC_SetCurrentPitcherHasFacedOneBatter(bool b) { this.CurrentPitcherHasFacedOneBatter = b; }

        public eGameOverType GameOverType { get; set; }
        /// <summary>
        /// Any GameOverType other than GameIsNotOver counts as game over.
        /// </summary>
        public bool IsGameOver { get { return GameOverType != eGameOverType.GameIsNotOver; } }

        public eDeadBallType DeadBallType { get { return _deadBallType; } private set { _deadBallType = value; } }

        /// <summary>
        /// These are multicast delegate fields, so adding the same handler twice makes it run twice
        /// until it is removed twice.
        /// </summary>
        public void AddStrikeCountDelegate(StrikeCountDelegate strikeCountDelegate) { _strikeCountDelegate += strikeCountDelegate; }
        public void RemoveStrikeCountDelegate(StrikeCountDelegate strikeCountDelegate) { _strikeCountDelegate -= strikeCountDelegate; }

        public void AddOnBallPitched(OnBallPitched onBallPitched) { _onBallPitched += onBallPitched; }
        public void RemoveOnBallPitched(OnBallPitched onBallPitched) { _onBallPitched -= onBallPitched; }

        public void AddOnBallThrown(OnBallThrown onBallThrown) { _onBallThrown += onBallThrown; }
        public void RemoveOnBallThrown(OnBallThrown onBallThrown) { _onBallThrown -= onBallThrown; }

        public AIPitcherSubstitutionController PitcherSubstitutionController { get { return _aiPitcherSubstitutionController; } }

        public AIBatterSubstitionController BatterSubstitionController { get { return _aiBatterSubstitutionController; } }


        public bool IsScoreTied { get { return _officialScorer.IsScoreTied; } }
        public bool IsFieldingTeamWinningByOne { get { return _officialScorer.IsFieldingTeamWinningByOne; } }

        public LineupCard MainUserLineupCard
        {
            get
            {
                // Only an exact match with the home user picks Home; every other case, including a
                // main user who is in neither slot, returns the away lineup card.
                TeamSide mainUserSide = (GlobalData.Session.MainUser == GlobalData.GameSetup.GetUser(TeamSide.Home)) ? TeamSide.Home : TeamSide.Away;
                return mainUserSide == TeamSide.Home ? HomeLineupCard : AwayLineupCard;
            }
        }

        public LineupCard HomeLineupCard { get { return GlobalData.GameSetup.GetLineupCard(TeamSide.Home); } }
        public LineupCard AwayLineupCard { get { return GlobalData.GameSetup.GetLineupCard(TeamSide.Away); } }

        public ConsoleAchievementTracker ConsoleAchievementTracker { get; private set; }
        public XboLiveStatsTracker XboLiveStatsTracker { get; set; }

        #region gamestate variables
        public GameScore Score { get; private set; }
        public AtBat CurrentAtBat { get; private set; }
        public uint Inning { get; private set; }
        public InningSide InningSide { get; private set; }
        /// <summary>
        /// True only when Inning equals the configured count, so extra innings past NbInnings
        /// report false.
        /// </summary>
        public bool IsLastInning { get { return Inning == GlobalData.GameSetup.NbInnings; } }
        public bool SetupNewHalfInning { get; private set; }

        public bool ForcedPitcherSub { get { return _forcedPitcherSub; } }

        private bool SetupNewBatter { get; set; }

        public int Outs { get; private set; }
        /// <summary>
        /// Adds back the outs recorded during the current play; with kOutPerInningSide 3, Outs 2
        /// and one out made this play, the result is 3 - 2 + 1 = 2.
        /// </summary>
        public int OutsRemainingAtBeginningOfPlay { get { return kOutPerInningSide - Outs + _currentPlayOutCount; } }
        public int OutsRemainingInHalfInning { get { return kOutPerInningSide - Outs; } }

        public bool FieldingMode { get; private set; }

        /// <summary>
        /// Mirrored to other peers with the same unchanged-check-then-RPC pattern as the other
        /// synced flags.
        /// </summary>
        public bool StealAttemptOngoing 
        { 
        	get { return __stealAttemptOngoing; } 
        	private set
        	{
        		if (value == this.StealAttemptOngoing)
        			return;

        		SendServerToClientRPC("RPC_SetStealAttemptOngoing", RPCMode.Others, value);
        		__stealAttemptOngoing = value;
        	}
        }

        /// <summary>
        /// Dispatchers stop during Destruction, Reset, Uninitialized and Outro, and run in every
        /// other state.
        /// </summary>
        public bool DispatchersShouldRun { 
        	get 
        	{ 
        		return 
        			State != eBallGameState.Destruction && 
        			State != eBallGameState.Reset && 
        			State != eBallGameState.Uninitialized && 
        			State != eBallGameState.Outro; 
        	} 
        }

        public bool IsHomeRunSequencePlaying { get { return _isHomeRunSequencePlaying; } set { _isHomeRunSequencePlaying = value; } }

        [RPC]
        void RPC_SetStealAttemptOngoing(bool b) { this.StealAttemptOngoing = b; }

        public bool PickOff { get; private set; }
        /// <summary>
        /// Mirrored to other peers like StealAttemptOngoing; IsValidSubstitutionTiming and
        /// IsValidPauseTiming both require it to be false.
        /// </summary>
        public bool DuringPickOffPlay 
        { 
            get { return __duringPickOffPlay; } 
            private set
            {
                if (value == this.DuringPickOffPlay) 
                    return;

                SendServerToClientRPC("RPC_SetDuringPickOffPlay", RPCMode.Others, value);
                __duringPickOffPlay = value; 
            }
        }
        [RPC]
        void RPC_SetDuringPickOffPlay(bool b) { this.DuringPickOffPlay = b; }
        
        public bool InfieldFlyCalled { get; private set; }

        /// <summary>
        /// The before-the-pitch checks for substitution and pause require this to be false, so it
        /// marks the window after a pitch is released.
        /// </summary>
        public bool WasBallPitched 
        {
        	get { return __wasBallPitched; } 
        	private set
        	{
        		if (value == this.WasBallPitched)
        			return;
        		
        		SendServerToClientRPC("RPC_SetWasBallPitched", RPCMode.Others, value);
        		__wasBallPitched = value;
        	}
        }

        [RPC]
        void RPC_SetWasBallPitched(bool b) { this.WasBallPitched = b; }
        
        public bool WasPitchCaught { get; private set; }
        public bool IsSubstitutionButtonPressAllowed { get; set; }

        public bool ShowInfoTip { get { return _showInfoTip; } }

        /// <summary>
        /// The getter also blocks pausing in Demo mode and while a home-run sequence plays, but the
        /// setter sends only the stored flag to the HUD, so the button's visibility does not
        /// reflect those two conditions.
        /// </summary>
        public bool IsPauseButtonPressAllowed
        {
            get
            {
                return __isPauseButtonPressAllowed && GlobalData.GameSetup.GameMode != eGameMode.Demo && !_isHomeRunSequencePlaying;
            }
            set
            {
                __isPauseButtonPressAllowed = value;
                if (UIScreenFactory.HUDMenuViewInstance != null)
                {
                    UIScreenFactory.HUDMenuViewInstance.SetPauseButtonVisibility(__isPauseButtonPressAllowed);
                }
            }
        }

        public bool WasBallTouchedByFielder { get; private set; }
        /// <summary>
        /// The enum is sent as an int over RPC and cast back to eHitType in RPC_SetHitType.
        /// </summary>
        public eHitType HitType 
        { 
        	get { return __hitType; } 
        	private set
        	{
	            if (value == this.HitType)
	                return;

	            SendServerToClientRPC("RPC_SetHitType", RPCMode.Others, (int)value);
	            __hitType = value;
	        }
        }
        [RPC]
        void RPC_SetHitType(int b) { this.HitType = (eHitType)b; }
        /// <summary>
        /// Any hit type other than None counts as hit, so a bunt counts as both hit and bunted.
        /// </summary>
        public bool WasBallHit { get { return HitType != eHitType.None; } }
        public bool WasBallBunted { get { return HitType == eHitType.Bunt; } }
        public bool IsFoulTipPossible { get { return Baseball.IsFoulTipPossible; } }
        public bool IsFoulTip { get { return Baseball.IsFoulTip; } }
        public bool IsFoulTipOrPossibleFoulTip { get { return (Baseball.IsFoulTipPossible || Baseball.IsFoulTip); } }
        /// <summary>
        /// IsBallDead covers every dead-ball type; IsBallFoul and IsBallHomeRun narrow it to one
        /// type each.
        /// </summary>
        public bool IsBallDead { get { return DeadBallType != eDeadBallType.None; } }
        public bool IsBallFoul { get { return DeadBallType == eDeadBallType.Foul; } }
        public bool IsBallHomeRun { get { return DeadBallType == eDeadBallType.HomeRun; } }
        /// <summary>
        /// Substitutions are allowed only during Play, before a pitch, outside a pickoff or steal,
        /// and while a batter is at the plate.
        /// </summary>
        public bool IsValidSubstitutionTiming { get { return State == eBallGameState.Play && !DuringPickOffPlay && !WasBallPitched && !StealAttemptOngoing && CurrentBatter != null; } }
        /// <summary>
        /// Pausing is also allowed before setup or during teardown, and while a hit ball is live as
        /// long as the camera is not in Bat mode.
        /// </summary>
        public bool IsValidPauseTiming { get 
            { 
                return 
                    State == eBallGameState.Uninitialized || 
                    State == eBallGameState.Destruction || 
                    (State == eBallGameState.Play && !DuringPickOffPlay && !WasBallPitched && !StealAttemptOngoing && CurrentBatter != null) 
                    || (Baseball.IsHit && ManagerSingleton<CameraManager>.Instance.CurrentMode != CameraMode.Bat);
            } 
        }
        #endregion

        #region game object references

        public List<ISimulationObject> SimulationObjects { get { return _simulationObjects; } }

        /// <summary>
        /// In the top half the home team fields, so the defense wears the home uniform and the
        /// offense the away one.
        /// </summary>
        public UniformInfo DefenseUniform { get { return InningSide == InningSide.Top ? _homeUniform : _awayUniform; } }
        public UniformInfo OffenseUniform { get { return InningSide == InningSide.Top ? _awayUniform : _homeUniform; } }

        /// <summary>
        /// A fly out stays possible while the hit ball has not fallen in play, has been caught at
        /// most once, and is not a foul tip or possible foul tip.
        /// </summary>
        public bool IsFlyOutPossible { get { return (WasBallHit && Baseball.BounceDetector.FellInPlay == false && Baseball.CatchCount <= 1 && IsFoulTipOrPossibleFoulTip == false); } }
        /// <summary>
        /// Differs from IsFlyOutPossible by requiring at least one catch, so it is true once a
        /// fielder has held the ball in the air.
        /// </summary>
        public bool SacrificeMode { get { return (WasBallHit && Baseball.BounceDetector.FellInPlay == false && Baseball.CatchCount >= 1 && IsFoulTipOrPossibleFoulTip == false); } }

        public bool SacrificeFly
        {
            get
            {
                // Adds active, batted-in and retired runners and subtracts one for the batter;
                // with one active, one batted-in and one retired runner the count is 2.
                uint runnersOnCountWithoutBatter = (uint)(RunnerCollection.ActiveRunners.Count + RunnerCollection.BattedInRunners.Count + RunnerCollection.RetiredRunners.Count - 1);
                // A sacrifice fly needs a caught fair fly, fewer than two outs, at least one other
                // runner, and at least one runner batted in.
                return (WasBallHit && Baseball.BounceDetector.FellInPlay == false && IsFoulTipOrPossibleFoulTip == false && Baseball.CatchCount >= 1 && Outs < 2 && runnersOnCountWithoutBatter >= 1 && RunnerCollection.BattedInRunners.Count >= 1);
            }
        }

        public bool DidRunnerAdvance { get { return _didRunnerAdvance; } set { _didRunnerAdvance = value; } }

        /// <summary>
        /// Unlike SacrificeFly, this depends on DidRunnerAdvance, which is set from outside through
        /// its public setter.
        /// </summary>
        public bool SacrificeBunt
        {
            get
            {
                uint runnersOnCountWithoutBatter = (uint)(RunnerCollection.ActiveRunners.Count + RunnerCollection.BattedInRunners.Count + RunnerCollection.RetiredRunners.Count - 1);
                return (WasBallBunted && IsFoulTipOrPossibleFoulTip == false && runnersOnCountWithoutBatter >= 1 && DidRunnerAdvance && Outs < 2);
            }
        }

        public bool WasFieldersChoice { get { return _wasFieldersChoice; } set { _wasFieldersChoice = value; } }

        /// <summary>
        /// A new at-bat is needed when none exists, the current one is complete, or a new half
        /// inning is being set up.
        /// </summary>
        bool IsNewAtBatRequired { get { return CurrentAtBat == null || CurrentAtBat.IsAtBatComplete() || SetupNewHalfInning; } }

        public Baseball Baseball { get; private set; }
        public BaseballBatDrop DroppedBat { get; private set; }
        public Base[] Bases { get; private set; }
        public BatterBoxes BatterBoxes { get; private set; }
        public eDefensePosition PlayLocation { get; set; }
        public eDefensePosition BestCatcherPosition { get; set; }
        public Fielder BestCatcher { get; set; }

        public RunnerCollection RunnerCollection { get; private set; }
        public FielderCollection FielderCollection { get; private set; }
        public UmpireCollection UmpireCollection { get; private set; }



        public bool AlwaysPitchStraight { get { return _alwaysPitchStraight; } private set { _alwaysPitchStraight = value; } }

        public bool BatterDontMove { get { return _batterDontMove; } private set { _batterDontMove = value; } }

        public bool BatterAlwaysHitTheBall { get { return _batterAlwaysHitTheBall; } private set { _batterAlwaysHitTheBall = value; } }


        /// <summary>
        /// Only the last entry of ActiveRunners is checked, so a batter is returned only when it
        /// sits at the end of that list; otherwise the result is null.
        /// </summary>
        public Runner CurrentBatter
        {
            get
            {
                Runner runner = RunnerCollection.ActiveRunners.LastOrDefault<Runner>();
                if (runner != null && runner.IsBatter)
                    return runner;

                return null;
            }
        }

        public FielderDispatcher FielderDispatcher { get; private set; }
        public RunnerDispatcher RunnerDispatcher { get; private set; }
        public UmpireDispatcher UmpireDispatcher { get; private set; }

        public AIPitcherConstants AiPitcherConstants { get { return _aiPitcherConstants; } }

        public AIBatterConstants AIBatterConstants { get { return _aiBatterConstants; } }

        #endregion

        public bool PlayActive { get { return (this.State == eBallGameState.Play); } }

        /// <summary>
        /// Resolves the GlobalData singleton on every access, so a replaced instance is picked up
        /// without caching.
        /// </summary>
        private GlobalData GlobalData { get { return ManagerSingleton<GlobalData>.Instance; } }
        private bool IsMultiplayer { get { return ManagerSingleton<GlobalData>.Instance.GameSetup.IsMultiplayer; } }

        public bool IsMultiplayerAborted { get; private set; }
        public bool InUnsetup { get; private set; }

        /// <summary>
        /// True only in a connected online game where this instance is a network observer, unless
        /// the forfeit type is Disconnected.
        /// </summary>
        public bool IsDummy
        {
            get
            {
                return
                    _forfeitType != eForfeitType.Disconnected &&
                    MultiplayerManager.IsOnlineGame &&
                    MultiplayerManager.IsConnected &&
                    IsNetworkObserver;
            }
        }
        
        /// <summary>
        /// Each call adds another subscription to the camera manager event, so calls must be paired
        /// with RemoveOnCameraModeChanged to avoid duplicate callbacks.
        /// </summary>
        public void AddOnCameraModeChanged()
        {
            ManagerSingleton<CameraManager>.Instance.OnCameraModeChanged += OnCameraModeChanged;
        }
        
        public void RemoveOnCameraModeChanged()
        {
            ManagerSingleton<CameraManager>.Instance.OnCameraModeChanged -= OnCameraModeChanged;
        }
        
        /// <summary>
        /// Uses the recorded end time once StopTimer has set a positive one, otherwise the current
        /// Time.time, so a stopped clock stays frozen.
        /// </summary>
        private float GetElapsedTimeInSeconds()
        {
            float endTime = _gameEndTime > 0 ? _gameEndTime : Time.time;
            return endTime - _gameStartTime;
        }
        
        /// <summary>
        /// Truncates to whole hours; 5400 seconds gives 1.5, which is returned as "1".
        /// </summary>
        public string GetElapsedHour()
        {
            float elapsedTime = GetElapsedTimeInSeconds();
            float elapsedHour = elapsedTime / 3600f;
            
            return ((int)elapsedHour).ToString();
        }
        
        /// <summary>
        /// Returns the minutes within the current hour as two digits; 5400 seconds gives 90
        /// minutes, so "30", and 300 seconds gives "05".
        /// </summary>
        public string GetElapsedMinutes()
        {
            float elapsedTime = GetElapsedTimeInSeconds();
            float elapsedMinutes = elapsedTime / 60f;
            
            return ((int)elapsedMinutes % 60).ToString().PadLeft(2, '0');
        }
        
        /// <summary>
        /// Resets first so an earlier end time cannot freeze the reading. When a saved game is
        /// continued, the start is moved back by its stored duration; at Time.time 100 with a
        /// 600-second duration the start becomes -500, and elapsed time picks up at 600.
        /// </summary>
        public void StartTimer()
        {
            ResetTimer();
            _gameStartTime = Time.time;
            _timerIsStarted = true;

            if (_isContinuingGameInProgress)
            {
                _gameStartTime = _gameStartTime - _gameInProgress.GameDuration;
            }
        }

        /// <summary>
        /// Marked [RPC], so the same method is the local entry point and the handler other peers
        /// run; it forwards the call to them before recording the end time.
        /// </summary>
        [RPC]
        public void StopTimer()
        {
            SendServerToClientRPC("StopTimer", RPCMode.Others);

            _gameEndTime = Time.time;
            _timerIsStarted = false;
        }
        
        /// <summary>
        /// Sets both times to -1; because the end time is not positive, GetElapsedTimeInSeconds
        /// reads the live clock until StopTimer runs again.
        /// </summary>
        public void ResetTimer()
        {
            _gameStartTime = -1;
            _gameEndTime = -1;
        }
        
        /// <summary>
        /// Stores the bench position under its type, so a later bench of the same type overwrites
        /// the earlier one.
        /// </summary>
        public void RegisterDugout(Bench dugout)
        {
            Dugouts[dugout.Type] = dugout.GetPosition();
        }
        
        /// <summary>
        /// Writes Vector3.zero into the entry rather than removing it, so later lookups for that
        /// type return the zero vector.
        /// </summary>
        public void UnregisterDugout(Bench dugout)
        {
            Dugouts[dugout.Type] = Vector3.zero;
        }
    }
}
