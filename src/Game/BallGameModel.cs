using System;
using System.Collections.Generic;
using UnityEngine;
using GameFramework;
using GameFramework.debug;


namespace Game
{
	/// <summary>
	/// represents model state for a 1v1 Baseball game
	/// </summary>
	public partial class BallGameModel : ManagerSingleton<BallGameModel>, IStateSyncedObject
	{
		#region Constants
		/// <summary>
		/// The mercy rule uses this as a run margin, not a run total. For example, a score of 12 to
		/// 2 is a lead of exactly 10. It is unsigned, so a margin derived from a subtraction must
		/// not go negative before it is compared with this value.
		/// </summary>
		public const uint kMercyRuleNumberOfRunsAhead = 10u;
		/// <summary>
		/// This counts outs per half inning. The per-play count in _currentPlayOutCount is separate
		/// and tracks only the outs made on the current play.
		/// </summary>
		public const int kOutPerInningSide = 3;
		private const float kBladesAnimDelay = 2f;
		/// <summary>
		/// Shadow distances are in world units and are chosen per view. The batting view sits close
		/// to the plate and needs only 32. The fielding view must cover the outfield, hence 130.
		/// </summary>
		private const float kBattingViewShadowDistance = 32f;
		private const float kFielingViewShadowDistance = 130f;
		/// <summary>
		/// Unlike its neighbours this constant uses the underscore field style, but it is still a
		/// compile-time constant. It cannot be tuned from the inspector the way _postPlayIdleTime
		/// can.
		/// </summary>
		private const float _playEndTimer = 1f;
		#endregion

