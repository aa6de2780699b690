using GameFramework;
using GameFramework.debug;
using UnityEngine;

namespace Game
{
    public class AiBatterController : BatterController
    {
        #region FIELDS

        /// <summary>
        /// Fraction of the remaining distance per second the batter moves back toward the recenter
        /// point.
        /// </summary>
        private const float kRecenterSpeed = 3.6f;
        /// <summary>
        /// Seconds after play starts before the substitution readiness check runs, once per pitch.
        /// </summary>
        private const float kTotalDesicionTimeToSubstitute = 0.2f;

        private bool _decisionDone = false;

        private Vector3 _recenterPoint;

        private bool _decisionToSubstituteDone;
        private float _currentDecisionTimeToSubstitute;
        #endregion // FIELDS

        #region PROPERTIES

        private BatterStrategy BatterStrategy { get; set; }
        
        private AIBatterConstants AIBatterConstants
        {
            get
            {
                return ManagerSingleton<BallGameModel>.Instance.AIBatterConstants;
            }
        }

        #endregion // PROPERTIES

        #region INIT & DISPOSE

        /// <summary>
        /// Event subscriptions here are removed in Dispose.
        /// </summary>
        public AiBatterController(Runner runner)
            : base(runner)
        {
            Displacement = Vector3.zero;
            SetState(BattingState.Idle);
            BatterStrategy = new BatterStrategy(Batter);
            _recenterPoint = GetBattingBoxCenter();
            // AI batters never use the real bat.
            runner.RealBatSupported = false;

            ManagerSingleton<BallGameModel>.Instance.OnPlayReset += OnPlayReset;
            ManagerSingleton<BallGameModel>.Instance.OnRestoreInProgressGame += OnRestoreInProgressGame;
        }

        #endregion // INIT & DISPOSE

        #region CONTROLLER CODE

        public override void Execute(float deltaTime)
        {

            //  If the ball hasn't been pitched, then use the tick where the ball is pitched to create
            //  and initialize the strategy.  

            //  If the ball has already been pitched, then there should already be a valid strategy,
            //  so use it to view the current situation and output a big game decision.  This decision
            //  can be an intent to bat or to just sit tight and recenter the batter.  Notice that after
            //  the decision is made, there is no more thinking done by this method until after the 
            //  pitch has already occured again.  For example, the batter terminates his on-field 
            //  battling actions (Bunt or Swing) after executing a terminal action.

            if (ManagerSingleton<BallGameModel>.Instance.WasBallPitched)
            {
                if (Batter.IsBatting)
                {
                    if (!ManagerSingleton<BallGameModel>.Instance.Baseball.IsCaught)
                    {
                        BatterStrategy.Update(deltaTime);

                        // Pull displace and moves from Batter Strategy; uses behavior tree now
                        Displacement = BatterStrategy.BatterDisplacement;
                        BattingInput = BatterStrategy.BattingInput;
                    }

                    UpdateBattingState();
                }
            }
            else 
            {
                // On the first check BatterReadyToSubstitute is still its initial value; it is set
                // true afterwards regardless.
                if (!_decisionToSubstituteDone && ManagerSingleton<BallGameModel>.Instance.PlayActive)
                {
                    _currentDecisionTimeToSubstitute += deltaTime;

                    if (_currentDecisionTimeToSubstitute >= kTotalDesicionTimeToSubstitute)
                    {
                        if (BatterReadyToSubstitute)
                        {
                            ManagerSingleton<BallGameModel>.Instance.DispatchAiBatterReadyToListen();
                        }

                        _decisionToSubstituteDone = true;
                        BatterReadyToSubstitute = true;
                    }
                }

                // Update the displacement if no big game decisions need to be made
                Displacement = GetRecenterDisplacement(deltaTime);
            }

            if (Batter.CurrentAction != null)
            {
                // Runs the batter's current action every frame, pitched or not.
                Batter.CurrentAction.ExecuteAI(deltaTime);
            }

            base.Execute(deltaTime);
        }

        #endregion // CONTROLLER CODE

        #region STATE AND DECISION CODE

