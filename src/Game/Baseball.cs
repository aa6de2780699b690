/*
 * Runs the single game ball. It holds the ball's state (pitched, hit, thrown, caught or hit
 * batter) and builds a new BaseballTrajectory whenever the ball comes off the bat, is thrown, is
 * dropped or bounces off the batter. Each logic tick it updates the shadow, the landing indicator
 * and the ball's scale. Init must run before Execute, because Init registers Execute on the
 * executer's logic event and creates the wobble effect. On the authoritative side, Init also
 * creates the bounce detector and subscribes to model events, and Dispose undoes that
 * registration. The authoritative side runs the state machine and publishes changes through
 * SendServerToClientRPC and SerializeNetworkView, while network observers only read that stream
 * and lerp toward the received position.
 */
using UnityEngine;
using System;
using GameFramework;
using GameFramework.debug;
using BehaviorDesigner.Runtime;
using Facebook.Unity;
using System.IO;

namespace Game {
/// <summary>
/// Awake fetches both of these components with GetComponent without a null check, so both
/// attributes make sure they exist on the same GameObject.
/// </summary>
[RequireComponent(typeof(Sellaria_EventReceiver))]
[RequireComponent(typeof(BaseballStateMachine))]
public class Baseball : Sellaria_GameObject, IDisposable, IStateSyncedObject, ISimulationObject
{
	/// <summary>
	/// Set only inside this class through the private CurrentState setter. IsPitched, IsHit,
	/// IsCaught and IsThrown compare against it, and SetScale picks the ball and shadow scales from
	/// it.
	/// </summary>
	public enum BallState
	{
		None,
		Hit,
		Thrown,
		Caught,
		Pitched,
		HitBatter
	}

	public delegate void PitchDataChange();

	/// <summary>
	/// Starts with an empty handler, so raising it never needs a subscriber. The PitchData setter
	/// raises it on every assignment, including the null that PitchReset assigns.
	/// </summary>
	public event PitchDataChange OnPitchDataChange = delegate() {};
	
	/// <summary>
	/// Stopped compares the squared velocity against this value squared, so the ball counts as
	/// stopped at any speed of 0.01 or less, and also when it has no trajectory.
	/// </summary>
	private const float kMovingEpsilon					= 0.01f;
	public	static readonly float kBallRadius				= 0.05f;
	/// <summary>
	/// Vertical position given to the shadow and the indicator by GetGroundPosition, and to the
	/// static indicator spot in UpdateIndicator, so they sit just above the ground.
	/// </summary>
	public 	static		float kIndicatorHeight				= 0.07f;
	private const float kMaxCatchHeight					= 2.0f; // Enough for a high fly out to center in a large stadium
	/// <summary>
	/// Compared with the result of Vector2.Angle, which is in degrees between 0 and 180, in
	/// TrajectoryIsConsiderFoul.
	/// </summary>
	private const float kAngleToConsiderFarFoul			= 50; // in degreess
	private const float _syncThreshold					= 10.0f;
	/// <summary>
	/// These limits are passed as ranges to the compression helpers in SerializeNetworkView and
	/// DeserializeNetworkView. Each field must use the same limit on both sides, or the decoded
	/// values come out scaled wrongly.
	/// </summary>
	private const short kMaxBallDistance				= 256;
	private const short kMaxBallScale					= 8;
	private const short kMaxBallMeshScale				= 16;
	private const short kMaxIndicatorScale				= 128;
	private const short kMaxShadowScale					= 16;
	private const short kMaxBallVelocity				= 256;

	/// <summary>
	/// OnPlayReset parks the ball here, far below the field, between plays.
	/// </summary>
	private static readonly Vector3 _resetPosition		= new Vector3( 0.0f, -500.0f, 0.0f );

	[SerializeField] private float 	_targetBallHeight 					= 1.0f; // The height the ball is aimed at when pitched.
	[SerializeField] private float 	_hitByPitchBounceSpeed 				= 5.0f;
	[SerializeField] private float 	_catchDroppedSpeedMin 				= 0.3f;// Speed range the ball bounces at when dropped after being caught.
	[SerializeField] private float 	_catchDroppedSpeedMax 				= 0.5f;
	[SerializeField] private float 	_fieldingScale 						= 2.0f;
	[SerializeField] private float 	_pitchingScale 						= 1.3f;
	[SerializeField] private float 	_shadowFieldingScale 				= 2.0f;
	[SerializeField] private float 	_indicatorMinimalScale 				= 6.0f;
	[SerializeField] private float 	_indicatorScaleByHeight				= 2.0f;
	[SerializeField] private float 	_foulTipThresholdTimeInSec			= 0.6f;
	[SerializeField] private Shader _battingViewShader;
	[SerializeField] private Shader _fieldingViewShader;
	[SerializeField] private BallConstants _constants;
	[SerializeField] private Vector3 _batVelocityCheat;
	[SerializeField] private Vector3 _lastBatVelocity;

	[SerializeField] private FieldSide _landingSide;	// Early identification of fair balls. The side that the ball lands on.
	
	private BallState				_currentState;
	private Vector3 				_initialScale;
    private Vector3 				_shadowInitialScale;
	/// <summary>
	/// The next three fields hold where and until when the Static height indicator stays pinned.
	/// UpdateIndicatorForBestCatcher fills them once per play, and OnPlayReset clears the flag so
	/// the next play computes them again.
	/// </summary>
	private bool					_staticIndicatorSetForBestCatcher;
	private float					_staticIndicatorTime;
	private Vector2					_staticIndicatorPosition;	
	
   	[SerializeField] private Transform	 _visualTransform;
	[SerializeField] private GameObject	 _mesh;
    private Vector3 		 _initialMeshScale;

    [SerializeField] private GameObject	 _shadow;
	private Quaternion 		 _initialShadowRotation;

	[SerializeField] private GameObject	 _indicator;
	private Quaternion 		 _initialIndicatorRotation;
	
	[SerializeField] private ParticleSystem _bounceParticle;
	private bool 			 _alwaysHitHomeRun;
	private bool 			 _hasMissedThrowTarget;
	private bool 			 _wasOverThrown;
	
	private bool 			 _isFoulTipPossible;
	private bool 			 _isFoulTip;
	
	/// <summary>
	/// Written through the Trajectory property, whose setter has side effects.
	/// TrajectoryIsConsiderFoul reads the field directly.
	/// </summary>
	private BaseballTrajectory __trajectory;
	private BaseballStateMachine		  _stateMachine;
	private Sellaria_EventReceiver _eventReceiver;

	[DebugMenuInspect( "No name", "No Category" )]
	private PitchData _pitchData;

	private IExecute _executer;
	
	public bool IsFoulPoleHomeRun;
	
	private Fielder __owner;

	/// <summary>
	/// Last indicator availability. The authoritative side compares it each tick to send an RPC
	/// only when it changes. Observers set it from RPC_SetIndicatorAvailability.
	/// </summary>
	private bool	_isIndicatorAvailable;
	/// <summary>
	/// Lerp fraction from _syncPreviousPosition to _syncLatestPosition. It is reset to zero on each
	/// received state update and advanced in InterpolatePosition.
	/// </summary>
	private float	_syncTime;
	/// <summary>
	/// Squared once in Awake so that CheckOverThrowWithinRange can compare it with sqrMagnitude
	/// without taking a square root.
	/// </summary>
	private float	overthrowBaseRadiusSqr;
	private Vector3	_syncPreviousPosition = Vector3.zero;
	private Vector3	_syncLatestPosition = Vector3.zero;
	
	public CatchData CatchData { get; set; }
	
	public BallConstants	Constants		{ get { return _constants; } }
	
	public Vector3			LastBatVelocity { get { return _lastBatVelocity; } }
	
	public FieldSide LandingSide {
		get { return _landingSide; }
		set { _landingSide = value; }
	}
	
	public float			TargetBallHeight{ get { return _targetBallHeight; } }
	
