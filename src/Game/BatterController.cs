/*
 * Holds the batting logic shared by AI and network batters: the Runner at bat, the swing state and
 * when it began. Once the pitch is thrown and the attempt can no longer be aborted, the batter is
 * marked as having swung. Subclasses drive states through SetState and supply Displacement and
 * BattingInput. Dead-ball and foul-tip events from BallGameModel set the foul flag or reset the
 * controller.
 */
using UnityEngine;
using GameFramework;

namespace Game
{
    public abstract class BatterController : Controller
    {
        #region FIELDS

        /// <summary>
        /// Seconds a swing lasts before IsReadyForTransition lets the state return to idle.
        /// </summary>
        private static readonly float _kNormalSwingDuration = 0.9f; // Adjust this number to speed up or 
                                                                    // slow down the swing time of a batter

        // This event is used solely for the tutorial
        public System.Action<BattingState> OnSetState = (battingState) => { };

        /// <summary>
        /// Starts true, so a batter counts as ready to substitute until a subclass clears it.
        /// </summary>
        private bool _batterReadyToSubstitute = true;

        #endregion // FIELDS

        #region PROPERTIES

        public Runner Batter { get; private set; }
        protected float StateStartTime { get; private set; }

        public Vector2 BattingInput { get; set; }
        public Vector3 Displacement { get; protected set; }

        protected bool IsFoulBall { get; set; }

        public bool BatterReadyToSubstitute
        {
            get { return _batterReadyToSubstitute; }
            set { _batterReadyToSubstitute = value; }
        }

        #endregion // PROPERTIES

        #region INIT & DISPOSE

        public BatterController(Runner runner)
        {
            Batter = runner;

            ManagerSingleton<BallGameModel>.Instance.OnBallDead += OnBallDead;
            ManagerSingleton<BallGameModel>.Instance.OnFoulTip += OnFoulTip;
        }

        #region Game Event Handlers

        private void OnFoulTip()
        {
            // Reset is virtual, so a foul tip also runs a subclass's own reset, such as
            // AiBatterController clearing its strategy and decision flags.
            Reset();  
        }

        private void OnBallDead(eDeadBallType deadBallType)
        {
            if (deadBallType == eDeadBallType.Foul)
            {
                IsFoulBall = true;
            }
            else
            {
                IsFoulBall = false;
            }
        }

        #endregion // EVENT HANDLERS

        public override void Dispose()
        {
            ManagerSingleton<BallGameModel>.Instance.OnBallDead -= OnBallDead;
            ManagerSingleton<BallGameModel>.Instance.OnFoulTip -= OnFoulTip;

            base.Dispose();
        }

        #endregion // INIT & DISPOSE

        #region CONTROLLER CODE
        public virtual void Execute(float deltaTime)
        {
            // Swung is set once and stays true until Reset; it counts only after the pitch, when
            // the attempt is committed and can no longer be checked.
            if(!IsAbortable() && 
                ManagerSingleton<BallGameModel>.Instance.WasBallPitched &&
                !Batter.Swung)
            { 
                Batter.Swung = true;
            }
        }

        protected void SetState(BattingState state)
        {
            bool nextStateIsBattingAction =
                state == BattingState.Swinging ||
                state == BattingState.Bunting;
            // Listeners hear the requested state before the check below, even when a swing or bunt
            // is then ignored.
            OnSetState.Invoke(state);

            if (nextStateIsBattingAction)
            {
                bool shouldConsumeBattingSwing =
                    ManagerSingleton<BallGameModel>.Instance.FieldingMode ||
                    ManagerSingleton<BallGameModel>.Instance.Baseball.IsCaught;

                // In fielding mode or after the catch, a swing or bunt request is dropped, leaving
                // the state and its start time unchanged.
                if (shouldConsumeBattingSwing)
                {
                    return;
                }
            }
            
            Batter.BattingState = state;
            StateStartTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
        }

        protected bool IsReadyForTransition()
        {
            if (Batter.BattingState == BattingState.Swinging)
            {
                float currentTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
                // Only swinging times out; bunting never reports ready here, so it ends through
                // Reset or another SetState call.
                return currentTime >= StateStartTime + _kNormalSwingDuration;
            }

            return false;
        }

        /// <summary>
        /// Determines if the batter can abort his current attempt to bat.
        /// </summary>
        /// <returns>True if the batter can abort, false otherwise</returns>
        /// <remarks>   
        /// Assumes that the binary value CanCheckSwing is appropriately handled in the network
        /// if the batter makes a command to abort a swing.
        /// </remarks>
        public bool IsAbortable()
        {
            if (Batter.BattingState == BattingState.Swinging)
            {
                return Batter.CanCheckSwing && !ManagerSingleton<BallGameModel>.Instance.Baseball.IsHit;
            }
            else if(Batter.BattingState == BattingState.Bunting)
            {
                // You can abort if the ball has already reached the batter.
                Vector3 differenceBetweenBallBatter = ManagerSingleton<BallGameModel>.Instance.Baseball.GetPosition() - Batter.GetPosition();
                // Decided by the sign of the dot product with BatterBoxes.Forward; a ball exactly
                // level with the batter gives 0 and cannot abort.
                return Vector3.Dot(differenceBetweenBallBatter, ManagerSingleton<BallGameModel>.Instance.BatterBoxes.Forward) > 0;
            }

            // Idle and any other state can always be aborted.
            return true;
        }

        #endregion // CONTROLLER CODE

        #region RESET

        public override void Reset()
        {
            base.Reset();

            Batter.Swung = false;
            IsFoulBall = false;
            // Going to idle is never dropped by SetState, since only swing and bunt requests are
            // filtered.
            SetState(BattingState.Idle);
        }

        #endregion // RESET

        protected Vector3 GetBattingBoxCenter()
        {
            BatterBoxes batterBoxes = ManagerSingleton<BallGameModel>.Instance.BatterBoxes;
            // A right-handed batter maps to LeftBoxPosition and a left-handed one to
            // RightBoxPosition.
            return ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.BattingRightHanded ? 
                batterBoxes.LeftBoxPosition : 
                batterBoxes.RightBoxPosition;
        }

    }
}
