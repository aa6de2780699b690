using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using GameFramework;
using GameFramework.Math.Float;
using GameFramework.debug;

namespace Game
{
    /// <summary>
    /// Unity adds a NavMeshAgent and a CharacterController alongside this component. Awake caches
    /// both, InitBehaviorTree turns them on or off per position, MoveToward moves through the
    /// CharacterController, and Stop disables the agent.
    /// </summary>
    [RequireComponent(typeof(NavMeshAgent))]
    [RequireComponent(typeof(CharacterController))]
    public class Fielder :  RBIAgent, IDisposable
    {
        //================================================================================
        //Constants
        //================================================================================
        const float _catchTimeErrorThreshold = 0.1f;
        const float _minFieldingSpeed = 4f;
        const float _catchPreparationTimeTarget = 1f;
        //================================================================================
        //Variables
        //================================================================================
        public enum eAttachedHand
        {
            Glove,
            Bare,
            None,
        }

        /// <summary>
        /// GetPitcherStaminaState picks one of these from the stamina percentage, and
        /// SetStaminaAnimBlend writes its integer value to the animator. The declared order
        /// therefore fixes the blend values: VeryTired is 0, Tired is 1 and Normal is 2, so
        /// reordering the members changes the animation.
        /// </summary>
        public enum ePitchingStaminaState
        {
            VeryTired,    // Stamina decrease a lot
            Tired,        // Stamina decrease a bit
            Normal,       // Stamina decrease normally
        };

        /// <summary>
        /// GetMotionType returns Stretch when FielderDispatcher reports any occupied base and
        /// WindUp otherwise.
        /// </summary>
        public enum ePitchingMotionType
        {
            WindUp,       // Pitcher uses the windup when bases are empty.
            Stretch,      // Pitcher uses the stretch motion when at least one base are occupied.
            Count,        // Number of existing Pitching motion
        };

        /// <summary>
        /// GetDistanceAnimType classifies a throw into one of these by comparing it with the medium
        /// and short maximums, and GetThrowDistance passes the result to
        /// FielderConstants.GetThrowReleaseDistance.
        /// </summary>
        public enum eThrowDistance
        {
            Short,
            Medium,
            Long,
        };

        [SerializeField]
        GameObject _halo;

        [SerializeField]
        MeshRenderer _haloBase;

        [SerializeField]
        MeshRenderer _haloBase2;

        [SerializeField]
        MeshRenderer _haloWedge;

        [SerializeField]
        GameObject _haloWedgeObject;

        [SerializeField]
        GameObject _errorIcon;

        /// <summary>
        /// Indexed by the player's ThrowSide in GetRuntimeAnimationController, so the array needs
        /// one controller for each handedness value that PlayerData can hold.
        /// </summary>
        [SerializeField]
        private RuntimeAnimatorController[] _defenseAnimationController;
        public RuntimeAnimatorController[] AnimationController {            
            get { return _defenseAnimationController; }
        }

        NavMeshAgent _navMeshAgent = null;

        [SerializeField]
        FielderInfotip _fielderInfoTip;

        FielderBT _fielderBT;
        PitcherBT _pitcherBT;
        CatcherBT _catcherBT;
        FielderRoleBase _fielderRole;

        /// <summary>
        /// Holds a remaining duration, not a clock time: Execute subtracts deltaTime from it while
        /// it is positive, and FailCatch uses it as a lower bound for how long the post-error
        /// look-around lasts.
        /// </summary>
        [SerializeField] float _lastBehaviorTreeAnimationEndTime;

        public float LastBehaviorTreeAnimationEndTime
        {
            get { return _lastBehaviorTreeAnimationEndTime; }
            set { _lastBehaviorTreeAnimationEndTime = value; }
        }

        [SerializeField] public eDefensePosition DefensivePosition;
        
        /// <summary>
        /// Comes from the game model on every read, so all fielders share one set of constants.
        /// </summary>
        public FielderConstants FielderConstants { get { return BallGameModel.Instance.FielderConstants; } }

        /// <summary>
        /// Base run speed converted from the player's run-speed attribute in UpdateStats.
        /// GetFieldingSpeed then scales it by global and difficulty factors.
        /// </summary>
        [SerializeField] float _fieldingSpeed;
        /// <summary>
        /// Converted from the throw-power attribute in UpdateStats. ThrowSpeed scales it by the
        /// global throw factor and the AI difficulty value.
        /// </summary>
        [SerializeField] float _throwSpeed;
        /// <summary>
        /// Copied from the position's stats in Init, together with _maxThrowDistance below.
        /// </summary>
        [SerializeField] float _fastThrowSpeed;
        [SerializeField] float _maxThrowDistance;
        [SerializeField] float _fieldingAbility;

        [DebugMenuInspect("No name", "No Category")]
        public float PitcherMoveMaxDistance { get { return FielderConstants.PitcherMaxMoveDistance; } }

        [DebugMenuInspect("No name", "No Category")]
        public float PitcherMovementSpeed { get { return FielderConstants.PitcherMovementSpeed; } }

        public FielderAction CurrentAction { get { return FielderRole == null ? null : FielderRole.CurrentAction; } }

        /// <summary>
        /// Set true on collision enter and false on exit, and cleared again in Reset so a new play
        /// starts without a stale contact.
        /// </summary>
        public bool IsColliding { get; private set; }

        /// <summary>
        /// Holds a world position to face once a throw ends. LateUpdate applies it on the first
        /// frame the running animation tag is playing and then clears it, so it fires at most once
        /// per assignment.
        /// </summary>
        public Vector3? UpdateFaceTargetAfterThrow { get; set; }

        /// <summary>
        /// Counted in frames: CatchIsPassed multiplies it by the average simulation delta. At 60
        /// steps per second, 3 frames add about 0.05 seconds of slack before a catch counts as
        /// missed.
        /// </summary>
        private float CatchFailedFrameBuffer = 3f;
        //================================================================================
        //Properties
        //================================================================================
        float _wedgeAngle;

        public FielderRoleBase FielderRole { get { return _fielderRole; } private set { _fielderRole = value; } }

        public FielderBT FielderBT { get { return _fielderBT; } }
        public PitcherBT PitcherBT {get{ return _pitcherBT; } }
        public CatcherBT CatcherBT {get{ return _catcherBT; } } 

        [SerializeField] float _tagOutRotationSpeed = 600.0f;
        public float TagOutRotationSpeed { get { return _tagOutRotationSpeed; } }

        FielderController _fielderController;
        PitcherController _pitcherController;

        public bool DebugCatches;

        Rigidbody rb;

        Baseball Baseball { get { return BallGameModel.Instance.Baseball; } }
        /// <summary>
        /// A right-handed thrower catches with the left weapon joint and throws with the right one.
        /// ThrowJoint and GloveJoint below follow the same swap.
        /// </summary>
        public Transform CatchJoint { get { return (PlayerData.ThrowSide == eHandedness.Right) ? _leftWeaponJoint : _rightWeaponJoint; } }
        public Transform ThrowJoint { get { return (PlayerData.ThrowSide == eHandedness.Right) ? _rightWeaponJoint : _leftWeaponJoint; } }
        public Transform GloveJoint { get { return (PlayerData.ThrowSide == eHandedness.Right) ? _leftHandJoint : _rightHandJoint; } }
        public float Acceleration { get { return FielderConstants.FielderRunAcceleration; } }
        /// <summary>
        /// Multiplies the run acceleration by the normalized XZ move direction. A zero direction
        /// normalizes to a zero vector, which gives zero acceleration rather than an error.
        /// </summary>
        public Vector2 Acceleration2D { get { return FielderConstants.FielderRunAcceleration * MovementManager.MoveDirection.ToVector2XZ().normalized; } }
        public Vector2 ActualVelocity { get { return MovementManager.ActualMoveSpeed * MovementManager.MoveDirection.ToVector2XZ().normalized; } }
        public bool IsNearTheFence { get; set; }

        /// <summary>
        /// Each feeler reports its own Colliding flag and hit distance. The properties below
        /// combine the three front feelers and the two side feelers.
        /// </summary>
        public bool IsMiddleFeelerColliding { get { return _middleSteeringCollider.Colliding; } }

        public bool IsLeftFeelerColliding { get { return _leftSteeringCollider.Colliding; } }
        public bool IsRightFeelerColliding { get { return _rightSteeringCollider.Colliding; } }

        public bool IsRightSideFeelerColliding { get { return _rightSideSteeringCollider.Colliding; } }
 
        public bool IsLeftSideFeelerColliding { get { return _leftSideSteeringCollider.Colliding; } }

        public bool IsAnySideFeelerColliding { get { return IsRightSideFeelerColliding || IsLeftSideFeelerColliding; } }

        /// <summary>
        /// True only when the middle feeler and at least one of the left or right feelers hit. Left
        /// and right together without the middle return false.
        /// </summary>
        public bool IsAnyTwoFeelerColliding
        {
            get
            {
                if (IsMiddleFeelerColliding && IsLeftFeelerColliding && IsRightFeelerColliding) { return true; }
                else if (IsMiddleFeelerColliding && IsLeftFeelerColliding) { return true; }
                else if (IsMiddleFeelerColliding && IsRightFeelerColliding) { return true; }
                else { return false; }
            }
        }

        public bool IsAnyFrontFeelerColliding { get { return IsMiddleFeelerColliding || IsLeftFeelerColliding || IsRightFeelerColliding; } }

        /// <summary>
        /// Steering grows as the fence gets closer, measured against the middle feeler's length.
        /// With a hit at 2 units and a length of 5 the result is 1 - 0.4 = 0.6. A hit beyond the
        /// length would go negative and is clamped to 0, and with no front hit the result is 0.
        /// </summary>
        public override float PourcentSteeringForce()
        {
            if (IsAnyFrontFeelerColliding)
            {
                float pourcent = 1 - (DistanceFromFenceWithAnyCollider / _middleSteeringCollider.FeelerLength);
                return pourcent < 0 ? 0 : pourcent;
            }
            else { return 0f; }
        }

        /// <summary>
        /// Checks the feeler combinations in a fixed priority: all three gives the middle distance,
        /// middle plus one side gives that side's distance, then left, right and middle alone. No
        /// hit returns infinity, so comparisons against a threshold fail naturally.
        /// </summary>
        public float DistanceFromFenceWithAnyCollider
        {
            get
            {
                if (IsMiddleFeelerColliding && IsLeftFeelerColliding && IsRightFeelerColliding) { return _middleSteeringCollider.CollisionDistance; }
                if (IsMiddleFeelerColliding && IsLeftFeelerColliding) { return _leftSteeringCollider.CollisionDistance; }
                if (IsMiddleFeelerColliding && IsRightFeelerColliding) { return _rightSteeringCollider.CollisionDistance; }
                if (IsLeftFeelerColliding) { return _leftSteeringCollider.CollisionDistance; }
                if (IsRightFeelerColliding) { return _rightSteeringCollider.CollisionDistance; }
                if (IsMiddleFeelerColliding) { return _middleSteeringCollider.CollisionDistance; }
                return Mathf.Infinity;
            }
        }

        /// <summary>
        /// Only the middle feeler counts; infinity means it is not touching anything.
        /// </summary>
        public float DistanceFromFenceWithMiddleFeeler
        {
            get
            {
                if (IsMiddleFeelerColliding) { return _middleSteeringCollider.CollisionDistance; }
                return Mathf.Infinity;
            }
        }

        /// <summary>
        /// Returns a distance only when the middle feeler and at least one other front feeler hit,
        /// the same cases as IsAnyTwoFeelerColliding; otherwise infinity.
        /// </summary>
        public float DistanceFromFenceWithTwoCollider
        {
            get
            {
                if (IsMiddleFeelerColliding && IsLeftFeelerColliding && IsRightFeelerColliding) { return _middleSteeringCollider.CollisionDistance; }
                if (IsMiddleFeelerColliding && IsLeftFeelerColliding) { return _leftSteeringCollider.CollisionDistance; }
                if (IsMiddleFeelerColliding && IsRightFeelerColliding) { return _rightSteeringCollider.CollisionDistance; }
                return Mathf.Infinity;
            }
        }

        /// <summary>
        /// Caches the three behavior tree components that ResetBehaviorTrees, InitBehaviorTree and
        /// the state properties dereference. All three must be on the object or Reset fails, and
        /// the out-opportunity list is created here before any play can use it.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            _pitcherBT = GetComponent<PitcherBT>();
            _fielderBT = GetComponent<FielderBT>();
            _catcherBT = GetComponent<CatcherBT>();
            _fielderBT.OutOpportunitiesList = new System.Collections.Generic.List<OutOpportunity>();

            rb = GetComponent<Rigidbody>();
        }

        /// <summary>
        /// Walk and Jog map to their animation speed caps, and Run maps to the fielder's own
        /// maximum. Any other value, such as Stand, gives 0.
        /// </summary>
        public float AnimRunSpeedToMaxMoveSpeed(eCatchRunSpeed moveSpeed)
        {
            switch (moveSpeed)
            {
                case eCatchRunSpeed.Walk:
                    return AnimationConstants.RunSpeedWalkMax;
                case eCatchRunSpeed.Jog:
                    return AnimationConstants.RunSpeedJogMax;
                case eCatchRunSpeed.Run:
                    return MaxMovingSpeed;
                default:
                    return 0.0f;
            }
        }

        /// <summary>
        /// Multiplies the base speed by the global factor and the AI difficulty value; for example
        /// 6 × 1.0 × 0.9 = 5.4. A catch backup controlled by a human gets the extra user backup
        /// factor on top.
        /// </summary>
        public float GetFieldingSpeed(bool isCatchBackup)
        {
            float value = _fieldingSpeed * FielderConstants.GlobalFieldingSpeedFactor * BallGameModel.Instance.GetAiDifficultyValue(eDifficultyConstantType.eGlobalAiFieldingSpeedFactor);
            if (isCatchBackup && !_fielderController.UserIsAI)
            {
                value *= FielderConstants.UserCatchBackupFieldingSpeedFactor;
            }

            return value;
        }

        /// <summary>
        /// Fast out and rundown attempts use FastThrowSpeed, and a normal out attempt uses
        /// ThrowSpeed. A pickoff to the pitch-out location uses the pitcher's average fast pitch
        /// speed instead. Any other throw type returns 0, which callers receive as a speed.
        /// </summary>
        public float GetCurrentThrowSpeed(eThrowType throwType)
        {
            float value = 0.0f;
            
            switch(throwType)
            {
                case eThrowType.FastOutAttempt:
                case eThrowType.RunDownAttempt:
                    value = FastThrowSpeed;
                    break;
                case eThrowType.OutAttempt:
                    value = ThrowSpeed;
                    break;
                case eThrowType.PickOff:
                    value = (ThrowLocation == eThrowLocation.ke_PitchOut)
                        ? PlayerData.PitchingStats.GetPitchAverageSpeed(PitchSpeedType.Fast)
                        : ThrowSpeed;
                    break;
                default:
                    value = 0;
                    break;
            }
            return value;
        }