	[DebugMenuInspect( "No name", "No Category" )]
	public BallState CurrentState {
		get { return _currentState; }
		private set { _currentState = value; }
	}

	[DebugMenuInspect( "No name", "No Category" )]
	private bool IsPitched { get { return CurrentState == BallState.Pitched; } }
	[DebugMenuInspect( "No name", "No Category" )]
	public bool IsHit { get { return CurrentState == BallState.Hit; } }
	[DebugMenuInspect( "No name", "No Category" )]
	public bool IsCaught { get { return CurrentState == BallState.Caught; } }
	[DebugMenuInspect( "No name", "No Category" )]
	public bool IsThrown { get { return CurrentState == BallState.Thrown; } }
	
	[DebugMenuInspect( "No name", "No Category" )]
	public int CatchCount { get; private set; }

	public Transform	VisualTransform		{ get { return _visualTransform; } }
	public GameObject	Mesh 				{ get { return _mesh; } }
	private GameObject	Shadow 				{ get { return _shadow; } }
	private GameObject	Indicator 			{ get { return _indicator; } }

	public bool AlwaysHitHomeRun {
		get { return _alwaysHitHomeRun; }
		set{ _alwaysHitHomeRun = value; }
	}

	public bool HasMissedThrowTarget { get { return _hasMissedThrowTarget; } }
	
	public bool WasOverThrown {
		get { return _wasOverThrown; }
		set { _wasOverThrown = value; }
	}
	
	public BaseballTrajectory Trajectory {
		get { return __trajectory; }
		// Replacing an existing trajectory, even with another non-null one, clears CatchData and
		// stops the fly-ball sound. The sound then restarts only if the new trajectory's peak
		// reaches the sound's MinHeight, so every CreateNewTrajectory call re-evaluates it.
		set { 
			if( Trajectory != null )
			{
				CatchData = null;
				ManagerSingleton<AudioScripts>.Instance.GameplayFlyBall.Stop( 0.0f );
			}
			__trajectory = value;
			if( Trajectory != null && Trajectory.GetMaxHeight() >= ManagerSingleton<AudioScripts>.Instance.GameplayFlyBall.MinHeight )
			{
				ManagerSingleton<AudioScripts>.Instance.GameplayFlyBall.Play();
			}
		}
	}

	/// <summary>
	/// True only while the ball is in the Pitched state with pitch data whose DropBall flag is
	/// false. With no PitchData it is false.
	/// </summary>
	public bool Hittable {
		get
		{
			bool hittable = false;
			if( PitchData != null && IsPitched )
			{
				hittable = !PitchData.DropBall;
			}
			return hittable;
		}
	}
	
	public bool IsFoulTipPossible {
		// The stored flag is masked by the bounce detector, so once the ball has fallen in play no
		// foul tip is possible, whatever the stored value.
		get { return _isFoulTipPossible && !BounceDetector.FellInPlay; }
		private set { _isFoulTipPossible = value; }
	}
	
	public bool IsFoulTip {
		get { return _isFoulTip; }
		private set { _isFoulTip = value; }
	}

	public Vector3 PitchVelocity { get; private set; }
	public Vector3 PitchRight { get { return ManagerSingleton<BallGameModel>.Instance.StrikeZoneCollider.transform.right; } }
	public Vector3 PitchReleasePoint { get; private set; }
	public float PitchRubberRatio { get; private set; }
	public BaseballBounceDetector BounceDetector { get; private set; }
	
	public PitchData PitchData {
		get { return _pitchData; }
		set  { 
			// Raises OnPitchDataChange on every assignment, even when the same object or null is
			// assigned again.
			_pitchData = value;
			if( OnPitchDataChange != null )
			{
				OnPitchDataChange();
			}
		}
	}	
	
	public enum eThrowTargetType
	{
		None,
		Base,
		Fielder
	}
	
	public eThrowLocation  	ThrowLocation    { get; private set; }
	public Vector3 			ThrowTarget 	 { get; private set; }
	
	public BaseballWobble WobbleEffect { get; private set; }
	
	public float FoulDetectionRadius { get; private set; }
	public float BattingViewRadius { get; private set; }
	
	public bool EnteredStrikeZone { get; private set; }
	
	public float LateralSpeed { get; set; }

	public eFoulTrigger 	FoulTrigger      { get; private set; }
	public float        	FoulIntersectionTime { get; private set; }
	
	/// <summary>
	/// Never true while the ball is Pitched. Otherwise it is true when the ball is caught, when the
	/// model reports the ball dead, or when the ball is thrown in an online game mode.
	/// </summary>
	public bool IsReadyToEndPlay {
		get {
			return CurrentState != BallState.Pitched && 
				   ( CurrentState == BallState.Caught ||
					 ManagerSingleton<BallGameModel>.Instance.IsBallDead ||
				     ( CurrentState == BallState.Thrown &&
					   GameModeExt.IsOnline( ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode ) ) );
		}
	}

	/// <summary>
	/// A fair ball that fell in play and whose trajectory ends outside the field while nobody holds
	/// it.
	/// </summary>
	public bool IsGroundRuleDouble {
		get { return Trajectory != null && 
					 FoulTrigger == eFoulTrigger.None &&
					 BounceDetector != null &&
					 BounceDetector.FellInPlay &&
					 Trajectory.TerminateOutside &&
					 Owner == null; }
	}
	
	/// <summary>
	/// A fair ball with no owner that did not fall in play and never bounces inside. It also needs
	/// either no catch attempt or a missed catch.
	/// </summary>
	public bool IsHomeRun {
		get { return BounceDetector != null && !BounceDetector.FellInPlay &&
 					 Trajectory != null &&
					 FoulTrigger == eFoulTrigger.None &&
					 !Trajectory.BounceInside &&
			         (CatchData == null || CatchData.MissCatch) &&
 					 Owner == null;
			}
	}
	
	public bool IsCloseToFoulPole { get; private set; }
	
	/// <summary>
	/// Evaluated at the simulation's current play time. It is zero without a trajectory, which
	/// makes Stopped true.
	/// </summary>
	public Vector3 Velocity { get { return Trajectory != null ? Trajectory.GetTangentialVelocity( ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime ) : Vector3.zero; } }
	public bool Stopped { get { return Velocity.sqrMagnitude <= kMovingEpsilon*kMovingEpsilon; } }
	public Fielder Owner { 
		get { return __owner; } 
		// Assigning the current owner again does nothing. On a real change, the previous fielder's
		// attachedHand is reset to None before the new owner is stored.
		private set {
			if( value != __owner )
			{
				if( __owner != null )
					__owner.attachedHand = Fielder.eAttachedHand.None;
				
				__owner = value;
			 	UpdateShader();
			}
		}
	}
	
	public bool IsBareHandedCatch { get; private set; }
	
	// Lateral acceleration
	public float LateralAcceleration { get; set; }

	public Vector3 NetworkFirstBounce { get; private set; }
	public Vector3 NetworkEndPosition { get; private set; }
	
	/// <summary>
	/// Starts the state machine in BaseballStateInitial and subscribes to pause changes.
	/// Registration for logic ticks happens later, in Init.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		CurrentState = BallState.None;
		
		_stateMachine = GetComponent<BaseballStateMachine>();
		_stateMachine.SetStartState( typeof( BaseballStateInitial ) );
		_stateMachine.StartStateMachine();

		_eventReceiver = GetComponent<Sellaria_EventReceiver>();
		ManagerSingleton<SimulationManager>.Instance.OnPauseChanged += OnPauseChanged;
		overthrowBaseRadiusSqr = ManagerSingleton<BallGameModel>.Instance.FielderConstants.LeadingThrowDistanceFromBaseMaxRadius * ManagerSingleton<BallGameModel>.Instance.FielderConstants.LeadingThrowDistanceFromBaseMaxRadius;
	}

