/*
 * Runs the umpires of a ball game. Each Umpire is a character whose state machine plays calls and
 * avoids nearby fielders. UmpireCollection owns the list and assigns positions by list index.
 * UmpireDispatcher listens to BallGameModel events and hands each call to the umpire nearest the
 * ball by setting its NextCall, which the umpire's state machine acts on when it runs. On every
 * logic tick the dispatcher also settles fair or foul once per play, until a play reset clears
 * that decision.
 */
using GameFramework;
using UnityEngine;

namespace Game
{
    public class Umpire : Character
    {
        /// <summary>
        /// Current behaviour of the umpire. The state machine's Idle check reads it, and it can be
        /// set from outside.
        /// </summary>
        public enum eUmpireState
        {
            Idle,
            MakeCall,
            Avoid,
        }

        /// <summary>
        /// Animator float set once in Init: 1 for umpires on the first-base line, 0 for those on
        /// the third-base line.
        /// </summary>
        private static readonly int _kFairCallSideAnimHash = Mecanim.StringToHash("umpire_fair_right");

        /// <summary>
        /// Assigned in Init from the umpire's index in UmpireCollection. It also indexes the
        /// dispatcher's default transforms and serves as the state-sync object number.
        /// </summary>
        public eUmpirePosition UmpirePosition { get; private set; }
        /// <summary>
        /// Call waiting for the state machine; None means nothing is pending.
        /// </summary>
        public eUmpireCall NextCall { get; private set; }
        public eUmpireState State { get; set; }
        /// <summary>
        /// Nearest fielder within the avoid distance, picked by UpdateAvoid and kept until
        /// ClearFielderToAvoid; null when there is none.
        /// </summary>
        public Fielder FielderToAvoid { get; private set; }
        /// <summary>
        /// Ground-plane (XZ) position and facing taken from the default transform on each play
        /// reset.
        /// </summary>
        public Vector2 DefaultPosition { get; set; }
        public Vector2 DefaultDirection { get; set; }

        private UmpireStateMachine _stateMachine;

        /// <summary>
        /// Points the Mecanim wrapper on this object at the Animator on a child, so animation calls
        /// go through one component. The state machine is a required sibling component.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            Animator animator = GetComponentInChildren<Animator>();
            Mecanim = GetComponent<Mecanim>();
            Mecanim.Animator = animator;
            _stateMachine = GetComponent<UmpireStateMachine>();
        }

        /// <summary>
        /// Depends on Awake having run, since it uses Mecanim and the state machine. Positions on
        /// neither base line leave the fair-call float untouched.
        /// </summary>
        public void Init(IExecute executer, eUmpirePosition umpirePosition)
        {
            base.Init(executer);

            UmpirePosition = umpirePosition;
            if (UmpirePosition.OnFirstBaseLine())
            {
                SetFairCallSide(true);
            }
            else if (UmpirePosition.OnThirdBaseLine())
            {
                SetFairCallSide(false);
            }

            // StateSynced
            ManagerSingleton<MultiplayerManager>.Instance.StateSyncNetworkView.AddStateSyncedObject(this);

            SubscribeAnimationEvents();

            // Runs last, so the umpire starts with no call, no fielder to avoid, and
            // batting-camera visibility.
            Reset();

        }

        /// <summary>
        /// Stops the state machine and drops the animation subscriptions made in Init before the
        /// base disposal.
        /// </summary>
        public override void Dispose()
        {
            _stateMachine.StopStateMachine();
            UnsubscribeAnimationEvents();
            base.Dispose();
        }

        public override void Execute(float deltaTime)
        {
            base.Execute(deltaTime);

            if (IsNetworkObserver) return; //If we are on the client side, we don't need to continue

            _stateMachine.Execute(deltaTime);
            UpdateAvoid();
        }

        public void Reset()
        {
            // Don't reset other players umpires
            if (IsNetworkObserver) return; //If we are on the client side, we don't need to continue

            // Clears the pending call and the avoid target before the state machine reset, so its
            // checks find nothing left over from the last play.
            ClearCall();
            ClearFielderToAvoid();
            _stateMachine.Reset();
            // Assumes the batting camera, which hides the home plate umpire.
            UpdateVisibility(CameraMode.Bat);
        }