        /// <summary>
        /// A swing or bunt is started at most once per pitch; _decisionDone clears only in Reset.
        /// </summary>
        private void UpdateBattingState()
        {
            Baseball baseball = ManagerSingleton<BallGameModel>.Instance.Baseball;

            // If idle, and the decision to swing or bunt was made, then set the current state to whatever
            // was decided (made explicit by the if-else statements within)
            if (baseball != null
                && Batter.BattingState == BattingState.Idle && !_decisionDone
                && BatterStrategy.SwingDecision != BatterStrategy.eSwingDecision.None
                && BatterStrategy.SwingDecision != BatterStrategy.eSwingDecision.LetPass)
            {
                _decisionDone = true;
                if (BatterStrategy.SwingDecision == BatterStrategy.eSwingDecision.Swing)
                {
                    SetState(BattingState.Swinging);
                }
                else
                {
                    SetState(BattingState.Bunting);
                }
            }

            // If the swing or bunt has completed, then set the current state back to idle.
            else if (IsReadyForTransition())
            {
                SetState(BattingState.Idle);
            }
        }

        #endregion // STATE AND DECISION CODE


        #region RECENTERING

        private Vector3 GetRecenterDisplacement(float deltaTime)
        {
            // Adhoc method to keep the batter from leaving the strike zone by normalizing their position back to the origin.
            if (Batter.transform.position.SqrDistanceTo(_recenterPoint) < 0.01f)
            {
                return Vector3.zero;
            }
            else
            {
                // Proportional step: moves 3.6 * deltaTime of the remaining gap, slowing as it
                // nears the point.
                return (_recenterPoint - Batter.transform.position) * deltaTime * kRecenterSpeed;
            }
        }

        private void ResetRecenterPoint()
        {
            Vector3 battingCenter = GetBattingBoxCenter();
            float proximity = (battingCenter - Batter.transform.position).magnitude;
            // A batter outside the radius returns to a random spot within the radius of the box
            // centre; one inside stays put.
            if (proximity > AIBatterConstants.RecenteringCircleRadius)
            {
                Vector2 randomPerturbation = UnityEngine.Random.insideUnitCircle * AIBatterConstants.RecenteringCircleRadius;
                _recenterPoint = battingCenter + new Vector3(randomPerturbation.x, 0, randomPerturbation.y);
            }
            else
            {
                SetRecenterPointToBatter();
            }
        }

        private void SetRecenterPointToBatter()
        {
            _recenterPoint = Batter.transform.position;
        }

        #endregion // RECENTERING

        #region GAME EVENT HANDLERS

        void OnPlayReset(bool newHalfInning, bool newBatter)
        {
            Displacement = Vector3.zero;
        }

        void OnRestoreInProgressGame()
        {
            Displacement = Vector3.zero;
        }

        #endregion // GAME EVENT HANDLERS


        #region RESET AND DISPOSE

        /// <summary>
        /// BatterStrategy and recenter point are reset before base.Reset, which sets the state back
        /// to Idle.
        /// </summary>
        public override void Reset()
        {
            BatterStrategy.Reset();
            ResetRecenterPoint();
            _decisionDone = false;

            _decisionToSubstituteDone = false;
            _currentDecisionTimeToSubstitute = 0;

            base.Reset();
        }

        public override void Dispose()
        {
            BatterStrategy.Dispose();
            BatterStrategy = null;

            ManagerSingleton<BallGameModel>.Instance.OnPlayReset -= OnPlayReset;
            ManagerSingleton<BallGameModel>.Instance.OnRestoreInProgressGame -= OnRestoreInProgressGame;

            base.Dispose();
        }

        #endregion // RESET AND DISPOSE
    }

    public class AiBatterInfo
    {
        [DebugMenuInspect("No name", "No Category")]
        public float PositionOffset { get; set; }

        [DebugMenuInspect("No name", "No Category")]
        public float SwingTimingOffset { get; set; }

        [DebugMenuInspect("No name", "No Category")]
        public float AverageVerticalLaunchAngle { get; set; }

        [DebugMenuInspect("No name", "No Category")]
        public string StrikeZone { get; set; }

        [DebugMenuInspect("No name", "No Category")]
        public float ZSwingPercent { get; set; }

        [DebugMenuInspect("No name", "No Category")]
        public float OSwingPercent { get; set; }

        [DebugMenuInspect("No name", "No Category")]
        public float SwingPercent { get; set; }
    }
}
