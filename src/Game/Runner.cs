/*
 * Drives one offensive player, first as the batter at home plate and then as a baserunner, and
 * syncs that state to network peers. Reset and the activation barrier decide whether the player
 * bats or leads off, create its controllers and pick the state machine's start state. Execute then
 * ticks the matching controller and the RunnerStateMachine on each logic step. Run commands set
 * StatusFlags, TargetBase and RunningMode and install a RunnerAction in CurrentAction, while
 * OnTargetReached and DispatchBaseTouched record arrivals. Timing helpers such as TimeToBase,
 * GetRunnerLeadAtBase and GetApproachBaseUrgency read the same base and speed state to judge
 * forces, tags, rundowns and slides.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Linq;
using GameFramework.debug;
using GameFramework;

namespace Game
{
	/// <summary>
	/// Awake fetches both required components with GetComponent and starts the state machine at
	/// once, so neither component may be missing from the object.
	/// </summary>
	[RequireComponent(typeof(RunnerStateMachine))]
	[RequireComponent(typeof(Sellaria_EventReceiver))]
	public class Runner : RBIAgent, IDisposable
    {
        /// <summary>
        /// Read by IsBunting, and by IsReadyToEndPlay, which keeps the play open while an active
        /// batter is in the Swinging state.
        /// </summary>
        public BattingState BattingState { get; set; }

        public SwingInfo SwingInfo { get; set; }

		#region Constants
        private const string kHelmetMaterialName = "Batting_Helmet_Mat (Instance)";

		/// <summary>
		/// Added by TimeToBase when the runner's current target is not the first base on the path
		/// it would now take.
		/// </summary>
		private const float kDirectionChangeAnimationDuration = 0.7f;

        private const float kPreSlideAnimationTime = 0.8333333f;
        private const float kPostSlideAnimationTime = 0.16666666f;

		public const float kPreHitByPitchAnimationTime = 0.1f;
		public const float kPreAvoidPitchAnimationTime = 0.1f;
		private const float kPostAvoidPitchAnimationTime = 0.1f;

        private const float _kSlideSlowDownCompensationFactor = 0.25f;

		public const float kMinimumDistanceForChangingDirection = 2.5f;
		private const float DistanceForBaseWaiting = 4f;
		/// <summary>
		/// Height used for the home plate look-at point in OnAnimatorIKEvent, so the runner looks
		/// at a point above the ground rather than at the plate surface.
		/// </summary>
		private static readonly float kLookAtHeightOffset = 1f;

		/// <summary>
		/// Sentinel for "no halfway target". RunToBase, RunToTarget and ReturnToCurrentBase compare
		/// HalfwayRunTarget against it, and RunToTarget puts the field back to it once the halfway
		/// move has started.
		/// </summary>
		public static readonly Vector2 HALFWAY_RUN_TARGET_INVALID = -Vector2.one;
		#endregion

		#region Enums

		/// <summary>
		/// Used as an index into _idleBlendValues, so ReadyToRun maps to blend 0 and Stand maps to
		/// blend 1; the member order must match that array.
		/// </summary>
		public enum IdleType : int
		{
			ReadyToRun = 0,
			Stand
		}

		/// <summary>
		/// Each value is passed to StatusFlags as a uint key, so several states can hold at once.
		/// ClearActionFlags clears only WaitingForCatch, LeadingOff, ReturningToStartBase and
		/// Walking, while Reset clears every flag.
		/// </summary>
		public enum eStatusFlags : int
		{
			Idle = 0,
			Swinging,
			Walking,
			Running,
			Sliding,
			LeadingOff,
			Tagging,
			ReturningToStartBase,
			ReturningToPreviousBase,
			WaitingForCatch,
			ChangingDirection,
			SwingToRun
		}

		/// <summary>
		/// Members take the implicit values 0 to 4. SerializeNetworkView packs this value into
		/// three bits, so any added member must stay below 8.
		/// </summary>
		public enum eActiveState : int
		{
			Invalid,
			Inactive,
			Active,
			BattedIn,
            Retired,
        }

		/// <summary>
		/// Set by the run commands and read by OnTargetReached to decide what an arrival means.
		/// RunToTarget switches it to WaitForCatch when a halfway target is in use.
		/// </summary>
		public enum eRunningMode
		{
			None,
			Walk,			// walk
			NextBase,		// runner advancing
			Tag,			// tagging for sacrifice fly
			ReturningToPreviousBase, // returning to base
			WaitForCatch, // waiting for a base hit
			Dugout,			// runner went back
			ApproachBase,	// runner approaching base due to throw
            Count
		}

		/// <summary>
		/// OnOverrunStateChange casts an animation event's int parameter straight to this enum, so
		/// the member order must match the values the animation sends.
		/// </summary>
		public enum eOverrunContinueState
		{
			Left,
			Turning,
			Right
		};

        public enum eAvoidPitchType
        {
            None,
            Front,
            Behind
        }

        /// <summary>
        /// A runner holds one of these only while it is caught in a rundown. IsInRunDown tests it
        /// for null, and OnRunDownEnded, DispatchBaseTouched, Reset and GoBackToDugout clear it.
        /// </summary>
        public class RunDownCoverInfo
        {
            public RunDownCoverInfo(eBaseType startBase, eBaseType nextBase)
            {
                StartBase = startBase;
                NextBase = nextBase;
            }

            public Fielder TaggingFielder { get; set; }
            public eBaseType StartBase { get; private set; }
            public eBaseType NextBase { get; private set; }
        }

		#endregion

        public delegate void ActiveStateChanged();

		#region RunDown

		public RunDownCoverInfo runDownCoverInfo
		{
			get;
			set;
		}

		#endregion

        private RunnerAction _currentAction;
        /// <summary>
        /// Setting null while an action is held stops that action first. Replacing one action
        /// directly with another does not call Stop, which is why ApproachBase and GoBackToDugout
        /// assign null before they install a new action.
        /// </summary>
        public RunnerAction CurrentAction
        {
            get { return _currentAction; }
            set
            {
                if (CurrentAction != null && value == null)
                {
                    _currentAction.Stop();
                }

                _currentAction = value;
            }
        }

		/// <summary>
		/// Keeps the serialized _actionStr in step with the action's name. A null action empties
		/// the string and also sets MovingSpeed to 0.
		/// </summary>
		private void OnActionChanged(ActionBase newAction)
		{
			if (newAction == null)
			{
				_actionStr = string.Empty;
				MovingSpeed = 0;
			}
			else
			{
				_actionStr = newAction.Name;
			}
		}

        /// <summary>
        /// Goes through the CurrentAction setter, so any running action is stopped. OnTargetReached
        /// and the non-batting branch of Reset both rely on this.
        /// </summary>
        public void CurrentActionCompleted()
        {
            CurrentAction = null;
        }

		#region Public Variables

		/// <summary>
		/// The RunToTarget, StealNextBase and GoBackToDugout paths set this to false. IsInMotion
		/// treats a veering runner as moving even when the Running flag is not set.
		/// </summary>
		public bool IsVeering = false;

		/// <summary>
		/// When this holds a real point, the next RunToBase sends the runner to it with
		/// GoToHalfwayTarget and waits for the catch there instead of running to the base. The
		/// point is used only once.
		/// </summary>
		public Vector2 HalfwayRunTarget = HALFWAY_RUN_TARGET_INVALID;

        public float ReactionDelay;

        [SerializeField] private GameObject _baseballBat;
        [SerializeField] private GameObject _baseballBatStart;
        [SerializeField] private GameObject _baseballBatHitSpot;

		/// <summary>
		/// Holds two controllers indexed by handedness. GetRuntimeAnimationController picks entry 1
		/// for a right-handed batter and entry 0 otherwise.
		/// </summary>
		[SerializeField] private RuntimeAnimatorController[] _offenseAnimationController;

		/// <summary>
		/// Stays false until RepositionBatterNextFrame finishes, and LateUpdate does nothing before
		/// then.
		/// </summary>
		private bool _animationControllerReady = false;
		/// <summary>
		/// Set by the activation barrier so the Reset that follows treats the batter as new and
		/// skips the animated transition. Reset clears it again at its end.
		/// </summary>
		private bool _newRunnerAtReset;
		private bool _runnerAlwaysSafe;

        public GameObject BaseballBat
        {
            get { return _baseballBat; }
        }

        public GameObject BaseballBatStart
        {
            get { return _baseballBatStart; }
        }

        public GameObject BaseballBatHitSpot
        {
            get { return _baseballBatHitSpot; }
        }

		public RuntimeAnimatorController[] AnimationController
		{
			get { return _offenseAnimationController; }
		}

		public bool RealBatSupported
		{
			get;
			set;
		}

        /// <summary>
        /// Hand colors are refreshed only when the value actually changes, so repeated assignments
        /// from Reset or network updates do not repaint the hands.
        /// </summary>
        protected override bool HasBattingGloves
        {
            get { return __hasGloves; }
            set
            {
                if (HasBattingGloves != value)
                {
                    __hasGloves = value;
                    UpdateHandColors();
                }
            }
        }

		/// <summary>
		/// Created in Awake, so every flag getter needs Awake to have run first.
		/// </summary>
		public Flags StatusFlags
		{
			get;
			private set;
		}

        public float BatterLateralMovementSpeed
        {
            get { return _batterLateralMovementSpeed; }
        }

        public float BatterVerticalMovementSpeed
        {
            get { return _batterVerticalMovementSpeed; }
        }

		public bool AllowReturnBaseWhenSafe
		{
			get { return _allowReturnBaseWhenSafe; }
		}

		public bool DebugBaseApproach
		{
			get { return _debugBaseApproach; }
		}

		public bool DebugRunnerDecisions
		{
			get { return _debugRunnerTurnArounds; }
		}

        public eApproachType ForceApproachType
        {
            get { return _forceApproachType; }
        }

        public Transform[] ApproachBaseTransforms
        {
            get { return _approachBaseTransforms; }
        }

        /// <summary>
        /// Assigning a new controller, or null, disposes the previous one. Dispose and OnPlayReset
        /// release controllers by assigning null through this setter.
        /// </summary>
        public BatterController BatterController
        {
            get { return _batterController; }
            private set
            {
                if (_batterController != null)
                {
                    _batterController.Dispose();
                }
                _batterController = value;
            }
        }

        public RunnerController RunnerController
        {
            get { return _runnerController; }
            private set
            {
                if (_runnerController != null)
                {
                    _runnerController.Dispose();
                }
                _runnerController = value;
            }
        }

        /// <summary>
        /// Copied from BallGameModel in Awake and indexed by base type value, which is how
        /// TargetBase, CurrentBase and TimeToBase look bases up.
        /// </summary>
        public Base[] Bases { get; private set; }
		public Base StartBase { get; set; }
		public Base NextBase { get; private set; }

        public eBaseType AwardedBaseType { get; private set; }

		public float RemainingTimeToChangeDirection
		{
			get { return _remainingTimeToChangeDirection; }
			set { _remainingTimeToChangeDirection = value; }
		}

		public Base CurrentBase
		{
			get { return _currentBase; }
			// NextBase is derived with wrap-around as index (type value + 1) modulo 4, so a base
			// at index 3 leads to index 0. Assigning the same base is ignored and leaves NextBase
			// alone, and assigning null clears NextBase.
			set
			{
				if (value == _currentBase) return;

				_currentBase = value;
                NextBase = (null != value) ? Bases[((int)_currentBase.Type + 1) % 4] : null;
			}
		}

        public Base VeerTargetBase
        {
            get { return _veerTargetBase; }
            set { _veerTargetBase = value; }
        }

		/// <summary>
		/// Returns ke_None when there is no target base.
		/// </summary>
		public eThrowLocation TargetBaseType
		{
			get
			{
				eThrowLocation location = eThrowLocation.ke_None;
				if (null != TargetBase)
				{
					location = TargetBase.Type;
				}
				return location;
			}
		}

		/// <summary>
		/// Only TargetBaseLocation is stored. The getter rebuilds the Base from Bases and returns
		/// null when the location is not a base, and setting null stores ke_None.
		/// </summary>
		public Base TargetBase
		{
			get 
            {
                Base target = null;
                if (TargetBaseLocation.IsBase())
                {
                    target =  Bases[(int)TargetBaseLocation];
                }
                return target; 
            }
			set
			{
				if (value != null)
				{
					TargetBaseLocation = value.Type;
				}
				else
				{
					TargetBaseLocation = eThrowLocation.ke_None;
				}
			}
		}

		public bool IsForcedOut
		{
			get { return !(ForcedBaseType == eBaseType.ke_None); }
		}

		/// <summary>
		/// In sacrifice mode, the forced base is the start base until the runner tags it after the
		/// catch. Otherwise it is NextBase when IsForcedToNextBase holds, and ke_None when no force
		/// applies.
		/// </summary>
		public eBaseType ForcedBaseType
		{
			get
			{
				eBaseType forcedBaseType = eBaseType.ke_None;

				if (ManagerSingleton<BallGameModel>.Instance.SacrificeMode)
				{
					if (!TaggedStartBaseAfterCatch)
					{
						forcedBaseType = StartBase.BaseType;
					}
				}
				else if (IsForcedToNextBase())
				{
					forcedBaseType = NextBase.BaseType;
				}

				return forcedBaseType;
			}
		}

		/// <summary>
		/// Requires a batted ball, and then either a possible fly out or a forced base for this
		/// runner.
		/// </summary>
		public bool IsForceOutPossible
		{
			get
			{
				return ManagerSingleton<BallGameModel>.Instance.WasBallHit && 
					   (ManagerSingleton<BallGameModel>.Instance.IsFlyOutPossible ||
					    !(ForcedBaseType == eBaseType.ke_None) );
			}
		}

        public LineupCard.PitcherEntry ResponsiblePitcher
        {
            get;
            set;
        }

		public eThrowLocation TargetBaseLocation
		{
			get { return _targetBaseLocation; }
			private set { _targetBaseLocation = value; }
		}

        public float CurrentBaseReachedTime { get { return _currentBaseReachedTime; } }
        
        /// <summary>
        /// Setting true stamps CurrentBaseReachedTime with the play clock. Setting false resets
        /// that time to float.MinValue and clears HasSafeBeenCalled, so each new touch needs a new
        /// safe call.
        /// </summary>
        public bool IsTouchingCurrentBase { get { return _isTouchingCurrentBase; } private set { _isTouchingCurrentBase = value; _currentBaseReachedTime = _isTouchingCurrentBase ? ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime : float.MinValue; if (!_isTouchingCurrentBase) HasSafeBeenCalled = false; } }
        public bool IsStandingAtCurrentBase { get; private set; }
		/// <summary>
		/// A runner is safe here only while touching its base and not forced to any base.
		/// </summary>
		public bool IsSafeAtCurrentBase { get { return IsTouchingCurrentBase && ForcedBaseType == eBaseType.ke_None; } }
		public bool HasSafeBeenCalled { get; set; }

		public bool IsInRunDown  { get { return (null != runDownCoverInfo); } }
        public bool IsLeadoffComplete { get; set; }
        public eRunningMode RunningMode { get; private set; }
        public eOverrunContinueState OverrunContinueState { get; private set; }

        /// <summary>
        /// Setting true also tells BallGameModel that the batter checked the swing; setting false
        /// only stores the value.
        /// </summary>
        public bool HoldBack
        {
            get { return _holdBack; }
            set
            {
                _holdBack = value;
                if (_holdBack)
                {
                    ManagerSingleton<BallGameModel>.Instance.OnBatterCheckedSwing();
                }
            }
        }

        public bool CanCheckSwing
        {
            get { return _canCheckSwing; }
        }

        /// <summary>
        /// As with HoldBack, only a true value is reported to BallGameModel, here as a swing.
        /// </summary>
        public bool Swung
        {
            get { return _swung; }
            set
            {
                _swung = value;
                if (_swung)
                {
                    ManagerSingleton<BallGameModel>.Instance.OnBatterSwung();
                }
            }
        }

        public bool TaggableForPickoff { get { return _taggableForPickoff; } }

        /// <summary>
        /// Filled by AvoidPitch and HitByPitch. The start and end times bracket the given time by
        /// the pre- and post-animation constants, and the clear methods reset the type and start
        /// time.
        /// </summary>
        public eAvoidPitchType AvoidPitchType { get; private set; }
        public float AvoidPitchStartTime { get; private set; }
        public float AvoidPitchTime { get; private set; }
        public float AvoidPitchEndTime { get; private set; }
        public float HitByPitchStartTime { get; private set; }
        public float HitByPitchTime { get; private set; }

		public eOutType OutReason { get; set; }

		public Character.eReturnToDugoutReason ReturnToDugoutReason { get; set; }
        public bool ReturnToDugout { get; set; }
		public bool TaggedStartBaseAfterCatch { get; private set; }
		public bool EnableBaseballBatOnReset { get; set; }
        

		#endregion

		/// <summary>
		/// A runner walking to the dugout is never in motion, even while running or veering.
		/// </summary>
		public bool IsInMotion { get { return (IsRunning || IsVeering) && RunningMode != eRunningMode.Dugout; } }
		public bool IsIdle { get { return StatusFlags.GetFlag((uint)eStatusFlags.Idle); } }
		/// <summary>
		/// The Idle flag overrides Running, so a runner with both flags set is not running.
		/// </summary>
		public bool IsRunning { get { return StatusFlags.GetFlag((uint)eStatusFlags.Running) && !StatusFlags.GetFlag((uint)eStatusFlags.Idle); } }
		public bool IsSwinging { get { return StatusFlags.GetFlag((uint)eStatusFlags.Swinging); } }
        public bool IsBunting { get { return BattingState == Game.BattingState.Bunting; } }
        /// <summary>
        /// Reads the animator rather than BattingState, so it stays true while the bunting idle
        /// state plays, even after BattingState has changed.
        /// </summary>
        public bool WasBunting { get { return IsAnimStatePlaying(OffAnimHelper.BuntingIdleStateHash); } }
        /// <summary>
        /// True only when layer 0 is in the bunting idle state and no transition is running. Unity
        /// reports a zero hash for the next state when there is no transition.
        /// </summary>
        public bool CanHitWithBunt { get { return Mecanim.GetCurrentAnimatorStateInfo(0).fullPathHash == OffAnimHelper.BuntingIdleStateHash && Mecanim.GetNextAnimatorStateInfo(0).fullPathHash == 0; } }
        public bool IsWalking { get { return StatusFlags.GetFlag((uint)eStatusFlags.Walking); } }
		public bool IsTagging { get { return StatusFlags.GetFlag((uint)eStatusFlags.Tagging); } }
		public bool IsWaitingForCatch { get  { return StatusFlags.GetFlag((uint)eStatusFlags.WaitingForCatch); } }
		public bool IsReturningToBase { get { return StatusFlags.GetFlag((uint)eStatusFlags.ReturningToStartBase) || StatusFlags.GetFlag((uint)eStatusFlags.ReturningToPreviousBase); } }
        /// <summary>
        /// True while an ApproachBase action runs, and also whenever the Sliding flag is set,
        /// including the dive back that ReturnToCurrentBase sets up.
        /// </summary>
        public bool IsApprochingBase { get { return CurrentAction != null && CurrentAction.ActionType == eActionType.ApproachBase || IsSliding; } }
        public bool IsSliding { get { return StatusFlags.GetFlag((uint)eStatusFlags.Sliding); } }
        public bool IsLeadingOff { get { return StatusFlags.GetFlag((uint)eStatusFlags.LeadingOff); } }
        public bool IsChangingDirection { get { return StatusFlags.GetFlag((uint)eStatusFlags.ChangingDirection); } }
        public bool IsSwingToRun { get { return StatusFlags.GetFlag((uint)eStatusFlags.SwingToRun); } }

        public bool CanChangeDirection { get; set; }
        public bool StealAttempt { get; set; }
        public bool IsStealing { get; set; }
        private eDeadBallType DeadBallType { get; set; }

        /// <summary>
        /// Blocked when within 2 units of the action target (a squared distance of at most
        /// DistanceForBaseWaiting, 4) while the target base is taken, or when the runner ahead is
        /// within the same 2 units. TimeToBase returns infinity for a blocked runner.
        /// </summary>
        public bool IsBlocked
        {
            get
            {
                float distanceSqr = (GetPosition() - ActionTarget3()).sqrMagnitude;
                return (distanceSqr <= DistanceForBaseWaiting && IsTargetBaseBlocked()) || IsBlockedByRunnerInFront();
            }
        }

        public bool IsHalfwayRunning { get; private set; }

        /// <summary>
        /// Lifts the action's XZ target into world space with y = 0. Without an action it falls
        /// back to NextBase, which must then exist.
        /// </summary>
        public Vector3 ActionTarget3()
        {
            if (null != CurrentAction)
            {
                return new Vector3(CurrentAction.ActionTarget.x, 0.0f, CurrentAction.ActionTarget.y);
            }

            return NextBase.GetPosition();
        }

        public float WalkSpeed
        { 
            get { return ManagerSingleton<BallGameModel>.Instance.RunningConstants.WalkSpeed;}
        }

        public int ChangeDirectionCounter
        {
            get { return _changeDirectionCounter; }
            set { _changeDirectionCounter = value; }
        }

        public Vector2 ChangeDirectionStartPos
        { 
            get; 
            set; 
        }

        /// <summary>
        /// This is the product of three values: the stat-based speed (lowered by rundown
        /// penalties), the global baserunning factor and the AI difficulty factor. For example, 8 ×
        /// 1.0 × 0.9 gives 7.2.
        /// </summary>
        public float BaserunningSpeed 
        { 
            get
            {
                return _baserunningSpeed * ManagerSingleton<BallGameModel>.Instance.RunningConstants.GlobalBaserunningSpeedFactor * ManagerSingleton<BallGameModel>.Instance.GetAiDifficultyValue(eDifficultyConstantType.eGlobalAiBaserunningSpeedFactor);
            } 
        }

        public bool BattingRighHanded { get; private set; }

        /// <summary>
        /// A right-handed batter holds the bat on the left weapon joint, and any other batter on
        /// the right one. HandJoint returns the right hand joint for a right-handed batter and the
        /// left one otherwise.
        /// </summary>
        public Transform BatJoint
        {
            get
            {
                return BattingRighHanded ? _leftWeaponJoint : _rightWeaponJoint;
            }
        }

        public Transform HandJoint
        {
            get
            {
                return BattingRighHanded ? _rightHandJoint : _leftHandJoint;
            }
        }

        /// <summary>
        /// Only an Active runner can hold up the end of a play. It is finished when it is not a
        /// batter still swinging, has not been awarded home plate, and one release case holds. The
        /// cases are: batting before any hit, not in fielding mode, safe at its base, a dead ball
        /// (except a hit by pitch that still owes a base), or a foul tip for the batter or for any
        /// runner who is not stealing.
        /// </summary>
        public override bool IsReadyToEndPlay
        {
            get
            {
                bool finishedAction = true;

                if (ActiveState == eActiveState.Active)
                {
                    bool runnerIsOnHomePlate = AwardedBaseType == eBaseType.ke_HomePlate;

                    bool batterWaitingToSwing = !IsOnBench && null != BatterController && IsBatting && BattingState == Game.BattingState.Swinging;

                    bool validateActiveState = (IsBatting && !ManagerSingleton<BallGameModel>.Instance.WasBallHit) ||
                        !ManagerSingleton<BallGameModel>.Instance.FieldingMode || IsSafeAtCurrentBase ||
                         (ManagerSingleton<BallGameModel>.Instance.IsBallDead &&
                        !(ManagerSingleton<BallGameModel>.Instance.DeadBallType == eDeadBallType.HitByPitch && !(AwardedBaseType == eBaseType.ke_None))) ||
                         (IsBatter && ManagerSingleton<BallGameModel>.Instance.IsFoulTipOrPossibleFoulTip) ||
                         (!IsStealing && ManagerSingleton<BallGameModel>.Instance.IsFoulTipOrPossibleFoulTip);

                    finishedAction = !batterWaitingToSwing && validateActiveState && !runnerIsOnHomePlate;
                }
                return finishedAction;
            }
        }

		public bool IsBatting
		{
			get
			{
				return _isBatting;
			}

			set
			{
				_isBatting = value;
			}
		}

        /// <summary>
        /// Taggable when not batting, the ball is live, no base is awarded, and the runner is
        /// either not safe at its base or has been marked taggable for a pickoff dive.
        /// </summary>
        public bool IsTaggable
        {
            get
            {
                return !IsBatting && !ManagerSingleton<BallGameModel>.Instance.IsBallDead &&
                    (!IsSafeAtCurrentBase || _taggableForPickoff) && AwardedBaseType == eBaseType.ke_None;
            }
        }

        /// <summary>
        /// Depends on StartBase, not on IsBatting. The runner counts as the batter for the whole
        /// play after leaving home plate, until a Reset moves StartBase.
        /// </summary>
        public bool IsBatter
        {
            get
            {
                return (StartBase != null && StartBase.BaseType == eBaseType.ke_HomePlate);
            }
        }

        /// <summary>
        /// Only a real change fires OnActiveStateChanged, and it fires before IsOnBench is updated.
        /// Inactive benches the runner, Active unbenches it, and BattedIn and Retired leave the
        /// bench state as it was.
        /// </summary>
        public eActiveState ActiveState
        {
            get { return _activeState; }
            set
            {
				if (ActiveState != value)
				{
					_activeState = value;
					OnActiveStateChanged();

					if (ActiveState == eActiveState.Inactive)
					{
						IsOnBench = true;
					}
					else if (ActiveState == eActiveState.Active)
					{
						IsOnBench = false;
					}
				}
            }
        }

        /// <summary>
        /// Benching parks the runner far off the field at (-1000, -1000, -1000). Unbenching does
        /// not restore a position; that has to come from elsewhere, for example from
        /// SetBattingPosition.
        /// </summary>
        public bool IsOnBench
        {
            get { return _isOnBench; }
            set
            {
                if (_isOnBench != value)
                {
					_isOnBench = value;

                    if (IsOnBench)
                    {
                        SetPosition( new Vector3(-1000.0f, -1000.0f, -1000.0f) );
                    }
                }
            }
        }

        /// <summary>
        /// Starts with an empty handler so the ActiveState setter can invoke it without a null
        /// check.
        /// </summary>
        public event ActiveStateChanged OnActiveStateChanged = () => {};

        [SerializeField] private string _actionStr = string.Empty;

        [SerializeField] private float _batterLateralMovementSpeed = 1.0f;
        [SerializeField] private float _batterVerticalMovementSpeed = 1.0f;

        [SerializeField] private eApproachType _forceApproachType = eApproachType.None;
        [SerializeField] public StateInfo StateApproachBaseStatus = new StateInfo();

        [Tooltip("If the runner is safe at a base, this will allow him to return to his previous base")]
        [SerializeField] private bool _allowReturnBaseWhenSafe = false; 

        [SerializeField] private bool _debugBaseApproach = false;

		[SerializeField] private bool _debugRunnerTurnArounds = false;

		/// <summary>
		/// Two slots filled by ApproachBaseSetTransforms: index 0 holds the right joint and index 1
		/// the left, taken either from the toes or from the fingers.
		/// </summary>
		private Transform[] _approachBaseTransforms = new Transform[2];

		private RunnerStateMachine _runnerStateMachine;
		private Sellaria_EventReceiver _eventReceiver;
        private BatterController _batterController;
        private RunnerController _runnerController;

		private float _remainingTimeToChangeDirection;
		private Base _currentBase;
        private Base _veerTargetBase;
		[SerializeField] private eThrowLocation _targetBaseLocation;

        [SerializeField] private float _currentBaseReachedTime = float.MinValue;
		[SerializeField] private bool _isTouchingCurrentBase;
		private bool _holdBack;
        private bool _canCheckSwing;
        private bool _swung;
        private bool _taggableForPickoff;
        
        private int _changeDirectionCounter;
		[SerializeField]
		private ChangeDirectionCurve _changeDirectionCurve;

        /// <summary>
        /// _baserunningSpeed is the working speed, _originalBaseRunningSpeed is the stat value from
        /// UpdateStats, and _runningSpeedPenalty is the fraction removed during rundowns.
        /// OnRunDownEnded and OnPlayReset restore the original speed.
        /// </summary>
        private float _runningSpeedPenalty;
        private float _originalBaseRunningSpeed;
        private float _baserunningSpeed;

        private bool _isBatting;
        private eActiveState _activeState;
        private bool _isOnBench;

        private GameObject __helmet;
        private bool __hasGloves;
        /// <summary>
        /// Shared counter that gives each runner created in Awake an index from 0 to 7, wrapping
        /// after 8. The index becomes StateSyncedObjectNumber.
        /// </summary>
        private static int _nextRunnerIndex;
        private int _runnerIndex;
        private bool _isDisposed;

        private static readonly float[] _idleBlendValues = new float[] { 0.0f, 1.0f };

        /// <summary>
        /// -1 means no helmet model has been made yet, so the first CreateHelmet call always
        /// instantiates one.
        /// </summary>
        private int __helmetIndex = -1;

        private GameObject Helmet
        {
            get { return __helmet; }
        }

        private bool ShouldInstantiateHelmet(int index)
        {
            return __helmetIndex != index;
        }

        /// <summary>
        /// Destroys any previous helmet before taking the new object. It then sets the helmet's
        /// render queue, attaches it to the head joint and sets its local scale to one after
        /// attaching.
        /// </summary>
        private void SetHelmet(GameObject obj, int index)
        {
            if (Helmet != null)
                Destroy(Helmet);

            __helmet = obj;
            __helmetIndex = index;
            if (Helmet != null)
            {
                Utilities.CallOnChildren<Renderer>(Helmet.transform, SetEquipmentRenderQueueOnMaterials);
                Utilities.AttachObjectToTarget(Helmet.transform, HeadJoint);

                Helmet.transform.localScale = Vector3.one;
            }
        }

        public static void ResetRunnerIndex()
        {
            _nextRunnerIndex = 0;
        }

		#region MonoBehavior
		/// <summary>
		/// The default ActiveState is Invalid, so setting Inactive here is a real change that fires
		/// OnActiveStateChanged and benches the runner at once. The model subscriptions made here
		/// are removed again in Dispose.
		/// </summary>
		protected override void Awake()
		{
            base.Awake();

            ActiveState = eActiveState.Inactive;

            TargetBaseLocation = eThrowLocation.ke_None;

            _runnerStateMachine = GetComponent<RunnerStateMachine>();

            _runnerStateMachine.StartStateMachine();

            _eventReceiver = GetComponent<Sellaria_EventReceiver>();
            StatusFlags = new Flags();

            EnableBaseballBatOnReset = true;
            BaseballBatSetActive(false);
 
            ManagerSingleton<BallGameModel>.Instance.OnPitcherSubstitution += OnPitcherSubstitution;
            ManagerSingleton<BallGameModel>.Instance.OnRunnerSubstitution += OnRunnerSubstitution;
            ManagerSingleton<BallGameModel>.Instance.OnBallDead += OnBallDead;
            ManagerSingleton<BallGameModel>.Instance.OnRunDownEnded += OnRunDownEnded;

            Bases = ManagerSingleton<BallGameModel>.Instance.Bases;

            _runnerIndex = _nextRunnerIndex;

            _nextRunnerIndex++;

            // Wraps the shared counter after 8 runners, so runner indexes cycle from 0 to 7.
            if (_nextRunnerIndex >= 8)
            {
                ResetRunnerIndex();
            }
        }

        /// <summary>
        /// Stops the state machine and unsubscribes from the model only when the model still
        /// exists. It disposes both controllers by assigning null through their setters, and sets
        /// _isDisposed so LateUpdate stops working.
        /// </summary>
        public override void Dispose()
        {
            _runnerStateMachine.StopStateMachine();

            if (ManagerSingleton<BallGameModel>.IsValid())
            {
                ManagerSingleton<BallGameModel>.Instance.OnRunDownEnded -= OnRunDownEnded;
                ManagerSingleton<BallGameModel>.Instance.OnPitcherSubstitution -= OnPitcherSubstitution;
                ManagerSingleton<BallGameModel>.Instance.OnRunnerSubstitution -= OnRunnerSubstitution;
                ManagerSingleton<BallGameModel>.Instance.OnBallDead -= OnBallDead;
            }

            BatterController = null;
            RunnerController = null;

            _actionStr = string.Empty;

            _isDisposed = true;

            base.Dispose();
        }

		/// <summary>
		/// Skips while the game is paused, after Dispose, and until the batting animation
		/// controller is ready. The mirroring runs after the base LateUpdate, only for a batter who
		/// is not right-handed, and each joint pair is handled only when both of its joints exist.
		/// </summary>
		protected override void LateUpdate()
        {
            if ( GameFlowManager.IsPaused() || _isDisposed || !_animationControllerReady )
            {
                return;
            }
 
            base.LateUpdate();

            //flip joint coords if batting left handed
            if (IsBatter && !BattingRighHanded)
            {
                if (_leftWeaponJoint != null && _rightWeaponJoint != null)
                    SwapAndMirrorTransforms(_leftWeaponJoint, _rightWeaponJoint);

                if (_leftThighRollJoint != null && _rightThighRollJoint != null)
                    SwapRotations(_leftThighRollJoint, _rightThighRollJoint);

                if (_leftForearmRollJoint != null && _rightForearmRollJoint != null)
                    SwapRotations(_leftForearmRollJoint, _rightForearmRollJoint);
            }
        }

        /// <summary>
        /// Exchanges the two joints' local positions, with every component of each negated. It also
        /// exchanges their local rotations, rebuilding each quaternion from the other's components
        /// reordered and partly negated.
        /// </summary>
        private void SwapAndMirrorTransforms(Transform transformOne, Transform transformTwo)
        {
            Vector3 oldJointCoords = new Vector3(-transformOne.localPosition.x, -transformOne.localPosition.y, -transformOne.localPosition.z);
            transformOne.localPosition = new Vector3(-transformTwo.localPosition.x, -transformTwo.localPosition.y, -transformTwo.localPosition.z);
            transformTwo.localPosition = oldJointCoords;

            Quaternion oldRollRotation = new Quaternion(-transformOne.localRotation.y, transformOne.localRotation.x, -transformOne.localRotation.w, transformOne.localRotation.z);
            transformOne.localRotation = new Quaternion(-transformTwo.localRotation.y, transformTwo.localRotation.x, -transformTwo.localRotation.w, transformTwo.localRotation.z);
            transformTwo.localRotation = oldRollRotation;
        }

        /// <summary>
        /// Adds handlers for the bat-drop, overrun and check-swing animation events.
        /// UnsubscribeAnimationEvents removes the same three handlers, but only when the dispatcher
        /// still exists.
        /// </summary>
        protected override void SubscribeAnimationEvents()
        {
            base.SubscribeAnimationEvents();

            AnimationEventDispatcher.OnRunnerDropBatAnimEvent += OnRunnerDropBat;
			AnimationEventDispatcher.OnOverrunStateAnimEvent += OnOverrunStateChange;
            AnimationEventDispatcher.OnCanCheckSwingAnimEvent += OnCanCheckSwing;
        }

        protected override void UnsubscribeAnimationEvents()
        {
            base.UnsubscribeAnimationEvents();

            if (null != AnimationEventDispatcher)
            {
                AnimationEventDispatcher.OnRunnerDropBatAnimEvent -= OnRunnerDropBat;
                AnimationEventDispatcher.OnOverrunStateAnimEvent -= OnOverrunStateChange;
                AnimationEventDispatcher.OnCanCheckSwingAnimEvent -= OnCanCheckSwing;
            }
        }

		/// <summary>
		/// The runner argument is not consulted. Any runner still holding rundown info clears it,
		/// drops the speed penalty built up by turning, and returns to its original speed.
		/// </summary>
		private void OnRunDownEnded(Runner runner)
		{
			if (runDownCoverInfo != null)
			{
                runDownCoverInfo = null;
                _runningSpeedPenalty = 0;
                _baserunningSpeed = _originalBaseRunningSpeed;
			}
		}

		/// <summary>
		/// EnableBaseballBatOnReset must be true before EnableBat(false) runs, because EnableBat
		/// does nothing while that flag is false. The flag is left true, so the bat can be shown
		/// again later.
		/// </summary>
		private void OnRunnerDropBat(AnimationEvent animEvent)
		{
			DropBat(animEvent.intParameter);
			EnableBaseballBatOnReset = true;	// turns bat back on after clearing it

			EnableBat(false);
		}

		/// <summary>
		/// The animation event's int parameter becomes the overrun state directly.
		/// </summary>
		private void OnOverrunStateChange(AnimationEvent animEvent)
		{
			OverrunContinueState = (eOverrunContinueState)animEvent.intParameter;
		}

        /// <summary>
        /// The animation event only clears the flag; OnBatterToIdle and Reset set it back to true.
        /// </summary>
        private void OnCanCheckSwing(AnimationEvent animationEvent)
        {
            _canCheckSwing = false;
        }

        /// <summary>
        /// Converts the speed stat into a running speed and keeps a copy as the original, so
        /// rundown penalties are always measured from the unpenalized value and reset to it.
        /// </summary>
        protected override void UpdateStats()
        {
            base.UpdateStats();

            _baserunningSpeed = ManagerSingleton<BallGameModel>.Instance.AttributeContext.ConvertFromRunnerRunSpeedAttribute(PlayerData.BattingStats.GetStat(eStats.Speed, true));
            _originalBaseRunningSpeed = _baserunningSpeed;
        }

		#endregion

		#region Actions
		/// <summary>
		/// Tells the other peers to activate too, and sets gloves and handedness from the current
		/// at-bat. It then waits on a multiplayer barrier that passes the base on to
		/// OnActivateNewRunnerBarrier, while registration for state sync happens right away.
		/// </summary>
		public void ActivateNewRunner(LineupCard.BatterEntry lineupEntry, UniformInfo uniform, eBaseType currentBase)
		{
            SendServerToClientRPC("RPC_ActivateNewRunner", RPCMode.Others);

            HasBattingGloves = true;
            BattingRighHanded = ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.BattingRightHanded;

            MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.ActivateNewRunner, OnActivateNewRunnerBarrier, currentBase);
            ManagerSingleton<MultiplayerManager>.Instance.StateSyncNetworkView.AddStateSyncedObject(this);
		}

        /// <summary>
        /// Places the runner on the given base, activates it and resets it as a new runner, then
        /// creates controllers for the local offense user's device. The batter controller is
        /// created only if Reset marked the runner as batting, which it does when the base is home
        /// plate.
        /// </summary>
        private void OnActivateNewRunnerBarrier(object data)
        {
            if (UIScreenFactory.HUDMenuViewInstance != null)
            {
                if (!IsMultiplayer || !ManagerSingleton<BallGameModel>.Instance.IsNetworkObserver)
                {
                   UIScreenFactory.HUDMenuViewInstance.UpdateRunnerTrackers(this);
                }
            }

            eBaseType currentBase = (eBaseType)data;

            CurrentBase = ManagerSingleton<BallGameModel>.Instance.Bases[(int)currentBase];
            StartBase = CurrentBase;

			ActiveState = eActiveState.Active;

			bool isPinch = false;

            if (IsMultiplayer && ManagerSingleton<BallGameModel>.IsValid() && ManagerSingleton<BallGameModel>.Instance.CurrentAtBat != null &&
                ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.IsPinchHitter)
            {
                isPinch = true;
            }

            if (ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.IsPinchHitter && IsMultiplayer && isPinch && BatterController != null)
            {
                BatterController.BatterReadyToSubstitute = false;
            }

			_newRunnerAtReset = true;

			Reset();
            User localUser = ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserOffense();
            RunnerController = ControllerFactory.CreateRunnerController(this, localUser.Device);

			if (IsBatting)
			{
                BatterController = ControllerFactory.CreateBatterController(this, localUser.Device);
            }
        }

        /// <summary>
        /// Peers always activate the runner at home plate, whatever base the sender used.
        /// </summary>
        [RPC]
        private void RPC_ActivateNewRunner()
        {
            ActivateNewRunner(ManagerSingleton<BallGameModel>.Instance.GetCurrentBatterEntry(), ManagerSingleton<BallGameModel>.Instance.OffenseUniform, eBaseType.ke_HomePlate);
        }
		#endregion

		#region Exposed to Debug Menu
		[DebugMenuInspect("No name", "No Category")]
		private float Stamina
		{
			get { return GamePlayerData.Stamina; }
		}

		[DebugMenuInspect("No name", "No Category")]
		private bool IsPitcher
		{
			get { return PlayerData.NaturalPosition.IsPitcher(); }
		}

		[DebugMenuInvoke("No name")]
		private void Stamina_Reduction_To_Switch()
		{
			GamePlayerData.Stamina = 1.0f;
		}
		#endregion

		#region Overrides
        protected override void OnAnimationReset()
        {
            base.OnAnimationReset();
        }

		/// <summary>
		/// Chooses a look-at point in priority order. Before a hit it is home plate at head height,
		/// and batters, walkers and runners heading to the dugout keep their pose instead. On a
		/// no-doubter outside the running animation it is the ball. With a target base other than
		/// the current one and no wait for a catch, it is that base. Otherwise it is the ball.
		/// </summary>
		protected override void OnAnimatorIKEvent(int layerIndex)
		{
			base.OnAnimatorIKEvent(layerIndex);

			Vector3 lookAtPos;

			// As soon as the ball is hit, the runner should look towards the ball. Here we are overriding the targetPos with the Hit Position. After the batted ball likely gets past the pitcher,
            // make him look at the ball.
			if (!ManagerSingleton<BallGameModel>.Instance.WasBallHit)
			{
                if (IsBatting || IsWalking || ReturnToDugout)
                {
                    return;
                }
                lookAtPos = ManagerSingleton<BallGameModel>.Instance.GetBasePosition(eBaseType.ke_HomePlate).ToVector3XZ().WithY(kLookAtHeightOffset);
			}
			else if (ManagerSingleton<BallGameModel>.Instance.IsNoDoubter && !IsAnimPlaying(OffAnimHelper.RunningStateTagHash))
            {
                lookAtPos = ManagerSingleton<BallGameModel>.Instance.Baseball.GetPosition();
            }
			else if (TargetBase != null && TargetBase != CurrentBase && !IsWaitingForCatch)
			{
				lookAtPos = TargetBase.GetPosition();
			}
			else
			{
				// Don't adjust look-at if we don't have a target base, or if we're returning to the previous base, or if the ball is on its way
				var ballOwner = ManagerSingleton<BallGameModel>.Instance.Baseball.Owner;
				// Leaves the head alone when there is no current base, when the ball carrier
				// stands on this runner's base, or when the runner is at home plate.
				if (CurrentBase == null || (ballOwner != null && ballOwner.CurrentTouchingBase == CurrentBase.BaseType) || CurrentBase.BaseType == eBaseType.ke_HomePlate)
				{
					return;
				}
				lookAtPos = ManagerSingleton<BallGameModel>.Instance.Baseball.GetPosition();
			}

			// We don't care about lookAt when it can directly reach the Base
			float distSqr = GetXZPosition().SqrDistanceTo(lookAtPos.ToVector2XZ());
			// Both sides are squared distances, so MinHeadTrackDistSqr must hold a squared value.
			// Points closer than that get no look-at at all.
			if (distSqr <= _playerCommon.MinHeadTrackDistSqr)
			{
				return;
			}

			Mecanim.SetLookAtPosition(lookAtPos);
			Mecanim.SetLookAtWeight(_playerCommon.CurrentParams.LookAtGlobalWeight, _playerCommon.CurrentParams.LookAtBodyWeight,
				_playerCommon.CurrentParams.LookAtHeadWeight, 0.0f, _playerCommon.CurrentParams.LookAtRestraint);
		}
		#endregion

		protected override int GetRandomAnimCount(string searchStr)
		{
			 return ManagerSingleton<PlayerFactory>.Instance.OffAnimControllerCache.GetStateMatchCount(searchStr);
		}

        protected override float GetMaxUnscaledRunningSpeed()
        {
            return ManagerSingleton<BallGameModel>.Instance.AttributeContext.RunnerRunAnimMaxUnscaled;
        }

		/// <summary>
		/// Network observers keep whatever the host sends and skip all of this. Reset needs
		/// CurrentBase to be set, because IsAtLocation reads its type further down.
		/// </summary>
		public override void Reset()
		{
            if (IsMultiplayer && IsNetworkObserver)
            {
                return;
            }

            base.Reset();

			// Check if batterside animation controller
			if (IsBatting)
			{
				Mecanim.SetBool(OffAnimHelper.RightHandedHash, ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.BattingRightHanded);
			}
			else
			{
				Mecanim.SetBool(OffAnimHelper.RightHandedHash, RightHanded);
			}

			ReturnToDugoutReason = Character.eReturnToDugoutReason.None;
			OutReason = eOutType.None;
			runDownCoverInfo = null;
			RunningMode = eRunningMode.None;
			OverrunContinueState = eOverrunContinueState.Left;
            // The play's starting base becomes wherever the runner now stands, which is what
            // IsBatter and the sacrifice-fly force read.
            StartBase = CurrentBase;
			TargetBase = null;
			RemainingTimeToChangeDirection = 0;
            CanChangeDirection = true;
			AwardedBaseType = eBaseType.ke_None;
			ReturnToDugout = false;
            Swung = false;
			IsTouchingCurrentBase = false;
            IsStandingAtCurrentBase = false;
            StealAttempt = false;
            IsStealing = false;
            _changeDirectionCounter = 0;
            _runningSpeedPenalty = 0;
            IsOnBench = false;
			// TargetBase was cleared above, so IsAtLocation reads CurrentBase here even if the
			// Walking flag is still set from the last play.
			IsBatting = IsAtLocation(eBaseType.ke_HomePlate);
            _taggableForPickoff = false;
            IsLeadoffComplete = false;
            HalfwayRunTarget = HALFWAY_RUN_TARGET_INVALID;
            IsHalfwayRunning = false;

			ClearHitByPitch();
            ClearAvoidPitch();
            SetIdleBlendValue(2.0f);

            MovementManager.MoveDirection = Vector3.zero;
            _canCheckSwing = true;

			if (IsBatting)
			{
				var atBat = ManagerSingleton<BallGameModel>.Instance.CurrentAtBat;
				bool battingRightHanded = atBat.BattingRightHanded;
				// A batter appears without an animated transition when the at-bat has not started,
				// a saved game is being restored, or the runner was just activated.
				bool instantTransition = !atBat.Started || ManagerSingleton<BallGameModel>.Instance.IsRestoringInProgressGame || _newRunnerAtReset;
                bool transitionImmediate = false;

                // Because && binds tighter than ||, this sends the batter to idle in two cases.
                // One is a non-instant, non-bunting batter who is not already in the loaded state.
                // The other is a bunting batter when no dead ball occurred.
                if (!instantTransition && !IsBunting && !IsAnimStatePlaying(OffAnimHelper.LoadedStateHash) ||
                    (IsBunting && DeadBallType == eDeadBallType.None))
				{
                    transitionImmediate = OnBatterToIdle();
				}

                if (instantTransition)
                {
                    Mecanim.Animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;

                    SendServerToClientRPC("RPC_SetupNewBatter", RPCMode.Others, battingRightHanded);
                }

                // In either case the batter leaves the logic loop and is parked.
                // RepositionBatterNextFrame then sets the controller, the idle pose and the
                // batting position over the next frames before reactivating the batter.
                if (instantTransition || transitionImmediate)
                {
                    SetActive(false);
                    StartCoroutine(RepositionBatterNextFrame());
                }

                SetBattingParams(PlayerData.BattingHeight, PlayerData.BattingStance);

				Utilities.AttachObjectToTarget(BaseballBat.transform, BatJoint);
				_runnerStateMachine.SetStartState(typeof(RunnerStateBatting));
                CurrentAction = new UpToBat(this, eDefensePosition.ke_None, RunnerController);  
                EnableBat(true);
            }
			else
			{
                // A runner on base loses the bat, starts in the leadoff state, drops its gloves
                // and has any action stopped.
                EnableBat(false);
				_runnerStateMachine.SetStartState(typeof(RunnerStateLeadOff));
                HasBattingGloves = false;
                CurrentActionCompleted();
			}

            if (RunnerController != null)
			{
                RunnerController.Reset();
			}

            if (BatterController != null)
            {
                BatterController.Reset();
            }

            _runnerStateMachine.Reset();
            StatusFlags.ClearAllFlags();

            // Cleared only after the bunting check above has read it; OnBallDead fills it again.
            DeadBallType = eDeadBallType.None;

			ClearAnimTriggers();

			_newRunnerAtReset = false;
		}

		/// <summary>
		/// Resets the swing-to-run, no-doubter, strikeout and walk triggers so none of them can
		/// fire in the next play.
		/// </summary>
		private void ClearAnimTriggers()
		{
			Mecanim.ResetTrigger(OffAnimHelper.IsSwingToRunHash);
			Mecanim.ResetTrigger(OffAnimHelper.IsNoDoubterHRHash);
			Mecanim.ResetTrigger(OffAnimHelper.IsStrikeOutHash);
			Mecanim.ResetTrigger(OffAnimHelper.IsWalkHash);
		}

        /// <summary>
        /// Spreads the batter setup over three frames. After one frame it restores renderer-based
        /// culling and loads the controller for the batter's hand. After the next it snaps to the
        /// batting idle, and after the third it moves to the batter's box, marks the controller
        /// ready and rejoins the logic loop.
        /// </summary>
        private IEnumerator RepositionBatterNextFrame()
        {
            yield return null;
            Mecanim.Animator.cullingMode = AnimatorCullingMode.BasedOnRenderers;
            SetBattingAnimController(ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.BattingRightHanded);
            yield return null;
            OnBatterToIdle(true);
            yield return null;
            SetBattingPosition(ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.BattingRightHanded);
            _animationControllerReady = true;
            SetActive(true);
        }

        /// <summary>
        /// Moves to the batting idle for the player's height and stance. The blend time becomes
        /// zero when forced, or when the current state is none of the swing, bunt or check-swing
        /// states, so only a batter in mid-swing or mid-bunt gets a blended return. Returns true
        /// when the change was instant.
        /// </summary>
        public bool OnBatterToIdle(bool forceInstant = false)
        {
            var battingIdleData = OffAnimHelper.GetBattingIdleData(PlayerData.BattingHeight, PlayerData.BattingStance);

            if (forceInstant || (Mecanim.GetCurrentAnimatorStateInfo(0).tagHash != OffAnimHelper.CanSwingTagHash &&
                    Mecanim.GetCurrentAnimatorStateInfo(0).fullPathHash != OffAnimHelper.SwingStateHash &&
                    Mecanim.GetCurrentAnimatorStateInfo(0).fullPathHash != OffAnimHelper.BuntingIdleStateHash &&
                    !IsAnimPlaying(OffAnimHelper.BuntExitTagHash) &&
                    Mecanim.GetCurrentAnimatorStateInfo(0).tagHash != OffAnimHelper.CheckSwingTagHash))
            {
                battingIdleData = new AnimData(battingIdleData.Hash, battingIdleData.IsTransition, 0);
            }

            if (!IsAnimStatePlaying(battingIdleData.Hash))
                PlayAnim(battingIdleData);

            Mecanim.applyRootMotion = true;
            _canCheckSwing = true;
            FacialAnimHelper.UpdateFacialMood(FacialAnimHelper.AnimType.Default, this);

            return battingIdleData.BlendTime == 0;
        }

        public void SetIdleBlendValue(float blendValue)
        {
            Mecanim.SetFloat(OffAnimHelper.IdleTypeHash, blendValue);
        }

        public float GetIdleAnimBlendValue(IdleType idleType)
        {
            return _idleBlendValues[(int)idleType];
        }

        /// <summary>
        /// Always returns the Stand value, 1.
        /// </summary>
        public float GetRandomNormalIdleBlend()
        {
            return _idleBlendValues[(int)IdleType.Stand];
        }

		/// <summary>
		/// A base award still pending at reset is completed first, by moving onto NextBase and
		/// running the arrival logic. Only active runners are then reset.
		/// </summary>
		protected override void OnPlayReset(bool newHalfInning, bool newBatter)
		{
			base.OnPlayReset(newHalfInning, newBatter);

            if(AwardedBaseType != eBaseType.ke_None)
            {
                CurrentBase = NextBase;
                OnTargetReached();
            }

			// Every runner gets the bat back on reset except the current batter, who keeps that
			// permission only when a new batter is up.
			EnableBaseballBatOnReset = true;
			if (ManagerSingleton<BallGameModel>.Instance.CurrentBatter != null && this == ManagerSingleton<BallGameModel>.Instance.CurrentBatter)
			{
				EnableBaseballBatOnReset = newBatter;
			}

			if (ActiveState == eActiveState.Active)
			{
				Reset();
			}

			// A runner that is not batting when a new batter comes up has its batter controller
			// disposed.
			if (newBatter && !IsBatting)
			{
				BatterController = null;
			}

			UpdateVisibility(ManagerSingleton<CameraManager>.Instance.IsSideCameraActive(eThrowLocation.ke_FirstBase), 
							 ManagerSingleton<CameraManager>.Instance.IsSideCameraActive(eThrowLocation.ke_ThirdBase));

            StealAttempt = false;
            IsStealing = false;
            _baserunningSpeed = _originalBaseRunningSpeed;
            _runningSpeedPenalty = 0;
        }

        public void SetRandomIdleAnimTrigger()
        {
            Mecanim.SetTrigger(OffAnimHelper.IsIdleHash);
        }

        /// <summary>
        /// Sets the SwingToRun flag along with the trigger, so IsSwingToRun reports it until the
        /// flags are cleared.
        /// </summary>
        public void SetBuntHitAnimTrigger()
        {
            StatusFlags.SetFlag((uint)eStatusFlags.SwingToRun);
            Mecanim.SetTrigger(OffAnimHelper.IsSwingToRunHash);
        }

        private void OnBallDead(eDeadBallType deadBallType)
        {
            DeadBallType = deadBallType;
        }

        /// <summary>
        /// On a pitching change that was not forced, an active batter is rebuilt by the model when
        /// the at-bat's batting side no longer matches WasBattingRight.
        /// </summary>
        private void OnPitcherSubstitution(bool forcedSubstitution)
        {
            if (!forcedSubstitution && IsBatting && ActiveState == eActiveState.Active)
            {
                bool wasBattingRight = WasBattingRight();
                if (ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.BattingRightHanded != wasBattingRight)
                {
                    ManagerSingleton<BallGameModel>.Instance.RecreateBatter();
                }
            }
        }

		/// <summary>
		/// Observers find the replaced runner by player id, while the host matches a non-batting
		/// runner by its start base. The matched runner takes the new lineup entry and waits on a
		/// per-base barrier before resetting. A base other than first, second or third opens no
		/// barrier, so no Reset follows.
		/// </summary>
		private void OnRunnerSubstitution(eBaseType baseType, int batterPos, int playerId)
		{
            bool didSub = false;
            if (IsMultiplayer && IsNetworkObserver)
            {
                didSub = _lineupEntry.PlayerData.Id == playerId;
            }
            else
            {
                didSub = !IsBatting && StartBase.BaseType == baseType; 
            }

            if (didSub)
			{
                BallGameModel model = ManagerSingleton<BallGameModel>.Instance;

				_lineupEntry = model.GetBatterEntry(batterPos);
				SetPlayerData(_lineupEntry, model.OffenseUniform, model.GetOffenseSide(), false, true);

                switch (baseType)
                {
                    case eBaseType.ke_FirstBase:
                        MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.OnRunnerOnFirstSubstitution, OnRunnerSubstitutionBarrier, false);
                        break;
                    case eBaseType.ke_SecondBase:
                        MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.OnRunnerOnSecondSubstitution, OnRunnerSubstitutionBarrier, false);
                        break;
                    case eBaseType.ke_ThirdBase:
                        MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.OnRunnerOnThirdSubstitution, OnRunnerSubstitutionBarrier, false);
                        break;
                    default:
                        break;
                }
			}
		}

        /// <summary>
        /// Turns network animation back on in multiplayer before the runner resets.
        /// </summary>
        private void OnRunnerSubstitutionBarrier(object o)
        {
            if (IsMultiplayer)
            {
                Mecanim.networkEnabled = true;
            }
            Reset();
        }

        /// <summary>
        /// The bat is always attached, but a helmet is made only while there is a current at-bat,
        /// because its model depends on that at-bat's handedness.
        /// </summary>
        protected override void SetAttachedItems(bool isSubstitution = false)
        {
            Utilities.AttachObjectToTarget(BaseballBat.transform, BatJoint);
            Utilities.CallOnChildren<Renderer>(BaseballBat.transform, SetEquipmentRenderQueueOnMaterials);
            BaseballBat.transform.localScale = Vector3.one;

            if (ManagerSingleton<BallGameModel>.Instance.CurrentAtBat != null)
                CreateHelmet(isSubstitution);

            SetShaderOnBodyMaterials(ManagerSingleton<PlayerFactory>.Instance.BattingViewShader);
        }

        /// <summary>
        /// A new helmet is instantiated when the model index for the batting side differs from the
        /// current one, and also on a substitution with the same index. The color is the uniform's
        /// helmet color, multiplied by the scene override when one is enabled, and it is applied to
        /// the material matched by name.
        /// </summary>
        private void CreateHelmet(bool isSubstitution = false)
        {
            int newIndex = ManagerSingleton<PlayerFactory>.Instance.GetBatterHelmetModelIndex(ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.BattingRightHanded);
            if (ShouldInstantiateHelmet(newIndex))
            {
                SetHelmet(
                    Instantiate(ManagerSingleton<PlayerFactory>.Instance.GetBatterHelmetModel(ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.BattingRightHanded)),
                    newIndex);
            }

            if (isSubstitution && !ShouldInstantiateHelmet(newIndex))
            {
                SetHelmet(
                    Instantiate(ManagerSingleton<PlayerFactory>.Instance.GetBatterHelmetModel(ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.BattingRightHanded)),
                    newIndex);
            }

            Color finalColor = UniformInfo.BattingHelmetColor;
            if (SceneRenderSettings.Instance != null && SceneRenderSettings.Instance.overrideParaphanelia)
                finalColor *= SceneRenderSettings.Instance.helmetOverride;

            Utilities.CallOnChildren<Renderer>(Helmet.transform, (r) =>
                SetHelmetColor(r, kHelmetMaterialName, finalColor));
        }

		#region Virtual Base Implementations
		
		/// <summary>
		/// Does nothing beyond the base step while the home-run sequence plays, and observers and
		/// benched runners stop there too. A runner heading to the dugout skips its controller but
		/// still runs the state machine. The batter controller runs while batting, and the runner
		/// controller otherwise.
		/// </summary>
		public override void Execute (float deltaTime) 
		{
			base.Execute(deltaTime);

			if(!ManagerSingleton<BallGameModel>.Instance.IsHomeRunSequencePlaying)
			{
                if (IsNetworkObserver || IsOnBench)
                {
                    return;
                }

				if (!ReturnToDugout)
				{
					if (IsBatting)
					{
						BatterController.Execute(deltaTime);
					}
					else
					{
						RunnerController.Execute(deltaTime);
					}
				}
				_runnerStateMachine.Execute(deltaTime);
			}
		}
		#endregion

		/// <summary>
		/// Stops the current action and processes queued events first. With a live ball the runner
		/// walks back to its start base in the run state; with a dead ball it goes straight to
		/// idle.
		/// </summary>
		public void ForceIdle()
		{
			CurrentAction = null;
			_eventReceiver.ReceiveEvents();
			if (ManagerSingleton<BallGameModel>.Instance.DeadBallType == eDeadBallType.None)
			{
                CurrentAction = new RunToTarget(this, WalkSpeed, StartBase.GetXZPosition(), RunnerController, CurrentAction_OnFinished);
				_runnerStateMachine.ChangeState(typeof(RunnerStateRun));
			}
			else
			{
				_runnerStateMachine.ChangeState(typeof(RunnerStateIdle));
			}
		}

        /// <summary>
        /// Running, Sliding, Tagging and the other flags stay as they are; callers clear or set
        /// those themselves.
        /// </summary>
        public void ClearActionFlags()
        {
            StatusFlags.ClearFlag((uint)eStatusFlags.WaitingForCatch);
            StatusFlags.ClearFlag((uint)eStatusFlags.LeadingOff);
            StatusFlags.ClearFlag((uint)eStatusFlags.ReturningToStartBase);
            StatusFlags.ClearFlag((uint)eStatusFlags.Walking);
        }

        /// <summary>
        /// Peer side of Reset's instant batter setup. It keeps animating while hidden, attaches the
        /// bat, takes the sent handedness and runs the same three-frame reposition.
        /// </summary>
        [RPC]
        private void RPC_SetupNewBatter(bool battingRightHanded)
        {
            Mecanim.Animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
            Utilities.AttachObjectToTarget(BaseballBat.transform, BatJoint);
            BattingRighHanded = battingRightHanded;
            StartCoroutine(RepositionBatterNextFrame());
        }

        private void SetBattingHandedness(bool battingRightHanded)
        {
            BattingRighHanded = battingRightHanded;
            SetBattingHandednessAnim(battingRightHanded);
        }

        /// <summary>
        /// Sets the handedness before loading, because GetRuntimeAnimationController picks the
        /// controller by BattingRighHanded.
        /// </summary>
        private void SetBattingAnimController(bool battingRightHanded)
        {
            BattingRighHanded = battingRightHanded;
            Mecanim.runtimeAnimatorController = GetRuntimeAnimationController();
            SetBattingHandedness(BattingRighHanded);
        }

		/// <summary>
		/// Copies the position and rotation of the model's right-handed or left-handed batter
		/// transform.
		/// </summary>
		private void SetBattingPosition(bool battingRightHanded)
		{
			BattingRighHanded = battingRightHanded;
			Transform transform = BattingRighHanded ? ManagerSingleton<BallGameModel>.Instance.RightHandedBatterTransform : ManagerSingleton<BallGameModel>.Instance.LeftHandedBatterTransform;
			SetPosition(transform.position);			
			GetTransform().rotation = transform.rotation;
		}

        private void BaseballBatSetActive(bool enable)
        {
            if (null != BaseballBat)
            {
                BaseballBat.SetActive(enable);
            }
        }

		/// <summary>
		/// Acts only while EnableBaseballBatOnReset is true, and sends no RPC when the bat is
		/// already in the requested state. Unlike BaseballBatSetActive, it needs BaseballBat to
		/// exist.
		/// </summary>
		public void EnableBat(bool enable)
		{
			if (EnableBaseballBatOnReset)
			{
                if (BaseballBat.activeSelf == enable)
                    return;

                 SendServerToClientRPC("RPC_EnableBat", RPCMode.Others, enable);
                 BaseballBatSetActive(enable);
			}
		}

        [RPC]
        private void RPC_EnableBat(bool enable)
        {
            BaseballBatSetActive(enable);
        }

		/// <summary>
		/// Otherwise it compares the integer value of the current base's type with the given base
		/// type, so CurrentBase must not be null on that path.
		/// </summary>
		public bool IsAtLocation(eBaseType location)
		{
			if (IsWalking && TargetBase != null)
			{
				// If going to a base, return the next base
				return (TargetBase.BaseType == location);
			}
			else
			{
				return ((int)CurrentBase.Type == (int)location);
			}
		}

        /// <summary>
        /// No target means not blocked, and a runner heading for a halfway point is never blocked.
        /// Otherwise the base is blocked when another runner holds it or will reach it first. Home
        /// plate is also closed while this runner is forced back on a sacrifice fly, or when a fly
        /// out is possible outside sacrifice mode with fewer than two outs.
        /// </summary>
        public bool IsTargetBaseBlocked()
        {
            if (TargetBase != null)
            {
                if (_currentAction != null && _currentAction.ActionType == eActionType.GoToHalfwayTarget)
                {
                    return false;
                }

                bool isBlocked = !IsTargetedBaseAvailable();
                if (TargetBase.BaseType == eBaseType.ke_HomePlate)
                {
                    bool isForcedOnSacrificeFly = ManagerSingleton<BallGameModel>.Instance.SacrificeMode && !(ForcedBaseType == eBaseType.ke_None);
                    bool isFlyOutPossibleOnOuts0and1 = ManagerSingleton<BallGameModel>.Instance.IsFlyOutPossible && !ManagerSingleton<BallGameModel>.Instance.SacrificeMode && ManagerSingleton<BallGameModel>.Instance.Outs < 2;
                    isBlocked |= isForcedOnSacrificeFly || isFlyOutPossibleOnOuts0and1;
                }

                return isBlocked;
            }
            return false;
        }

        /// <summary>
        /// Blocked when the runner ahead in the current direction is within 2 units, a squared
        /// distance of at most 4.
        /// </summary>
        public bool IsBlockedByRunnerInFront()
        {
            Runner runnerInFront = GetRunnerInFront();

            bool isBlocked = false;
            isBlocked = runnerInFront != null && (runnerInFront.GetXZPosition() - GetXZPosition()).sqrMagnitude <= DistanceForBaseWaiting;

            return isBlocked;
        }

        /// <summary>
        /// True when the runner ahead has no advance command and is heading for the base right
        /// after this runner's target, other than home plate. Its veer target is checked first,
        /// then its target. This needs this runner's TargetBase whenever such a runner exists.
        /// </summary>
        public bool IsRunnerInFrontOfRunner()
        {
            Runner runnerInFront = GetRunnerInFront();

            bool isRunnerInFront = false;
            Base runnerInFrontTargetBase = null;
            if (runnerInFront != null)
            {
                runnerInFrontTargetBase = runnerInFront.VeerTargetBase == null ? runnerInFront.TargetBase : runnerInFront.VeerTargetBase;
            }
            isRunnerInFront = runnerInFront != null && !runnerInFront.RunnerController.HasAdvanceBaseCommand &&
                runnerInFrontTargetBase != null && runnerInFrontTargetBase.Type == TargetBase.Type + 1 && runnerInFrontTargetBase.Type != eThrowLocation.ke_HomePlate;

            return isRunnerInFront;
        }

        /// <summary>
        /// Looks forward through the active runners when heading for NextBase, and backward in
        /// every other case, including when there is no target at all.
        /// </summary>
        public Runner GetRunnerInFront()
        {
            RunnerCollection runnerCollection = ManagerSingleton<BallGameModel>.Instance.RunnerCollection;
            Runner runnerInFront;

            if (TargetBase == NextBase)
            {
                runnerInFront = runnerCollection.GetNextActiveRunner(this);
            }
            else
            {
                runnerInFront = runnerCollection.GetPreviousActiveRunner(this);
            }
            return runnerInFront;
        }

        /// <summary>
        /// The base is taken if another active runner is touching it as its current base. It is
        /// also taken if another runner heading for it is already approaching it or is closer by
        /// squared distance; equal distances leave the base to this runner.
        /// </summary>
        private bool IsTargetedBaseAvailable()
        {
            foreach (Runner runner in ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners)
            {
                if (runner != this)
                {
                    if (runner.CurrentBase == TargetBase && runner.IsTouchingCurrentBase)
                    {
                        return false;
                    }
                    else if (runner.TargetBase == TargetBase)
                    {
                        // Target base might be available if I'm closer to the base than the other runner
                        float distanceSqr = (GetPosition() - TargetBase.GetPosition()).sqrMagnitude;
                        float rdistanceSqr = (runner.GetPosition() - runner.TargetBase.GetPosition()).sqrMagnitude;
                        if (runner.IsApprochingBase || rdistanceSqr < distanceSqr)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

		/// <summary>
		/// Ends any steal and the finished action, then acts on RunningMode. Arriving at a base
		/// registers the touch and the standing state, unless the runner is leading off. Reaching
		/// the tag spot registers standing and fires a state-machine transition, and reaching a
		/// catch wait fires another; Dugout and None do nothing.
		/// </summary>
		public void OnTargetReached()
		{
            IsStealing = false;
            CurrentActionCompleted();

			switch (RunningMode)
			{
				// arrived at base
				case eRunningMode.Walk:
				case eRunningMode.NextBase:
				case eRunningMode.ReturningToPreviousBase:
				case eRunningMode.ApproachBase:
					if (!IsLeadingOff)
					{
						DispatchBaseTouched(TargetBase);
						DispatchStandingAtCurrentBase();
					}
					break;

				// tag reached
				case eRunningMode.Tag:
					DispatchStandingAtCurrentBase();
					_runnerStateMachine.ExecuteTransitions(64u);
					break;
                // wait for catch
				case eRunningMode.WaitForCatch:
					_runnerStateMachine.ExecuteTransitions(128u);
					break;
				case eRunningMode.Dugout:
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Writes the leadoff and urgency ints to the animator. ReturnToCurrentBase uses (0, 2) for
		/// the pickoff dive and (0, 0) for a plain return.
		/// </summary>
		public void SetLeadoffParams(int leadOff, int urgency)
		{
			Mecanim.SetInt(OffAnimHelper.LeadOffHash, leadOff);
			Mecanim.SetInt(OffAnimHelper.BaseUrgencyHash, urgency);
		}

        public void WaitForCatch()
        {
			ClearActionFlags();
            StatusFlags.SetFlag((uint)eStatusFlags.WaitingForCatch);
        }

        // return to home in preparation for tag for sac fly
		public void TagForSacrificeFly()
		{
			// The tag run goes through RunToBase with mode Tag, so OnTargetReached later fires the
			// tag transition.
			ClearActionFlags();
			StatusFlags.SetFlag((uint)eStatusFlags.Tagging);
			RunToBase(StartBase, BaserunningSpeed, eRunningMode.Tag);
		}


		/// <summary>
		/// Acts only when the current base's type value minus one lies between 0 and ke_HomePlate's
		/// value. The current base becomes the one before it, and the CurrentBase setter recomputes
		/// NextBase from that new base before ReturnToCurrentBase sends the runner back.
		/// </summary>
		public void ReturnToPreviousBase()
		{
			if ((int)CurrentBase.Type - 1 <= (int)eThrowLocation.ke_HomePlate &&
				 (int)CurrentBase.Type - 1 > -1)
			{
				NextBase = CurrentBase;
				CurrentBase = ManagerSingleton<BallGameModel>.Instance.Bases[((int)CurrentBase.Type - 1)];
				ReturnToCurrentBase();
			}
		}

		/// <summary>
		/// With a halfway target pending, the plain return run is used and RunToTarget turns it
		/// into the halfway move. Otherwise, a leading-off runner facing a pickoff throw to its own
		/// base dives back with its hands, is flagged Sliding and becomes taggable. Any other
		/// pickoff, or a runner standing in leadoff idle outside a transition, faces the previous
		/// base and steps back with its feet. Anything else runs back.
		/// </summary>
		public void ReturnToCurrentBase()
		{
            Fielder pitcher = ManagerSingleton<BallGameModel>.Instance.FielderCollection.Get(eDefensePosition.ke_Pitcher);
            bool runSucceeded = HalfwayRunTarget != HALFWAY_RUN_TARGET_INVALID;

            if (!runSucceeded)
            {
                if (IsLeadingOff && ManagerSingleton<BallGameModel>.Instance.PickOff && pitcher.ThrowLocation == CurrentBase.BaseType.GetThrowLocation())
                {
                    _taggableForPickoff = true;
                    SetLeadoffParams(0, 2);
                    TargetBase = null;
                    ApproachBase(true, CurrentBase, false);
                    StatusFlags.SetFlag((uint)eStatusFlags.Sliding);
                }
                else if (ManagerSingleton<BallGameModel>.Instance.PickOff || (!IsHalfwayRunning && IsAnimPlaying(OffAnimHelper.LeadoffIdleTagHash) && !Mecanim.Animator.IsInTransition(0)))
                {
                    SetLeadoffParams(0, 0);
                    TargetBase = CurrentBase;

                    Vector3 basePos = CurrentBase.GetCenterOfBase();
                    var prevBase = Bases.First(x => x.BaseType == CurrentBase.BaseType.PreviousBase());
                    Vector3 direction = prevBase.GetPosition() - basePos;
                    FaceDirection(direction);

                    ApproachBase(true, CurrentBase);

                    if (!ManagerSingleton<BallGameModel>.Instance.HasBallTouchedGround)
                    {
                        StatusFlags.SetFlag((uint)eStatusFlags.WaitingForCatch);
                    }
                }
                else
                {
                    runSucceeded = true;
                }
            }

            if (runSucceeded)
            {
                ClearActionFlags();
                StatusFlags.SetFlag((uint)eStatusFlags.ReturningToPreviousBase);
                StatusFlags.SetFlag((uint)eStatusFlags.Running);

                // Once the runner has changed direction TurnsBeforeSpeedLoss times, each call adds
                // SpeedPenaltyPerTurn, up to SpeedLossMaximum, and scales the original speed. With
                // 0.1 per turn and a 0.3 cap, speed 8 becomes 7.2, then 6.4, then 5.6 and stays
                // there.
                if (ChangeDirectionCounter >= ManagerSingleton<BallGameModel>.Instance.RunDownContext.TurnsBeforeSpeedLoss)
                {
                    _runningSpeedPenalty = Mathf.Min(_runningSpeedPenalty + ManagerSingleton<BallGameModel>.Instance.RunDownContext.SpeedPenaltyPerTurn,
                                                         ManagerSingleton<BallGameModel>.Instance.RunDownContext.SpeedLossMaximum);
                    _baserunningSpeed = _originalBaseRunningSpeed * (1 - _runningSpeedPenalty);
                }

                RunToBase(CurrentBase, BaserunningSpeed, eRunningMode.ReturningToPreviousBase);
                // ClearActionFlags above cleared WaitingForCatch, so it is set again while a fly
                // ball is still in the air outside a pickoff.
                if (!ManagerSingleton<BallGameModel>.Instance.PickOff && !ManagerSingleton<BallGameModel>.Instance.HasBallTouchedGround)
                {
                    StatusFlags.SetFlag((uint)eStatusFlags.WaitingForCatch);
                }
            }
        }

		/// <summary>
		/// Drops the tagging state, marks the runner as running, applies the same rundown speed
		/// penalty as ReturnToCurrentBase and runs to NextBase.
		/// </summary>
		public void RunToNextBase()
		{
			if (IsTagging)
			{
				StatusFlags.ClearFlag((uint)eStatusFlags.Tagging);
			}

			ClearActionFlags();
			StatusFlags.SetFlag((uint)eStatusFlags.Running);
			SendEvent<RunnerEventList.eEvents>(RunnerEventList.eEvents.Run);

            if (ChangeDirectionCounter >= ManagerSingleton<BallGameModel>.Instance.RunDownContext.TurnsBeforeSpeedLoss)
            {
                _runningSpeedPenalty = Mathf.Min(_runningSpeedPenalty + ManagerSingleton<BallGameModel>.Instance.RunDownContext.SpeedPenaltyPerTurn,
                                                     ManagerSingleton<BallGameModel>.Instance.RunDownContext.SpeedLossMaximum);
                _baserunningSpeed = _originalBaseRunningSpeed * (1 - _runningSpeedPenalty);
            }

            RunToBase(NextBase, BaserunningSpeed, eRunningMode.NextBase);
		}

        /// <summary>
        /// Runs around NextBase toward a later base with a VeerAroundBase action. From home plate
        /// the veer target is second base. When the current type value plus two exceeds 3 it is
        /// home plate, and otherwise it is the base at that value plus two. This path takes no
        /// halfway target and does not override the AI.
        /// </summary>
        public void RunDouble()
        {
			if (IsTagging)
			{
				StatusFlags.ClearFlag((uint)eStatusFlags.Tagging);
			}

			ClearActionFlags();
			StatusFlags.SetFlag((uint)eStatusFlags.Running);
			RunningMode = eRunningMode.NextBase;
			SendEvent<RunnerEventList.eEvents>(RunnerEventList.eEvents.Run);

            int currentBaseValue = (int)CurrentBase.Type;

            Base veerToBase;
            if(CurrentBase.BaseType == eBaseType.ke_HomePlate)
            {
                veerToBase = Bases[(int)eThrowLocation.ke_SecondBase];
            }
            else if (currentBaseValue + 2 > 3)
			{
                veerToBase = Bases[(int)eThrowLocation.ke_HomePlate];
			}
			else
			{
                veerToBase = Bases[currentBaseValue + 2];
			}

            TargetBase = NextBase;
            // Leaving the base resets CurrentBaseReachedTime and HasSafeBeenCalled through the
            // IsTouchingCurrentBase setter.
            IsStandingAtCurrentBase = false; IsTouchingCurrentBase = false;
			CurrentAction = new VeerAroundBase(this, BaserunningSpeed, NextBase, veerToBase, ManagerSingleton<BallGameModel>.Instance.PlayLocation, RunnerController);
			SendEvent<RunnerEventList.eEvents>(RunnerEventList.eEvents.Run);
        }

        /// <summary>
        /// Unity's float Random.Range can return both min and max, so the defaults give speeds from
        /// 0.1 to 0.6.
        /// </summary>
        public float GetRandomCasualWalkSpeed(float min = 0.1f, float max = 0.6f)
        {
            return UnityEngine.Random.Range(min, max);
        }

		/// <summary>
		/// Awards NextBase before moving, so OnPlayReset can finish the walk, and
		/// DispatchBaseTouched clears the award on arrival.
		/// </summary>
		public void WalkToNextBase()
		{
			ClearActionFlags();
			StatusFlags.SetFlag((uint)eStatusFlags.Walking);
			AwardedBaseType = NextBase.BaseType;
			RunToBase(NextBase, WalkSpeed, eRunningMode.Walk);
		}

		/// <summary>
		/// Without a halfway target the AI is overridden first. A runner already running to another
		/// base in the running animation is flagged ChangingDirection, which TimeToBase and
		/// ShouldTriggerApproachBase take into account.
		/// </summary>
		private void RunToBase(Base target, float speed, eRunningMode mode)
		{
            if (HalfwayRunTarget == HALFWAY_RUN_TARGET_INVALID)
			{
                RunnerController.OverrideAi();
			}

			StatusFlags.ClearFlag((uint)eStatusFlags.Sliding);

            if (TargetBase != null && target != TargetBase && IsAnimPlaying(OffAnimHelper.RunningStateTagHash) && IsRunning)
            {
                StatusFlags.SetFlag((uint)eStatusFlags.ChangingDirection);
            }

			TargetBase = target;
			RunningMode = mode;
            RunToTarget(target.RunnerPosition, speed, mode);
		}

		/// <summary>
		/// Runner runs to a specified world position
		/// </summary>
        private void RunToTarget(Vector3 position, float speed, eRunningMode mode)
		{
			// Clearing the touch flags also resets the base-reached time and the safe call, and
			// the runner stops counting as the batter for IsBatting.
			IsVeering = false;
			IsBatting = false;
			IsTouchingCurrentBase = false; IsStandingAtCurrentBase = false;
            RunningMode = mode;

            if (HalfwayRunTarget == HALFWAY_RUN_TARGET_INVALID)
            {
                CurrentAction = new RunToBase(this, speed, position.ToVector2XZ(), ManagerSingleton<BallGameModel>.Instance.PlayLocation, RunnerController, CurrentAction_OnFinished);
                IsHalfwayRunning = false;
            }
            else
            {
                // The halfway target is used once: it starts GoToHalfwayTarget and is then cleared
                // back to invalid. The runner waits there for the catch, not at the base.
                IsHalfwayRunning = true;
                RunningMode = eRunningMode.WaitForCatch;
                StatusFlags.SetFlag((uint)eStatusFlags.WaitingForCatch);
                CurrentAction = new GoToHalfwayTarget(this);
                HalfwayRunTarget = HALFWAY_RUN_TARGET_INVALID;
            }

			SendEvent<RunnerEventList.eEvents>(RunnerEventList.eEvents.Run);
		}

        public void StealNextBase()
        {
			ClearActionFlags();
            StatusFlags.SetFlag((uint)eStatusFlags.Running);
			IsVeering = false;
			IsBatting = false;
			IsTouchingCurrentBase = false; IsStandingAtCurrentBase = false;
            RunningMode = eRunningMode.NextBase;
			TargetBase = NextBase;
            CurrentAction = new StealBase(this, BaserunningSpeed, RunnerController, CurrentAction_OnFinished);
        }

		/// <summary>
		/// A veer action is cleared through the setter first, so it is stopped before the
		/// ApproachBase action replaces it; the controller is told afterwards.
		/// </summary>
		public void ApproachBase(bool pickoff, Base approachingBase, bool useFeetForBaseTag = true)
		{
            RunningMode = eRunningMode.ApproachBase;

            if (CurrentAction != null && CurrentAction.ActionType == eActionType.VeerAroundBase)
            {
                CurrentAction = null;
            }

            ApproachBaseSetTransforms(useFeetForBaseTag);
			CurrentAction = new ApproachBase(this, approachingBase, pickoff);
            RunnerController.OnApproachBase();
		}

        /// <summary>
        /// Feet are used for a normal approach. ReturnToCurrentBase passes false for the pickoff
        /// dive, so the fingers make the tag.
        /// </summary>
        public void ApproachBaseSetTransforms(bool useFeet)
        {
            if (useFeet)
            {
                _approachBaseTransforms[0] = _rightToeJoint;
                _approachBaseTransforms[1] = _leftToeJoint;
            }
            else
            {
                _approachBaseTransforms[0] = _rightFingersJoint;
                _approachBaseTransforms[1] = _leftFingersJoint;
            }
        }

        /// <summary>
        /// Measures the ball's distance to the action target. A throw to some other base, a batted
        /// ball with no fielder within 5 units, or a walk or hit-by-pitch result gives Low. A
        /// batted ball with a fielder that close, or none of these cases, leaves None and falls
        /// through to the distance bands. The serialized _forceApproachType overrides everything at
        /// the end.
        /// </summary>
        public eApproachUrgency GetApproachBaseUrgency(out float highUrgencyDist, out float medUrgencyDist)
        {
            Vector2 dir = ManagerSingleton<BallGameModel>.Instance.Baseball.GetXZPosition() - ActionTarget3().ToVector2XZ();
            float distance = dir.magnitude;
            eThrowLocation throwLocation = ManagerSingleton<BallGameModel>.Instance.ThrowTargetLocation;
            bool isPitcherFielding = false;

            eApproachUrgency urgency = eApproachUrgency.None;
            highUrgencyDist = 0;
            medUrgencyDist = 0;

            if (ManagerSingleton<BallGameModel>.Instance.Baseball.IsThrown && throwLocation.IsBase() && throwLocation != TargetBaseLocation)
            {
                urgency = eApproachUrgency.Low;
            }
            else if (ManagerSingleton<BallGameModel>.Instance.Baseball.IsHit)
            {
                urgency = eApproachUrgency.Low;

                float shortestFielderDist = float.MaxValue;

                foreach (Fielder fielder in ManagerSingleton<BallGameModel>.Instance.FielderCollection)
                {
                    float fielderDist = fielder.GetPosition().DistanceTo(ManagerSingleton<BallGameModel>.Instance.Baseball.GetPosition());
                    if (fielderDist < shortestFielderDist)
                    {
                        shortestFielderDist = fielderDist;
                    }
                }

                if (shortestFielderDist < 5.0f)
                {
                    isPitcherFielding = true;
                    urgency = eApproachUrgency.None;
                }
            }
            else if (ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.Result == AtBat.AtBatResult.Walk || ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.Result == AtBat.AtBatResult.HitByPitch)
            {
                urgency = eApproachUrgency.Low;
            }

            // The bands come from the animation constants. 10 is taken off when a fielder was near
            // the batted ball and 5 when the throw target is not a base, and 10 is added when the
            // throw is to this runner's base. With HighUrgencyDistance 30 and MedUrgencyDistance
            // 50, a throw to this base gives bands of 40 and 60.
            if (urgency == eApproachUrgency.None)
            {
                float temp = 0;
                if (isPitcherFielding)
                {
                    temp = 10f;
                }
                else if (!throwLocation.IsBase())
                {
                    temp = 5f;
                }
                highUrgencyDist = ManagerSingleton<BallGameModel>.Instance.AnimationConstants.HighUrgencyDistance - temp;
                medUrgencyDist = ManagerSingleton<BallGameModel>.Instance.AnimationConstants.MedUrgencyDistance  - temp;
                
                if (throwLocation == TargetBaseLocation)
                {
                    highUrgencyDist = highUrgencyDist + 10.0f;
                    medUrgencyDist = medUrgencyDist + 10.0f;
                }

                if (distance <= highUrgencyDist)
                {
                    urgency = eApproachUrgency.High;

                    // High is downgraded to Medium when the runner is already inside the slide
                    // distance minus its delta from the base, unless the current base is home
                    // plate.
                    float slideDelta = ManagerSingleton<BallGameModel>.Instance.AnimationConstants.SlideDistance - ManagerSingleton<BallGameModel>.Instance.AnimationConstants.SlideDistanceDelta;

                    Base checkBase = TargetBaseLocation == eThrowLocation.ke_None ? CurrentBase : TargetBase;
                    float distToBase = DistanceToBase(checkBase);
                    if (distToBase < slideDelta && CurrentBase.BaseType != eBaseType.ke_HomePlate)
                    {
                        urgency = eApproachUrgency.Medium;
                    }
                }
                else if (distance <= medUrgencyDist)
                {
                    urgency = eApproachUrgency.Medium;
                }
                else
                {
                    urgency = eApproachUrgency.Low;
                }
            }
            if (_forceApproachType != eApproachType.None)
            {
                urgency = _forceApproachType.ToUrgency();
            }
            return urgency;
        }

        /// <summary>
        /// Never triggers while the base ahead is blocked (except when heading to first), while
        /// veering to a base other than NextBase, while leading off or moving into leadoff, behind
        /// a close runner, or while changing direction. Otherwise it fires only within a window
        /// around the distance for the urgency: the slide distance for High away from home plate,
        /// and the medium or low approach distance otherwise.
        /// </summary>
        public bool ShouldTriggerApproachBase()
        {
            float distGroup = 0;
            float distDelta = 0;

            if ((IsTargetBaseBlocked() && NextBase.BaseType != eBaseType.ke_FirstBase) ||
                (IsVeering && VeerTargetBase != NextBase) || IsLeadingOff || IsAnimStatePlaying(OffAnimHelper.ToLeadoffStateHash) ||
                 IsBlockedByRunnerInFront() ||
                IsChangingDirection || IsAnimPlaying(OffAnimHelper.ChangeDirectionTagHash))
            {
                return false;
            }

            float highUrgencyDist;
            float medUrgencyDist;

            Base checkBase = TargetBaseLocation == eThrowLocation.ke_None ? CurrentBase : TargetBase;
            float distToBase = DistanceToBase(checkBase);

            eApproachUrgency urgency = GetApproachBaseUrgency(out highUrgencyDist, out medUrgencyDist);
            if (urgency == eApproachUrgency.High && CurrentBase.BaseType != eBaseType.ke_HomePlate)
            {
                distGroup = ManagerSingleton<BallGameModel>.Instance.AnimationConstants.SlideDistance;
                distDelta = ManagerSingleton<BallGameModel>.Instance.AnimationConstants.SlideDistanceDelta;
            }
            else
            {
                if (urgency == eApproachUrgency.Medium)
                {
                    distGroup = ManagerSingleton<BallGameModel>.Instance.AnimationConstants.ApproachBaseMedDistance;
                }
                else
                {
                    distGroup = ManagerSingleton<BallGameModel>.Instance.AnimationConstants.ApproachBaseLowDistance;
                }

                distDelta = ManagerSingleton<BallGameModel>.Instance.AnimationConstants.ApproachBaseDistanceDelta;
            }
            // The window is open at both ends. With a distance of 3 and a delta of 0.5, only
            // distances strictly between 2.5 and 3.5 trigger.
            if ((distToBase < (distGroup + distDelta)) && (distToBase > (distGroup - distDelta)))
            {
                return true;
            }
            return false;
        }

		/// <summary>
		/// IsApprochingBase is true whenever the runner slides, so this returns false exactly when
		/// the Sliding flag is set.
		/// </summary>
		public bool CanContinueDuringApproach()
		{
			if (!IsApprochingBase)
			{
				return true;
			}
			else
			{
				if (IsSliding)
				{
					return false;
				}
			}
			return true;
		}

		public float DistanceToBase(Base theBase)
		{
			return GetXZPosition().DistanceTo(theBase.GetCenterOfBase().ToVector2XZ());
		}
       
        #region Command Configuration

		public void StartRun()
		{
			SendEvent<RunnerEventList.eEvents>(RunnerEventList.eEvents.Run);
		}

        private void CurrentAction_OnFinished()
        {
            CurrentAction = null;
        }

        #endregion

		/// <summary>
		/// A sliding runner gets no Idle event here, so the slide is left to run.
		/// </summary>
		public void StayAtCurrentBase()
		{
			ClearActionFlags();
			TargetBase = null;
			RemainingTimeToChangeDirection = 0;
			RunningMode = eRunningMode.None;
			SetIdleBlendValue(2.0f);

			if (!StatusFlags.GetFlag((uint)eStatusFlags.Sliding))
			{
				SendEvent<RunnerEventList.eEvents>(RunnerEventList.eEvents.Idle);
			}
		}

		public void ForceLeadOff()
		{
			_runnerStateMachine.ChangeState(typeof(RunnerStateLeadOff));
		}

		/// <summary>
		/// With avoidTime 2.0, the avoid window runs from 1.9 to 2.1.
		/// </summary>
		public void AvoidPitch(float avoidTime, eAvoidPitchType avoidType)
		{
            AvoidPitchType = avoidType;
            AvoidPitchTime = avoidTime;
            AvoidPitchStartTime = AvoidPitchTime - kPreAvoidPitchAnimationTime;
            AvoidPitchEndTime = AvoidPitchTime + kPostAvoidPitchAnimationTime;
		}

		/// <summary>
		/// A contactTime of 2.0 gives a start time of 1.9. ClearHitByPitch sets the start back to
		/// positive infinity, which WillBeHitByPitch reads as no hit coming.
		/// </summary>
		public void HitByPitch(float contactTime)
		{
			HitByPitchTime = contactTime;
			HitByPitchStartTime = HitByPitchTime - kPreHitByPitchAnimationTime;
		}

        public bool WillAvoidPitch()
        {
            return AvoidPitchType != eAvoidPitchType.None;
        }

        public bool WillBeHitByPitch()
        {
            return HitByPitchStartTime != float.PositiveInfinity;
        }

        public void ClearAvoidPitch()
        {
            AvoidPitchType = eAvoidPitchType.None;
        }

        public void ClearHitByPitch()
        {
            HitByPitchStartTime = float.PositiveInfinity;
        }
//=================================================================================
//  RunDown
//=================================================================================
        private static bool SkipRunnerForForcedOutCount(Runner runner)
        {
            // Leaves out of the force count a batter whose pitch was not put in play or was a foul
            // tip, and any runner already out on a force.
            return (runner.IsBatting && !ManagerSingleton<BallGameModel>.Instance.WasBallHit) ||
                    (runner.IsBatting && ManagerSingleton<BallGameModel>.Instance.IsFoulTip) ||
                    (runner.OutReason != eOutType.None && runner.OutReason == eOutType.ForceOut);
        }

        /// <summary>
        /// Counts the runners that ActiveRunnersReverse lists before this one, minus the skipped
        /// ones, stopping when it reaches this runner.
        /// </summary>
        private static int GetForcedOutPlayersBehind(Runner currentRunner)
        {
            var runners = ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunnersReverse;

			int forcedOutPlayersBehind = 0;
			foreach (Runner runner in runners)
			{
				if (runner == currentRunner)
				{
					break;
				}
				if (SkipRunnerForForcedOutCount(runner))
				{
					continue;
				}

				++forcedOutPlayersBehind;
			}

            return forcedOutPlayersBehind;
        }

		/// <summary>
		/// Only an active runner with a current base can be forced. It is forced when the count of
		/// runners behind it exceeds its base's type value. A runner at home plate is also forced,
		/// unless the pitch was a foul tip or a pickoff play is on.
		/// </summary>
		private bool IsForcedToNextBase()
		{
			bool isForced = false;

			if (ActiveState == eActiveState.Active)
			{
                int forcedOutPlayersBehind = GetForcedOutPlayersBehind(this);

                isForced = (CurrentBase != null) && (forcedOutPlayersBehind > (int)CurrentBase.Type ||
                     (CurrentBase.Type == eThrowLocation.ke_HomePlate && !ManagerSingleton<BallGameModel>.Instance.IsFoulTip && !ManagerSingleton<BallGameModel>.Instance.DuringPickOffPlay));
			}
			return isForced;
		}
        
		/// <summary>
		/// Returns an arrival time on the play clock, not a duration. It starts at CurrentPlayTime
		/// and adds each leg from the runner's position through the bases up to theBase at
		/// BaserunningSpeed. A blocked runner never arrives and gets infinity.
		/// </summary>
		public float TimeToBase(Base theBase)
        {
            if (IsBlocked)
           {
                return float.PositiveInfinity;
            }

            float time = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;

            eBaseType endBase;
            eBaseType startBase = theBase.BaseType;

            // The run is forward when the target's type value is greater than the current base's,
            // or when either base is home plate. Forward paths start at NextBase and backward ones
            // at CurrentBase.
            bool movingForwards = ((int)theBase.Type > (int)CurrentBase.Type) || (theBase.Type == eThrowLocation.ke_HomePlate) || (CurrentBase.Type == eThrowLocation.ke_HomePlate);
            int direction = movingForwards ? 1 : -1;
            endBase = movingForwards ? NextBase.BaseType : CurrentBase.BaseType;

            Vector2 current = GetXZPosition();
            for (eBaseType currentBase = endBase;
                movingForwards ? currentBase <= startBase : currentBase >= startBase;
                currentBase = (eBaseType)((int)currentBase + direction))
            {
                Base _base = ManagerSingleton<BallGameModel>.Instance.Bases[(int)currentBase];
                time += (_base.RunnerPosition.ToVector2XZ() - current).magnitude / BaserunningSpeed;
                current = _base.RunnerPosition.ToVector2XZ();
            }

            if (IsChangingDirection)
            {
                time += RemainingTimeToChangeDirection;
            }

            // A runner whose current target is not the first base on this path pays the 0.7 s
            // turn.
            if (TargetBase != null && TargetBase.BaseType != endBase)
            {
                time += kDirectionChangeAnimationDuration;
            }

            // Arrival counts at touching distance, so that distance's time is taken off and the
            // result is floored at 0. Example: now 10, speed 8, 12 units to the next base as
            // target, touch distance 1 gives 10 + 1.5 − 0.125 = 11.375.
            time -= ManagerSingleton<BallGameModel>.Instance.RunningConstants.TouchBaseDistance / BaserunningSpeed;
            time = Mathf.Max(0, time);

            return time;
        }

        /// <summary>
        /// Follows the action's target unless the runner is veering or has no action, in which case
        /// it heads for NextBase.
        /// </summary>
        public Vector2 GetRunningDirection()
        {
            if (CurrentAction != null && CurrentAction.ActionType != eActionType.VeerAroundBase)
            {
                return (CurrentAction.ActionTarget - GetXZPosition()).normalized;
            }
            return (NextBase.GetPosition().ToVector2XZ() - GetXZPosition()).normalized;
        }

		/// <summary>
		/// Uses the change-direction curve while it can give a position for the time, and otherwise
		/// extrapolates along GetRunningDirection at BaserunningSpeed.
		/// </summary>
		public Vector2 GetFuturePosition(float time)
		{
            Vector2 position;
			if (!_changeDirectionCurve.CanGetRunnerPositionAtTime(time, out position))
			{
				// A blocked runner goes nowhere (as TagCalculator takes him): he is where he stands.
				float distance = IsBlocked ? 0f : MovementUtils.GetDistance(BaserunningSpeed, time);
				position = GetXZPosition() + GetRunningDirection() * distance;
			}
            return position;
		}

        #region Runner Timing
        /// <summary>
        /// All overloads end in the four-argument one. The shorter ones fill in the ball's arrival
        /// time and the runner's time to the base from the current or a given position.
        /// </summary>
        public float GetRunnerLeadAtBase(Base targetBase, bool forced)
        {
            Vector2 runnerPos = GetXZPosition();

            float ballArrivalTime = AiRunnerController.GetTimeForBallToArriveAtBase(this, targetBase.BaseType);
            float runnerToTargetBaseTime = OutOpportunity.GetRunnerToBaseTime(this, targetBase, runnerPos);

            return GetRunnerLeadAtBase(targetBase, forced, ballArrivalTime, runnerToTargetBaseTime);
        }

        public float GetRunnerLeadAtBase(Base targetBase, bool forced, float ballArrivalTime)
        {
            Vector2 runnerPos = GetXZPosition();
            float runnerToTargetBaseTime = OutOpportunity.GetRunnerToBaseTime(this, targetBase, runnerPos);
            return GetRunnerLeadAtBase(targetBase, forced, ballArrivalTime, runnerToTargetBaseTime);
        }

        public float GetRunnerLeadAtBase(Base targetBase, bool forced, float ballArrivalTime, Vector2 runnerPos)
        {
            float runnerToTargetBaseTime = OutOpportunity.GetRunnerToBaseTime(this, targetBase, runnerPos);
            return GetRunnerLeadAtBase(targetBase, forced, ballArrivalTime, runnerToTargetBaseTime);
        }

        /// <summary>
        /// A positive result means the runner gets there first: a ball at 3.0 s and a runner at 2.5
        /// s gives 0.5. A play that is not forced needs a tag, so the longest pre-tag animation
        /// time is added to the runner's margin.
        /// </summary>
        public float GetRunnerLeadAtBase(Base targetBase, bool forced, float ballArrivalTime, float timeToBase)
        {
            float result = ballArrivalTime - timeToBase;

            if (!forced)
            {
                result += DefAnimHelper.MaxPreTagAnimationTime;
            }

            return result;
        }

        /// <summary>
        /// Lead after tagging up: the ball's arrival at NextBase, minus the catch time plus the
        /// straight-line leg time, plus kMinTagTime. With an arrival of 6.0, a catch at 3.0, a
        /// 24-unit leg at speed 8 and kMinTagTime 0, the lead is 0.
        /// </summary>
        public float GetRunnerLeadOnSacrificeFly(float catchTime)
        {
            return NextBase.BallArrivalTime - (catchTime + (NextBase.GetXZPosition() - CurrentBase.GetXZPosition()).magnitude / BaserunningSpeed) + kMinTagTime;
        }

        /// <summary>
        /// TimeToBase already includes the current play time, so the result is the tag time minus
        /// the runner's arrival time on the same clock. A blocked runner's infinite time makes the
        /// lead negative infinity.
        /// </summary>
        public float GetRunnerLeadOnTag(TagInfo tagInfo)
        {
            float runnerToBaseTime = TimeToBase(TargetBase);
            return tagInfo.Time - runnerToBaseTime;
        }
        #endregion

		#region Helper Functions

		private void SendEvent<T>(T ae_Event) where T : struct, IComparable, IConvertible, IFormattable
		{
			_eventReceiver.SendEvent(ae_Event);
		}

		/// <summary>
		/// Any attempt ends pickoff taggability, and a batter before a hit is ignored. A force out
		/// is recorded only when the throw went to this runner's forced base. Other out types make
		/// a batted-in, safe or always-safe runner safe at its current base, and put out an active
		/// runner otherwise.
		/// </summary>
		public void OnOutAttempt(eBaseType throwLocation, eOutType outType)
		{
            _taggableForPickoff = false;
            if (!ManagerSingleton<BallGameModel>.Instance.WasBallHit && StartBase.Type == eThrowLocation.ke_HomePlate)
            {
                // Batter has nothing to do with outs / saves / etc., as he is just about to step into the batters box
                return;
            }

            if (outType == eOutType.ForceOut)
            {
                if (ForcedBaseType == throwLocation)
                {
                    ManagerSingleton<BallGameModel>.Instance.RecordOut(this, outType);
                }
            }
            else if (ActiveState == Runner.eActiveState.BattedIn || IsSafeAtCurrentBase || _runnerAlwaysSafe)
            {
                ManagerSingleton<BallGameModel>.Instance.SafeRunner(this, CurrentBase.BaseType);
            }
            else if (ActiveState == Runner.eActiveState.Active)
            {
                ManagerSingleton<BallGameModel>.Instance.RecordOut(this, outType);
            }
		}
		#endregion
//=================================================================================

//#######################################
//   Rundown
//#######################################

        public bool IsRundownThrowPoint(out Base startBase, out Base nextBase)
        {
            // The outputs stay null unless a rundown is on and the chasing fielder holds the ball;
            // only then is the throw limit checked.
            startBase = null;
            nextBase = null;
            if (!IsInRunDown)
            {
                return false;
            }
            bool isRundownThrowPoint = false;
            Fielder coveringFielder = ManagerSingleton<BallGameModel>.Instance.FielderCollection.Find(f => f.IsChasingInRundown == true);
            if (coveringFielder != null && coveringFielder.HasBall)
            {
                isRundownThrowPoint = HasCrossedRundownThrowLimit(out startBase, out nextBase);
            }
            return isRundownThrowPoint;
        }

        /// <summary>
        /// The marker sits on the line between two bases, (1 − ratio) of a base leg from the start
        /// base, with the gain ratio when advancing and the lose ratio when heading back to
        /// CurrentBase. A negative dot product means the runner is past the marker or behind the
        /// start base. Example: leg 27, ratio 0.25, marker at 20.25. A runner at 22 gives −1.75 ×
        /// 22 and has crossed; a runner at 10 gives 10.25 × 10 and has not.
        /// </summary>
        public bool HasCrossedRundownThrowLimit(out Base startBaseOut, out Base nextBaseOut)
        {
            float defaultleadDist = NextBase.GetXZPosition().DistanceTo(CurrentBase.GetXZPosition());
            float ratioDist = 0f;
            Base startBase;
            Base nextBase;

            if (TargetBase.BaseType == CurrentBase.BaseType)
            {
                startBase = NextBase;
                nextBase = CurrentBase;
                ratioDist = ManagerSingleton<BallGameModel>.Instance.RunDownContext.BaseToLoseThrowPoint;
            }
            else
            {
                startBase = CurrentBase;
                nextBase = NextBase;
                ratioDist = ManagerSingleton<BallGameModel>.Instance.RunDownContext.BaseToGainThrowPoint;
            }
            Vector2 direction = (nextBase.GetXZPosition() - startBase.GetXZPosition()).normalized;
            float throwMarkerDist = (1.0f - ratioDist) * defaultleadDist;
            Vector2 runDownThrowMarker = startBase.GetXZPosition() + (direction * throwMarkerDist);
            Vector2 thisRunnerToMarker = runDownThrowMarker - GetXZPosition();
            Vector2 startToThisRunner = GetXZPosition() - startBase.GetXZPosition();
            float orthogonalAngle = Vector2.Dot(thisRunnerToMarker, startToThisRunner);
            startBaseOut = startBase;
            nextBaseOut = nextBase;
            if (orthogonalAngle < 0)
            {
                return true;
            }
            return false;
        }

		/// <summary>
		/// Ignored for a null base, or while the runner is already touching a base. During a dead
		/// ball the touch counts only when the ball died on a hit by pitch. The touched base
		/// becomes CurrentBase, which ends any rundown and clears a reached award.
		/// </summary>
		public void DispatchBaseTouched(Base touchedBase, bool continueRun=false)
		{
			if (touchedBase == null)
			{
				return;
			}

			if (IsTouchingCurrentBase)
			{
				return;
			}

			if (!ManagerSingleton<BallGameModel>.Instance.IsBallDead || ManagerSingleton<BallGameModel>.Instance.DeadBallType == eDeadBallType.HitByPitch)
			{
                // Compares base type values, so touching a later base sets the model's advance
                // flag.
                if ((int)touchedBase.BaseType > (int)CurrentBase.BaseType)
                {
                    ManagerSingleton<BallGameModel>.Instance.DidRunnerAdvance = true;
                }

                if (IsInRunDown)
                {
                    runDownCoverInfo = null;
                    ManagerSingleton<BallGameModel>.Instance.DispatchRunDownEnded(this);
                }

                CurrentBase = touchedBase;

                // With continueRun the runner keeps going: the target becomes the base after the
                // one just touched, and the runner is not marked as touching.
                if (continueRun)
                {
                    TargetBase = NextBase;
                }
                IsTouchingCurrentBase = !continueRun;

                // In sacrifice mode, touching the start base counts as tagging up, which ends the
                // force back to that base.
                if (ManagerSingleton<BallGameModel>.Instance.SacrificeMode && touchedBase == StartBase)
                {
                    TaggedStartBaseAfterCatch = true;
                }

			    if (touchedBase.BaseType == AwardedBaseType)
			    {
				    AwardedBaseType = eBaseType.ke_None;
			    }

                //stats wants to know when a batter reaches a new base (called here) and when a runner touches home plate (called in Base::GetRunningToBase::OnReachBase();
                bool batterReachedNewBase = IsBatter && (RunningMode == eRunningMode.NextBase || RunningMode == eRunningMode.ApproachBase);
			    if (batterReachedNewBase && !ManagerSingleton<BallGameModel>.Instance.IsBallDead)
			    {
				    ManagerSingleton<BallGameModel>.Instance.DispatchBatterReachedNewBase((eBaseType)touchedBase.Type);
			    }

                OnBaseTouched(this, touchedBase);
            }
		}

		public void DispatchStandingAtCurrentBase()
		{
			IsStandingAtCurrentBase = true;
			OnStandingAtBase(this, CurrentBase);
		}

		/// <summary>
		/// Recomputes the tag-up state from where the runner stands: it is true only while touching
		/// the start base.
		/// </summary>
		public void UpdateTaggedStartBaseAfterCatch()
		{
			TaggedStartBaseAfterCatch = (CurrentBase == StartBase) && IsTouchingCurrentBase;
		}
        
        /// <summary>
        /// The instance ID tells apart runners whose base text is the same.
        /// </summary>
        public override string ToString()
		{
            return base.ToString() + " " + GetInstanceID();
		}

        /// <summary>
        /// Public callbacks preset to empty lambdas, so DispatchBaseTouched and
        /// DispatchStandingAtCurrentBase can call them with no subscribers.
        /// </summary>
        public System.Action<Runner, Base> OnBaseTouched = (Runner r, Base b) => { };
        public System.Action<Runner, Base> OnStandingAtBase = (Runner r, Base b) => { };

        /// <summary>
        /// The action is cleared through the setter before the walk is installed, so the previous
        /// action is stopped. The dugout spot comes from the model by TeamSide, and once
        /// ReturnToDugout is set Execute stops driving the controllers.
        /// </summary>
        public void GoBackToDugout(Character.eReturnToDugoutReason reason)
        {
            ReturnToDugoutReason = reason;
            ReturnToDugout = true;
            runDownCoverInfo = null;
            IsVeering = false;
            IsBatting = false;
            IsTouchingCurrentBase = false;
            IsStandingAtCurrentBase = false;
            RunningMode = eRunningMode.Dugout;

            Vector3 dugoutPosition = ManagerSingleton<BallGameModel>.Instance.Dugouts[TeamSide];
            CurrentAction = null;

            MovingSpeed = WalkSpeed;
            CurrentAction = new RunToTarget(this, WalkSpeed, dugoutPosition.ToVector2XZ(), RunnerController, CurrentAction_OnFinished);
        }
        #region MultiPlayer

        protected override void UpdateVisibility(bool firstBaseCameraActive, bool thirdBaseCameraActive)
        {
            base.UpdateVisibility(firstBaseCameraActive, thirdBaseCameraActive);
        }

        /// <summary>
        /// Index 1 holds the right-handed controller and index 0 the other.
        /// </summary>
        protected override RuntimeAnimatorController GetRuntimeAnimationController()
        {
            return _offenseAnimationController[BattingRighHanded ? 1 : 0];
        }

        public override bool IsAIControlled()
        {
            return !RunnerController.IsUserControllable;
        }

        void OnNetworkInstantiate(NetworkMessageInfo info)
        {
            ManagerSingleton<PlayerFactory>.Instance.OnNetworkInstanceCreated<Runner>(this);
        }

        /// <summary>
        /// State sync keeps running even while the runner is not visible.
        /// </summary>
        protected override bool StopNetworkSyncWhenInvisible
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Packs four fields into one byte after the base data: bits 5 to 7 hold ActiveState, bits
        /// 2 to 4 the base type plus one, bit 1 IsBatting and bit 0 HasBattingGloves. An Active
        /// batter with gloves and a stored base value of 1 writes 64 + 4 + 2 + 1 = 71.
        /// </summary>
        public override void SerializeNetworkView(BinaryWriter writer)
        {
            base.SerializeNetworkView(writer);
            byte temp = 0;
            temp |= (byte)ActiveState;
            eBaseType baseType = (CurrentBase != null) ? CurrentBase.Type.GetBase() : eBaseType.ke_None;
            temp <<= 3;
            temp |= (byte)(baseType + 1);
            temp <<= 1;
            temp |= (byte)(IsBatting ? 1 : 0);
            temp <<= 1;
            temp |= (byte)(HasBattingGloves ? 1 : 0);
            writer.Write(temp);
        }

        public override void DeserializeNetworkView(BinaryReader reader, int number)
        {
            base.DeserializeNetworkView(reader, number);
            DeserializeNetworkView(this, reader);
        }

        /// <summary>
        /// Consumes one runner's bytes without applying them by passing null, so the stream stays
        /// aligned for the next object.
        /// </summary>
        public static void FlushRunnerStreamData(BinaryReader reader)
        {
            Player.FlushPlayerStreamData(reader);
            DeserializeNetworkView(null, reader);
        }

        /// <summary>
        /// Reads the byte from bit 0 upward, undoing the shifts of SerializeNetworkView. The base
        /// field is decremented back, and a result equal to ke_None leaves CurrentBase null.
        /// ActiveState is applied last, so its bench handling runs after the base is set.
        /// </summary>
        private static void DeserializeNetworkView(Runner runner, BinaryReader reader)
        {
            byte temp = reader.ReadByte();
            bool battingGloves = ((temp & 0x1) != 0);
            temp >>= 1;
            bool isBatter = ((temp & 0x1) != 0);
            temp >>= 1;
            eBaseType base_type = (eBaseType)((temp & 0x7) - 1);
            temp >>= 3;
            eActiveState activeState = (eActiveState)((temp & 0x7));
            temp >>= 3;

            if (runner != null)
            {
                runner.HasBattingGloves = battingGloves;
                runner.IsBatting = isBatter;
                runner.CurrentBase = (base_type != eBaseType.ke_None ? runner.Bases[(int)base_type] : null);
                runner.ActiveState = activeState;
            }
        }

        public override eStateSyncedObjectType StateSyncedObjectType
        {
            get { return eStateSyncedObjectType.Runner; }
        }

        /// <summary>
        /// The shared index from Awake, from 0 to 7.
        /// </summary>
        public override int StateSyncedObjectNumber
        {
            get { return _runnerIndex; }
        }

        public override int StateSyncSkipPerUpdate
        {
            get { return 0; }
        }
        
        protected override void OnCameraModeChanged(CameraMode cameraMode)
        {
            base.OnCameraModeChanged(cameraMode);
            UpdateVisibility(cameraMode);
        }

        /// <summary>
        /// Turns rendering on whatever the camera mode is.
        /// </summary>
        private void UpdateVisibility(CameraMode cameraMode)
        {
            Utilities.EnableRender(transform, true);  
        }
        #endregion

        #region Batting Gloves
		/// <summary>
		/// Sends the drop to peers and lets the model handle the bat; peers run the drop with id 0.
		/// </summary>
		public void DropBat(int dropId)
        {
            SendServerToClientRPC("RPC_DropBat", RPCMode.Others);
            ManagerSingleton<BallGameModel>.Instance.DropBat(this, dropId);
        }

		/// <summary>
		/// Reading renderer.materials returns per-renderer material instances, so each one is
		/// recorded in _materialsToDestroy by instance id. Only the materials whose name matches
		/// get the color.
		/// </summary>
		private void SetHelmetColor(Renderer renderer, string materialName, Color color)
        {
            foreach (var material in renderer.materials)
            {
				// Store the material we create
				_materialsToDestroy[material.GetInstanceID()] = material;

				if (material.name == materialName)
				{
					material.color = color;
					material.SetColor("_Color", color);	// Set the color property so that HighlightShader will even work
				}
			}            
        }

		public void OnBallHit(eHitType hitType)
		{

		}

        [RPC]
        private void RPC_DropBat()
        {
            DropBat(0);
        }

        /// <summary>
        /// Deactivating unhooks Execute from the logic loop and parks the runner at (0, 0, −1000).
        /// Activating removes the handler and then adds it, so it is never subscribed twice.
        /// </summary>
        public virtual void SetActive(bool active)
        {
            if (!active)
            {
                _executer.OnLogic -= Execute;
                SetPosition(new Vector3(0,0,-1000));
            }
            else
            {
                _executer.OnLogic -= Execute;
                _executer.OnLogic += Execute;
            }
        }

		#endregion
	}
}