	/// <summary>
	/// Only touches singletons that still report IsValid, since they may already be gone during
	/// scene teardown. The PlayerFactory is told about the destruction just as OnNetworkInstantiate
	/// told it about the creation.
	/// </summary>
	protected override void OnDestroy()
	{
		if( ManagerSingleton<PlayerFactory>.IsValid() )
		{
			ManagerSingleton<PlayerFactory>.Instance.OnInstanceDestroyed( this );
		}
		
		if( ManagerSingleton<SimulationManager>.IsValid() )
		{
			ManagerSingleton<SimulationManager>.Instance.OnPauseChanged -= OnPauseChanged;
		}
				
		base.OnDestroy();
	}
	
	/// <summary>
	/// Pausing pauses the fly-ball sound and sets the Gameplay category to zero. Resuming restores
	/// the user's SFX volume, or 1 when no session, user or options exist. While the model reports
	/// a home run, the category volume is left as it is.
	/// </summary>
	public void OnPauseChanged( bool pause, bool comeFromPauseMenu )
	{
		float soundVolume = 0.0f;
		if( pause )
		{
			ManagerSingleton<AudioScripts>.Instance.GameplayFlyBall.Pause();
			soundVolume = 0.0f;
		}
		else
		{
			ManagerSingleton<AudioScripts>.Instance.GameplayFlyBall.Resume();
			if( ManagerSingleton<GlobalData>.Instance.Session != null &&
			    ManagerSingleton<GlobalData>.Instance.Session.MainUser != null &&
			    ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options != null )
			{
				soundVolume = ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.SfxVolumeValue;
			}
			else
			{
				soundVolume = 1.0f;
			}
		} 
		 
		if( !ManagerSingleton<BallGameModel>.Instance.IsBallHomeRun )
		{
			AudioController.SetCategoryVolume( "Gameplay", soundVolume );
		}
	}
	
	/// <summary>
	/// Observers skip caching the initial scales, computing radii, creating the BounceDetector and
	/// subscribing to model and camera events. BounceDetector therefore stays null on observers,
	/// and only the authoritative side may call the methods that use it.
	/// </summary>
	public void Init( IExecute executer ) 
	{ 
		_executer = executer;
		_executer.OnLogic += Execute;
		WobbleEffect = new BaseballWobble( this );
		_initialIndicatorRotation = Indicator.transform.rotation;
		_initialShadowRotation = _shadow.transform.rotation;

		if( !IsNetworkObserver )
		{
			_initialScale = GetTransform_Scale();
			_shadowInitialScale = _shadow.transform.localScale;
			_initialMeshScale = _mesh.transform.localScale;

			SphereCollider strikeZoneCollider = GetComponent<SphereCollider>();
			// World-scaled radius of the sphere collider. For example, a lossyScale.x of 0.1 with
			// a collider radius of 0.5 gives 0.05. BattingViewRadius is likewise half the ball's
			// own world scale.
			FoulDetectionRadius = _mesh.transform.lossyScale.x * strikeZoneCollider.radius;
			BattingViewRadius = transform.lossyScale.x * 0.5f;

			BounceDetector = new BaseballBounceDetector( ManagerSingleton<BallGameModel>.Instance );
			ManagerSingleton<BallGameModel>.Instance.OnPlayReset += OnPlayReset;
			ManagerSingleton<BallGameModel>.Instance.OnRestoreInProgressGame += OnRestoreInProgressGame;
			ManagerSingleton<BallGameModel>.Instance.OnBallDead += OnBallDead;
			ManagerSingleton<CameraManager>.Instance.OnCameraModeChanged += OnCameraModeChanged;
		}

		// Seeds the availability from the indicator's initial active state, so the first
		// UpdateIndicator tick only sends an RPC if this differs.
		_isIndicatorAvailable = Indicator.activeSelf;

		ManagerSingleton<MultiplayerManager>.Instance.StateSyncNetworkView.AddStateSyncedObject( this );
	}

	/// <summary>
	/// Must follow Init, since it unsubscribes from the stored executer. Setting Trajectory to null
	/// goes through the setter and stops the fly-ball sound.
	/// </summary>
	public void Dispose()
	{
		if( !IsNetworkObserver )
		{
			if( ManagerSingleton<CameraManager>.IsValid() )
			{
				ManagerSingleton<CameraManager>.Instance.OnCameraModeChanged -= OnCameraModeChanged;
			}
			if( ManagerSingleton<BallGameModel>.IsValid() )
			{
				ManagerSingleton<BallGameModel>.Instance.OnPlayReset -= OnPlayReset;
				ManagerSingleton<BallGameModel>.Instance.OnRestoreInProgressGame -= OnRestoreInProgressGame;
				ManagerSingleton<BallGameModel>.Instance.OnBallDead -= OnBallDead;
			}

			BounceDetector = null;
		}

		WobbleEffect = null;
		_executer.OnLogic -= Execute;
		_executer = null;
		Trajectory = null;

		if( ManagerSingleton<MultiplayerManager>.IsValid() )
		{
			ManagerSingleton<MultiplayerManager>.Instance.StateSyncNetworkView.RemoveStateSyncedObject( this );	
		}
	}
	
	/// <summary>
	/// While the game is over, the ball only interpolates between innings. Otherwise the
	/// authoritative side runs the trajectory checks, the state machine, height scale and fence
	/// state. Observers lerp the position only when no fielder owns the ball, because an owned ball
	/// follows the joint it is parented to.
	/// </summary>
	public void Execute( float deltaTime ) 
	{
		if( !ManagerSingleton<BallGameModel>.Instance.IsGameOver )
		{
			if( !IsNetworkObserver )
			{
				if( Trajectory != null )
				{
					Trajectory.DebugDraw( 30 );
					UpdateFlySound();
		
					// Runs only while a thrown ball is flagged as overthrown. The check clears the
					// flag once it dispatches a miss, so the miss is reported once per throw.
					if( IsThrown && WasOverThrown )
					{
						// Check if the ball is too overthrown and bad
						CheckOverThrowWithinRange( ThrowLocationExtension.IsBase( ThrowLocation ) );
					}
				}

				_stateMachine.Execute( deltaTime );
				UpdateHeightScale();
				UpdateFence();
			}
			else if( Owner == null )
			{
				// Interpolate ball position on observers
				InterpolatePosition( deltaTime );
			}

			UpdateShadow();
			UpdateIndicator();
			WobbleEffect.Execute( ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime );
		}
		else if( ManagerSingleton<BallGameModel>.Instance.State == eBallGameState.BetweenHalfInning || 
			ManagerSingleton<BallGameModel>.Instance.State == eBallGameState.BetweenInning )
		{
			// Interpolate ball position when it goes to picker
			InterpolatePosition( deltaTime );
		}
	}

	/// <summary>
	/// Advances the lerp at kLatencyDelayFactor divided by the average latency per second. For
	/// example, a latency of 0.1 with a factor of 1 gives 10 per second, so the ball reaches the
	/// latest received position after 0.1 s. Vector3.Lerp clamps the fraction at 1, so the ball
	/// then waits there. It does nothing outside multiplayer or on the authoritative side.
	/// </summary>
	void InterpolatePosition( float deltaTime )
	{
		if( IsNetworkObserver && IsMultiplayer )
		{
			float latency = StateSyncNetworkView.AverageLatency;
            float syncSpeed = 1f / latency;

			syncSpeed *= StateSyncNetworkView.kLatencyDelayFactor;

			_syncTime += deltaTime * syncSpeed;

			Vector3 syncPosition = Vector3.Lerp( _syncPreviousPosition, _syncLatestPosition, _syncTime );

			SetPosition( syncPosition );
		}
	}