        /// <summary>
        /// Only records the call; the state machine's MakeCall check picks it up when it next runs.
        /// </summary>
        public void MakeCall(eUmpireCall call)
        {
            NextCall = call;
        }

        public void ClearCall()
        {
            NextCall = eUmpireCall.None;
        }

        private void SetFairCallSide(bool rightSide)
        {
            Mecanim.SetFloat(_kFairCallSideAnimHash, rightSide ? 1.0f : 0.0f);
        }

        /// <summary>
        /// Runs only in batting camera mode, and only while no fielder is being avoided. Squared
        /// distances spare the square roots: with AvoidStartDistance 3 the limit is 9, so fielders
        /// at squared distances 4 and 8 both qualify and the one at 4 wins. An exact tie keeps the
        /// earlier fielder in the collection.
        /// </summary>
        private void UpdateAvoid()
        {
            if (ManagerSingleton<CameraManager>.Instance.CurrentMode != CameraMode.Bat)
            {
                return;
            }
            UmpireConstants umpireConstants = ManagerSingleton<BallGameModel>.Instance.UmpireDispatcher.UmpireConstants;
            if (FielderToAvoid == null)
            {
                Fielder closestFielder = null;
                float closestSqrDistance = float.PositiveInfinity;
                for (int i = 0; i < ManagerSingleton<BallGameModel>.Instance.FielderCollection.Count; i++)
                {
                    Fielder fielder = ManagerSingleton<BallGameModel>.Instance.FielderCollection[i];
                    float fielderSqrDistance = (fielder.GetXZPosition() - GetXZPosition()).sqrMagnitude;
                    if (fielderSqrDistance <= umpireConstants.AvoidStartDistance * umpireConstants.AvoidStartDistance &&
                        fielderSqrDistance < closestSqrDistance)
                    {
                        closestFielder = fielder;
                        closestSqrDistance = fielderSqrDistance;
                    }
                }
                // Stays null when no fielder is in range, which lets the Idle check end an Avoid
                // state.
                FielderToAvoid = closestFielder;
            }
        }

        /// <summary>
        /// Umpires get no movement speed of their own.
        /// </summary>
        protected override float GetMoveSpeed()
        {
            return 0.0f;
        }

        public void ClearFielderToAvoid()
        {
            FielderToAvoid = null;
        }

        protected override void OnCameraModeChanged(CameraMode cameraMode)
        {
            base.OnCameraModeChanged(cameraMode);
            UpdateVisibility(cameraMode);
        }

        private void UpdateVisibility(CameraMode cameraMode)
        {
            // Hide home plate umpire during batting
            if (UmpirePosition == eUmpirePosition.HomePlate)
            {
                // Rendering comes back in every other camera mode; other positions are not toggled
                // here.
                Utilities.EnableRender(transform, cameraMode != CameraMode.Bat);
            }
        }

        // IK function for look at ball
        protected override void OnAnimatorIKEvent(int layerIndex)
        {
            base.OnAnimatorIKEvent(layerIndex);

            // IK look at
            Mecanim.SetLookAtPosition(ManagerSingleton<BallGameModel>.Instance.Baseball.GetPosition());
            // Weights come from the character's current parameters; the fourth weight is fixed at
            // 0.
            Mecanim.SetLookAtWeight(_playerCommon.CurrentParams.LookAtGlobalWeight,
                                    _playerCommon.CurrentParams.LookAtBodyWeight,
                                    _playerCommon.CurrentParams.LookAtHeadWeight,
                                    0.0f,
                                    _playerCommon.CurrentParams.LookAtRestraint);
        }

        /// <summary>
        /// Unity's legacy networking callback for a network-instantiated object. It registers this
        /// instance with the PlayerFactory when one exists.
        /// </summary>
        private void OnNetworkInstantiate(NetworkMessageInfo info)
        {
            if (ManagerSingleton<PlayerFactory>.Instance != null)
            {
                ManagerSingleton<PlayerFactory>.Instance.OnNetworkInstanceCreated<Umpire>(this);
            }
        }

        #region StateSync

        public override eStateSyncedObjectType StateSyncedObjectType
        {
            get { return eStateSyncedObjectType.Umpire; }
        }

        public override int StateSyncedObjectNumber
        {
            // The position index tells this umpire apart from the other synced umpires.
            get { return (int)UmpirePosition; }
        }

        public override int StateSyncSkipPerUpdate
        {
            get { return 0; } // Umpires not move
        }