        /// <summary>
        /// Base throw speed × global throw factor × AI difficulty throwing factor.
        /// </summary>
        public float ThrowSpeed
        {
            get
            {
                return _throwSpeed * FielderConstants.GlobalThrowSpeedFactor * BallGameModel.Instance.GetAiDifficultyValue(eDifficultyConstantType.eGlobalAiThrowingSpeedFactor);
            }
        }

        /// <summary>
        /// Scaled only by the global throw factor; unlike ThrowSpeed, no difficulty value is
        /// applied.
        /// </summary>
        float FastThrowSpeed
        {
            get
            {
                return _fastThrowSpeed * FielderConstants.GlobalThrowSpeedFactor;
            }
        }

        public float MaxThrowDistance { get { return _maxThrowDistance; } }
        public float FieldingAbility { get { return _fieldingAbility; } }

        public FielderController FielderController { get { return _fielderController; } }

        public PitcherController PitcherController { get { return _pitcherController; } }

        Vector2 PitcherDisplacement { get; set; }

        /// <summary>
        /// All four must hold: not pitching, the running animation tag is playing, the last throw
        /// or pitch is complete, and the fielder tree allows movement.
        /// </summary>
        public bool CanMove
        {
            get { return !IsPitching && IsAnimPlaying(DefAnimHelper.RunningStateTagHash) && IsThrowingComplete && _fielderBT.IsReadyToMove(); }
        }

        /// <summary>
        /// Both checks read the pitcher tree's active branch and are false when no PitcherBT
        /// component exists.
        /// </summary>
        public bool IsPickoff
        {
            get { return _pitcherBT != null && _pitcherBT.CurrentBranch == eBTBranchType.Pickoff; }
        }

        public bool IsPitching
        {
            get { return _pitcherBT != null && _pitcherBT.CurrentBranch == eBTBranchType.Pitch; }
        }

        /// <summary>
        /// True while the fielder tree runs its Catch branch. Execute uses this to avoid starting a
        /// second catch on top of one in progress.
        /// </summary>
        public bool IsCatching
        {
            get { return _fielderBT != null && _fielderBT.CurrentBranch == eBTBranchType.Catch; }
        }

        public bool IsCurrentActionThrowBall
        {
            get { return CurrentAction != null && CurrentAction.ActionType == eActionType.ThrowBall; }
        }

        /// <summary>
        /// The base class reads movement speed through this override, so it reports the speed the
        /// fielder tree is currently moving at, not the target speed.
        /// </summary>
        protected override float GetMoveSpeed()
        {
            return ActualMoveSpeed;
        }

        public float ActualMoveSpeed
        {
            // Returns 0 before Start has cached the tree, so early calls do not fail.
            get { return FielderBT != null ? FielderBT.GetCurrentMoveSpeed() : 0f; }
        }

        public Vector3 MoveDirection
        {
            get { return _fielderBT.GetCurrentMoveDirection(); }
            set { }
        }

        /// <summary>
        /// The target speed lives in the fielder behavior tree, so setting it here directly changes
        /// what the tree moves toward; ActualMoveSpeed is what the tree has reached.
        /// </summary>
        public override float MovingSpeed
        {
            get
            {
                return _fielderBT.GetTargetMovingSpeed();
            }
            set { _fielderBT.SetTargetMovingSpeed(value); }
        }

        /// <summary>
        /// A small threshold treats leftover speed of up to 0.001 as standing still.
        /// </summary>
        public bool IsMoving { get { return ActualMoveSpeed > 0.001f; } }

        /// <summary>
        /// True only while a role action runs that moves the fielder: no catch, throw, idle or
        /// pitch-catch action and no pitching.
        /// </summary>
        public bool IsInMovingAction
        {
            get
            {
                return CurrentAction != null
                    && !IsCatching
                    && CurrentAction.ActionType != eActionType.ThrowBall
                    && CurrentAction.ActionType != eActionType.Idle
                    && !IsPitching
                    && !(CurrentAction.ActionType == eActionType.CatchPitch);
            }
        }

        /// <summary>
        /// A pitcher whose active tree is the pitcher tree reports pitch completion. Everyone else
        /// reports throw completion, which is false if the fielder tree is missing.
        /// </summary>
        public bool IsThrowingComplete
        {
            get
            {
                if (PitcherBT != null && CurrentBT == PitcherBT)
                {
                    return PitcherBT.IsPitchComplete();
                }
                else
                {
                    return FielderBT != null && FielderBT.IsThrowComplete();
                }
            }
        }

        /// <summary>
        /// Requires both the Throw branch and throw data, so the branch alone without data does not
        /// count as throwing.
        /// </summary>
        public bool IsThrowing
        {
            get { return FielderBT != null && FielderBT.CurrentBranch == eBTBranchType.Throw && FielderBT.GetThrowData() != null; }
        }

        /// <summary>
        /// A rundown cover with the ball in hand means this fielder is the chaser; without the ball
        /// the fielder is only covering.
        /// </summary>
        public bool IsChasingInRundown
        {
            get { return runDownCoverInfo != null && HasBall; }
        }

        public bool IsChasingBall { get; set; }
        public bool IsCoveringRunDown { get { return runDownCoverInfo != null; } }

        public bool CanThrowDuringRundown { get; set; }

        public RunDownCoverInfo runDownCoverInfo { get; private set; }
        /// <summary>
        /// Set by SetNewRundownInformation and cleared by Reset and CancelRundown. RunDownTarget is
        /// the runner StartRundown steers toward.
        /// </summary>
        public class RunDownCoverInfo
        {
            public RunDownCoverInfo() { }
            public eBaseType NextBase { get; set; }
            public Runner RunDownTarget { get;set; }
        }

        public bool IsTagging
        {
            get { return _fielderBT != null && _fielderBT.CurrentBranch == eBTBranchType.Tag; }
        }

        public bool IsRunToTagBase
        {
            get;
            set;
        }

        /// <summary>
        /// Checked in this order: a network observer never ends the play, online fielding mode
        /// always may, a pitcher may once it is not pitching, and any other fielder may once it is
        /// not throwing.
        /// </summary>
        public override bool IsReadyToEndPlay
        {
            get
            {
                if (IsNetworkObserver) 
                { 
                    return false; 
                }
                else if(GameModeExt.IsOnline(GlobalData.Instance.GameSetup.GameMode) && BallGameModel.Instance.FieldingMode == true)
                {
                    return true;
                }
                else if (DefensivePosition == eDefensePosition.ke_Pitcher)
                {
                    return !IsPitching;
                }
                else { return !IsThrowing; }
            }
        }

        public float ErrorEndTime
        {
            get { return _errorEndTime; }
            private set { _errorEndTime = value; }
        }

        public bool WasStunned { get; set; } 

        public float FielderReactionDelay
        {
            get { return _fielderReactionDelay; }
            set { _fielderReactionDelay = value; }
        }

        //Bread crumb to support fielder role reaction times
        public bool ReactionTimeSet { get; set; }
        //Bread crumb to support fielder role idle blendtree
        public bool BlendYToZero { get; set; }

        /// <summary>
        /// The first list entry counts as the best catch; without catches the time is infinity, so
        /// it never wins a minimum-time comparison.
        /// </summary>
        public float BestCatchTime 
        { 
            get 
            { 
                if (HasCatches) { return Catches[0].MinTime; } 
                else { return Mathf.Infinity; }
            } 
        }

        public CatchTypeRange BestCatch
        {
            get 
            {
                if (HasCatches) { return _catches[0]; }
                else { return null; }
            }
        }

        public eCatchType BestCatchType
        {
            get
            {
                if (HasCatches) { return _catches[0].CatchType; }
                else { return eCatchType.None; }
            }
        }
        
        /// <summary>
        /// Guards every best-catch accessor above; BestCatch returns null and BestCatchType returns
        /// None when it is false.
        /// </summary>
        public bool HasCatches
        {
            get { return Catches != null && Catches.Count > 0; }
        }
        [SerializeField]
        List<CatchTypeRange> _catches;
        public List<CatchTypeRange> Catches
        {
            get { return _catches; }
            private set {_catches = value; }
        }
        public CatchTypeRange _bestCatchRange = null;

        [SerializeField]
        bool _disableThrows;
        public bool DisableThrows { get { return _disableThrows; } }

        public eThrowLocation ThrowLocation { get; set; }
        public eThrowType ThrowType { get; set; }

        /// <summary>
        /// Name of the role's current action, kept for viewing in the inspector.
        /// OnFielderActionChanged updates it and Dispose empties it.
        /// </summary>
        [SerializeField]
        string _actionStr = string.Empty;

        /// <summary>
        /// Where and from when this fielder covers a throw location. One instance is created per
        /// fielder and exposed to the debug menu.
        /// </summary>
        public class CoverageInfo
        {
            public CoverageInfo() { }
            public eThrowLocation ThrowLocation { get; set; }
            public Vector2 CoverLocation { get; set; }
            public float CoverageStartTime { get; set; }
        }

        CoverageInfo _coverage = new CoverageInfo();
        [DebugMenuInspect("No name", "No Category")]
        public CoverageInfo Coverage { get { return _coverage; } }

        public float ThrowMinCatchTime { get; private set; }

        bool _shouldMakePlayOnRunners = false;
        public bool ShouldMakePlayOnRunners { get { return _shouldMakePlayOnRunners; } set { _shouldMakePlayOnRunners = value; } }

        /// <summary>
        /// Reads the role stored in the fielder behavior tree; Reset sets it back to None.
        /// </summary>
        public bool IsCutoff 
        {
            get { return FielderBT.GetRole() == eRole.Cutoff; }
        }
        
        /// <summary>
        /// SetShuffleStep switches the "FlyBallLayer" weight between 0 and 1, so a positive weight
        /// means the shuffle step is active.
        /// </summary>
        public bool IsShuffleStep
        {
            get { return Mecanim.Animator.GetLayerWeight(Mecanim.Animator.GetLayerIndex("FlyBallLayer")) > 0; }
        }

        [SerializeField]
        public eAttachedHand attachedHand = eAttachedHand.None;

        /// <summary>
        /// The touching-base fields are kept in sync by the CurrentTouchingBase setter, which
        /// clears the last base and, when the touched base is the assigned one, the assignment.
        /// </summary>
        eBaseType _lastTouchingBase = eBaseType.ke_None;
        public eBaseType AssignedBase = eBaseType.ke_None;
        

        [SerializeField] eBaseType _currentTouchingBase = eBaseType.ke_None;

        /// <summary>
        /// Maximum head sweep, in degrees, to each side during the post-error look-around.
        /// kMaxAngleCycle is one full sweep: 70 out, 140 across and 70 back equals 280.
        /// </summary>
        private static readonly float kLookAngleVariation = 70.0f;
        private static readonly float kMaxAngleCycle = 4.0f * kLookAngleVariation;
        /// <summary>
        /// Height given to look-at targets that are otherwise on the ground, such as home plate or
        /// the dugout.
        /// </summary>
        private static readonly float kLookAtHeightOffset = 1.0f;

        /// <summary>
        /// Sign of the sweep, +1 or -1. FailCatch seeds it from which side of the fielder the ball
        /// lands on, and SearchForBallOnError flips it at each end of the sweep.
        /// </summary>
        float _lookDir = 1.0f;

        float _errorEndTime;
        [SerializeField]
        float _fielderReactionDelay;
        /// <summary>
        /// Sweep speed in degrees per second, set in FailCatch so one full sweep takes
        /// PostErrorTime. With a PostErrorTime of 2 seconds it is 280 / 2 = 140.
        /// </summary>
        float _lookAngleInCrement;
        float _lookAngle;
        //when not standing and idle
        //we need to update the look at, we know we need to update the look at whenever the AI controller wants this fielder to move
        bool _mustUpdateLookAt;
        public bool PitchStarted { get; set; }

        CharacterController _characterController;
        
        public eBaseType LastTouchingBase
        {
            get { return _lastTouchingBase; }
            set { _lastTouchingBase = value; }
        }

        /// <summary>
        /// Touching a base forgets the last touched base. If the base is the one this fielder was
        /// assigned to cover, the assignment is cleared because it is now fulfilled.
        /// </summary>
        public eBaseType CurrentTouchingBase
        {
            get { return _currentTouchingBase; }
            set 
            {
                LastTouchingBase = eBaseType.ke_None;
                if(AssignedBase == value)
                {
                    AssignedBase = eBaseType.ke_None;
                }
                _currentTouchingBase = value; 
            }
        }

        /// <summary>
        /// Reading Renderer.material gives each renderer its own material instance, so the color
        /// change affects only this fielder's halo parts.
        /// </summary>
        public void SetHaloColor(Color color)
        {
            Material mat;

            mat = _haloBase.material;
            if (mat != null) { mat.color = color; }

            mat = _haloBase2.material;
            if (mat != null) { mat.color = color; }

            mat = _haloWedge.material;
            if (mat != null) { mat.color = color; }
        }

        /// <summary>
        /// Only the base ring's material is read; the other halo parts are assumed to share its
        /// color. Yellow is returned if no material is found.
        /// </summary>
        public Color GetHaloColor()
        {
            Color halo = Color.yellow;
            Material mat = _haloBase.material;
            if (mat != null) { halo = mat.color; }

            return halo;
        }

        /// <summary>
        /// Runs on each receiving peer. It treats assisted fielding as AI control so the halo gets
        /// the AI color.
        /// </summary>
        [RPC]
        private void RPC_EnableHalo(bool enable, bool aiControlled)
        {
            EnableHalo(enable, (aiControlled || _fielderController.AssistedFielding));
        }

        /// <summary>
        /// The color follows who controls the fielder. In multiplayer, a non-observer broadcasts
        /// the change and hides its own halo and wedge. Otherwise the halo changes only when its
        /// visibility differs or its color must change while shown, and disabling the halo also
        /// hides the wedge.
        /// </summary>
        public void EnableHalo(bool enable, bool aiControlled)
        {
            Color halocolor = (aiControlled) ? FielderConstants.HaloColorAiControlled : FielderConstants.HaloColorUserControlled;

            GameSetup setup = GlobalData.Instance.GameSetup;
            if (setup.IsMultiplayer == true  && !BallGameModel.Instance.IsNetworkObserver)
            {
                SendServerToClientRPC("RPC_EnableHalo", RPCMode.All, enable, aiControlled);
                _halo.SetActive(false);
                EnableHaloWedge(false);
            }
            else
            {
                if (_halo.activeSelf != enable || (halocolor != GetHaloColor() && enable == true))
                {
                    SetHaloColor(halocolor);
                    _halo.SetActive(enable);
                }

                if (enable == false)
                {
                    EnableHaloWedge(enable);
                }
            }
        }

        [RPC]
        private void RPC_EnableHaloWedge(bool enable) { EnableHaloWedge(enable); }

        /// <summary>
        /// Nothing happens when the wedge already has the requested state. In multiplayer, a
        /// non-observer broadcasts the change and hides its local copy; otherwise the wedge is
        /// shown or hidden locally.
        /// </summary>
        public void EnableHaloWedge(bool enable)
        {
            if (_haloWedgeObject.activeSelf != enable)
            {
                GameSetup setup = GlobalData.Instance.GameSetup;
                if (setup.IsMultiplayer == true && !BallGameModel.Instance.IsNetworkObserver)
                {
                    SendServerToClientRPC("RPC_EnableHaloWedge", RPCMode.All, enable);
                    _haloWedgeObject.SetActive(false);
                }
                else
                {
                    if (GlobalData.Instance == null || setup == null)
                    {
                        _haloWedgeObject.SetActive(false);
                    }
                    else
                    {
                        _haloWedgeObject.SetActive(enable);
                    }
                }
            }
        }