	/// <summary>
	/// target is the horizontal offset from the throw target to the ball. The dot product is
	/// positive when the ball's horizontal velocity points along that offset, meaning the ball is
	/// moving away from the target.
	/// </summary>
	public void CheckOverThrowWithinRange( bool thrownToBase )
	{
		Vector3 position = GetPosition();

		// Check the ball has been thrown but hasn't been caught yet
		Vector2 target = position.ToVector2XZ() - ThrowTarget.ToVector2XZ();
		float overthrowDotThrowTarget = Vector2.Dot( Velocity.ToVector2XZ().normalized, target.normalized );

		// Vector2.Dot( normalized, normalized ) -> 1.0f ... -1.0f

		// If our target is still in the ball's velocity direction, and the ball hasn't been caught, then it might be because of an overthrow
		if( CatchData == null && overthrowDotThrowTarget > 0.0f )
		{
			// Base throws use the full radius, and other throws use half the squared radius, about
			// 0.71 of the radius. For example, with a radius of 4, the squared value is 16: a base
			// throw counts within 4, and a throw to a fielder only within sqrt(8), about 2.83.
			if( thrownToBase == true )
			{
				// Distance less than a specified value mean that the overthrow is possible to able to reach a fielder
				if( target.sqrMagnitude < overthrowBaseRadiusSqr )
				{
					// If so, call overthward...
					ManagerSingleton<BallGameModel>.Instance.DispatchThrownBallMissedTarget( ThrowLocation );
					_hasMissedThrowTarget = true;
					WasOverThrown = false;
				}
			}
			else if( target.sqrMagnitude < ( overthrowBaseRadiusSqr * 0.5f ) )
			{
				// If so, call overthward...
				ManagerSingleton<BallGameModel>.Instance.DispatchThrownBallMissedTarget( ThrowLocation );
				_hasMissedThrowTarget = true;
				WasOverThrown = false;
			}
		}
	}

	/// <summary>
	/// Stops the fly-ball sound once play time reaches the first bounce, so it only plays while the
	/// ball is airborne.
	/// </summary>
	void UpdateFlySound()
	{
		if( ManagerSingleton<AudioScripts>.Instance.GameplayFlyBall.Playing &&
		    ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime >= Trajectory.FirstBounceTime )
		{
			ManagerSingleton<AudioScripts>.Instance.GameplayFlyBall.Stop();
		}
	}

	/// <summary>
	/// Without a best catcher or trajectory, the flag stays false and the next tick retries.
	/// Otherwise the spot is fixed for the play: the best catch time and place if the catch comes
	/// before the first bounce, else the first bounce. For a diving catch, the trajectory position
	/// at the next bounce after the catch time is used instead of the catch detail's ball position.
	/// </summary>
	void UpdateIndicatorForBestCatcher()
	{
		Fielder bestCatcher = ManagerSingleton<BallGameModel>.Instance.BestCatcher;
		
		if( bestCatcher != null && Trajectory != null )
		{
			_staticIndicatorSetForBestCatcher = true;
				
			float bestCatchTime = bestCatcher.BestCatchTime;
			if( bestCatcher.HasCatches &&
				bestCatchTime < Trajectory.FirstBounceTime )
			{
				_staticIndicatorTime = bestCatchTime;
				
				if( bestCatcher.BestCatch.CatchType == eCatchType.Diving )
				{
					_staticIndicatorPosition = Trajectory.GetPosition( Trajectory.GetNextBounceTime( bestCatchTime ) ).ToVector2XZ();
				}
				else
				{
					_staticIndicatorPosition = bestCatcher.BestCatch.MinDetail.BallPosition.ToVector2XZ();
				}
			}
			else // If bestCatcher.BestCatchTime is INFINITY (the fielders can't catch the ball) or higher than the first bounce
			{
				_staticIndicatorTime = Trajectory.FirstBounceTime;
				
				Vector3 bouncePos = Trajectory.GetPosition( _staticIndicatorTime );
				
				_staticIndicatorPosition = bouncePos.ToVector2XZ();
			}
		}
	}

	public void UpdateHeightScale()
	{
		// Grows the mesh linearly above HeightStartScale and caps it at MaxHeightScaleFactor. For
		// example, with a start of 1, ScalePerMeter 0.5 and a maximum of 3, a height of 3 gives 2,
		// and a height of 10 gives 5.5, capped to 3. At or below the start height the factor is 1.
		float relativeHeight = transform.position.y - Constants.HeightStartScale;
		float newScale = Mathf.Min( Constants.MaxHeightScaleFactor, 1.0f + Mathf.Max( 0.0f, relativeHeight ) * Constants.ScalePerMeter );
		_mesh.transform.localScale = _initialMeshScale * newScale;
	}

	void UpdateShadow()
	{
		if( Shadow.activeSelf )
		{
			// Pinned to the ball's horizontal position at indicator height with its initial
			// rotation, so the joint or hand the ball is parented to does not move or tilt it.
			Shadow.transform.position = GetGroundPosition();
			Shadow.transform.rotation = _initialShadowRotation;
		}
	}

	void UpdateFence()
    {
		if( Trajectory != null && Trajectory.LastFenceEvent != null )
		{
			// Becomes true only once play time passes the last fence event and that event was not
			// a collision, meaning the ball went past the fence. The Outside setter only reacts to
			// actual changes.
			Outside = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime >= Trajectory.LastFenceEvent.Time && !Trajectory.LastFenceEvent.Collide;
		}
	}

	[RPC]
	void RPC_SetIndicatorAvailability( bool active )
	{
		// Observers store the availability they receive, but show the indicator only if their own
		// fly-ball indicator setting is on.
		bool showIndicatorInSettings = ManagerSingleton<GlobalData>.Instance.GameSetup.IsFlyBallIndicatorOn;
		bool showIndicator = active && showIndicatorInSettings;
		_isIndicatorAvailable = active;
		Indicator.SetActive( showIndicator );
	}

	bool IsStaticIndicatorReadyToBeShown()
	{
		// Ranked and Friendly modes force the Classic setting, ignoring the user's option. Any
		// setting other than Static is always ready, while Static waits until the pinned spot is
		// computed and the ball has been hit.
		eBallHeightIndicator indicatorSetting = eBallHeightIndicator.Classic;
		if( ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Ranked && 
			ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Friendly )
		{
			indicatorSetting = ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.BallHeightIndicator;
		}

		return indicatorSetting != eBallHeightIndicator.Static ||
				( _staticIndicatorSetForBestCatcher && ManagerSingleton<BallGameModel>.Instance.WasBallHit );
	}

	void UpdateIndicator()
	{
		// Observers keep Classic here, so they never take the Static branch below and always place
		// the indicator under the ball.
		eBallHeightIndicator indicatorSetting = eBallHeightIndicator.Classic; 
		if( !IsNetworkObserver )
		{
			if( ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Ranked &&
				ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Friendly )
			{
				indicatorSetting = ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.BallHeightIndicator;
			}
		
			if( indicatorSetting == eBallHeightIndicator.Static &&
				!_staticIndicatorSetForBestCatcher )
			{
				UpdateIndicatorForBestCatcher();
			}

			// Available only for a hit ball before any catch, and hidden again for a foul ball
			// that has touched the ground. With the Off setting the indicator can be available yet
			// hidden, so observers still get the availability.
			bool isIndicatorAvailable = IsHit && 
										CatchCount == 0 &&
										IsStaticIndicatorReadyToBeShown();

			if( ManagerSingleton<BallGameModel>.Instance.IsBallFoul &&
			   	ManagerSingleton<BallGameModel>.Instance.HasBallTouchedGround )
			{
				isIndicatorAvailable = false;
			}

			bool showIndicator = isIndicatorAvailable &&
								 indicatorSetting != eBallHeightIndicator.Off;
								 
			if( _isIndicatorAvailable != isIndicatorAvailable )
			{
				SendServerToClientRPC( "RPC_SetIndicatorAvailability", RPCMode.Others, isIndicatorAvailable );
				_isIndicatorAvailable = isIndicatorAvailable;
				Indicator.SetActive( showIndicator );
			}
		}

		if( _isIndicatorAvailable )
		{
			Vector3 indicatorPos = GetGroundPosition();
			// Until the pinned time passes, the Static indicator stays at the cached spot. If the
			// ball reaches the first fence before the first bounce, it moves to the fence crossing
			// point instead. After that it follows the ball on the ground.
			if( indicatorSetting == eBallHeightIndicator.Static )
			{
				if( ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime <= _staticIndicatorTime )
				{
					indicatorPos = _staticIndicatorPosition.ToVector3XZ();
					
					if( Trajectory.FirstFenceTime < Trajectory.FirstBounceTime )
					{
						indicatorPos = Trajectory.GetPosition( Trajectory.FirstFenceTime );
					}
					indicatorPos.y = kIndicatorHeight;
				}
			}

			Indicator.transform.position = indicatorPos;
			Indicator.transform.rotation = _initialIndicatorRotation;

			// Grows with the ball's height above the indicator, with a minimum. For example, with
			// a minimum of 6 and 2 per unit, a ball 5 units above gives 10, and 2 units above
			// gives 4, raised to 6. Only the x and y axes scale.
			float yScale = Mathf.Max( _indicatorMinimalScale, ( GetPosition().y - indicatorPos.y ) * _indicatorScaleByHeight );
			Indicator.transform.localScale = new Vector3( yScale, yScale, 1.0f );
		}
	}

