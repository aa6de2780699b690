/*
 * Moves a released baseball along its current trajectory each frame, running bounce detection over
 * the elapsed time interval, updating spin and, for batted balls, watching for the infield fly
 * rule. Entering resets spin, decides once whether the rule could apply, and seeds the previous
 * time with the trajectory's start. Each frame first lets the state machine transition; otherwise
 * it stops moving the ball once a planned non-chasing catch time has passed.
 */
namespace Game
{
    using UnityEngine;

    [RequireComponent(typeof(BaseballStateMachine))]
    public class BaseballStateFollowTrajectory : State
    {
        public override bool In()
        {
            bool ret = base.In();

            _baseball.BallSpinner.Reset();

            if (_baseball.IsHit)
            {
                // The rule check is armed only here: Maybe keeps checking each frame, No disables
                // it for this flight.
                bool applies = _infieldFlyDetector.InfieldFlyRuleApplies(ManagerSingleton<BallGameModel>.Instance);
                _infieldFlyCall = applies ? InfieldFlyDetector.eInfieldFlyCall.Maybe : InfieldFlyDetector.eInfieldFlyCall.No;
            }

            if (_baseball.Trajectory != null)
            {
                _previousTime = _baseball.Trajectory.StartTime;
            }

            return ret;
        }

        public override bool Execute()
        {
            bool ret = base.Execute();

            if (GetSM().ExecuteTransitions())
            {
                return true;
            }

            if (_baseball != null && _baseball.Trajectory != null)
            {
                // Clamping to the start time keeps the ball from being evaluated before its
                // trajectory begins.
                float now = Mathf.Max(ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime, _baseball.Trajectory.StartTime);

                _previousTime = Mathf.Max(_previousTime, _baseball.Trajectory.StartTime);
                // A pending, non-missed, non-chasing catch on a ball that was not overthrown
                // freezes the ball once play time reaches the catch time, leaving positioning to
                // the catch.
                if (_baseball.CatchData != null && !_baseball.CatchData.MissCatch
                    && _baseball.CatchData.Type != eCatchType.Chasing
                    && !_baseball.WasOverThrown
                    && ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime >= _baseball.CatchData.CatchTime)
                {
                    return ret;
                }

                _baseball.SetPosition(_baseball.Trajectory.GetPosition(now));

                // Bounce detection covers the whole interval since the last frame so a bounce
                // between frames is not skipped.
                _baseball.BounceDetector.Execute(_previousTime, now);

                InfieldFlyRuleCheck();

                _baseball.BallSpinner.Execute(now);
                _previousTime = now;
            }
            return ret;
        }

        /// <summary>
        /// Runs only while the call is still Maybe on a live, non-foul-tip hit; once the detector
        /// answers Yes or No, checks stop, and Yes dispatches the rule once.
        /// </summary>
        private void InfieldFlyRuleCheck()
        {
            if (_baseball.IsHit &&
                 ManagerSingleton<BallGameModel>.Instance.IsBallDead == false &&
                 ManagerSingleton<BallGameModel>.Instance.IsFoulTipOrPossibleFoulTip == false
                 && _infieldFlyCall == InfieldFlyDetector.eInfieldFlyCall.Maybe)
            {
                _infieldFlyCall = _infieldFlyDetector.CheckInfieldFlyCall(
                    ManagerSingleton<BallGameModel>.Instance,
                    ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime);

                if (_infieldFlyCall == InfieldFlyDetector.eInfieldFlyCall.Yes)
                {
                    ManagerSingleton<BallGameModel>.Instance.DispatchInfieldFlyRule();
                }
            }

        }
        public void Awake()
        {
            _baseball = (GetSM() as BaseballStateMachine).Baseball;
        }

        private Baseball _baseball;
        private float _previousTime;

        [SerializeField]
        private InfieldFlyDetector _infieldFlyDetector;
        private bool _infieldFlyRuleApplies = false;

        private InfieldFlyDetector.eInfieldFlyCall _infieldFlyCall;
    }
}