		#region Fields
		[SerializeField]
		private BoxCollider _strikeZoneCollider;
		[SerializeField]
		private SharedNoDoubterCameraConstants _noDoubterCameraConstants;
		/// <summary>
		/// A value of -1 marks a time that has not been recorded yet. Any elapsed-time calculation
		/// has to check for -1 first, or a game that has not started would report a negative
		/// duration.
		/// </summary>
		private float _gameStartTime = -1f;
		private float _gameEndTime = -1f;
		/// <summary>
		/// This holds MonoBehaviours created for this game so they can be removed together at
		/// teardown. Anything added here must stay a live object until it is destroyed.
		/// </summary>
		private List<MonoBehaviour> objectsToDestroy = new List<MonoBehaviour>();
		[SerializeField]
		private eAiDifficulty _aiDifficulty = eAiDifficulty.Medium;
		[SerializeField]
		private DifficultyConstants _difficultyConstants;
		private bool _isForceWinEnabled;
		[SerializeField]
		private FieldDimensionConstants _fieldDimensionConstants;
		[SerializeField]
		private BatConstants _batConstants;
		[SerializeField]
		private BallPhysicsContext _ballPhysicsContext;
		[SerializeField]
		private BallPhysicsContext _thrownBallPhysicsContext;
		[SerializeField]
		private CatchErrorConstants _catchErrorConstants;
		[SerializeField]
		private BaseRoundingContext _baseRoundingContext;
		[SerializeField]
		private RunDownContext _runDownContext;
		[SerializeField]
		private DefensivePlaybookContext _defensivePlaybook;
		[SerializeField]
		private WedgeEditorContext _wedgeEditor;
		[SerializeField]
		private DefensiveShiftingContext _defensiveShifting;
		[SerializeField]
		private DifficultyContext _difficultyContext;
		[SerializeField]
		private RunningConstants _runningConstants;
		[SerializeField]
		private FielderConstants _fielderConstants;
		[SerializeField]
		private InfieldFlyRuleConstants _infieldFlyRuleConstants;
		[SerializeField]
		private AnimationConstants _animationConstants;
		[SerializeField]
		private AttributeEditorContext _attributeContext;
		[SerializeField]
		private BattingInputContext _battingInputContext;
		[SerializeField]
		private UmpireConstants _umpireconstants;
		[SerializeField]
		private RankModeConstants _rankModeConstants;
		[SerializeField]
		private SwingContext _swingContext;
		[SerializeField]
		private float _prePitchIdleTime = 1f;
		[SerializeField]
		private float _postPlayIdleTime = 1f;
		[SerializeField]
		private float _noRunnersOnResetDelay = 2f;
		[SerializeField]
		private float _runnersOnResetDelay = 2f;
		[SerializeField]
		private float _battingModeResetDelay = 0.5f;
		/// <summary>
		/// The no-doubter delay is longer than the normal reset delay of 0.5 s. This leaves time
		/// for its camera sequence, which takes its tuning from _noDoubterCameraConstants.
		/// </summary>
		[SerializeField]
		private float _battingModeResetDelayNoDoubter = 1.8f;
		[SerializeField]
		private float _playHomeRunSequenceDelay = 1.5f;
		private bool _isNoDoubter;
		[SerializeField]
		private float _battingModeResetDelayHomeRun;
		[SerializeField]
		private float _battingModeResetDelayWalk = 2f;
		[SerializeField]
		private float _battingModeResetDelayOut = 2f;
		[SerializeField]
		private Base _basePrefab;
		[SerializeField]
		private Transform[] _defenseDefaultPositions;
		[SerializeField]
		private Transform[] _defensePositionsWithRunnerOn;
		[SerializeField]
		private Transform[] _defaultUmpireTransforms;
		[SerializeField]
		private Transform[] _fielderBasePositions;
		[SerializeField]
		private Transform[] _runnerBasePositions;
		/// <summary>
		/// Each entry is a distance from a base, in world units. The array holds two entries by
		/// default, so code that indexes it must not assume a longer length unless the serialized
		/// data provides one.
		/// </summary>
		[SerializeField]
		private float[] _coverDistanceFromBase = new float[] { 3f, 6f };
		[SerializeField]
		private Transform _leftHandedBatterPosition;
		[SerializeField]
		private Transform _rightHandedBatterPosition;
		[SerializeField]
		private Transform _cutoffAnchor;
		[SerializeField]
		private ThrowLocation _pitchOutLocation;
		[SerializeField]
		private ThrowLocation _cutoffLocation;
		/// <summary>
		/// The cutoff distance is in world units. _cutoffAnchor and _cutoffLocation give the point
		/// a cutoff play refers to.
		/// </summary>
		[SerializeField]
		private float _cutoffDistance = 45f;
		[SerializeField]
		private PositionStatsList _positionStatsList;
		[SerializeField]
		private ExtremeFoulDetector _extremeFoulDetector;
		[SerializeField]
		private ExtremeFoulDelays _extremeFoulDelays;
		private bool _usingScreenWipeForIntro;

		/// <summary>
		/// Each public action starts as an empty delegate, so it can be invoked without a null
		/// check even when nothing has subscribed. Setting one of these fields to null would break
		/// that.
		/// </summary>
		public System.Action OnNeedToForcePitcherSelect = delegate {};
		public System.Action OnForceAIPitcherSelect = delegate {};
		public System.Action<PlayerData> OnAiPitcherSelect = delegate {};
		public System.Action<PlayerData> OnAiBatterSelect = delegate {};
		public System.Action OnAiBatterReadyToListen = delegate {};