	public Vector3 GetGroundPosition()
	{
		Vector3 groundPosition = GetPosition();
		groundPosition.y = kIndicatorHeight;
		return groundPosition;
	}

	void OnCameraModeChanged( CameraMode mode )
	{
		// Fielding mode enlarges the ball, and batting mode restores the initial scale.
		SetScale( mode == CameraMode.Fielding );
		UpdateShader();
	}

	void SetScale( bool fielding )
	{
		// A pitched ball seen from the fielding camera uses the pitching scale instead of the
		// fielding scale. SetScale relies on the initial scales that Init cached.
		if( fielding && CurrentState == BallState.Pitched )
		{
			GetTransform().localScale = _initialScale * _pitchingScale;
		}
		else
		{
			GetTransform().localScale = fielding ? _initialScale * _fieldingScale : _initialScale;
		}

		// The shadow gets the ratio of its fielding scale to the ball's fielding scale. For
		// example, with both at 2 the ratio is 1 and the shadow keeps its initial scale. Thrown or
		// pitched balls divide it further by the camera's FieldingViewScale, in any camera mode.
		_shadow.transform.localScale = fielding ? _shadowInitialScale * ( _shadowFieldingScale / _fieldingScale ) : _shadowInitialScale;
		if( CurrentState == BallState.Thrown || CurrentState == BallState.Pitched )
		{
			_shadow.transform.localScale = _shadow.transform.localScale / ManagerSingleton<CameraManager>.Instance.CameraConstants.FieldingViewScale;
		}
	}

	protected void SetShaderOnMaterials( Renderer renderer, Shader shader )
	{
		// Uses sharedMaterials, so the shader change applies to the material assets themselves and
		// to every other renderer that shares them.
		Material[] materials = renderer.sharedMaterials;
		foreach( Material material in materials )
		{
			material.shader = shader;
		}
	}

	void OnPlayReset( bool newHalfInning, bool newBatter )
	{
		// Detaches the ball from any hand and gives ownership to the pitcher before clearing the
		// play state. Trajectory is cleared through its setter, which also drops CatchData and the
		// fly-ball sound. Every per-play flag, the throw target and the pitch data go back to
		// their defaults, so the next play starts from the same state.
		transform.parent = null;
		
		Owner = ManagerSingleton<BallGameModel>.Instance.GetFielder( eDefensePosition.ke_Pitcher );
		
		FoulTrigger = eFoulTrigger.None;
		
		_stateMachine.Reset();
		CurrentState = BallState.None;
		Trajectory = null;
		IsBareHandedCatch = false;
		SetPosition( _resetPosition );

		BounceDetector.Reset();
		CatchCount = 0;
		IsCloseToFoulPole = false;
		IsFoulPoleHomeRun = false;
		IsFoulTipPossible = false;
		IsFoulTip = false;
		LandingSide = FieldSide.None;
		WasOverThrown = false;
		_hasMissedThrowTarget = false;
		ThrowLocation = eThrowLocation.ke_None;
		ThrowTarget = Vector3.zero;
		
		PitchReset();
		
		ManagerSingleton<AudioScripts>.Instance.GameplayFlyBall.Stop();

		Outside = false;

		ShadowSetActive( false );

		_staticIndicatorSetForBestCatcher = false;
	}

	void OnRestoreInProgressGame()
	{
		// Restoring a saved game runs the same reset as a new play.
		OnPlayReset( false, false );
	}

	public void CreateNewTrajectory( Vector3 pos, Vector3 vel, float curPlayTime, float gravity, BallConstants consts, bool slowDown, bool slowBeforeFence, System.Nullable<Vector2> travelLimit, float maxBounceHeight, bool constrainedToField, Vector3 offsetVel, bool useThrowPhysics )
	{
		// Goes through the Trajectory setter, so each new flight clears CatchData and re-evaluates
		// the fly-ball sound.
		Trajectory = new BaseballTrajectory( pos, vel, curPlayTime, gravity, consts, slowDown, slowBeforeFence, travelLimit, maxBounceHeight, constrainedToField, offsetVel, useThrowPhysics );
	}

	// Launch the ball in a specific direction
	public void Hit( Vector3 velocity, Vector3 offsetVelocity, eHitType hitType )
	{
		// A non-zero _batVelocityCheat replaces the bat velocity, and AlwaysHitHomeRun then
		// overrides both with a fixed velocity.
		if( _batVelocityCheat.sqrMagnitude != 0.0f )
		{
			velocity = _batVelocityCheat;
		}

		if( AlwaysHitHomeRun )
		{
			velocity = new Vector3( 30.0f, 30.0f, 30.0f );
		}
		
		SendEvent( BaseballEventList.eEvents.ke_Hit );
		CurrentState = BallState.Hit;
		bool slowDown = true;
		CreateNewTrajectory( GetPosition(), velocity,
		                    ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime, 
		                    Physics.gravity.y, Constants,
		                    slowDown, false, null,
		                    Constants.GetMaxCatchHeight( eCatchZoneType.Jump),
		                    false,
		                    offsetVelocity,
                            false );

		float outIntersectionTime;
		bool foulPoleHit;
		
		// Foul detection runs on the trajectory just created. Besides the trigger, it returns when
		// the ball crosses the foul boundary and whether it is near a foul pole.
		FoulTrigger = FoulDetector.GetFoulTrigger( Trajectory, FoulDetectionRadius, offsetVelocity, velocity, GetPosition(), Constants, slowDown, out outIntersectionTime, out foulPoleHit );
		IsCloseToFoulPole = foulPoleHit;
		FoulIntersectionTime = outIntersectionTime;
		
		_lastBatVelocity = velocity;				

		BounceDetector.Reset();

		ManagerSingleton<BallGameModel>.Instance.DispatchBallHit( hitType, foulPoleHit );

		// Observers only receive the first bounce and end positions. They store them in
		// NetworkFirstBounce and NetworkEndPosition instead of simulating the flight.
		SendServerToClientRPC( "RPC_Baseball_SetFirstBounceAndEndPos", RPCMode.Others, Trajectory.GetPosition( Trajectory.FirstBounceTime ), Trajectory.GetEndPosition() );
	}

	[RPC]
	void RPC_Baseball_SetFirstBounceAndEndPos( Vector3 firstBounce, Vector3 endPosition )
	{
		NetworkFirstBounce = firstBounce;
		NetworkEndPosition = endPosition;
	}

	void OnBallDead( eDeadBallType deadBallType )
	{
		// Any dead ball ends the chance of a foul tip. A hit by pitch also bounces the ball off
		// the batter.
		IsFoulTipPossible = false;
		if( eDeadBallType.HitByPitch == deadBallType )
		{
			OnHitBatter( ManagerSingleton<BallGameModel>.Instance.CurrentBatter.Swung );
		}
	}

