/*
 * Gives each Umpire a three-state machine of Idle, MakeCall and Avoid. Each state enables its own
 * transitions, and CheckAndExecuteTransition tests them. The tests read the Umpire's NextCall,
 * FielderToAvoid, State and playing animation tag, which the dispatcher and Umpire.UpdateAvoid
 * set. A separate extension maps each umpire call to the animation that shows it.
 */
using UnityEngine;

namespace Game
{
    [RequireComponent(typeof(Umpire))]
    public class UmpireStateMachine : StateMachine
    {
        // All possible transitions
        public enum eTransitions
        {
            /// <summary>
            /// Distinct bit values, used as transition IDs.
            /// </summary>
            MakeCall = 1,
            Avoid = 2,
            Idle = 4
        }

        /// <summary>
        /// Animator tag marking call animations; while one plays, an umpire in MakeCall stays
        /// there.
        /// </summary>
        private static readonly int _umpireCallTagHash = Mecanim.StringToHash("UmpireCall");

        public Umpire Umpire { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            Umpire = GetComponent<Umpire>();
        }

        protected override void CreateTransitions()
        {
            // Idle transitions to MakeCall or Avoid
            SetTransitions<UmpireStateIdle>(new int[] { (int)eTransitions.MakeCall,
                                                        (int)eTransitions.Avoid });

            // Avoid and MakeCall can both return to Idle or start a call. Because MakeCall lists
            // itself, a fresh call can start while another is showing.
            SetTransitions<UmpireStateAvoid>(new int[] { (int)eTransitions.MakeCall,
                                                         (int)eTransitions.Idle });
            SetTransitions<UmpireStateMakeCall>(new int[] { (int)eTransitions.MakeCall,
                                                            (int)eTransitions.Idle });
        }

        /// <summary>
        /// Maps a transition ID to its check; unknown IDs return false without changing state.
        /// </summary>
        public override bool CheckAndExecuteTransition(int au16_TransitionID)
        {
            switch (au16_TransitionID)
            {
                case (int)eTransitions.Idle:
                    return CheckAndExecuteTransition_Idle();
                case (int)eTransitions.MakeCall:
                    return CheckAndExecuteTransition_MakeCall();
                case (int)eTransitions.Avoid:
                    return CheckAndExecuteTransition_Avoid();
                default:
                    break;
            }

            return false;
        }

        #region IDLE
        public bool CheckIdle()
        {
            // Idle, or any other state, never passes this check.
            return (Umpire.State == Game.Umpire.eUmpireState.MakeCall && !Umpire.IsAnimPlaying(_umpireCallTagHash)) ||   // State is MakeCall but animation has ended
                    (Umpire.State == Game.Umpire.eUmpireState.Avoid && Umpire.FielderToAvoid == null);                  // State is Avoid but there's not FielderToAvoid
        }

        public bool CheckAndExecuteTransition_Idle()
        {
            if (CheckIdle())
            {
                return Transition<UmpireStateIdle>((int)eTransitions.Idle);
            }

            return false;
        }
        #endregion

        #region MAKE CALL
        public bool CheckMakeCall()
        {
            // A call stays pending until ClearCall or Reset sets it back to None.
            return Umpire.NextCall != eUmpireCall.None;
        }

        public bool CheckAndExecuteTransition_MakeCall()
        {
            if (CheckMakeCall())
            {
                return Transition<UmpireStateMakeCall>((int)eTransitions.MakeCall);
            }

            return false;
        }
        #endregion

        #region AVOID
        public bool CheckAvoid()
        {
            // True while UpdateAvoid holds a fielder. UpdateAvoid only sets it;
            // ClearFielderToAvoid and Reset clear it.
            return Umpire.FielderToAvoid != null;
        }

        public bool CheckAndExecuteTransition_Avoid()
        {
            if (CheckAvoid())
            {
                return Transition<UmpireStateAvoid>((int)eTransitions.Avoid);
            }

            return false;
        }
        #endregion

        // Only execute StateMachine if we are the network authoritative object == this is not a net observer
        public override void Execute(float deltaTime)
        {
            if (!Umpire.IsNetworkObserver)
            {
                base.Execute(deltaTime);
            }
        }
    }

    public static class UmpireCallExt
    {
        /// <summary>
        /// Each listed call maps to its own animation. None, and any value not listed, falls back
        /// to the Out animation.
        /// </summary>
        public static UmpAnimHelper.AnimType GetAnim(this eUmpireCall call)
        {
            switch (call)
            {
                case eUmpireCall.Out:
                    return UmpAnimHelper.AnimType.Out;
                case eUmpireCall.FlyOut:
                    return UmpAnimHelper.AnimType.FlyOut;
                case eUmpireCall.Safe:
                    return UmpAnimHelper.AnimType.Safe;
                case eUmpireCall.Foul:
                    return UmpAnimHelper.AnimType.Foul;
                case eUmpireCall.Fair:
                    return UmpAnimHelper.AnimType.Fair;
                default:
                    return UmpAnimHelper.AnimType.Out;
            }
        }
    }
}