		private System.Action _onEndPlay;
		private TeamSide _forfeitTeam;
		private eForfeitType _forfeitType = eForfeitType.NotForfeit;
		private IExecute _executor;
		private int _winPitcherId;
		private int _losePitcherId;
		private int _savePitcherId;
		private int _homeTeamCurrentBatterIndex;
		private int _awayTeamCurrentBatterIndex;
		private eThrowLocation _throwTargetLocation;
		private int _currentHomeRunTotal;
		/// <summary>
		/// This has one slot per team, two in all. Its index must map to a team consistently
		/// wherever it is read or written.
		/// </summary>
		private bool[] _pitcherHasFacedOneBatter = new bool[2];
		private int _currentPlayOutCount;
		public bool HasBallTouchedGround;
		/// <summary>
		/// The value None means the ball is still live. Any other value is the reason the play was
		/// stopped, which is reported through OnBallDead.
		/// </summary>
		private eDeadBallType _deadBallType = eDeadBallType.None;
		/// <summary>
		/// These private delegates also start empty, so they can be invoked safely before anything
		/// registers with them.
		/// </summary>
		private StrikeCountDelegate _strikeCountDelegate = delegate {};
		private OnBallPitched _onBallPitched = delegate {};
		private OnBallThrown _onBallThrown = delegate {};
		private UniformInfo _homeUniform = new UniformInfo();
		private UniformInfo _awayUniform = new UniformInfo();
		private AIPitcherSubstitutionController _aiPitcherSubstitutionController;
		private AIBatterSubstitionController _aiBatterSubstitutionController;
		private OfficialScorer _officialScorer;
		private GameInProgress _gameInProgress;
		private bool _gameInProgressForceEndPlay;
		private bool _forcedPitcherSub;
		private bool alreadyFilled;
		private bool __stealAttemptOngoing;
		private bool _isHomeRunSequencePlaying;
		private bool __duringPickOffPlay;
		private bool __wasBallPitched;
		private bool _showInfoTip;
		private bool __isPauseButtonPressAllowed;
		private eHitType __hitType = eHitType.None;
		private List<ISimulationObject> _simulationObjects;
		private bool _didRunnerAdvance;
		private bool _wasFieldersChoice;
		public bool ScoreboardTransitionOutComplete;
		/// <summary>
		/// Both team sides are present from the start, set to the origin. This lets readers index
		/// by TeamSide without a missing-key exception before the real dugout positions are
		/// assigned.
		/// </summary>
		public Dictionary<TeamSide, Vector3> Dugouts = new Dictionary<TeamSide, Vector3>
		{
			{ TeamSide.Home, Vector3.zero },
			{ TeamSide.Away, Vector3.zero }
		};
		private bool _alwaysPitchStraight;
		private bool _batterDontMove;
		private bool _batterAlwaysHitTheBall;
		private bool AlwaysThrowStrikes;
		[SerializeField]
		private AIPitcherConstants _aiPitcherConstants;
		[SerializeField]
		private AIBatterConstants _aiBatterConstants;
		private bool _waitForClientSync;
		private bool _syncPacketRPCSent;
		private bool _isContinuingGameInProgress;
		private GameObject pitchersMound;
		private GameFramework.Task _homeRunSequenceTasks;
		private bool _timerIsStarted;
		private ISimulationObject cachedSimObject;
		private int cachedRunnerCount;
		#endregion

		#region Debug
		/// <summary>
		/// The DebugMenuInspect fields below are exposed to the debug console menu under the given
		/// label and category. Fields that are also serialized keep their value in the scene or
		/// prefab.
		/// </summary>
		[DebugMenuInspect("Current Inning", "No Category")]
		private uint _currentInningCheat;
		[DebugMenuInspect("No AI fielder reaction cheat", "No Category")]
		private bool _noAIFielderReactionCheat;
		[DebugMenuInspect("Show pitcher sub debug info", "No Category")]
		[SerializeField]
		private bool _showPitcherSubDebugInfo;
		[DebugMenuInspect("Show stat change debug info", "No Category")]
		[SerializeField]
		private bool _showStatsChangesDebug;
		[DebugMenuInspect("Infinite fielding cheat", "No Category")]
		[SerializeField]
		private bool _infiniteFieldingCheat;
		[DebugMenuInspect("No end half inning", "No Category")]
		[SerializeField]
		private bool _noEndHalfInnind;
		[DebugMenuInspect("Batter no swing", "No Category")]
		[SerializeField]
		private bool _batterNoSwing;
		[SerializeField]
		[DebugMenuInspect("AI Always steal cheat", "No Category")]
		private bool _alwaysStealCheat;
		[DebugMenuInspect("Always error cheat", "No Category")]
		[SerializeField]
		private bool _alwaysErrorCheat;
		#endregion