	public void BallPitched()
	{
		SetScale( true );
	}

	void OnHitBatter( bool batterSwung )
	{
		// The bounce heads horizontally from the ball toward the batter's position. It is
		// normalized, so its horizontal speed is exactly _hitByPitchBounceSpeed whatever the
		// distance.
		Vector2 hitDirection = ( ManagerSingleton<BallGameModel>.Instance.CurrentBatter.GetPosition() - GetPosition() ).ToVector2XZ();

		CreateNewTrajectory( GetPosition(), (hitDirection.normalized * _hitByPitchBounceSpeed).ToVector3XZ(),
		                     ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime,
		                     Physics.gravity.y, Constants, false, true, null,
		                     Constants.GetMaxCatchHeight( eCatchZoneType.Normal ),
		                     false, Vector3.zero,
		                     false );

		SendEvent( BaseballEventList.eEvents.ke_Hit );
		CurrentState = BallState.HitBatter;		

		BounceDetector.Reset();
		
		SendServerToClientRPC( "RPC_Baseball_SetFirstBounceAndEndPos", RPCMode.Others, Trajectory.GetPosition( Trajectory.FirstBounceTime ), Trajectory.GetEndPosition() );
	}

	/// <summary>
	/// Requires a current trajectory. The new direction is random on the unit sphere with its
	/// vertical part set through WithY to 0.1 and then renormalized, and its speed falls between
	/// the two dropped-speed limits.
	/// </summary>
	public void OnDropped( Fielder fielder )
	{
		Vector3 direction = UnityEngine.Random.onUnitSphere.WithY( 0.1f ).normalized;
		float speed = ManagerSingleton<SimulationManager>.Instance.RandomBetweenLimits( _catchDroppedSpeedMin, _catchDroppedSpeedMax );
		SetScale( true );
		IsFoulTipPossible = false;

		if( Trajectory.FirstFenceEvent != null )
		{
			float sqrDistanceToFirstFence = ( Trajectory.GetStartPosition().ToVector2XZ() - Trajectory.FirstFenceEvent.BallPosition.ToVector2XZ() ).sqrMagnitude;
			float sqrDistanceTraveled = ( Trajectory.GetStartPosition().ToVector2XZ() - GetPosition().ToVector2XZ() ).sqrMagnitude;

			// If the ball has already travelled horizontally at least as far as the first fence
			// event, it is moved back to 0.005 s before the fence time. The new trajectory then
			// starts on the near side of the fence.
			if( sqrDistanceTraveled >= sqrDistanceToFirstFence )
			{
				const float extraAdvance = 0.005f;
				float time = Trajectory.FirstFenceTime - extraAdvance;
				Vector3 position = Trajectory.GetPosition ( time );
				SetPosition ( position );
			}
		}

		CreateNewTrajectory( GetPosition(), direction * speed,
		                    ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime,
		                    Physics.gravity.y, Constants, true, true, null,
		                    float.PositiveInfinity, true, Vector3.zero,
                            false );

		CatchData = null;

		SendServerToClientRPC( "RPC_Baseball_SetFirstBounceAndEndPos", RPCMode.Others, Trajectory.GetPosition( Trajectory.FirstBounceTime ), Trajectory.GetEndPosition() );
	}

	[RPC]
	void RPC_Throw( Vector3 origin, Vector3 velocity, float startTime )
	{
		// Observers only drop ownership here. The flight itself reaches them through the
		// serialized positions.
		Owner = null;
	}

	public void Throw( Vector3 origin, Vector3 velocity, Vector3 target, float startTime, eThrowLocation throwLocation )
	{
		// Tells observers first, then detaches the ball and sets the scale for the current
		// fielding mode. Clearing Owner also resets that fielder's attachedHand.
		SendServerToClientRPC( "RPC_Throw", RPCMode.Others, origin, velocity, startTime );

		CurrentState = BallState.Thrown;
		transform.parent = null;
		SetScale( ManagerSingleton<BallGameModel>.Instance.FieldingMode );
		Owner = null;

		if( WasOverThrown )
		{
			CreateNewTrajectory( origin , velocity, startTime,
			                    Physics.gravity.y, Constants, false, false, null,
			                    Constants.GetMaxCatchHeight( eCatchZoneType.Normal ),
			                    false, Vector3.zero,
			                    true );

			// An overthrow that would cross a fence and end outside is rebuilt once with half the
			// vertical velocity. For example, 8 becomes 4, making a lower throw. The result is not
			// checked again.
			if( Trajectory.FirstFenceEvent != null && Trajectory.TerminateOutside )
			{
				velocity.y *= 0.5f;
				CreateNewTrajectory( origin , velocity, startTime,
				                    Physics.gravity.y, Constants, false, false, null,
				                    Constants.GetMaxCatchHeight( eCatchZoneType.Normal ),
				                    false, Vector3.zero,
				                    true );
			}
		}
		else
		{
			CreateNewTrajectory( origin , velocity, startTime,
			                    Physics.gravity.y, Constants, false, false, null,
			                    Constants.GetMaxCatchHeight( eCatchZoneType.Normal ),
			                    false, Vector3.zero,
			                    true );			
		}

		// ThrowTarget and ThrowLocation are what CheckOverThrowWithinRange measures against while
		// the ball is in flight.
		_hasMissedThrowTarget = false;// Fresh start
		ThrowTarget = target;
		ThrowLocation = throwLocation;

		SendEvent( BaseballEventList.eEvents.ke_Thrown );

		SendServerToClientRPC( "RPC_Baseball_SetFirstBounceAndEndPos", RPCMode.Others, Trajectory.GetPosition( Trajectory.FirstBounceTime ), Trajectory.GetEndPosition() );
	}

	public void InitiatePitchingVelocity()
	{
		// Requires Pitch to have stored the rubber ratio and PitchData to be set. The ball aims
		// from its current position at the rubber-ratio target raised to TargetBallHeight, at the
		// pitch data's speed.
		Vector3 pitchTarget = BallController.GetTargetForRubberRatio( PitchRubberRatio ).ToVector3XZ().WithY( TargetBallHeight );
		PitchReleasePoint = GetPosition();
		Vector3 pitchDirection = ( pitchTarget - PitchReleasePoint ).normalized;
		PitchVelocity = pitchDirection * PitchData.Speed;
	}

	[RPC]
	void RPC_Pitch( float rubberRatio )
	{
		Owner = null;
	}

	/// <summary>
	/// Only changes state and sends the Pitched event. No trajectory is built here, and
	/// EnteredStrikeZone starts false for CheckStrikeZoneCollision.
	/// </summary>
	public void Pitch( float rubberRatio )
	{
		SendServerToClientRPC( "RPC_Pitch", RPCMode.Others, rubberRatio );
		ThrowLocation = eThrowLocation.ke_HomePlate;
		CurrentState = BallState.Pitched;
		EnteredStrikeZone = false;
		Owner = null;
		PitchRubberRatio = rubberRatio;
		SendEvent( BaseballEventList.eEvents.ke_Pitched );
	}

	public void Catch( Fielder catcher, bool isBareHandedCatch )
	{
		CatchData = null;
		_hasMissedThrowTarget = false;
		WasOverThrown = false;
		Owner = catcher;
		// Clearing the trajectory stops the fly-ball sound. Raising CatchCount above zero then
		// keeps the indicator unavailable and rules out a foul tip for the rest of the play.
		Trajectory = null;
		IsBareHandedCatch = isBareHandedCatch;
		++CatchCount;
		CurrentState = BallState.Caught;

		SetScale( false );

		ManagerSingleton<AudioScripts>.Instance.GameplayFlyBall.Stop();		

		BounceDetector.OnCatch();
        
        // Hides the indicator at once and tells observers, instead of waiting for the next
        // UpdateIndicator tick.
        if( _indicator.activeSelf )
        {
			SendServerToClientRPC( "RPC_SetIndicatorAvailability", RPCMode.Others, false );
			_isIndicatorAvailable = false;
            _indicator.SetActive( false );
        }
	}
	