        [RPC]
        void RPC_SetHaloThrowDirection(int location) { SetHaloThrowDirection((eThrowLocation)location); }

        /// <summary>
        /// Converts the throw target into a wedge yaw and stores it in _wedgeAngle, which
        /// LateUpdate keeps reapplying. In multiplayer, a non-observer only broadcasts, and the
        /// value is computed where the RPC is handled.
        /// </summary>
        public void SetHaloThrowDirection(eThrowLocation location)
        {
            GameSetup setup = GlobalData.Instance.GameSetup;
            if (setup.IsMultiplayer == true && !BallGameModel.Instance.IsNetworkObserver)
            {
                SendServerToClientRPC("RPC_SetHaloThrowDirection", RPCMode.All, (int)location);
            }
            else
            {
                _wedgeAngle = GetHaloWedgeThrowAngle(location);
                _haloWedgeObject.transform.rotation = Quaternion.AngleAxis(_wedgeAngle, Vector3.up);
            }
        }

        public void ToggleInfoTip(bool on)
        {
            _fielderInfoTip.gameObject.SetActive(on);
        }

        /// <summary>
        /// _fieldingSpeed must be assigned before SetMaxMovingSpeed, because GetFieldingSpeed reads
        /// it to derive the new maximum.
        /// </summary>
        protected override void UpdateStats()
        {
            base.UpdateStats();
            _fieldingSpeed = BallGameModel.Instance.AttributeContext.ConvertFromFielderRunSpeedAttribute(PlayerData.FieldingStats.FieldingRunSpeed);
            SetMaxMovingSpeed(this.GetFieldingSpeed(false));
            _throwSpeed = BallGameModel.Instance.AttributeContext.ConvertFromThrowPowerAttribute(PlayerData.FieldingStats.FieldingThrowPower);
            _fieldingAbility = PlayerData.FieldingStats.FieldingAbility;
        }
        
        /// <summary>
        /// Subscribes to ball-caught and runner events for every fielder; Dispose removes these
        /// three subscriptions.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            BallGameModel.Instance.OnBallCaught += OnBallCaught;
            BallGameModel.Instance.OnRunToNextBase += OnRunToNextBase;
            BallGameModel.Instance.OnReturnToPreviousBase += OnReturnToPreviousBase;