		#region Events
		#region Game manager related
		// Called when the focused fielder changes
		public event System.Action<Fielder> OnFocusedFielderChanged = delegate {};
		// Called when the game needs half innig over event
		public event System.Action OnHalfInningOver = delegate {};
		// Called when the game needs half innig changed event
		public event System.Action OnHalfInningChanged = delegate {};
		// Called when the game needs game over event
		public event System.Action<TeamSide, eForfeitType> OnGameOver = delegate {};
		// Called when the game needs game forfeit event
		public event System.Action OnGameForfeit = delegate {};
		// Called when the game model needs to do animations reset
		public event System.Action OnAnimationReset = delegate {};
		// Called when the game model needs to do player objects reset
		public event System.Action<bool, bool> OnPlayReset = delegate {};
		#endregion
		#region Intro and Outro events
		// Called when the game model begins the transition in of this game
		public event System.Action OnIntroStarted = delegate {};
		// Called when the game model begins to finish this game
		public event System.Action OnOutroStarted = delegate {};
		// Called when the game model has finished this game
		public event System.Action OnOutroDone = delegate {};
		#endregion
		#region Play events
		// Called when the game model begins the play
		public event System.Action OnPlayStarted = delegate {};
		// Called when the game model decides the play is a fielder is going for infield fly
		public event System.Action OnInfieldFly = delegate {};
		// Called when a fielder is going to Tag a base
		public event System.Action<Fielder, eThrowLocation> OnFielderTagBase = delegate {};
		// Called when a fielder is going to cutoff the ball
		public event System.Action<Fielder> OnFielderIsCutoff = delegate {};
		// Called when a runner is stealing a base
		public event System.Action<eBaseType, Runner> OnRunnerStealingBase = delegate {};
		// Called when the game model needs to restore GameInprogress
		public event System.Action OnRestoreInProgressGame = delegate {};
		// Called when the game needs to sync scoreboard
		public event System.Action OnSyncScoreboard = delegate {};
		// Called when the game model needs to autosave
		public event System.Action<GameInProgress, System.Action, bool> OnAutosaveTriggered = delegate {};
		// Called when the game model needs to finish this game
		public event System.Action OnGameFinished = delegate {};
		// Called when player need to leave game
		public event System.Action OnLeaveGame = delegate {};
		// Called when the break between half innings starts
		public event System.Action OnBetweenHalfInningStarted = delegate {};
		// Called when a runner is out
		public event System.Action<Runner, eOutType, int> OnOut = delegate {};
		// Called when a fielder is "close" to catching the ball, but closer inspection confirms failure
		public event CatchFailed OnCatchFailed = delegate {};
		// Called when a runner has reached a base
		public event System.Action<Runner, eBaseType> OnRunnerTouchedBase = delegate {};
		// Called when consoleAchivement reached
		public event System.Action<int> OnConsoleAchievementReached = delegate {};
		// Called when a runner ends up safe
		public event System.Action<Runner, eBaseType> OnSafeCall = delegate {};
		// Called when there is a run scored
		public event System.Action<int> OnRunScored = delegate {};
		// Called when a runner is attempting to steal
		public event System.Action<eBaseType, Runner> OnStealAttempt = delegate {};
		// Called when a run down started
		public event System.Action<eBaseType, eBaseType, Runner> OnRunDownStarted = delegate {};
		// Called when a run down ended
		public event System.Action<Runner> OnRunDownEnded = delegate {};
		// Called when an AI initiated a run down leads to the ball being released toward the AI
		public event System.Action<eBaseType, eBaseType> OnRunDownThrowPointReached = delegate {};
		// Called when a pitch motion started
		public event System.Action OnPitchMotionStarted = delegate {};
		// Called when a fielder is going to attempt a pick off
		public event System.Action<eThrowLocation> OnPickOffIntent = delegate {};
		// Called when a fielder threw a pick off attempt
		public event System.Action<eThrowLocation> OnPickOffPerformed = delegate {};
		// Called when the game model wants to do kill the ball
		public event System.Action<eDeadBallType> OnBallDead = delegate {};
		// Called when a player caught a foul ball before the ball hit the ground
		public event System.Action OnFoulTip = delegate {};
		// Called when the ball is hit
		public event System.Action<eHitType, eDefensePosition> OnBallHit = delegate {};
		// Called when an overthrow occurs
		public event System.Action<eThrowLocation, Vector3> OnOverthrow = delegate {};
		// Called when the system determines a ball thats hit is a fair ball after bouncing over the foul ball line
		public event System.Action OnBallFellInPlay = delegate {};
		// Called when the system has determined that a fielder will do a throwing play
		public event BallThrownAttempt OnBallThrownAttempt = delegate {};
		// Called when a fielder catches the ball
		public event System.Action<Fielder> OnBallCaught = delegate {};
		// Called when fielder was ended his catch animation
		public event System.Action<Fielder> OnBallCatchEnded = delegate {};
		// Called when an AI runner has been told to run to the next base
		public event System.Action<Runner, bool, bool, bool> OnRunToNextBase = delegate {};
		// Called when an AI runner has been told to return to their previous base
		public event System.Action<Runner, eThrowLocation, bool> OnReturnToPreviousBase = delegate {};
		// Called when an fielder is going to cover the base
		public event System.Action<eDefensePosition, eBaseType> OnDefendBase = delegate {};
		// Called when system call ForceAIControol
		public event System.Action<RBIAgent> OnForceAIControll = delegate {};
		// Called when system call ReleaseAIControol
		public event System.Action<RBIAgent> OnReleaseAIControll = delegate {};
		// Called when system call SetAssistedFielding
		public event System.Action<bool> OnSetAssistedFielding = delegate {};
		// Called when system call SetAutomaticFielding
		public event System.Action<bool> OnSetAutomaticFielding = delegate {};
		// Called when the game model initiates pitch
		public event System.Action OnPitchStarted = delegate {};
		// Called when the ball is caught by catcher
		public event System.Action OnPitchCaught = delegate {};
		// Called when the game model wants to present a result based on the pitch
		public event System.Action<PlayResult> OnPitchResult = delegate {};
		// Called when the game model all events about pitch
		public event System.Action<PitchData> OnPitch = delegate {};
		// Called when offense related event called
		public event OffenseEvent OnOffenseEvent = delegate {};
		// Called when the game model should play homerun sequence
		public event OnHomeRunSequence OnPlayHomeRunSequence = delegate {};
		