	public void DetectFoulTip( Fielder ballCatcher )
	{
		// Reported at most once per play, since IsFoulTip stays true until OnPlayReset. It needs
		// the catcher to take the first catch before the ball falls in play, while a foul tip is
		// still possible.
		if( IsFoulTip == false
		   && ballCatcher.IsCatcher()
		   		&& !BounceDetector.FellInPlay
		   		&& CatchCount == 0
		   			&& IsFoulTipPossible )
		{
			IsFoulTip = true;
			ManagerSingleton<BallGameModel>.Instance.DispatchFoulTip();
		}
	}
	
	public void DetectPossibleFoulTip( Fielder bestCatcher )
	{
		bool isFoulTipPossible = false;
		
		if( IsHit &&
		   Trajectory != null &&
		   bestCatcher != null &&
		   bestCatcher.IsCatcher() &&
		   bestCatcher.HasCatches &&
		   FoulTrigger != eFoulTrigger.None )
		{
			// Measured from the trajectory's start. For example, a start at 10.0 and a best catch
			// at 10.5 give 0.5, which is within the default 0.6 s, so a foul tip is possible.
			// Every call recomputes the flag and resets it to false when any condition fails.
			float timeToBestCatch = bestCatcher.BestCatchTime - Trajectory.StartTime;
			
			if( timeToBestCatch <= _foulTipThresholdTimeInSec )
			{
				isFoulTipPossible = true;
			}
		}
		
		IsFoulTipPossible = isFoulTipPossible;
	}
	
	public void CancelFoulTrigger()
	{
		FoulTrigger = eFoulTrigger.None;
	}
	
	[RPC]
	private void RPC_ShadowSetActive( bool active )
	{
		Shadow.SetActive( active );
	} 

	void ShadowSetActive( bool active )
	{
		// Only the authoritative side changes the shadow, and only on an actual change. Activation
		// is refused while the ball is below 0.001 in height, such as when it is parked at the
		// reset position.
		if( Shadow.activeSelf != active && !IsNetworkObserver )
		{
			const float kShadowMinActivationHeight = 0.001f;
			if( active && GetPosition().y < kShadowMinActivationHeight )
			{
				return;
			}
			SendServerToClientRPC( "RPC_ShadowSetActive", RPCMode.Others, active );
			Shadow.SetActive( active );
		}
	}
	
	// Check whether the ball is attached to the hand of the fielder
	public bool IsAttachedToThrowJoint()
	{
		// True only when the ball is parented directly to its owner's throw joint. Being held at
		// the catch joint returns false.
		Transform ballTransform = GetTransform();
		if( ballTransform.parent == null )
		{
			return false;
		}
		
		return ballTransform.parent == Owner.ThrowJoint;
	}

	// The ball must have been caught and was on throw hand before. Switch it to the
	// catch hand and make it available for throw.
	public void AttachToOwner( bool attachToThrowJoint )
	{
		// Clears the flight and hides the shadow before parenting the ball to a joint. The throw
		// joint maps to the Bare hand and the catch joint to the Glove, and only the authoritative
		// side records that. The local rotation is zeroed in every case.
		Trajectory = null;

		ShadowSetActive( false );

		if( Owner != null )
		{
			Transform attachTo = attachToThrowJoint ? Owner.ThrowJoint : Owner.CatchJoint;
			Utilities.AttachObjectToTarget( GetTransform (), attachTo );
			if( !IsNetworkObserver )
			{
				Owner.attachedHand = attachToThrowJoint ? Fielder.eAttachedHand.Bare : Fielder.eAttachedHand.Glove;
			}
		}
		GetTransform().localEulerAngles = Vector3.zero;
	}

	public void SwitchHands()
	{
		AttachToOwner( true );
	}

	[RPC]
	void RPC_ReleaseFromOwner()
	{
		ReleaseFromOwner();
	}

	public void ReleaseFromOwner()
	{
		// Saves the world position before unparenting and restores it afterwards, so releasing
		// never moves the ball. Owner itself is kept. When an observer runs this through the RPC,
		// SendServerToClientRPC sends nothing.
		SendServerToClientRPC( "RPC_ReleaseFromOwner", RPCMode.Others );
		if( !IsNetworkObserver && Owner != null )
		{
			Owner.attachedHand = Fielder.eAttachedHand.None;
		}
		Vector3 position = GetPosition();
		IsBareHandedCatch = false;
		Utilities.AttachObjectToTarget( GetTransform () , null );
		SetPosition( position );

		ShadowSetActive( true );
	}

	[RPC]
	void RPC_StartWobble( Vector3 direction, float amplitude, float frequency, float currentTime )
	{
		WobbleEffect.Start( direction, amplitude, frequency, currentTime );
	}

	[RPC]
	void RPC_StopWobble()
	{
		WobbleEffect.Stop();
	}

	public void SendEvent<T>( T ae_Event ) where T : struct, IComparable, IConvertible, IFormattable
	{
		_eventReceiver.SendEvent( ae_Event );
	}

	public void CheckStrikeZoneCollision( Vector3 ballPosition, Vector3 ballPreviousPosition )
	{
		// Detects the strike zone for each batter.
		Ray strikeZoneRay = new Ray( ballPreviousPosition, ballPosition - ballPreviousPosition );

		// Drop balls are never checked. Once set, EnteredStrikeZone stays true until the next
		// Pitch or reset.
		if( !PitchData.DropBall && !EnteredStrikeZone )
		{	
			// The sphere of BattingViewRadius sweeps the segment from the previous to the current
			// position. The mask keeps only the StrikeZone layer's bit.
			int strikeZoneLayerMask = 1 << LayerMask.NameToLayer( "StrikeZone" );
			bool sphereCast = Physics.SphereCast( strikeZoneRay,
			                    BattingViewRadius, ( ballPreviousPosition - ballPosition ).magnitude,
			                    strikeZoneLayerMask );

			if( sphereCast )
			{
				EnteredStrikeZone = true;
			}
		}
	}

	public void PlayBounceFX()
	{
		_bounceParticle.Play();
	}

	void PitchReset()
	{
		EnteredStrikeZone = false;
		PitchData = null;		
	}

	public bool CurvesTowardPitcherGlove( float lateralDirection )
	{
		// A negative lateral direction curves toward the glove for a left-handed pitcher, and a
		// positive one for a right-hander. Zero never does.
		return ( lateralDirection < 0.0f && !PitchData.PitcherRightHanded ) ||
				( lateralDirection > 0.0f && PitchData.PitcherRightHanded );
	}

	/// <summary>
	/// The sign of the cross product between the ball's offset from the release point and the pitch
	/// direction tells which side of the pitch line the ball is on. That side is compared with the
	/// sign of the lateral direction. Zero lateral movement returns false.
	/// </summary>
	public bool CurvesTowardOriginalPitchAxis( float lateralDirection )
	{
		if( lateralDirection == 0.0f )
		{
			return false;
		}
		
		Vector2 releasePosXZ = PitchReleasePoint.ToVector2XZ();
		Vector2 ballPosXZ = GetXZPosition();
		Vector2 travelDirection = PitchVelocity.ToVector2XZ();
		
		Vector2 nudgeToRelease = ballPosXZ - releasePosXZ;
		
		bool nudgeToPitchAxis = Vector2Ext.Cross( nudgeToRelease, travelDirection ) < 0.0f;
		bool nudgeFromPitchAxis = lateralDirection < 0.0f;
		return nudgeToPitchAxis == nudgeFromPitchAxis;
	}
	