            _characterController = GetComponent<CharacterController>();
            _navMeshAgent = GetComponent<NavMeshAgent>();
        }

        /// <summary>
        /// Runs after Awake and before play: it stores the position, then subscribes to game-over
        /// unless this is an observer, and to substitution events that depend on whether this is
        /// the pitcher. Dispose checks the same two conditions to unsubscribe, so DefensivePosition
        /// and the observer state must not change in between. The role is created here and the
        /// position's throw limits are copied.
        /// </summary>
        public void Init(IExecute executer, eDefensePosition position)
        {
            base.Init(executer);
            DefensivePosition = position;
            
            if (!IsNetworkObserver)
            {
                BallGameModel.Instance.OnGameOver += OnGameOver;
            }

            if (DefensivePosition == eDefensePosition.ke_Pitcher)
            {
                BallGameModel.Instance.OnPitcherSubstitution += OnPitcherSubstitution;
                BallGameModel.Instance.OnBatterSubstitution += OnBatterSubstitution;
            }
            else
            {
                BallGameModel.Instance.OnFielderSubstitution += OnFielderSubstitution;
            }

            CreateFielderRole();

            PositionStats stats = BallGameModel.Instance.PositionStatsList.GetPositionStats(position);
            _fastThrowSpeed = stats.MaxFastThrowSpeed;
            _maxThrowDistance = stats.MaxThrowDistance;
            User user = GlobalData.Instance.GameSetup.GetUserDefense();
            // Controllers are built for the defending user's input device; only the pitcher also
            // gets a pitcher controller, which Execute and Reset check for null.
            _fielderController = ControllerFactory.CreateFielderController(this, user.Device);
            if (DefensivePosition == eDefensePosition.ke_Pitcher)
            {
                _pitcherController = ControllerFactory.CreatePitcherController(this, user.Device);
            }
            CurrentTouchingBase = eBaseType.ke_None;

            MultiplayerManager.Instance.StateSyncNetworkView.AddStateSyncedObject(this);

            Material material = _haloBase.material;
            // Keyed by instance ID, so registering the same halo material again replaces the entry
            // instead of adding a duplicate.
            _materialsToDestroy[material.GetInstanceID()] = material;
        }

        /// <summary>
        /// Enables the fielder tree with the current AI state, the same call InitBehaviorTree makes
        /// for non-pitchers and non-catchers.
        /// </summary>
        public void EnableFielderBt()
        {
            EnableBT(eBTType.Fielder, IsAIControlled());
        }
        
        /// <summary>
        /// Unsubscribes exactly what Awake and Init subscribed, then disposes the controllers and
        /// role and nulls them. Assigning null to Helmet and ChestPlate runs their setters, which
        /// destroy the equipment objects.
        /// </summary>
        public override void Dispose()
        {
            BallGameModel.Instance.OnBallCaught -= OnBallCaught;
            BallGameModel.Instance.OnRunToNextBase -= OnRunToNextBase;
            BallGameModel.Instance.OnReturnToPreviousBase -= OnReturnToPreviousBase;
            if (!IsNetworkObserver)
            {
                BallGameModel.Instance.OnGameOver -= OnGameOver;
            }
            if (DefensivePosition == eDefensePosition.ke_Pitcher)
            {
                BallGameModel.Instance.OnPitcherSubstitution -= OnPitcherSubstitution;
                BallGameModel.Instance.OnBatterSubstitution -= OnBatterSubstitution;
            }
            else
            {
                BallGameModel.Instance.OnFielderSubstitution -= OnFielderSubstitution;
            }

            if (_pitcherController != null)
            {
                _pitcherController.Dispose();
                _pitcherController = null;
            }
            if (_fielderController != null)
            {
                _fielderController.Dispose();
                _fielderController = null;
            }
            
            Helmet = null;
            ChestPlate = null;
            if (FielderRole != null)
            {
                FielderRole.Dispose();
                FielderRole = null;
            }
            _actionStr = string.Empty;
            // A game that ends during a play disposes the fielders without the play's reset: a
            // thrower's pending face target would read the animator, cleared below, in his last
            // LateUpdate.
            UpdateFaceTargetAfterThrow = null;
            base.Dispose();
        }

        /// <summary>
        /// Clears catch parameters, running speed and the has-ball flag, then puts each position in
        /// its idle pose. The pitcher keeps its animation; the catcher plays its own idle and turns
        /// to face the pitcher; everyone else leaves the shuffle step and plays the generic idle.
        /// </summary>
        protected override void OnAnimationReset()
        {
            base.OnAnimationReset();
            SetCatch(eCatchHeight.None, eCatchSide.None, eCatchType.None);
            SetRunningAnimationSpeed(0.0f);
            Mecanim.SetBool(DefAnimHelper.bHasBallHash, false);

            switch (DefensivePosition)
            {
                case eDefensePosition.ke_Pitcher:
                    break;
                case eDefensePosition.ke_Catcher:
                    SetRunningAnimationSpeed(0.0f);
                    PlayAnim(DefAnimHelper.AnimType.CatcherIdleState);
                    FaceDirection_XZ(BallGameModel.Instance.GetFielder(eDefensePosition.ke_Pitcher).GetPosition() - GetPosition());
                    break;
                default:
                    SetShuffleStep(false);
                    PlayAnim(DefAnimHelper.AnimType.IdleState);
                    break;
            }
        }

        protected override int GetRandomAnimCount(string searchStr)
        {
            return PlayerFactory.Instance.DefAnimControllerCache.GetStateMatchCount(searchStr);
        }

        protected override float GetMaxUnscaledRunningSpeed()
        {
            return BallGameModel.Instance.AttributeContext.FielderRunAnimMaxUnscaled;
        }

        /// <summary>
        /// Returns the fielder to a pre-play state. The behavior trees are disabled and reset
        /// before InitBehaviorTree re-enables the one for this position, and the target speed is
        /// zeroed before the maximum speed is rederived from current stats. Throw, catch, rundown,
        /// error and halo state are cleared, and the controllers and role reset as well.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            FielderController.Reset();
            ResetCatches();
            ResetBehaviorTrees();
            InitBehaviorTree();
            ResetShuffleStep();
            MovementManager.Target = null;
            EnableAvoidance();
            Mecanim.SetBool(DefAnimHelper.RightHandedHash, RightHanded);
            MovingSpeed = 0.0f;
            PitchStarted = false;
            SetMaxMovingSpeed(GetFieldingSpeed(false));
            IsColliding = false;
            Mecanim.applyRootMotion = false;
            FielderBT.SetIsThrowComplete(true);
            ThrowLocation = eThrowLocation.ke_None;
            ThrowType = eThrowType.None;
            FielderBT.SetCatchData(null);
            OnAnimationReset();
            UpdateFaceTargetAfterThrow = null;
            FielderReactionDelay = 0.0f;
            FielderBT.SetRole(eRole.None);
            ReactionTimeSet = false;
            BlendYToZero = false;
            PitchStarted = false;
            // Random idle pose per play: outfielders draw from 1.5 to 2.0 and everyone else from 0
            // to 1, so the two groups use different ranges of the idle blend tree.
            SetIdleBlendValue(IsOutfielder() ? UnityEngine.Random.Range(1.5f, 2.0f) : UnityEngine.Random.Range(0.0f, 1.0f), false);
            if (IsCatcher())
            {
                SetCatchSide(0f);
            }
            _fielderController.Reset();

            if (_pitcherController != null)
            {
                _pitcherController.Reset();
            }

            FielderRole.Reset();
            AssignedBase = eBaseType.ke_None;
            runDownCoverInfo = null;
            CanThrowDuringRundown = true;
            IsChasingBall = false;
            HideErrorIcon();
            
            // Hiding the halo also hides the throw wedge, as EnableHalo does whenever it disables
            // the halo.
            EnableHalo(false, true);

            ErrorEndTime = 0.0f;
            WasStunned = false;
            _bestCatchRange = null;
        }

        /// <summary>
        /// Each camera mode gets its own body shader: the fielding view shader in Fielding mode and
        /// the batting view shader in any other mode.
        /// </summary>
        protected override void OnCameraModeChanged(CameraMode mode)
        {
            base.OnCameraModeChanged(mode);
            UpdateHeadPiece(mode);

            if (mode == CameraMode.Fielding)
            {
                 SetShaderOnBodyMaterials(PlayerFactory.Instance.FieldingViewShader);
            }
            else
            {
                SetShaderOnBodyMaterials(PlayerFactory.Instance.BattingViewShader);
            }
        }

        /// <summary>
        /// Called by Unity networking when this fielder is instantiated over the network; it
        /// registers the new instance with the player factory.
        /// </summary>
        private void OnNetworkInstantiate(NetworkMessageInfo info)
        {
            PlayerFactory.Instance.OnNetworkInstanceCreated(this);
        }

        [RPC]
        private void RPC_HUDView_SetFocusedFielder()
        {
            UIScreenFactory.HUDMenuViewInstance.SetFocusedFielder(this);
        }

        /// <summary>
        /// Skipped entirely while the game is paused. A pending face target is applied only once
        /// the running animation plays, so a throw animation is not cut off by the turn.
        /// </summary>
        protected override void LateUpdate()
        {
            if (GameFlowManager.IsPaused())
            {
                return;
            }
            base.LateUpdate();

            if(UpdateFaceTargetAfterThrow.HasValue && IsAnimPlaying(DefAnimHelper.RunningStateTagHash))
            {
                FaceDirection(UpdateFaceTargetAfterThrow.Value);
                UpdateFaceTargetAfterThrow = null;
            }
            
            // A left-handed thrower holding the ball gets the left and right thigh and forearm
            // roll rotations swapped, then the weapon joint is pinned for the throwing side.
            if (HasBall)
            {
                if (PlayerData != null && PlayerData.ThrowSide == eHandedness.Left)
                {
                    //Arms and legs
                    if (_leftThighRollJoint != null && _rightThighRollJoint != null)
                    {
                        SwapRotations(_leftThighRollJoint, _rightThighRollJoint);
                    }
                    if (_leftForearmRollJoint != null && _rightForearmRollJoint != null)
                    {
                        SwapRotations(_leftForearmRollJoint, _rightForearmRollJoint);
                    }
                }

                if(PlayerData != null)
                {
                    ForceWeaponJointPosition(PlayerData.ThrowSide == eHandedness.Right);
                }
    
            }
            // Reapplies the stored wedge yaw every frame in single player or as an observer; other
            // multiplayer peers hide the wedge locally.
            if (GlobalData.Instance.GameSetup.IsMultiplayer == false || BallGameModel.Instance.IsNetworkObserver == true)
            {
                _haloWedgeObject.transform.rotation = Quaternion.AngleAxis(_wedgeAngle, Vector3.up);
            }
        }

        /// <summary>
        /// Only a forfeit for exceeding the pause limit or for a disconnect resets the fielder;
        /// other game endings leave its state as it is.
        /// </summary>
        protected void OnGameOver(TeamSide winningTeam, BallGameModel.eForfeitType forfeitType)
        {
            if (forfeitType == BallGameModel.eForfeitType.ExceedPauseTimerLimit || forfeitType == BallGameModel.eForfeitType.Disconnected)
            {
                Reset();
            }
        }

        /// <summary>
        /// Reset runs first, then visibility follows the first- and third-base side cameras, and
        /// the catcher's behavior is re-enabled.
        /// </summary>
        protected override void OnPlayReset(bool newHalfInning, bool newBatter)
        {
            base.OnPlayReset(newHalfInning, newBatter);
            Reset();
            UpdateVisibility(CameraManager.Instance.IsSideCameraActive(eThrowLocation.ke_FirstBase), CameraManager.Instance.IsSideCameraActive(eThrowLocation.ke_ThirdBase));

            if (IsCatcher())
            {
                _catcherBT.EnableCatcherBehavior();
            }
        }

        /// <summary>
        /// Each tree is disabled before it is reset, so none of them ticks while half reset.
        /// InitBehaviorTree then enables only the one for this position.
        /// </summary>
        private void ResetBehaviorTrees()
        {
            _pitcherBT.enabled = false;         //pitcher
            _pitcherBT.Reset();

            _fielderBT.enabled = false;         //fielder
            _fielderBT.Reset();

            _catcherBT.enabled = false;         //catcher
            _catcherBT.Reset();
        }

        /// <summary>
        /// The target speed is set before any tree is enabled. Only the pitcher keeps the
        /// CharacterController enabled, because pitchers move through MoveToward; the catcher and
        /// other fielders get both movement components disabled. The pitcher tree also gets its
        /// pre-move wait and is reset into pitching behavior.
        /// </summary>
        private void InitBehaviorTree()
        {
            _fielderBT.SetTargetMovingSpeed(GetFieldingSpeed(false));

            if (IsPitcher())
            {
                this.gameObject.GetComponent<CharacterController>().enabled = true;
                this.gameObject.GetComponent<NavMeshAgent>().enabled = false;

                EnableBT(eBTType.Pitcher, FielderController.UserIsAI);

                float waitTimeBeforeMove = BallGameModel.Instance.AiPitcherConstants.WaitTimeBeforeMove;
                PitcherBT.enabled = true;
                PitcherBT.SetTimeBeforeMove(waitTimeBeforeMove);

                PitcherBT.ResetPitcher();
                PitcherBT.EnablePitchingBehavior();
            }
            else if (IsCatcher())
            {
                this.gameObject.GetComponent<CharacterController>().enabled = false;
                this.gameObject.GetComponent<NavMeshAgent>().enabled = false;

                EnableBT(eBTType.Catcher, FielderController.UserIsAI);
            }
            else
            {
                this.gameObject.GetComponent<CharacterController>().enabled = false;
                this.gameObject.GetComponent<NavMeshAgent>().enabled = false;

                EnableBT(eBTType.Fielder, IsAIControlled());
            }
        }

        //build the pitcher's behavior tree
        private void OnPitcherSubstitution(bool forcedSubstitution)
        {
            // A forced substitution keeps the current player data, and the barrier and tree
            // rebuild still run.
            if (forcedSubstitution == false)
            {
                // Refresh the pitcher's player data ONLY in the case of a substitution
                var ballGameModel = BallGameModel.Instance;
                SetPlayerData(ballGameModel.GetCurrentPitcherEntry(), ballGameModel.DefenseUniform, ballGameModel.GetDefenseSide(), true, true);
            }
            // The forced flag travels through the barrier as an object, and
            // OnFielderSubstitutionBarrier casts it back to bool.
            MultiplayerManager.NewBarrier(
                MultiplayerManager.BarrierId.OnFielderSubstitution, OnFielderSubstitutionBarrier,
                forcedSubstitution);
            InitBehaviorTree();
        }

        //build a fielder behavior tree
        private void OnFielderSubstitution(eDefensePosition defPosition)
        {
            // Every fielder receives the event; only the one at the substituted position reloads
            // its player data.
            if(this.DefensivePosition == defPosition)
            {
                var ballGameModel = BallGameModel.Instance;
                SetPlayerData(ballGameModel.GetCurrentFielderEntry(this.DefensivePosition), ballGameModel.DefenseUniform, ballGameModel.GetDefenseSide(), true, true);
                // Adding the position to a fixed offset gives each position its own barrier id, so
                // substitutions at different positions do not share a barrier.
                int id = 1038 + (int) defPosition;
                MultiplayerManager.NewBarrier(
                    (MultiplayerManager.BarrierId)id, OnFielderSubstitutionBarrier,
                    false);
                InitBehaviorTree();
            }
        }

        /// <summary>
        /// Runs when the barrier releases. A non-forced substitution resets the fielder, a pitcher
        /// rebuilds its tree and ticks it once immediately, and the active tree is told whether the
        /// user is AI.
        /// </summary>
        void OnFielderSubstitutionBarrier(object o)
        {
            if (IsMultiplayer)
            {
                Mecanim.networkEnabled = true;
            }

            bool forcedSubstitution = (bool) o;

            if (forcedSubstitution == false)
            {
                Reset();   
            }

            if (IsPitcher())
            {
                InitBehaviorTree();
                BehaviorManager.instance.Tick(PitcherBT);
            }

            CurrentBT.SetAIVariable(FielderController.UserIsAI);
        }

        /// <summary>
        /// A new batter resets this pitcher and rebuilds its tree, then passes the AI state on to
        /// whichever tree is active.
        /// </summary>
        private void OnBatterSubstitution()
        {
            Reset();
            if (IsPitcher())
            {
                InitBehaviorTree();
            }
            CurrentBT.SetAIVariable(FielderController.UserIsAI);
        }

        /// <summary>
        /// The ball is attached back to its owner first. The catcher then gets a catcher helmet and
        /// a chest plate, and the other positions get a fielder helmet tinted with the uniform
        /// texture. Assigning to Helmet and ChestPlate destroys any previous piece through their
        /// setters.
        /// </summary>
        protected override void SetAttachedItems(bool isSubstitution = false)
        {
            if(HasBall == true)
            {
                Baseball.AttachToOwner(false);
            }

            if (DefensivePosition == eDefensePosition.ke_Catcher)
            {
                Helmet = GameObject.Instantiate(PlayerFactory.Instance.GetCatcherHelmetModel()) as GameObject;
                Utilities.CallOnChildren<Renderer>(Helmet.transform, r => SetMainTexture(r, kHatMaterialName, UniformInfo.FullBodyTexture));
                ChestPlate = GameObject.Instantiate(PlayerFactory.Instance.GetChestPlateModel()) as GameObject;
            }
            else
            {
                Helmet = GameObject.Instantiate(PlayerFactory.Instance.GetFielderHelmetModel()) as GameObject;
                Utilities.CallOnChildren<Renderer>(Helmet.transform, r => SetMainTexture(r, kHatMaterialName, UniformInfo.FullBodyTexture));

                // When the scene overrides equipment colors, every skinned renderer under the
                // helmet's first child is multiplied by the override tint.
                if (SceneRenderSettings.Instance != null && SceneRenderSettings.Instance.overrideParaphanelia)
                {
                    SkinnedMeshRenderer[] renderers = Helmet.transform.GetChild(0).GetComponentsInChildren<SkinnedMeshRenderer>();
                    foreach (var rend in renderers)
                    {
                        rend.material.color *= SceneRenderSettings.Instance.hatOverride;
                    }
                }
            }
        }

        /// <summary>
        /// The cutoff has no base, so it never counts as touched. For the other locations the check
        /// compares squared XZ distance with the squared touch radius; a radius of 1.5 accepts
        /// positions up to 2.25 squared units away.
        /// </summary>
        public bool IsTouchingLocation(eThrowLocation locationType)
        {
            if(locationType == eThrowLocation.ke_Cutoff)
            {
                return false;
            }
            
            Vector3 baseLoc = BallGameModel.Instance.Bases[(int)ThrowLocationExtension.GetBase(locationType)].GetPosition();
            return (baseLoc.ToVector2XZ().SqrDistanceTo(GetXZPosition()) <= (FielderConstants.TouchBaseRadius * FielderConstants.TouchBaseRadius));
        }

        public bool GetIsTouchingBase(eBaseType baseType)
        {
            return IsInCoverEnterRadius(baseType);
        }

        /// <summary>
        /// Uses the cover-enter radius around the base from the fielder's current XZ position.
        /// GetIsTouchingBase above is the same check.
        /// </summary>
        public bool IsInCoverEnterRadius(eBaseType baseType)
        {
            return IsInCoverEnterRadius(GetXZPosition(), baseType);
        }

        public void DisableAvoidance()
        {
            SetAvoidance(false);
        }
        
        public void EnableAvoidance()
        {
            SetAvoidance(true);
        }

        /// <summary>
        /// NavMeshAgent avoidance quality: medium quality when avoiding, none otherwise.
        /// </summary>
        void SetAvoidance(bool shouldAvoid)
        {
            NavMeshAgent agent = GetComponent<NavMeshAgent>();
            if (shouldAvoid)
            {
                agent.obstacleAvoidanceType = ObstacleAvoidanceType.MedQualityObstacleAvoidance;
            }
            else
            {
                agent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
            }
        }

        /// <summary>
        /// Squared-distance circle test against the cover-enter radius around the base.
        /// </summary>
        public bool IsInCoverEnterRadius(Vector2 pos, eBaseType baseType)
        {
            Vector3 basePos= BallGameModel.Instance.Bases[(int)baseType].GetPosition();
            bool isInCircle = IsInCircle(pos, basePos.ToVector2XZ(), FielderConstants.CoverEnterRadius);
            return isInCircle;
         }

        public bool IsInCoverExitRadius(eBaseType baseType)
        {
            Vector3 basePos = BallGameModel.Instance.Bases[(int)baseType].GetPosition();
            return IsInCircle(basePos.ToVector2XZ(), FielderConstants.CoverExitRadius);
        }

        bool IsInCircle(Vector2 pos, Vector2 center, float radius)
        {
            return center.SqrDistanceTo(pos) <= (radius * radius);
        }

        bool IsInCircle(Vector2 center, float radius)
        {
            return IsInCircle(GetXZPosition(), center, radius);
        }

        /// <summary>
        /// Depends only on whether any base is occupied, not on which fielder calls it.
        /// </summary>
        public static ePitchingMotionType GetMotionType()
        {
            return FielderDispatcher.AnyBaseOccupied() ? ePitchingMotionType.Stretch : ePitchingMotionType.WindUp;
        }

        /// <summary>
        /// Lowers stamina by the type of the current pitch; without a ball or pitch data nothing
        /// changes.
        /// </summary>
        public void DecreaseStamina()
        {
            if (Baseball != null && Baseball.PitchData != null)
            {
                GamePlayerData.LowerStamina(Baseball.PitchData.Type);
            }
        }

        [DebugMenuInspect("No name", "No Category")]
        string Stamina
        {
            get { return GamePlayerData.Stamina + "/" + GamePlayerData.MaxStamina; }
        }


        /// <summary>
        /// Debug menu entry that sets the pitcher's stamina to 1.
        /// </summary>
        [DebugMenuInvoke("No name")]
        void Force_Pitcher_Substitution()
        {
            GamePlayerData.Stamina = 1f;
        }

        /// <summary>
        /// While ErrorEndTime is in the future the fielder only sweeps its head looking for the
        /// ball. Otherwise, with no current action, when this position is the model's best catcher
        /// and the fielder has catches but is neither catching nor throwing, the role starts the
        /// catch. The rest is skipped during the home-run sequence, and an observer stops after
        /// updating the info tip.
        /// </summary>
        public override void Execute(float deltaTime)
        {
            base.Execute(deltaTime);
            if (ErrorEndTime > SimulationManager.Instance.CurrentPlayTime)
            {
                SearchForBallOnError(deltaTime);
            }
            else if (CurrentAction == null
                     && BallGameModel.Instance.BestCatcher != null
                     && BallGameModel.Instance.BestCatcher.DefensivePosition == DefensivePosition
                     && HasCatches
                     && !IsCatching
                     && !IsThrowing)
            {
                FielderRole.CatchBall();
            }

            if (!BallGameModel.Instance.IsHomeRunSequencePlaying)
            {
                if (BallGameModel.Instance.ShowInfoTip)
                {
                    _fielderInfoTip.UpdateInfoTip(this);
                }

                if (IsNetworkObserver)
                {
                    return;
                }
                // Counts the remaining behavior tree animation time down toward zero; FailCatch
                // reads it.
                if(LastBehaviorTreeAnimationEndTime > 0)
                {
                    LastBehaviorTreeAnimationEndTime -= deltaTime;
                }
                // After a hit the fielder waits out its reaction delay. Returning here skips the
                // role, the controllers and the error-icon timer for this step.
                if (BallGameModel.Instance.WasBallHit && FielderReactionDelay > 0)
                {
                    FielderReactionDelay -= deltaTime;
                    return;
                }

                if (FielderRole != null)
                {
                    FielderRole.Execute(deltaTime);
                }

                _fielderController.Update(deltaTime);

                //We need to do this on ai mode when we get a focused switch targeting one of the ai controlled team
                if (_pitcherController != null &&
                    BallGameModel.Instance.State != eBallGameState.BetweenHalfInning && !BallGameModel.Instance.FieldingMode)
                {
                    _pitcherController.Execute(deltaTime);
                }

                // The timer task made by ShowErrorIcon advances only here, so the icon stays up
                // while Execute is not running.
                if(_hideErrorIcon != null)
                {
                    _hideErrorIcon.Execute(deltaTime);
                }

                UpdateHeadPiece(CameraManager.Instance.CurrentMode);
            }
        }
        
        GameFramework.Task _hideErrorIcon = null;

        [SerializeField] FeelerCollider _leftSteeringCollider;
        [SerializeField] FeelerCollider _middleSteeringCollider;
        [SerializeField] FeelerCollider _rightSteeringCollider;
        [SerializeField] FeelerCollider _rightSideSteeringCollider;
        [SerializeField] FeelerCollider _leftSideSteeringCollider;

        /// <summary>
        /// Moves _lookAngle back and forth between -70 and +70 degrees while the ball is live.
        /// Passing an end flips the direction and clamps; at 72 degrees the angle becomes 70 and
        /// then decreases. The flag tells the next IK callback to use this angle.
        /// </summary>
        public void SearchForBallOnError(float deltaTime)
        {
            if(BallGameModel.Instance.IsBallDead == false)
            {
                if (Mathf.Abs(_lookAngle) > kLookAngleVariation)
                {
                    _lookDir *= -1.0f;
                    _lookAngle = (_lookAngle < 0.0f) ? -kLookAngleVariation : kLookAngleVariation;
                }
                _lookAngle += _lookDir * _lookAngleInCrement * deltaTime;

                _mustUpdateLookAt = true;
            }
        }

        /// <summary>
        /// When a sweep angle is pending, the look target is the body's forward XZ direction scaled
        /// by 1.5, rotated by _lookAngle, lifted to the ball's current height and added to the
        /// position. The flag is cleared so the next IK pass goes back to the normal look-at
        /// target.
        /// </summary>
        protected override void OnAnimatorIKEvent(int layerIndex)
        {
            base.OnAnimatorIKEvent(layerIndex);
            if (_mustUpdateLookAt)
            {
                float height = BallGameModel.Instance.Baseball.GetPosition().y;

                Vector2 directionToBall = base.transform.forward.ToVector2XZ();
                directionToBall *= 1.5f;
                var lookDir = (directionToBall.Rotate(_lookAngle)).ToVector3XZ().WithY(height);
                
                var target = GetPosition() + lookDir;
                
                Mecanim.SetLookAtPosition(target);

                Mecanim.SetLookAtWeight( _playerCommon.CurrentParams.LookAtGlobalWeight,
                                         _playerCommon.CurrentParams.LookAtBodyWeight,
                                         _playerCommon.CurrentParams.LookAtHeadWeight,
                                         0f,
                                         _playerCommon.CurrentParams.LookAtRestraint);
                _mustUpdateLookAt = false;
            }
            else
            {
                LookAtTargetObject();
            }
        }

        /// <summary>
        /// Picks a head target by game state: the team's dugout when the half inning is over;
        /// otherwise home plate outside fielding mode, with no target for the pitcher and catcher.
        /// In fielding mode the ball carrier looks at the pitcher's spot or a runner or base, and
        /// everyone else follows the ball.
        /// </summary>
        private void LookAtTargetObject()
        {
            var baseball = BallGameModel.Instance.Baseball;

            if (baseball == null)
            {
                return;
            }

            Vector3 lookAtTelePortationPosition;
            if (BallGameModel.Instance.IsHalfInningOver() || BallGameModel.Instance.State == eBallGameState.BetweenHalfInning)
            {
                lookAtTelePortationPosition = BallGameModel.Instance.Dugouts[TeamSide].WithY(kLookAtHeightOffset);
            }
            else if(BallGameModel.Instance.FieldingMode == false)
            {
                // In this state the pitcher and catcher keep the head pose their animation gives
                // them.
                if (IsPitcher() || IsCatcher()) { return; }

                lookAtTelePortationPosition = BallGameModel.Instance.GetBasePosition(eBaseType.ke_HomePlate).ToVector3XZ().WithY(kLookAtHeightOffset);
            }
            else
            {
                // The ball carrier does not turn its head while throwing. Its default target is
                // the pitcher's default position, replaced by the runner's target base, the runner
                // itself or the chosen base when that is not the base the fielder already stands
                // on.
                if (baseball.Owner == this)
                {
                    if (IsThrowing) { return; }
                    
                    lookAtTelePortationPosition = BallGameModel.Instance.GetFielderDefaultPosition(eDefensePosition.ke_Pitcher).position;

                    if (LookAtTarget != null)
                    {
                        if (LookAtTarget is Runner)
                        {
                            Runner lookAtTargetRunner = (Runner) LookAtTarget;
                            if (lookAtTargetRunner.TargetBase && lookAtTargetRunner.TargetBase.BaseType != CurrentTouchingBase)
                            {
                                lookAtTelePortationPosition = lookAtTargetRunner.TargetBase.GetPosition();
                            }
                            else if (lookAtTargetRunner.CurrentBase.BaseType != CurrentTouchingBase)
                            {
                                lookAtTelePortationPosition = LookAtTarget.GetPosition();
                            }
                        }
                        else if (LookAtTarget is Base && ((Base) LookAtTarget).BaseType != CurrentTouchingBase)
                        {
                            lookAtTelePortationPosition = LookAtTarget.GetPosition();
                        }
                    }
                    
                    lookAtTelePortationPosition.y = kLookAtHeightOffset;

                    // Targets more than the maximum head-track angle away from the body's forward
                    // direction are skipped, so the head does not twist past its limit.
                    var headTrackAngle = Vector2.Angle(GetTransform_Forward().ToVector2XZ(), lookAtTelePortationPosition.ToVector2XZ() - GetXZPosition());

                    if (headTrackAngle > _playerCommon.MaxHeadTrackAngle)
                    {
                        return;
                    }
                }
                else
                {
                    lookAtTelePortationPosition = baseball.GetPosition();
                }
            }

            // Targets within the minimum distance, compared squared, are skipped because looking
            // at a point almost under the fielder makes the head swing.
            var distance = GetXZPosition().SqrDistanceTo(lookAtTelePortationPosition.ToVector2XZ());

            if (distance <= _playerCommon.MinHeadTrackDistSqr)
            {
                return;
            }
            Mecanim.SetLookAtPosition(lookAtTelePortationPosition);

            Mecanim.SetLookAtWeight(_playerCommon.CurrentParams.LookAtGlobalWeight,
                                    _playerCommon.CurrentParams.LookAtBodyWeight,
                                    _playerCommon.CurrentParams.LookAtHeadWeight,
                                    0f,
                                    _playerCommon.CurrentParams.LookAtRestraint);
        }

        /// <summary>
        /// Only for a trajectory that hits a fence and ends outside the field. A positive dot
        /// product means the directions from the start and from the fence impact both lead to the
        /// catch point, so it lies beyond the fence or behind the start. It is replaced by the ball
        /// position at the first fence time plus half the fence normal, flattened to the ground.
        /// </summary>
        public Vector3 CheckOutsideTrajPosition(Vector3 bestCatchPos)
        {
            Vector3 updatedCatchPos = bestCatchPos;
            var baseballTraj = BallGameModel.Instance.Baseball.Trajectory;

            if(baseballTraj != null && baseballTraj.FirstFenceEvent != null)
            {
                if (baseballTraj.TerminateOutside)
                {
                    bool isFlyingTowardsFence =
                        Vector3.Dot((bestCatchPos - baseballTraj.GetStartPosition()).WithY(0.0f), (bestCatchPos - baseballTraj.FirstFenceEvent.BallPosition).WithY(0.0f)) > 0f;
                    if (isFlyingTowardsFence)
                    {
                        updatedCatchPos = (baseballTraj.FirstFenceEvent.Normal * 0.5f + baseballTraj.GetPosition(baseballTraj.FirstFenceTime)).WithY(0f);
                    }
                }
            }

            return updatedCatchPos;
        }

        /// <summary>
        /// A stunned fielder starts the look-around: the sweep starts toward the side of the
        /// fielder where the ball's end position lies, its speed makes one full sweep last
        /// PostErrorTime, and it lasts at least that long or longer if a tree animation is still
        /// running. Stopping the fielder also goes through SetIdle. An error shows the icon, and
        /// movement values are pushed back to the movement manager.
        /// </summary>
        public void FailCatch(bool isError, bool isStunned, bool ballTouched)
        {
            if (isStunned)
            {
                // Tests whether the ball's landing point and the point one unit to the fielder's
                // right lie on the same side of the line through the fielder along its forward
                // direction.
                bool inFrontOfPlayer = VectorTools.PointsSameSide(BallGameModel.Instance.Baseball.Trajectory.GetEndPosition().ToVector2XZ(),
                                                                                   GetXZPosition() + transform.right.ToVector2XZ(),
                                                                                   GetXZPosition(),
                                                                                   GetXZPosition() + transform.forward.ToVector2XZ());
                _lookDir = inFrontOfPlayer ? 1.0f : -1.0f;
                _lookAngleInCrement = kMaxAngleCycle / FielderConstants.PostErrorTime;
                ErrorEndTime = SimulationManager.Instance.CurrentPlayTime;
                ErrorEndTime += Mathf.Max(FielderConstants.PostErrorTime, LastBehaviorTreeAnimationEndTime);

                if(ballTouched == true)
                {
                    WasStunned = true;
                }
                SetIdle();
            }

            if (isError)
            {
                ShowErrorIcon(FielderConstants.ErrorIconDisplayTime);
            }

            SendMovementValuesToMovementManager();
        
            ResetShuffleStep();
        }

		/// <summary>
		/// The sign of the cross product between the origin-to-ball vector and the origin chooses
		/// the side. A dead band of about 15 units on each side gives Middle: a value of 20 is
		/// Left, -20 is Right and 10 is Middle. A zero playerPos is treated as not given, so a
		/// caller standing at the world origin cannot pass that point.
		/// </summary>
		public eCatchSide GetCatchSide(Vector3 ballPosition, Vector3 playerPos = default(Vector3))
        {
            float catchSideXZThreshold = 15.0f;

            Vector2 origin = GetPosition().ToVector2XZ();

            //if this is defined, the origin should be different
            if (playerPos != default(Vector3))
            {
                origin = playerPos.ToVector2XZ();
            }

            eCatchSide catchSide;
            Vector2 centerToBall = ballPosition.ToVector2XZ() - origin;
            float facingProductZAxis = Vector2Ext.Cross(centerToBall, origin);
            if (facingProductZAxis > (0.001f + catchSideXZThreshold))
            {
                catchSide = eCatchSide.Left;
            }
            else if (facingProductZAxis < (0.001f - catchSideXZThreshold))
            {
                catchSide = eCatchSide.Right;
            }
            else
            {
                catchSide = eCatchSide.Middle;
            }
            return catchSide;
        }

        /// <summary>
        /// Fired for every fielder when the ball is caught, so each one drops its catch list and
        /// shuffle step. Support fielders and ball chasers also reset their role. A human fielder
        /// with a real throw already chosen, not a cutoff or fake throw, gets the wedge pointing
        /// toward it.
        /// </summary>
        void OnBallCaught(Fielder fielder)
        {
            ResetCatches();
            ResetShuffleStep();
            if (_fielderBT.GetRole() == eRole.Support || IsChasingBall)
            {
                FielderRole.Reset();
            }
            IsChasingBall = false;
            if (!IsAIControlled() && ThrowLocation != eThrowLocation.ke_None && ThrowLocation != eThrowLocation.ke_Cutoff && ThrowType != eThrowType.None && ThrowType != eThrowType.FakeThrow)
            {
                EnableHaloWedge(true);
                SetHaloThrowDirection(ThrowLocation);
            }
        }

        /// <summary>
        /// Runner advancement invalidates the stored out opportunity. The ball carrier is told to
        /// make a play on the runners again.
        /// </summary>
        void OnRunToNextBase(Runner runner, bool userInput, bool steal, bool takeDouble)
        {
            _fielderBT.OutOpportunity = null;
            if (HasBall)
            {
                ShouldMakePlayOnRunners = true;
            }
        }

        /// <summary>
        /// Returning to a base is handled like advancing: the opportunity is dropped and the ball
        /// carrier re-evaluates.
        /// </summary>
        void OnReturnToPreviousBase(Runner runner, eThrowLocation location, bool userInput)
        {
            _fielderBT.OutOpportunity = null;
            if (HasBall)
            {
                ShouldMakePlayOnRunners = true;
            }
        }

        /// <summary>
        /// Extrapolates the ball in a straight line from the catch zone's start using its
        /// horizontal velocity. With a start of (0,0), a velocity of (10,0), a start time of 1, a
        /// time of 1.5 and no offset, the ball is at (5,0), and the vector from the fielder to that
        /// point is returned.
        /// </summary>
        Vector2 GetPlayerToBall(BaseballTrajectory trajectory, CatchZone catchZone, float time, float timeOffset)
        {
            Vector2 ballPositionForReach = catchZone.StartPosition - catchZone.HorizontalVelocity * (catchZone.StartTime - time - timeOffset);
            return (ballPositionForReach - GetXZPosition());
        }

        /// <summary>
        /// Current time plus straight-line distance divided by speed. There is no acceleration, and
        /// a speed of zero gives infinity.
        /// </summary>
        float TimeAtDestination(Vector3 origin, float speed, Vector3 destination)
        {
            return SimulationManager.Instance.CurrentPlayTime + (origin - destination).magnitude / speed;
        }

        /// <summary>
        /// Records a pitcher game for this player when the stat is not already 1, then dispatches
        /// the pitch and announces the start of the pitch motion.
        /// </summary>
        public void StartPitch(PitchData pitch)
        {
            PlayerStats stats = GlobalData.Instance.GameSetup.GetPlayerStatRecord(BallGameModel.Instance.GetDefenseSide(), PlayerData.Id);
            if (stats.GetTotalStat(PlayerStats.eStats.PitcherGames) != 1)
            {
                GlobalData.Instance.GameSetup.SetGameStat(BallGameModel.Instance.GetDefenseSide(), PlayerData.Id, PlayerStats.eStats.PitcherGames, 1);
            }
            BallGameModel.Instance.DispatchPitch(pitch);
            BallGameModel.Instance.NotifyPitchMotionStarted();
        }

        public void DispatchAutomaticPitch()
        {
            BallGameModel.Instance.OnAutomaticPitch();
        }

        /// <summary>
        /// The three-quarter arm slot is sent to the animator as 0; other slots use their own enum
        /// values.
        /// </summary>
        public void SetPitchParams(ePitchingArmSlot pitchType, ePitchingWindup windup)
        {
            int armSlot = (int)pitchType;
            if (pitchType == ePitchingArmSlot.ThreeQuarter)
            {
                armSlot = 0;
            }
            Mecanim.SetInt(DefAnimHelper.PitchTypeHash, armSlot);
            Mecanim.SetInt(DefAnimHelper.iWindupHash, (int)windup);
        }

        public void SetStaminaAnimBlend()
        {
            ePitchingStaminaState staminaState = GetPitcherStaminaState();
            Mecanim.SetFloat(DefAnimHelper.PitchStaminaHash, (int)staminaState);
        }

        /// <summary>
        /// The side value goes to the animator one lower than its enum value, and a chasing catch
        /// is sent as General. The running-speed parameter is set from the current move speed, so
        /// the catch blends with how fast the fielder is moving.
        /// </summary>
        public void SetCatch(eCatchHeight height, eCatchSide side, eCatchType catchType)
        {
            int sideValue = (int)side - 1;
            Mecanim.SetInt(DefAnimHelper.CatchHeightHash, (int)height);
            Mecanim.SetInt(DefAnimHelper.CatchSideHash, sideValue);
            if (catchType == eCatchType.Chasing)
            {
                catchType = eCatchType.General;
            }
            Mecanim.SetInt(DefAnimHelper.CatchTypeHash, (int)catchType);
            Mecanim.SetInt(CommonAnimHelper.iRunningSpeedHash, eCatchRunSpeedExt.AnimValue(MoveSpeedToAnimRunSpeed()));
        }

        public void SetCatchSide(float side)
        {
            Mecanim.SetFloat(DefAnimHelper.CatchSideBlendHash, side);
        }

        public void SetThrowAnim(int throwAngle, int throwDistanceType)
        {
            Mecanim.SetInt(DefAnimHelper.ThrowDistanceHash, throwDistanceType);
            Mecanim.SetInt(DefAnimHelper.ThrowAngleHash, throwAngle);
        }

        public void SetIdleBlendValue(float blendValue, bool localOnly = false)
        {
            Mecanim.SetFloat(DefAnimHelper.IdleTypeHash, blendValue, localOnly);
        }

        public float GetCurrentIdleBlendValue()
        {
            return Mecanim.GetFloat(DefAnimHelper.IdleTypeHash);
        }

        /// <summary>
        /// True when the fielder's x or z is negative.
        /// </summary>
        public bool IsInFoulTerritory()
        {
            Vector3 position = GetPosition();
            return position.x < 0 || position.z < 0f;
        }

        /// <summary>
        /// Sets the target speed to the maximum; the action argument does not affect the result.
        /// </summary>
        public void Goto(FielderAction action)
        {
            MovingSpeed = MaxMovingSpeed;
        }

        /// <summary>
        /// Root motion is switched on so the turn animation moves the body. Reset and collision
        /// entry switch it off again.
        /// </summary>
        public void PlayHardTurn(float angle)
        {
            Mecanim.applyRootMotion = true;
            Mecanim.SetFloat(DefAnimHelper.TurnAngleHash, angle);
            Mecanim.SetTrigger(DefAnimHelper.HardTurnHash);
        }

        /// <summary>
        /// Subtracts the General catch radius from the distance between thrower and target. A
        /// distance within the short release distance returns infinity with Short. Otherwise the
        /// distance minus the release distance for its class is returned; with a distance of 40, a
        /// classification of Medium and a release distance of 10 for Medium, the result is 30.
        /// </summary>
        public float GetThrowDistance(Vector2 throwPosition, Vector2 throwLocation, out eThrowDistance distanceType)
        {
            float catchRadius = CatchTypeExt.GetSubdivisionRadius(eCatchType.General, 0);
            float distance = Vector2.Distance(throwPosition, throwLocation) - catchRadius;

            float shortThrowMaxDistance = FielderConstants.GetThrowReleaseDistance(eThrowDistance.Short);
            if (distance <= shortThrowMaxDistance + 0.001f)
            {
                distanceType = eThrowDistance.Short;
                return Mathf.Infinity;
            }

            distanceType = GetDistanceAnimType(distance);
            float distanceToGround = distance - FielderConstants.GetThrowReleaseDistance(distanceType);

            return distanceToGround;
        }

        /// <summary>
        /// Above the medium maximum is Long, above the short maximum is Medium, and anything else
        /// is Short.
        /// </summary>
        eThrowDistance GetDistanceAnimType(float distance)
        {
            if (distance > FielderConstants.MaxMediumThrowDistance)
            {
                return eThrowDistance.Long;
            }
            else if (distance > FielderConstants.MaxShortThrowDistance)
            {
                return eThrowDistance.Medium;
            }
            else
            {
                return eThrowDistance.Short;
            }
        }

        /// <summary>
        /// Home plate is 0 degrees, and each base after it adds -90: first base is -90, so the
        /// vector is (sin -90, 0, cos -90) = (-1, 0, 0). The vector is then rotated into the main
        /// camera's frame and converted back to a yaw with Atan2. Locations other than the four
        /// bases use the home plate angle.
        /// </summary>
        public float GetHaloWedgeThrowAngle(eThrowLocation location)
        {
            float baseWedgeAngle = 0f;
            //Default is home base, anti clockwise from left to first base, all the way to center feild, from behind the pitcher
            int offsetToPlayerWedgeAngle = 0;

            if (location == eThrowLocation.ke_HomePlate)
            {
                //throwing towards home base, no offset is needed already default
            }
            else if (location == eThrowLocation.ke_FirstBase)
            {
                offsetToPlayerWedgeAngle = 1;
            }
            else if (location == eThrowLocation.ke_SecondBase)
            {
                offsetToPlayerWedgeAngle = 2;
            }
            else if (location == eThrowLocation.ke_ThirdBase)
            {
                offsetToPlayerWedgeAngle = 3;
            }

            baseWedgeAngle += ((float)offsetToPlayerWedgeAngle) * -90.0f;

            float rotatedX = Mathf.Sin(baseWedgeAngle * Mathf.Deg2Rad);
            float rotatedZ = Mathf.Cos(baseWedgeAngle * Mathf.Deg2Rad);
            //final rotation projected to the camera space
            Vector3 targetWedgeAngle = new Vector3(rotatedX, 0f, rotatedZ);
            targetWedgeAngle = CameraManager.Instance.GetCamera(CameraManager.CameraInstance.Main).transform.TransformDirection(targetWedgeAngle);

            //returns a value represented in degrees
            float wedgeAngle = Mathf.Atan2(targetWedgeAngle.x, targetWedgeAngle.z) * Mathf.Rad2Deg;
            return wedgeAngle;
        }

        public bool IsAtTarget(Vector3 target)
        {
            return target == GetPosition();
        }

        /// <summary>
        /// Both fielders must have catches, because BestCatch is read directly. A higher SafestRisk
        /// on this fielder wins outright and a lower one loses. On a tie, when either catch
        /// position lies within the high-priority distance of where the first sub-trajectory ends,
        /// a pitcher always loses and otherwise the closer catch wins.
        /// </summary>
        public bool IsBetterCatcherThan(Fielder b)
        {
            if (this.BestCatch.SafestRisk < b.BestCatch.SafestRisk)
            {
                return false;
            }
            else if (this.BestCatch.SafestRisk == b.BestCatch.SafestRisk)
            {
                float playerCatchMinDistanceHigherPriority = BallGameModel.Instance.FielderConstants.HighPriorityCatchDistance * BallGameModel.Instance.FielderConstants.HighPriorityCatchDistance;
                Vector2 ballPos = (BallGameModel.Instance.Baseball.Trajectory.SubTrajectory[0].EndPosition).ToVector2XZ();

                float entryDistance = (ballPos - this.BestCatch.StartPosition).sqrMagnitude;
                float currentDistance = (ballPos - b.BestCatch.StartPosition).sqrMagnitude;

                //if either ball position close to each entry player and higher fielding priority, 

                if (entryDistance <= playerCatchMinDistanceHigherPriority || currentDistance <= playerCatchMinDistanceHigherPriority)
                {
                    if (this.DefensivePosition == eDefensePosition.ke_Pitcher)
                    {
                        return false; //pitcher we will always prefer entry player catch
                    }
                    else if(b.DefensivePosition == eDefensePosition.ke_Pitcher)
                    {
                        return true; //entry player isn't pitcher, pitcher we will always prefer entry player catch
                    }
                    else
                    {
                        return entryDistance < currentDistance; //catches the baseball first
                    }
                }
                else
                {
                    // Outside that distance, outfielders beat infielders and two outfielders
                    // compare distance. Second base beats third base in either order. Any other
                    // pair returns true when this position's enum value is equal to or larger than
                    // the other's.
                    if (IsOutfielder() == true && b.IsOutfielder() == false)
                    {
                        return true;
                    }
                    else if (IsOutfielder() == false && b.IsOutfielder() == true)
                    {
                        return false;
                    }
                    else if(IsOutfielder() == true && b.IsOutfielder() == true)
                    {
                        return entryDistance < currentDistance;
                    }
                    else if(this.DefensivePosition == eDefensePosition.ke_SecondBase && b.DefensivePosition == eDefensePosition.ke_ThirdBase)
                    {
                        return true; //This is the case for comebackers
                    }
                    else if(b.DefensivePosition == eDefensePosition.ke_SecondBase && this.DefensivePosition == eDefensePosition.ke_ThirdBase)
                    {
                        return false; //This is the case for comebackers
                    }
                    else
                    {
                        if(this.DefensivePosition < b.DefensivePosition)
                        {
                            return false; // The smaller value in the enumeration is encountered first by the agent so is prefered
                        }
                        else
                        {
                            return true;
                        }
                    }
                }
            }
            else {
                return true;
            }
        }

        /// <summary>
        /// Stops the role's current action if there is one, halts the movement manager and
        /// refreshes its animations, zeroes the tree's movement, clears turning and switches to the
        /// idle look-at parameters. ForceIdle below resets the role even without an action but
        /// leaves the movement manager and animator alone.
        /// </summary>
        public void SetIdle()
        {
            MovingSpeed = 0f;
            if (CurrentAction != null)
            {
                FielderRole.Reset();
            }
            MovementManager.Stop();
            MovementManager.UpdateAnimations();
            FielderBT.ResetMovement();
            FielderBT.SetCurrentMoveSpeed(0.0f);
            FielderBT.SetCurrentMoveDirection(Vector3.zero);
            Mecanim.SetBool(DefAnimHelper.IsTurning, false);
            SetLookAtParams(PlayerCommon.eLookAtParameters.FielderIdle);
            IsChasingBall = false;
        }

        public void ForceIdle()
        {
            MovingSpeed = 0f;
            FielderRole.Reset();
            FielderBT.ResetMovement();
            FielderBT.SetCurrentMoveSpeed(0.0f);
            FielderBT.SetCurrentMoveDirection(Vector3.zero);
            IsChasingBall = false;
        }

        /// <summary>
        /// Straight distance divided by the maximum speed, with no acceleration; 20 units at 8 per
        /// second gives 2.5 seconds.
        /// </summary>
        public float GetRunTimeToPosition(Vector2 position)
        {
            Vector2 currentPosition = GetXZPosition();
            float distance = (currentPosition - position).magnitude;
            float runSpeed = MaxMovingSpeed;
            float runTime = distance / runSpeed;
            return runTime;
        }

        /// <summary>
        /// Compares the owner's position rather than the object, so the fielder holding the ball at
        /// this position counts as this fielder.
        /// </summary>
        public bool HasBall
        {
            get { return null != Baseball && Baseball.Owner != null && Baseball.Owner.DefensivePosition == DefensivePosition; }
        }

        public void OnReachedRunningPosition()
        {
            
        }

        //for now this movement does not orient the fielders, go directly to the position
        bool IsNewRundownForward(RunDownCoverInfo oldRundownInfo, eBaseType firstBase, eBaseType nextBase)
        {
            //if this rundown doesnt exist then, mark this flag to true to start the
            if (oldRundownInfo == null) { return true; }

            // A previous target whose own rundown info is gone counts as a new rundown.
            var rundownTarget = oldRundownInfo.RunDownTarget;
            if (rundownTarget.runDownCoverInfo == null) { return true; }

            // Compares the higher-numbered base of the previous and the proposed rundown. The move
            // is accepted when the new higher base is not beyond the old one; an old pair of 1 and
            // 2 with a new pair of 2 and 3 gives 3 > 2 and is rejected.
            int startPrev = (int)rundownTarget.runDownCoverInfo.StartBase;
            int nextPrev = (int)rundownTarget.runDownCoverInfo.NextBase;

            int startCurr = (int)firstBase;
            int nextCurr = (int)nextBase;

            int prevLarge = Math.Max(startPrev, nextPrev);
            int currLarge = Math.Max(startCurr, nextCurr);

            if (currLarge <= prevLarge) { return true;}
            return false;
        }

        /// <summary>
        /// Only AI fielders chase in a rundown: the tree follows the runner's transform at full
        /// fielding speed, throwing is blocked until allowed again, and any base assignment is
        /// dropped.
        /// </summary>
        public void StartRundown()
        {
            if (IsAIControlled())
            {
                FielderBT.SetMovementToObject(runDownCoverInfo.RunDownTarget.transform);
                FielderBT.SetTargetMovingSpeed(GetFieldingSpeed(false));
                CanThrowDuringRundown = false;
                AssignedBase = eBaseType.ke_None;
            }
        }

        /// <summary>
        /// Removing the info also makes IsCoveringRunDown and IsChasingInRundown false, and the
        /// tree's movement is zeroed.
        /// </summary>
        public void CancelRundown()
        {
            runDownCoverInfo = null;
            FielderBT.ResetMovement();
            FielderBT.SetCurrentMoveSpeed(0.0f);
            FielderBT.SetCurrentMoveDirection(Vector3.zero);
        }

        /// <summary>
        /// Replaces the rundown info with a new one targeting the runner when IsNewRundownForward
        /// accepts the bases; returns whether it did.
        /// </summary>
        public bool SetNewRundownInformation(eBaseType firstBase, eBaseType nextBase, Runner runner)
        {
            if (IsNewRundownForward(runDownCoverInfo, firstBase, nextBase))
            {
                runDownCoverInfo = new RunDownCoverInfo();
                runDownCoverInfo.RunDownTarget = runner;
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// The role moves to the cover position only when the new rundown information was accepted.
        /// </summary>
        public void StartRunDownCover(eBaseType coveringBase, eBaseType nextBase, Runner runner, eCoverType coverType, Vector3 coverPosition)
        {
            if (SetNewRundownInformation(coveringBase, nextBase, runner))
            {
                FielderRole.StartRunDownCover(coverPosition,coveringBase.GetDefensivePosition());
            }
        }

        public bool HasComebackerCatch()
        {
            if (_catches != null)
            {
                for (int i = 0; i < _catches.Count; i++)
                {
                    if (_catches[i].CatchType == eCatchType.Comebacker)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Stores the caller's list itself, not a copy, so ResetCatches and FilterPassedCatches
        /// change that same list.
        /// </summary>
        public void SetCatches(List<CatchTypeRange> newCatches)
        {
            _catches = newCatches;
        }

        /// <summary>
        /// A null input is ignored. With no list yet the input list is adopted as is; otherwise its
        /// entries are appended.
        /// </summary>
        public void AddCatches(List<CatchTypeRange> newCatches)
        {
            if (newCatches != null)
            {
                if (_catches == null)
                {
                    _catches = newCatches;
                }
                else
                {
                    _catches.AddRange(newCatches);
                }
            }
        }

        /// <summary>
        /// Passed means the fielder cannot reach the catch range before the catch animation must
        /// trigger plus the frame buffer. With a current time of 2.0 and 0.5 seconds needed to
        /// move, arrival is 2.5; a trigger at 2.3 plus 0.05 gives 2.35, so the catch is passed.
        /// </summary>
        public bool CatchIsPassed(CatchTypeRange myCatch, float currentTime)
        {
            float minCatchRange, maxCatchRange;
            CatchSolver.GetCatchReachRange(myCatch.CatchType, myCatch.IntentionalMiss, IsOutfielder(), out minCatchRange, out maxCatchRange);
            float minTimeToReachPosition = MovementUtils.GetMinimumCatchRangeMovementTime(this, myCatch.MinDetail.BallPosition.ToVector2XZ(), myCatch.MaxDetail.BallPosition.ToVector2XZ(), maxCatchRange);
            float timeNeededForCatch = myCatch.MaxDetail.AnimTriggerTime + (CatchFailedFrameBuffer * SimulationManager.Instance.DeltaTimeAverage);

            float predictedTimeAtxEnd = SimulationManager.Instance.CurrentPlayTime + minTimeToReachPosition;
            bool isPassed = predictedTimeAtxEnd.AreGreaterThanOrEqual(timeNeededForCatch, 0.001f);
            return isPassed;
        }

        /// <summary>
        /// Walks backward so RemoveAt does not shift entries that are still unvisited.
        /// </summary>
        public void FilterPassedCatches(float timeLimit)
        {
            if (_catches != null)
            {
                //Do a descending loop for the filtering process
                for (int iCatch = _catches.Count - 1; iCatch >= 0; iCatch--)
                {
                    if (CatchIsPassed(_catches[iCatch], timeLimit))
                    {
                        _catches.RemoveAt(iCatch);
                    }
                }

            }
        }

        /// <summary>
        /// Clears the list in place, so any reference passed to SetCatches or AddCatches is emptied
        /// as well.
        /// </summary>
        public void ResetCatches()
        {
            if (Catches != null)
            {
                Catches.Clear();
            }
        }

        /// <summary>
        /// Rebuilds the list from the sub-trajectory active now. The solver is told whether the
        /// fielder is under human control: the user is not AI and this position is the focused
        /// fielder.
        /// </summary>
        public void RecalculateCatches()
        {
            BaseballTrajectory trajectory = BallGameModel.Instance.Baseball.Trajectory;
            int trajIndex = trajectory.GetSubTrajectoryIndex(SimulationManager.Instance.CurrentPlayTime);

            ResetCatches();

            bool isHumanControlled = !FielderController.UserIsAI
                && ( BallGameModel.Instance.FielderDispatcher.FocusedFielder != null && BallGameModel.Instance.FielderDispatcher.FocusedFielder.DefensivePosition == DefensivePosition );
            SetCatches(CatchSolver.GetCatchesList(this, trajectory, 3, trajIndex, !isHumanControlled, false));
        }

        /// <summary>
        /// A catch time outside the trajectory is logged but still used; only a negative
        /// sub-trajectory index stops the calculation. A leading throw caps the estimated speed at
        /// the catch time at the maximum and catches on the run, while any other throw builds a
        /// standing, stationary catch. The result becomes the only catch.
        /// </summary>
        public void CalculateCatchForThrow(float catchTime, eCatchSide catchSide, bool isLeadingThrow, AnimationData.Data catchAnimData)
        {
            BaseballTrajectory trajectory = BallGameModel.Instance.Baseball.Trajectory;
            if(catchTime < trajectory.StartTime || catchTime > trajectory.EndTime)
            {
                Debug.LogErrorFormat("Unexpected error : catchTime for throw is not within the range if the ball trajectory. CatchTime: {0}, StartTime: {1}, EndTime: {2}",
                    catchTime, trajectory.StartTime, trajectory.EndTime);
            }
            int subTrajectoryIndex = trajectory.GetSubTrajectoryIndex(catchTime);
            if(subTrajectoryIndex < 0)
            {
                return;
            }

            string controllerName = Mecanim.Animator.runtimeAnimatorController.ToString();
            AnimationData animDataList = AIManager.Instance.GetDataForController(controllerName);
            List<CatchTypeRange> castList = new List<CatchTypeRange>();
            
            if (isLeadingThrow) // If leading throw get the catch on run
            {
                float actualCatchDelay = catchTime - SimulationManager.Instance.CurrentPlayTime;
                float estimatedSpeedAtCatch = MovementUtils.GetSpeedAtTime(ActualMoveSpeed, FielderConstants.FielderRunAcceleration, actualCatchDelay);
                estimatedSpeedAtCatch = estimatedSpeedAtCatch > MaxMovingSpeed ? MaxMovingSpeed : estimatedSpeedAtCatch;
                eCatchRunSpeed speed = estimatedSpeedAtCatch.MoveSpeedToEnumSpeed();
                CatchTypeRange catchRange = GetRangeForThrow(catchTime, eCatchType.General, catchSide, isLeadingThrow, speed, trajectory, subTrajectoryIndex, true, animDataList, catchAnimData, false);
                castList.Add(catchRange);
            }
            else // Else get the one without movement
            {
                CatchTypeRange catchRange = GetRangeForThrow(catchTime, eCatchType.General, catchSide, false, eCatchRunSpeed.Stand, trajectory, subTrajectoryIndex, false, animDataList, catchAnimData, true);
                castList.Add(catchRange);
            }
            SetCatches(castList);
        }

        /// <summary>
        /// Throws are always handled as General catches. For a non-leading throw the animation data
        /// is looked up from the run speed, the closest height and the side, replacing the data
        /// passed in. Two details are added, at the catch time and five average frames later, so
        /// the range spans a short window.
        /// </summary>
        private CatchTypeRange GetRangeForThrow(float catchTime, eCatchType type, eCatchSide catchSide, bool isLeadingThrow, eCatchRunSpeed speed,
            BaseballTrajectory ballTrajectory, int subTrajectoryIndex, bool isRunning, AnimationData animDataList, AnimationData.Data catchAnimData, bool stationnary)
        {
            Vector3 ballFuturePosition = BallGameModel.Instance.Baseball.Trajectory.GetPosition(catchTime);
            float minCatchRange = 0, maxCatchRange = 0;
            eCatchType newType = type;
            CatchSolver.GetCatchReachRange(newType, false, IsOutfielder(), out minCatchRange, out maxCatchRange);

            BaseballSubTrajectory subTrajectory = ballTrajectory.SubTrajectory[subTrajectoryIndex];

            if (!isLeadingThrow)
            {
                eCatchHeight catchHeight = CatchSolver.GetClosestCatchHeight(ballFuturePosition.y, newType, false, IsOutfielder());
                List<AnimationData.ConditionsInfo> conditionsValues = AnimationData.GetTransitionConditionsValues(speed, catchHeight, catchSide, newType, false);
                catchAnimData = AnimationData.GetAnimationData(animDataList.ControllerType, animDataList.DataList, conditionsValues, AnimationData.eAnimationGroups.Catch);
            }

            //Fielding speeds are not used in the throw catch, since those are not selectable
            CatchTypeRange range = new CatchTypeRange(catchAnimData.Id, newType, subTrajectoryIndex, catchAnimData.EventTime,
                catchAnimData.AnimationRadiusXZ, catchSide, GetXZPosition(), speed, isLeadingThrow, true, false, false, stationnary, eCatchHeight.Medium);

            range.AddCatchDetails(CatchSolver.GetCatchDetail(this, newType, isRunning, catchSide, catchAnimData, catchTime, subTrajectoryIndex, subTrajectory, false, stationnary));
            range.AddCatchDetails(CatchSolver.GetCatchDetail(this, newType, isRunning, catchSide, catchAnimData, catchTime + 5.0f * SimulationManager.Instance.DeltaTimeAverage, subTrajectoryIndex, subTrajectory, false, stationnary));

            return range;
        }

        /// <summary>
        /// Same two-detail window as GetRangeForThrow, but always circular and caught on the run,
        /// with the given animation data and a one-element list returned.
        /// </summary>
        private List<CatchTypeRange> GetRangeForLeadingThrow(float catchTime, eCatchSide catchSide, eCatchRunSpeed speed,
            BaseballTrajectory ballTrajectory, int subTrajectoryIndex, AnimationData animDataList, AnimationData.Data catchAnimData)
        {
            bool isCircular = true;
            bool catchOnRun = true;
            bool isWallCatch = false;

            float minCatchRange, maxCatchRange;
            eCatchType type = eCatchType.General;
            CatchSolver.GetCatchReachRange(type, false, IsOutfielder(), out minCatchRange, out maxCatchRange);

            BaseballSubTrajectory subTrajectory = ballTrajectory.SubTrajectory[subTrajectoryIndex];

            CatchTypeRange range = null;
            range = new CatchTypeRange(catchAnimData.Id, type, subTrajectoryIndex, catchAnimData.EventTime,
                catchAnimData.AnimationRadiusXZ, catchSide, GetXZPosition(), speed, isCircular, false, false, false, isWallCatch, eCatchHeight.Medium);

            range.AddCatchDetails(CatchSolver.GetCatchDetail(this, type, catchOnRun, catchSide, catchAnimData, catchTime, subTrajectoryIndex, subTrajectory, false, false));
            range.AddCatchDetails(CatchSolver.GetCatchDetail(this, type, catchOnRun, catchSide, catchAnimData, catchTime + 5.0f * SimulationManager.Instance.DeltaTimeAverage, subTrajectoryIndex, subTrajectory, false, false));

            List<CatchTypeRange> retList = new List<CatchTypeRange>(1);
            retList.Add(range);

            return retList;
        }

        /// <summary>
        /// Walk and jog catches cap the approach at their animation speed and stationary catches
        /// need no movement. Anything else, including having no catch, runs at full speed.
        /// </summary>
        public float GetBestCatchMovementSpeed()
        {
            if (BestCatch != null)
            {
                if (BestCatch.Speed == eCatchRunSpeed.Walk || BestCatch.Speed == eCatchRunSpeed.Jog)
                {
                    return AnimRunSpeedToMaxMoveSpeed(BestCatch.Speed);
                }
                else if (BestCatch.Stationnary)
                {
                    return 0.0f;
                }
            }
            return MaxMovingSpeed;
        }

        /// <summary>
        /// Falls back in order: the tree's catch data, then the trajectory's end point, then the
        /// ball's current position. With catches, it uses the fielder position of the best catch's
        /// first detail.
        /// </summary>
        public Vector3 GetBestCatchPosition()
        {
            Vector3 pos;
            if (!HasCatches)
            {
                var catchData = FielderBT.GetCatchData();
                if (catchData != null)
                {
                    pos = catchData.FielderCatchPosition.ToVector3XZ();
                }
                else if (BallGameModel.Instance.Baseball.Trajectory != null)
                {
                    pos = BallGameModel.Instance.Baseball.Trajectory.GetEndPosition();
                }
                else
                {
                    pos = BallGameModel.Instance.Baseball.GetPosition();
                }
            }
            else
            {
                pos = BestCatch.MinDetail.FielderPosition.ToVector3XZ();
            }
            return pos;
        }

        /// <summary>
        /// True only when at least one catch exists and every catch is a chasing or fake catch; an
        /// empty list returns false.
        /// </summary>
        public bool OnlyHasChasingCatches()
        {
            int catchesCount = _catches.Count;
            var chasingCatches = _catches.FindAll(x => x.CatchType == eCatchType.Chasing || x.CatchType == eCatchType.Fake);
            int chasingCatchesCount = chasingCatches.Count;

            if (chasingCatchesCount > 0 && catchesCount == chasingCatchesCount)
            {
                return true;
            }
            return false;
        }

        public void CancelPitchCatch()
        {

        }

        /// <summary>
        /// Needs a current action; the new position replaces that action's target on the XZ plane.
        /// </summary>
        public void SetSupportPosition(Vector3 newPos)
        {
            CurrentAction.ActionTarget = newPos.ToVector2XZ();
        }

        /// <summary>
        /// Starts from ThrowSpeed. When the attribute editor overrides throw power, it uses either
        /// the converted override attribute or a fixed value for cutoff, outfielder or infielder,
        /// checked in that order.
        /// </summary>
        public float GetAttributeContextThrowSpeed()
        {
            float value = ThrowSpeed;
            AttributeEditorContext attrContext = BallGameModel.Instance.AttributeContext;
            if (attrContext.FielderThrowPowerOverride)
            {
                if (attrContext.FielderThrowPowerUseAttribute)
                {
                    value = attrContext.ConvertFromThrowPowerAttribute(attrContext.FielderThrowPowerAttribute);
                }
                else
                {
                    if (IsCutoff)
                    {
                        value = attrContext.CutoffFielderThrowPowerValue;
                    }
                    else if (IsOutfielder())
                    {
                        value = attrContext.OutFielderThrowPowerValue;
                    }
                    else
                    {
                        value = attrContext.InfielderThrowPowerValue;
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Builds an opportunity for each active runner who has no awarded base, is heading to a
        /// base, is not going to the dugout and is not out, and computes each out immediately.
        /// </summary>
        public List<OutOpportunity> CreateOutOpportunities()
        {
            var activeRunners = BallGameModel.Instance.RunnerCollection.ActiveRunners;
            List<OutOpportunity> outOpportunities = new List<OutOpportunity>();
            foreach (Runner runner in activeRunners)
            {
                if (runner.AwardedBaseType == eBaseType.ke_None
                    && runner.TargetBase != null
                    && runner.RunningMode != Runner.eRunningMode.Dugout
                    && runner.OutReason == eOutType.None)
                {
                    OutOpportunity opportunity = new OutOpportunity(runner, this);
                    opportunity.ComputeOutNow();
                    outOpportunities.Add(opportunity);
                }
            }
            return outOpportunities;
        }

        /// <summary>
        /// A play at a base other than first, while an out at first was possible, marks the play as
        /// a fielder's choice. The first match ends the search.
        /// </summary>
        public void CheckWasFieldersChoice(List<OutOpportunity> outOpportunities, eBaseType baseType)
        {
            if (baseType != eBaseType.ke_FirstBase)
            {
                foreach (OutOpportunity opportunity in outOpportunities)
                {
                    if (opportunity.OutType != OutOpportunity.eOutType.None && opportunity.TargetBase.BaseType == eBaseType.ke_FirstBase)
                    {
                        BallGameModel.Instance.WasFieldersChoice = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Human control requires everything at once: the user is not AI, AI mode is off, the
        /// fielder is focused, AI is not forced and fielding is not assisted. Any other combination
        /// counts as AI.
        /// </summary>
        public override bool IsAIControlled()
        {
            return FielderController.UserIsAI
                || FielderController.AiMode
                || !(FielderController.FielderIsFocused && !FielderController.ForceAIControll && !FielderController.AssistedFielding);
        }

        /// <summary>
        /// Returns the first standing, high, General catch that is not a wall catch. The scan stops
        /// at the first range with a trajectory index above zero, so ranges after it are never
        /// examined.
        /// </summary>
        public CatchDetails GetBestHighCatchDetails()
        {
            for (int iCatch = 0; iCatch < Catches.Count; iCatch++)
            {
                CatchTypeRange catchRange = Catches[iCatch];
                if (catchRange.TrajectoryIndex > 0)
                {
                    break;
                }
                if (catchRange.CatchType == eCatchType.General
                    && catchRange.Speed == eCatchRunSpeed.Stand
                    && !catchRange.IsWallCatch
                    && catchRange.CatchHeight == eCatchHeight.High)
                {
                    return catchRange.MinDetail;
                }
            }
            return null;
        }

        /// <summary>
        /// Active sets the shuffle-step speed. Inactive restores full speed for AI or the user's
        /// input speed for a human. The fly-ball layer weight follows, and IsShuffleStep reads that
        /// weight back.
        /// </summary>
        public void SetShuffleStep(bool active)
        {
            if (active)
            {
                MovingSpeed = BallGameModel.Instance.AttributeContext.ShuffleStepMoveSpeed;
            }
            else if (IsAIControlled())
            {
                MovingSpeed = MaxMovingSpeed;
            }
            else
            {
                MovingSpeed = FielderController.InputSpeed;
            }
            SetLayerWeight(Mecanim.Animator.GetLayerIndex("FlyBallLayer"), active ? 1f : 0f);
        }

        public void UpdateShuffleStepAnimation(Vector2 direction)
        {
            // The X axis is mirrored for right-handed players so one set of fly-ball animations
            // serves both hands.
            Mecanim.SetFloat(DefAnimHelper.FlyBallXHash, !RightHanded ? direction.x : -direction.x);
            Mecanim.SetFloat(DefAnimHelper.FlyBallYHash, direction.y);
        }

        /// <summary>
        /// After leaving the shuffle step the aim point is cleared, and an unfocused fielder is set
        /// to full speed regardless of its controller.
        /// </summary>
        private void ResetShuffleStep()
        {
            SetShuffleStep(false);
            _fielderBT.SetAimForShuffleStepDestination(Vector3.zero);
            if (!IsFocused)
            {
                MovingSpeed = MaxMovingSpeed;
            }
        }

        /// <summary>
        /// The two methods below copy direction and speed in opposite directions between the
        /// fielder tree and the movement manager, so whichever side was last updated becomes the
        /// source.
        /// </summary>
        public void SendMovementValuesToMovementManager()
        {
            float moveSpeed = FielderBT.GetCurrentMoveSpeed();
            MovementManager.UpdateActualValues(FielderBT.GetCurrentMoveDirection(), moveSpeed);
        }

        public void SendMovementValuesToBehaviorTree()
        {
            FielderBT.SetCurrentMoveDirection(MovementManager.MoveDirection);
            FielderBT.SetCurrentMoveSpeed(MovementManager.ActualMoveSpeed);
        }

        public bool IsCatcher()
        {
            return DefensivePosition == eDefensePosition.ke_Catcher;
        }

        public bool IsPitcher()
        {
            return DefensivePosition == eDefensePosition.ke_Pitcher;
        }
        
        public bool IsOutfielder()
        {
            return DefensivePosition.IsOutfielder();
        }

        public bool IsInfielder()
        {
            return DefensivePosition.IsInfielder();
        }

        public bool IsCurrentlyInInfield()
        {
            InfieldFlyRuleConstants infieldFlyConstants = BallGameModel.Instance.InfieldFlyRuleConstants;
            float infieldRadiusSqr = infieldFlyConstants.InfieldRadius;
            if (GetXZPosition().sqrMagnitude <= (infieldRadiusSqr * infieldRadiusSqr))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// False when there is no player data or position history.
        /// </summary>
        public bool HasDefensePositionPenalty()
        {
            if (PlayerData != null)
            {
                var positionHistory = PlayerData.PositionHistoryData;
                if (positionHistory != null)
                {
                    return positionHistory.IsOutOfPosition(DefensivePosition);
                }
            }
            return false;
        }

        /// <summary>
        /// Stamina is turned into a percentage; 30 out of 100 gives 30, which is then compared with
        /// the tired and very tired thresholds.
        /// </summary>
        public ePitchingStaminaState GetPitcherStaminaState()
        {
            ePitchingStaminaState pitcherState;
            float stamina = GamePlayerData.Stamina / GamePlayerData.MaxStamina * 100f;
            if (stamina > PitchCalculator.Instance.PitchConstants.TiredPitcherThreshold)
            {
                pitcherState = ePitchingStaminaState.Normal;
            }
            else if (stamina > PitchCalculator.Instance.PitchConstants.VeryTiredPitcherThreshold)
            {
                pitcherState = ePitchingStaminaState.Tired;
            }
            else
            {
                pitcherState = ePitchingStaminaState.VeryTired;
            }

            return pitcherState;
        }

        /// <summary>
        /// Projects the offset from the rubber onto the fielder's right axis and divides by the
        /// maximum pitcher move distance, with the sign inverted. One unit to the right with a
        /// maximum of 2 gives -0.5.
        /// </summary>
        public float GetPitchingRubberPositionRatio()
        {
            Vector2 playerPos = GetXZPosition();
            Vector2 rubberPos = BallGameModel.Instance.GetFielderDefaultPosition(eDefensePosition.ke_Pitcher).position.ToVector2XZ();
            

            Vector2 pitchingRubberToPlayer = playerPos - rubberPos;
            //player's pitching rubber displacement
            Vector2 playerX = GetTransform_Right().ToVector2XZ();
            Vector2 pitchingRubberToPlayerX = Vector2Ext.Project(pitchingRubberToPlayer, playerX);

            float length = pitchingRubberToPlayerX.magnitude / FielderConstants.PitcherMaxMoveDistance;

            return -Mathf.Sign(Vector2.Dot(pitchingRubberToPlayerX, playerX)) * length;
        }

        /// <summary>
        /// The displacement goes through the CharacterController, which only pitchers keep enabled
        /// after InitBehaviorTree.
        /// </summary>
        public override void MoveToward(Vector3 target, float maxDistance)
        {
            Vector3 displacement = GetMoveDisplacement(target, maxDistance);
            
            _characterController.Move(displacement);
        }

        /// <summary>
        /// While this fielder holds the ball, the ball is also moved to the "Baseball" render
        /// layer.
        /// </summary>
        protected override void UpdateVisibility(bool firstBaseCameraActive, bool thirdBaseCameraActive)
        {
            base.UpdateVisibility(firstBaseCameraActive, thirdBaseCameraActive);
            if (HasBall)
            {
                Utilities.SetRenderLayer(Baseball.transform, "Baseball");
            }
        }

        [RPC]
        private void RPC_ShowErrorIcon(float duration)
        {
            ShowErrorIcon(duration);
        }

        /// <summary>
        /// Does nothing while the icon is already shown. A non-observer shows it, broadcasts it and
        /// schedules a task that hides it after the duration; Execute runs that task.
        /// </summary>
        private void ShowErrorIcon(float duration)
        {
            if(_errorIcon.activeSelf == false)
            { 
                _errorIcon.SetActive(true);

                if(IsNetworkObserver == false)
                {
                    SendServerToClientRPC("RPC_ShowErrorIcon", RPCMode.All, duration);
                    _hideErrorIcon = new TaskSequence(new TimerTask(duration), new DelegateTask(() =>
                    {
                        HideErrorIcon();
                    }));
                }
            }
        }

        [RPC]
        private void RPC_HideErrorIcon() { HideErrorIcon(); }

        /// <summary>
        /// Broadcasts the hide, turns the icon off and drops the pending timer task. Does nothing
        /// if the icon is already hidden.
        /// </summary>
        private void HideErrorIcon()
        {
            if (_errorIcon.activeSelf == true)
            {
                SendServerToClientRPC("RPC_HideErrorIcon", RPCMode.All);
                _errorIcon.SetActive(false);
                _hideErrorIcon = null;
            }
        }

        protected override RuntimeAnimatorController GetRuntimeAnimationController()
        {
            return _defenseAnimationController[(int)PlayerData.ThrowSide];
        }

        /// <summary>
        /// Assigning destroys the previous helmet. A new one gets the equipment render queue, is
        /// attached to the head joint and is set to unit scale.
        /// </summary>
        protected GameObject Helmet
        {
            get { return __helmet; }
            set { if (Helmet != null) { UnityEngine.Object.Destroy(Helmet); }
                __helmet = value;
                if (Helmet != null)
                {
                    Utilities.CallOnChildren<Renderer>(Helmet.transform, SetEquipmentRenderQueueOnMaterials);
                    Utilities.AttachObjectToTarget(Helmet.transform, HeadJoint);
                    Helmet.transform.localScale = Vector3.one;
                }
            }
        }


        /// <summary>
        /// Assigning destroys the previous plate. A new one is attached to the body and its skinned
        /// meshes are rebound to the body skeleton.
        /// </summary>
        protected GameObject ChestPlate
        {
            get { return __chestPlate; }
            set
            {
                if (ChestPlate != null) { UnityEngine.Object.Destroy(ChestPlate); }
                __chestPlate = value;
                if (ChestPlate != null)
                {
                    Utilities.CallOnChildren<Renderer>(ChestPlate.transform, SetEquipmentRenderQueueOnMaterials);
                    Utilities.AttachObjectToTarget(ChestPlate.transform, Body.transform);
                    GraftChestPlate();
                }
            }
        }

        GameObject __helmet;
        GameObject __chestPlate;

        Transform[] tempSkeleton;
        Transform bodyRootBone;
        Transform fromSkeleton;
        SkinnedMeshRenderer[] chestPlateRenderers;
        SkinnedMeshRenderer[] bodyRenderers;

        private void UpdateHeadPiece(CameraMode mode)
        {
        }

        /// <summary>
        /// This is *very* slow, do not use this during runtime at all
        /// </summary>
        public static Transform FindChildRecursive(Transform parent, string name)
        {
            // Depth-first search that checks the parent itself first and returns the first match
            // found.
            if (string.Equals(name, parent.name))
            {
                return parent;
            }

            for (int iChild = 0; iChild < parent.transform.childCount; iChild++)
            {
                Transform child = FindChildRecursive(parent.transform.GetChild(iChild), name);
                if (child != null)
                {
                    return child;
                }
            }

            return null;
        }

        /// <summary>
        /// For each skinned renderer on the plate, each bone is looked up by name in the body
        /// hierarchy and packed into a new array capped at allBodyJointTransformCount entries, with
        /// unmatched names logged. The renderer then takes the body's root bone and moves under the
        /// body renderer's parent, so it deforms with the body.
        /// </summary>
        private void GraftChestPlate()
        {
            //scrub chest plate skeleton and ditch all the bones that are not part of the bodies,
            ChestPlate.SetActive(true);
            chestPlateRenderers = ChestPlate.GetComponentsInChildren<SkinnedMeshRenderer>();
            bodyRenderers = Body.GetComponentsInChildren<SkinnedMeshRenderer>();

            bodyRootBone = bodyRenderers[0].rootBone;

            //collect the bones out of skinned mesh renderers stuffed under the body
            //in an organized array
            tempSkeleton = new Transform[allBodyJointTransformCount];
            for (int iChestPlateMeshRenderer = 0; iChestPlateMeshRenderer < chestPlateRenderers.Length; iChestPlateMeshRenderer++)
            {
                int index = 0;
                tempSkeleton = new Transform[allBodyJointTransformCount];
                for(int iChestPlateBone = 0; iChestPlateBone < chestPlateRenderers[iChestPlateMeshRenderer].bones.Length && iChestPlateBone < allBodyJointTransformCount; iChestPlateBone++)
                {
                    fromSkeleton = FindChildRecursive(Body.transform, chestPlateRenderers[iChestPlateMeshRenderer].bones[iChestPlateBone].name);
                    if (fromSkeleton != null)
                    {
                        tempSkeleton[index] = fromSkeleton;
                        index++;
                    }
                    else
                    {
                        Debug.LogError("Unable to find bone " + chestPlateRenderers[iChestPlateMeshRenderer].bones[iChestPlateBone].name + " in skeleton");
                    }
                }
                chestPlateRenderers[iChestPlateMeshRenderer].bones = tempSkeleton;
                chestPlateRenderers[iChestPlateMeshRenderer].rootBone = bodyRootBone;

                //Attach it to the body ultimately
                chestPlateRenderers[iChestPlateMeshRenderer].transform.parent = bodyRenderers[0].transform.parent;
            }
        }

        public override string ToString()
        {
            return base.ToString() + " " + DefensivePosition;
        }

        /// <summary>
        /// True only when a dispatcher exists and its focused fielder is this object.
        /// </summary>
        public bool IsFocused
        {
            get { return BallGameModel.Instance.FielderDispatcher != null && BallGameModel.Instance.FielderDispatcher.FocusedFielder == this; }
        }

        /// <summary>
        /// Chooses the role class from the position: catcher, pitcher, first, second and third
        /// basemen, shortstop, or outfielders. An unknown position only logs an error and leaves no
        /// role. The role's action-change callback is hooked up here.
        /// </summary>
        public void CreateFielderRole()
        {
            switch (DefensivePosition)
            {
                case eDefensePosition.ke_Catcher:
                    FielderRole = new CatcherRole(this);
                    break;
                case eDefensePosition.ke_Pitcher:
                    FielderRole = new PitcherRole(this);
                    break;
                case eDefensePosition.ke_FirstBase:
                case eDefensePosition.ke_SecondBase:
                case eDefensePosition.ke_ThirdBase:
                    FielderRole = new BasemanRole(this);
                    break;
                case eDefensePosition.ke_Shortstop:
                    FielderRole = new ShortStopRole(this);
                    break;
                case eDefensePosition.ke_LeftField:
                case eDefensePosition.ke_CenterField:
                case eDefensePosition.ke_RightField:
                    FielderRole = new OutfielderRole(this);
                    break;
                default:
                    Debug.LogError(string.Format("Fielder::CreateRole attempted to create a role for a position that doesn't exist [{0}]", DefensivePosition));
                    break;
            }

            if(FielderRole != null)
            {
                FielderRole.Init();
                FielderRole.OnActionChanged = OnFielderActionChanged;
            }
        }

        /// <summary>
        /// A null action means the role stopped, so the fielder goes idle.
        /// </summary>
        void OnFielderActionChanged(FielderAction newAction)
        {
            if (newAction == null)
            {
                _actionStr = string.Empty;
                SetIdle();
            }
            else
            {
                _actionStr = newAction.Name;
            }
        }

        /// <summary>
        /// The base class data is written first, then the idle blend compressed to a byte, and for
        /// the catcher its catch side as a signed byte. The static reader must consume fields in
        /// the same order.
        /// </summary>
        public override void SerializeNetworkView(BinaryWriter writer)
        {
            base.SerializeNetworkView(writer);
            writer.Write(FloatCompression.FloatToByte(Mecanim.GetFloat(DefAnimHelper.IdleTypeHash), 1));
            if(DefensivePosition == eDefensePosition.ke_Catcher)
            {
                writer.Write((sbyte)Mecanim.GetInt(DefAnimHelper.CatchSideHash));
            }
        }

        public override void DeserializeNetworkView(BinaryReader reader, int number)
        {
            base.DeserializeNetworkView(reader, number);
            DeserializeNetworkView(this, reader, (eDefensePosition)number);
        }

        /// <summary>
        /// Skips a fielder's stream data when no instance exists, by reading it with a null
        /// fielder.
        /// </summary>
        public static void FlushStreamData(int objectNumber, BinaryReader reader)
        {
            Player.FlushPlayerStreamData(reader);
            DeserializeNetworkView(null, reader, (eDefensePosition)objectNumber);
        }

        /// <summary>
        /// Always reads the idle blend, plus the catch side when the position is catcher, so the
        /// stream advances by the same amount with or without an instance. Values are applied
        /// locally only.
        /// </summary>
        private static void DeserializeNetworkView(Fielder fielder, BinaryReader reader, eDefensePosition defensePosition)
        {
            var idleBlendValue = reader.ReadSByte();
            if (fielder != null)
            {
                fielder.Mecanim.SetFloat(DefAnimHelper.IdleTypeHash, FloatCompression.ByteToFloat(idleBlendValue, 1), true);
            }
            if (defensePosition == eDefensePosition.ke_Catcher)
            {
                sbyte catchSide = reader.ReadSByte();
                if (fielder != null)
                {
                    fielder.Mecanim.SetInt(DefAnimHelper.CatchSideHash, catchSide, true);
                }
            }
        }

        public override eStateSyncedObjectType StateSyncedObjectType
        {
            get { return eStateSyncedObjectType.Fielder; }
        }

        /// <summary>
        /// Each position syncs under its own number, and DeserializeNetworkView casts that number
        /// back to the position.
        /// </summary>
        public override int StateSyncedObjectNumber
        {
            get { return (int)DefensivePosition; }
        }

        public override int StateSyncSkipPerUpdate
        {
            get { return 0; }
        }

        /// <summary>
        /// Only the focused fielder keeps syncing while off screen.
        /// </summary>
        protected override bool StopNetworkSyncWhenInvisible
        {
            get { return IsFocused == false; }
        }

        /// <summary>
        /// On contact the fielder is snapped to ground height, root motion is stopped and rigidbody
        /// velocity is cleared so the physics response does not push it.
        /// </summary>
        public override void HandleOnCollisionEnter(Collision collision)
        {
            IsColliding = true;
            Vector3 cachedPosition = transform.position;
            SetPosition(cachedPosition.WithY(0f));
            Mecanim.applyRootMotion = false;
            ResetRigidbodyVelocity();
        }

        public override void HandleOnCollisionStay(Collision hitInfo) { ResetRigidbodyVelocity(); }

        public override void HandleOnCollisionExit(Collision collision)
        {
            IsColliding = false;
            ResetRigidbodyVelocity();
        }

        /// <summary>
        /// Stops the tree and role movement, and disables the NavMeshAgent when it is active.
        /// </summary>
        public void Stop()
        {
            FielderBT.ResetMovement();
            IsChasingBall = false;
            FielderRole.StopMovement();
            if (_navMeshAgent.isActiveAndEnabled)
            {
                _navMeshAgent.Stop();
                _navMeshAgent.enabled = false;
            }
        }

        public void ResetRigidbodyVelocity()
        {
            if (rb != null)
            {
                rb.velocity = Vector3.zero;
                rb.angularVelocity = Vector3.zero;
            }
        }

        /// <summary>
        /// Draws a blue cone above this fielder when it is the model's best catcher.
        /// </summary>
        void OnDrawGizmos()
        {
            if (BallGameModel.Instance.BestCatcherPosition == DefensivePosition)
            {
                Vector3 position = transform.position;
                position.y = 2.5f;
                DebugExtension.DrawCone(position, Vector3.up, Color.blue, 45f);
            }
        }
    }
}