		//Called when the fielder enters AI fielding mode and should present the Press Button To Catch ui
		public event System.Action<bool, float> OnFieldingModeEnabled = delegate {};
		#endregion
		#region Substitution events
		// Called when the game model should substitute in a new pitcher
		public event System.Action<bool> OnPitcherSubstitution = delegate {};
		// Called when the game model should substitute in a new player as a fielder
		public event System.Action<eDefensePosition> OnFielderSubstitution = delegate {};
		// Called when the game model should substitute in a new player as a runner
		public event System.Action<eBaseType, int, int> OnRunnerSubstitution = delegate {};
		// Called when the game model should substitute in a new batter
		public event System.Action OnBatterSubstitution = delegate {};

		// Called when setup has completed
		public event System.Action OnSetupCompleted = delegate {};
		// Called when unsetup has completed
		public event System.Action OnUnsetupCompleted = delegate {};
		#endregion
		#endregion

		#region Properties
		/// <summary>
		/// These hold base colliders assigned at runtime rather than serialized, so they may be
		/// null until setup assigns them.
		/// </summary>
		public GameObject FirstBaseColliderGameObject { get; set; }

		public GameObject ThirdBaseColliderGameObject { get; set; }

		public SharedNoDoubterCameraConstants NoDoubterCameraConstants
		{
			get { return _noDoubterCameraConstants; }
		}

		public BoxCollider StrikeZoneCollider
		{
			get { return _strikeZoneCollider; }
		}

		public float StrikeZoneColliderWidth
		{
			// Returns the collider's local z size, so "width" here is measured along the
			// collider's z axis, not x; this assumes the collider is rotated so that z runs across
			// the plate.
			get { return _strikeZoneCollider.size.z; }
		}

		public float StrikeZoneColliderDepth
		{
			// Returns the local x size, the counterpart of the width above. Swapping the two axes
			// would flip the zone's width and depth for any code that checks pitch location
			// against them.
			get { return _strikeZoneCollider.size.x; }
		}
		#endregion
	}
}