	public bool TrajectoryIsConsiderFoul()
	{
		if( __trajectory != null )
		{
			// Measures the angle between (1,1) and the launch's horizontal velocity. For example,
			// a velocity of (1,0) gives 45 degrees and is not foul, while (-1,1) gives 90 and is.
			// Without a trajectory the result is false.
			float angle = Vector2.Angle( new Vector3( 1, 1 ), __trajectory.StartHorizontalVelocity );
			
			if( Mathf.Abs( angle ) > kAngleToConsiderFarFoul )
			{
				return true;
			}
		}
		
		return false;
	}

	public bool IsNetworkObserver {
		get { return ManagerSingleton<BallGameModel>.Instance.IsNetworkObserver; }
	}

	void OnNetworkInstantiate( NetworkMessageInfo info )
	{
		// Registers a network-created ball with the PlayerFactory, which OnDestroy notifies again
		// on destruction.
		ManagerSingleton<PlayerFactory>.Instance.OnNetworkInstanceCreated<Baseball>( this );
	}

	/// <summary>
	/// The field order must match DeserializeNetworkView exactly: position, bat velocity, mesh
	/// rotation, the three scales, the outside flag, then the owner's position and hand, written as
	/// -1 and -1 when no fielder holds the ball.
	/// </summary>
	public void SerializeNetworkView( BinaryWriter writer )
	{
		SerializeUtilities.SerializeCompressedVector3( writer, GetPosition(), ( short )kMaxBallDistance );
		SerializeUtilities.SerializeCompressedVector3( writer, LastBatVelocity, ( short )kMaxBallVelocity );
		SerializeUtilities.SerializeCompressedQuaternion( writer, _mesh.transform.rotation );
		writer.Write( FloatCompression.FloatToShort( GetTransform().localScale.x, ( short )kMaxBallScale ) ); // should be always scale == 1
		writer.Write( FloatCompression.FloatToShort( _mesh.transform.localScale.x, ( short )kMaxBallMeshScale ) );
		writer.Write( FloatCompression.FloatToShort( Shadow.transform.localScale.x, ( short )kMaxShadowScale ) );
		writer.Write( _outside );

		if( Owner != null )
		{
			writer.Write( ( int )Owner.DefensivePosition );
			writer.Write( ( int )Owner.attachedHand );
		}
		else
		{
			writer.Write( -1 );
			writer.Write( -1 );
		}
	}

	public void DeserializeNetworkView( BinaryReader reader, int number )
	{
		DeserializeNetworkView( this, reader );
	}

	public static void FlushStreamData( BinaryReader reader )
	{
		// nada
	}

	/// <summary>
	/// Every field is read before the null check, so the stream stays aligned even without a target
	/// ball.
	/// </summary>
	private static void DeserializeNetworkView( Baseball baseball, BinaryReader reader )
	{
		Vector3 position = SerializeUtilities.DeserializeCompressedVector3( reader, ( short )kMaxBallDistance );
		Vector3 velocity = SerializeUtilities.DeserializeCompressedVector3( reader, ( short )kMaxBallVelocity );
		Quaternion rotation = SerializeUtilities.DeserializeCompressedQuaternion( reader );
		short ballScaleS = reader.ReadInt16();
		float ballScale = FloatCompression.ShortToFloat( ballScaleS, ( short )kMaxBallScale );
		short meshScaleS = reader.ReadInt16();
		float meshScale = FloatCompression.ShortToFloat( meshScaleS, ( short )kMaxBallMeshScale );
        short shadowScaleS = reader.ReadInt16();
        float shadowScale = FloatCompression.ShortToFloat( shadowScaleS, ( short )kMaxShadowScale );
		bool outside = reader.ReadBoolean();

		int ownerPosition = reader.ReadInt32();
		int attachedHand = reader.ReadInt32();

		if( baseball != null )
		{
			baseball._syncLatestPosition = position;
			// Count update skipping, don't lag through teleports
			Vector3 latencyMoveVector = position - baseball.GetPosition();
			// A jump of more than 10 units (a squared distance over 100) snaps the lerp start to
			// the new position, so the ball does not sweep across the field. Smaller moves start
			// from the current position.
			if( latencyMoveVector.sqrMagnitude > 100.0f )
			{
				baseball._syncPreviousPosition = position;
			}
			else
			{
				baseball._syncPreviousPosition = baseball.GetPosition();
			}
			baseball._syncTime = 0.0f;

			baseball.GetTransform().localScale = new Vector3( ballScale, ballScale, ballScale );

			baseball._lastBatVelocity = velocity;

			Transform meshTransform = baseball._mesh.transform;
			meshTransform.rotation = rotation;
			meshTransform.localScale = new Vector3( meshScale, meshScale, meshScale );

            Transform shadowTransform = baseball.Shadow.transform;
						
			shadowTransform.localScale = new Vector3( shadowScale, shadowScale, 1.0f );

			baseball.Outside = outside;

			// A received owner replaces the current one, and the Owner setter resets the previous
			// fielder's hand. If the hand differs, the ball is released for None or attached to
			// the throw joint for Bare and the catch joint otherwise.
			if( ownerPosition >= 0 )
			{
				baseball.Owner = ManagerSingleton<BallGameModel>.Instance.FielderCollection.Get( ( eDefensePosition )ownerPosition );
				Fielder.eAttachedHand newHand = ( Fielder.eAttachedHand )attachedHand;

				if( newHand != baseball.Owner.attachedHand )
				{
					if( newHand == Fielder.eAttachedHand.None )
					{
						baseball.ReleaseFromOwner();
					}
					else
					{
						baseball.AttachToOwner( newHand == Fielder.eAttachedHand.Bare );
					}

					baseball.Owner.attachedHand = newHand;
				}
			}
			else 
			{
				// With no owner in the stream, an attached ball is released at its current world
				// position before ownership is cleared.
				if( baseball.Owner != null )
				{
					baseball.Owner.attachedHand = Fielder.eAttachedHand.None;
					baseball.ReleaseFromOwner();
				}
				baseball.Owner = null;
			}
		}
	}

	/// <summary>
	/// The ball is synced on every update. It is registered as instance 0 of the Baseball type and
	/// never skips an update.
	/// </summary>
	public bool StateSyncRequired {
		get {
			return true;
		}
	}
	
	public eStateSyncedObjectType StateSyncedObjectType {
		get {
			return eStateSyncedObjectType.Baseball;
		}
	}
	
	public int StateSyncedObjectNumber {
		get {
			// There is a single instance for Baseball.
			return 0;
		}
	}

	public int StateSyncSkipPerUpdate {
		get {
			return 0;
		}
	}

	public BallSpinner BallSpinner {
		get {
			return _ballSpinner;
		}
	}

	/// <summary>
	/// Created with the component, so the BallSpinner property is never null.
	/// </summary>
	BallSpinner _ballSpinner = new BallSpinner();

	bool _outside;

	public bool Outside {
		get {
			return _outside;
		}
		// UpdateShader runs only when the value actually changes.
		set {
			if( Outside != value )
			{
				_outside = value;
				UpdateShader();
			}
		}
	}

	bool IsMultiplayer {
		get {
			return ManagerSingleton<GlobalData>.Instance.GameSetup.IsMultiplayer;
		}
	}
	void UpdateShader()
	{
	}

	[RPC]
	void RPC_UpdateShader( bool fieldingShader )
	{
		// Applies the fielding or batting shader to the mesh's shared materials through
		// SetShaderOnMaterials.
		SetShaderOnMaterials( Mesh.GetComponent<Renderer>(), fieldingShader ? _fieldingViewShader : _battingViewShader );
	}

	public void SendServerToClientRPC( string name, RPCMode mode, params object[] args )
	{
		// Sends only in multiplayer, from the authoritative side, while connected. In every other
		// case the call is dropped, so observers replaying an RPC handler never send it back.
		if( IsMultiplayer && !IsNetworkObserver && MultiplayerManager.IsConnected )
		{
			ManagerSingleton<RPCManager>.Instance.SendRPC( GetComponent<NetworkView>(), eRPCType.Baseball, name, mode, args );
		}
	}
}

}