        #endregion
    }

    /// <summary>
    /// Holds the umpire list and assigns positions. Enumerating or reading Umpires before
    /// SetUmpires meets a null list.
    /// </summary>
    public class UmpireCollection : System.IDisposable, System.Collections.IEnumerable
    {
        private IExecute _executor;
        private System.Collections.Generic.List<Umpire> _umpires;

        public UmpireCollection(IExecute executor)
        {
            _executor = executor;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _umpires.GetEnumerator();
        }

        public System.Collections.Generic.List<Umpire> Umpires
        {
            get
            {
                return _umpires;
            }
        }

        /// <summary>
        /// The list index becomes the position: element 0 gets eUmpirePosition value 0, element 1
        /// value 1, and so on. The list order must therefore follow the enum.
        /// </summary>
        public void SetUmpires(System.Collections.Generic.List<Umpire> umpires)
        {
            _umpires = umpires;
            for (int i = 0; i < _umpires.Count; i++)
            {
                _umpires[i].Init(_executor, (eUmpirePosition)i);
            }
        }

        /// <summary>
        /// Disposes each umpire and detaches the list, returning it so the caller can handle the
        /// objects. With no list, a new empty one is returned.
        /// </summary>
        public System.Collections.Generic.List<Umpire> ClearUmpires()
        {
            System.Collections.Generic.List<Umpire> umpires = _umpires;
            if (_umpires != null)
            {
                foreach (Umpire umpire in _umpires)
                {
                    umpire.Dispose();
                }
                _umpires = null;
            }
            else
            {
                umpires = new System.Collections.Generic.List<Umpire>();
            }

            return umpires;
        }

        public void ForEach(System.Action<Umpire> predicate)
        {
            // Does nothing when the list is missing or empty.
            if (_umpires != null && _umpires.Count > 0)
            {
                _umpires.ForEach(r => predicate(r));
            }
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Chooses which umpire makes each call, and decides on its own whether a hit ball was fair.
    /// </summary>
    public class UmpireDispatcher : System.IDisposable
    {
        private UmpireCollection _umpires;
        private Transform[] _defaultUmpireTransforms;
        private IExecute _executor;
        private Vector2 _homePlatePosition;
        /// <summary>
        /// Squared home-to-first distance, compared with the ball's squared distance so no square
        /// root is needed.
        /// </summary>
        private float _homeToFirstSquaredDistance;
        /// <summary>
        /// Set once fair or foul is settled for the current play, whether or not a fair call was
        /// made; cleared by Reset.
        /// </summary>
        private bool _fairCallDecided;

        /// <summary>
        /// Filters for GetClosestUmpire: any umpire, or only the umpires on one foul line.
        /// </summary>
        private System.Predicate<Umpire> _allUmpires = x => true;
        private System.Predicate<Umpire> _firstBaseLineUmpires = x => x.UmpirePosition.OnFirstBaseLine();
        private System.Predicate<Umpire> _thirdBaseLineUmpires = x => x.UmpirePosition.OnThirdBaseLine();

        /// <summary>
        /// Subscribes to the game model's play events and the executor's logic tick; Dispose
        /// removes the same handlers.
        /// </summary>
        public UmpireDispatcher(IExecute executor, UmpireCollection umpires, Transform[] defaultUmpireTransforms, UmpireConstants umpireConstants, Vector2 homePlatePosition, Vector2 firstBasePosition)
        {
            _umpires = umpires;
            UmpireConstants = umpireConstants;
            _defaultUmpireTransforms = defaultUmpireTransforms;
            ManagerSingleton<BallGameModel>.Instance.OnPlayReset += OnPlayReset;
            ManagerSingleton<BallGameModel>.Instance.OnRestoreInProgressGame += OnRestoreInProgressGame;
            ManagerSingleton<BallGameModel>.Instance.OnOut += OnOut;
            ManagerSingleton<BallGameModel>.Instance.OnSafeCall += OnSafeCall;
            ManagerSingleton<BallGameModel>.Instance.OnBallDead += OnBallDead;
            ManagerSingleton<BallGameModel>.Instance.OnBallHit += OnBallHit;
            _homePlatePosition = homePlatePosition;
            _homeToFirstSquaredDistance = (firstBasePosition - _homePlatePosition).sqrMagnitude;
            _executor = executor;
            _executor.OnLogic += Execute;

            Reset();
        }

        public UmpireConstants UmpireConstants { get; private set; }

        /// <summary>
        /// Fetched from the model on each use.
        /// </summary>
        private Baseball Baseball { get { return ManagerSingleton<BallGameModel>.Instance.Baseball; } }

        public void Dispose()
        {
            ManagerSingleton<BallGameModel>.Instance.OnPlayReset -= OnPlayReset;
            ManagerSingleton<BallGameModel>.Instance.OnRestoreInProgressGame -= OnRestoreInProgressGame;
            ManagerSingleton<BallGameModel>.Instance.OnOut -= OnOut;
            ManagerSingleton<BallGameModel>.Instance.OnSafeCall -= OnSafeCall;
            ManagerSingleton<BallGameModel>.Instance.OnBallDead -= OnBallDead;
            ManagerSingleton<BallGameModel>.Instance.OnBallHit -= OnBallHit;
            _executor.OnLogic -= Execute;
        }

        private void Reset()
        {
            _fairCallDecided = false;
        }

        /// <summary>
        /// Called on every logic tick. The fair-ball check is skipped while dispatchers are paused,
        /// on network observers, and once the play is decided.
        /// </summary>
        public void Execute(float deltaTime)
        {
            if (ManagerSingleton<BallGameModel>.Instance.DispatchersShouldRun)
            {
                if (IsNetworkObserver) return;
                if (!_fairCallDecided)
                {
                    CheckFairCall();
                }
            }
        }

        /// <summary>
        /// Works only after a hit. A dead ball or a fielder's touch settles the play without a fair
        /// call, and while a fly out is still possible it keeps waiting. Otherwise it waits until
        /// the ball is as far from home as first base. Example: with first base 27 units away the
        /// squared limit is 729, so a ball 20 units out (400) is not checked yet.
        /// </summary>
        private void CheckFairCall()
        {
            if (ManagerSingleton<BallGameModel>.Instance.WasBallHit)
            {
                // Decided early if ball is dead or was touched by a fielder
                if (ManagerSingleton<BallGameModel>.Instance.IsBallDead || ManagerSingleton<BallGameModel>.Instance.WasBallTouchedByFielder)
                {
                    _fairCallDecided = true;
                }
                // Only decide here when a fly out is not possible
                else if (!ManagerSingleton<BallGameModel>.Instance.IsFlyOutPossible)
                {
                    Vector2 homePlateToBallVector = Baseball.GetXZPosition() - _homePlatePosition;
                    float homePlateToBallSquaredDistance = homePlateToBallVector.sqrMagnitude;

                    // Wait until the ball is at least as far from home plate as first base
                    bool homePlateToBallIsBehindFirstBasePosition = homePlateToBallSquaredDistance >= _homeToFirstSquaredDistance;
                    if (homePlateToBallIsBehindFirstBasePosition)
                    {
                        eBaseLine closeBaseLine = GetCloseBaseLine(homePlateToBallVector, UmpireConstants.FairCallMaxBaseLineDistance);
                        if (closeBaseLine != eBaseLine.None)
                        {
                            OnFairBall(Baseball.GetPosition(), closeBaseLine);
                        }
                        // Marked decided even when the ball is near neither line, so no fair call
                        // comes later in this play.
                        _fairCallDecided = true;
                    }
                }
            }
        }

        /// <summary>
        /// Subtracting the projection onto a foul line leaves the perpendicular offset, whose
        /// length is the ball's distance from that line. The first-base line is tested first, so a
        /// ball close to both lines counts for first base. Example: an offset of 2 with maxDistance
        /// 3 returns that line; offsets of 3 or more from both lines return None.
        /// </summary>
        private static eBaseLine GetCloseBaseLine(Vector2 homePlateToBall, float maxDistance)
        {
            float firstBaseProjectionMagnitude = (homePlateToBall - Vector2Ext.Project(homePlateToBall, FoulDetector.GetBaseLine(eBaseLine.FirstBase))).magnitude;
            if (firstBaseProjectionMagnitude < maxDistance)
            {
                return eBaseLine.FirstBase;
            }
            float thirdBaseProjectionMagnitude = (homePlateToBall - Vector2Ext.Project(homePlateToBall, FoulDetector.GetBaseLine(eBaseLine.ThirdBase))).magnitude;
            if (thirdBaseProjectionMagnitude < maxDistance)
            {
                return eBaseLine.ThirdBase;
            }
            return eBaseLine.None;
        }

        /// <summary>
        /// Puts each umpire back on the default transform for its position and stores that spot and
        /// facing as its ground-plane defaults. It then resets the umpire and finally clears the
        /// fair-call decision. Both arguments are ignored.
        /// </summary>
        private void OnPlayReset(bool newHalfInning, bool newBatter)
        {
            foreach (Umpire umpire in _umpires)
            {
                // Indexed by position value, so the transform array must follow the
                // eUmpirePosition order.
                Transform umpireTransform = _defaultUmpireTransforms[(int)umpire.UmpirePosition];
                umpire.DefaultPosition = umpireTransform.position.ToVector2XZ();
                umpire.DefaultDirection = umpireTransform.forward.ToVector2XZ();
                umpire.SetPosition(umpireTransform.position);
                umpire.SetRotation(umpireTransform.rotation);
                umpire.Reset();
            }

            Reset();
        }

        private void OnRestoreInProgressGame()
        {
            // Restoring a saved game repositions the umpires the same way as a play reset.
            OnPlayReset(false, false);
        }

        /// <summary>
        /// Every out is called by the umpire nearest the ball, with the fly-out signal for fly
        /// outs. The runner and the out count are not used.
        /// </summary>
        private void OnOut(Runner runner, eOutType outType, int outCount)
        {
            eUmpireCall call = eUmpireCall.Out;
            if (outType == eOutType.FlyOut)
            {
                call = eUmpireCall.FlyOut;
            }
            GetClosestUmpire(Baseball.GetXZPosition(), _allUmpires).MakeCall(call);
        }

        private void OnSafeCall(Runner runner, eBaseType baseType)
        {
            GetClosestUmpire(Baseball.GetXZPosition(), _allUmpires).MakeCall(eUmpireCall.Safe);
        }

        /// <summary>
        /// Only foul dead balls produce a call; other dead-ball types leave the umpires alone.
        /// </summary>
        private void OnBallDead(eDeadBallType deadBallType)
        {
            if (deadBallType == eDeadBallType.Foul)
            {
                GetClosestUmpire(Baseball.GetXZPosition(), _allUmpires).MakeCall(eUmpireCall.Foul);
            }
        }

        /// <summary>
        /// Only umpires on the given base line may call fair, and any value other than FirstBase
        /// selects the third-base line. The ballPosition argument is unused, because the ball's
        /// ground position is read again.
        /// </summary>
        private void OnFairBall(Vector3 ballPosition, eBaseLine baseLine)
        {
            System.Predicate<Umpire> umpirePredicate;
            if (baseLine == eBaseLine.FirstBase)
            {
                umpirePredicate = _firstBaseLineUmpires;
            }
            else
            {
                umpirePredicate = _thirdBaseLineUmpires;
            }
            GetClosestUmpire(Baseball.GetXZPosition(), umpirePredicate).MakeCall(eUmpireCall.Fair);
        }

        private void OnBallHit(eHitType hitType, eDefensePosition bestCatcher)
        {
            // A hit that already carries a foul trigger needs no fair call, so the check is
            // switched off for this play.
            if (Baseball.FoulTrigger != eFoulTrigger.None)
            {
                _fairCallDecided = true;
            }
        }

        /// <summary>
        /// Linear search over squared ground distances. Ties keep the earlier umpire, and null
        /// comes back when no umpire passes the filter.
        /// </summary>
        private Umpire GetClosestUmpire(Vector2 position, System.Predicate<Umpire> predicate)
        {
            Umpire closest = null;
            float minSqrDistance = float.PositiveInfinity;
            foreach (Umpire umpire in _umpires)
            {
                if (predicate(umpire))
                {
                    float sqrDistance = (umpire.GetXZPosition() - position).sqrMagnitude;
                    if (sqrDistance < minSqrDistance)
                    {
                        closest = umpire;
                        minSqrDistance = sqrDistance;
                    }
                }
            }
            return closest;
        }

        /// <summary>
        /// Read from the game model, the same flag that Umpire instances check.
        /// </summary>
        public bool IsNetworkObserver { get { return ManagerSingleton<BallGameModel>.Instance.IsNetworkObserver; } }

    }
}
