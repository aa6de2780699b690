/*
 * Watches a baseball's current trajectory each step and turns its predicted bounces, fence
 * contacts and foul-line crossings into game events on the model. Execute caches the next bounce
 * time for the trajectory it last saw and starts over when the trajectory object changes. It fires
 * ground or fence bounce handlers once that time is reached, then checks for a fence clearance and
 * a baseline crossing. A freeze flag is set by the first field contact, a catch or a fence
 * clearance, so the fell-in-play decision happens at most once per Reset.
 */
using UnityEngine;

namespace Game
{
    public class BaseballBounceDetector
    {
        private BallGameModel   _model;
        private float           _fellInPlayTime;
        /// <summary>
        /// Once true, no later contact counts as the first touch and FellInPlayTime stops reporting
        /// predictions; only Reset clears it.
        /// </summary>
        private bool            _fellInPlayFreezed;
        private BaseballTrajectory _previousTrajectory;

        /// <summary>
        /// Negative infinity marks that the next bounce has not yet been queried for the current
        /// trajectory.
        /// </summary>
        private float _nextBounceTime;
        /// <summary>
        /// Index of the current trajectory's next fence event still to be handled; it advances on a
        /// fence bounce or a fence clearance.
        /// </summary>
        private int _nextFenceEventIndex;

        /// <summary>
        /// Seconds added to a fence event's time when the ball is near a foul pole, delaying the
        /// over-fence judgement.
        /// </summary>
        private static readonly float kPoleCollisionDelay = 0.5f;

        public BaseballBounceDetector(BallGameModel model)
        {
            _model = model;
            Reset();
        }
        public bool FellInPlay
        {
            get;
            private set;
        }
        /// <summary>
        /// Gives the recorded landing time once the hit has fallen in play. Otherwise, if no freeze
        /// happened, it gives the predicted first bounce when that bounce comes before the ball
        /// leaves the field, else +infinity. For example, FirstBounceTime 3.2 with OutsideTime 4.0
        /// gives 3.2, while OutsideTime 3.0 gives +infinity.
        /// </summary>
        public float FellInPlayTime
        {
            get
            {
                if (_model.WasBallHit)
                {
                    if (FellInPlay)
                        return _fellInPlayTime;
                    else if (!_fellInPlayFreezed &&
                             Baseball.Trajectory != null &&
                             Baseball.Trajectory.FirstBounceTime < Baseball.Trajectory.OutsideTime)
                        return Baseball.Trajectory.FirstBounceTime;
                }
                return float.PositiveInfinity;
            }
        }
        public void Reset()
        {
            FellInPlay = false;
            _fellInPlayTime = float.PositiveInfinity;
            _fellInPlayFreezed = false;

            _previousTrajectory = null;
            ResetTrajectory();
        }

        /// <summary>
        /// Clears only per-trajectory progress; fell-in-play state survives a trajectory change.
        /// </summary>
        void ResetTrajectory()
        {
            _nextBounceTime = float.NegativeInfinity;
            _nextFenceEventIndex = 0;
        }

        public void Execute(float previousTime, float currentTime)
        {
            if (Baseball.Trajectory != _previousTrajectory)
            {
                ResetTrajectory();
            }

            // On the first step of a trajectory, the bounce after previousTime is queried; for a
            // hit that has not landed yet, it becomes the provisional landing time.
            if (float.IsNegativeInfinity(_nextBounceTime))
            {
                _nextBounceTime = Baseball.Trajectory.GetNextBounceTime(previousTime);
                if (_model.WasBallHit && !FellInPlay)
                {
                    _fellInPlayTime = _nextBounceTime;
                }
            }

            FenceEvent fenceEvent = Baseball.Trajectory.GetFenceEvent(_nextFenceEventIndex);

            // A bounce whose time equals the pending fence event's time exactly is a fence bounce;
            // any other is a ground bounce. The next bounce is then searched from currentTime, so
            // the same bounce is not handled twice.
            if (currentTime >= _nextBounceTime)
            {
                if (fenceEvent != null && _nextBounceTime == fenceEvent.Time)
                {
                    OnFenceBounce();
                    ++_nextFenceEventIndex;
                }
                else
                {
                    OnGroundBounce(currentTime);
                }

                if (Baseball.Trajectory != null)
                {
                    _nextBounceTime = Baseball.Trajectory.GetNextBounceTime(currentTime);
                }
            }

            Fielder bestCatcher = ManagerSingleton<BallGameModel>.Instance.BestCatcher;
            if (fenceEvent != null)
            {
                // This is the event fetched before any index advance above; a non-colliding event
                // means the ball passes the fence instead of bouncing off it.
                float fenceTime = fenceEvent.Time;
                if (Baseball.IsCloseToFoulPole)
                    fenceTime += kPoleCollisionDelay;

                if (currentTime >= fenceTime && !fenceEvent.Collide)
                {
                    if (Baseball.CatchData == null || Baseball.Trajectory == null || currentTime > Baseball.Trajectory.EndTime)
                    {
                        // With no possible catch it is judged at once. Otherwise waits until the best
                        // fielder's last catch window has passed, unless all of that fielder's
                        // catches are chasing ones.
                        if (bestCatcher == null || !bestCatcher.HasCatches ||
                            (!bestCatcher.OnlyHasChasingCatches() && currentTime > bestCatcher.BestCatch.MaxTime) || bestCatcher.OnlyHasChasingCatches())
                        {
                            OnOverFence();
                            ++_nextFenceEventIndex;
                        }
                    }
                }
            }
            BaseLineCrossingCheck(previousTime, currentTime);

            _previousTrajectory = Baseball.Trajectory;
        }

        public void OnCatch()
        {
            _fellInPlayFreezed = true;
        }

        /// <summary>
        /// Inside the field, a bounce counts as field contact, with effects only on the first
        /// contact and a sound scaled by bounce height (1.0 without a trajectory). Outside the
        /// field, it only marks the shared model as having touched ground.
        /// </summary>
        private void OnGroundBounce(float currentTime)
        {
            if (IsBallInsideField(currentTime))
            {
                if (OnBallTouchedField())
                {
                    Baseball.PlayBounceFX();
                }
                ManagerSingleton<AudioScripts>.Instance.GameplayBallBounceGround.Play(Baseball.Trajectory == null ? 1.0f : Baseball.Trajectory.GetBounceHeight(currentTime));
            }
            else
            {
                ManagerSingleton<BallGameModel>.Instance.HasBallTouchedGround = true;
            }
        }

        private void OnFenceBounce()
        {
            OnBallTouchedField();
            ManagerSingleton<AudioScripts>.Instance.GameplayBallBounceFence.Play(Baseball.Velocity.magnitude);
            ManagerSingleton<AudioScripts>.Instance.GameplayFlyBall.Stop(0f);
        }

        /// <summary>
        /// Freezes the landing state, then for a hit dispatches at most one of home run, ground
        /// rule double or foul, in that priority.
        /// </summary>
        private void OnOverFence()
        {
            _fellInPlayFreezed = true;
            if (Baseball.IsHit)
            {
                //Home run or Foul ball?
                if (Baseball.IsHomeRun)
                {
                    _model.DispatchHomeRun();
                }
                else if (Baseball.IsGroundRuleDouble)
                {
                    _model.DispatchGroundRuleDouble();
                }
                else if (!_model.IsBallFoul && Baseball.FoulTrigger == eFoulTrigger.TouchGroundFenceOrOutOfPlay)
                {
                    _model.DispatchFoulBall();
                }
            }
        }

        /// <summary>
        /// Returns true only for the first contact since Reset, a catch or a fence clearance; that
        /// contact records the bounce time being handled, before Execute advances it. While the hit
        /// is live, a ground/fence foul trigger dispatches a foul on every contact; otherwise
        /// fell-in-play is dispatched only on the first.
        /// </summary>
        private bool OnBallTouchedField()
        {
            bool firstHit = !_fellInPlayFreezed;
            if (firstHit)
            {
                if (Baseball.IsHit)
                {
                    FellInPlay = true;
                    _fellInPlayTime = _nextBounceTime;
                }
                _fellInPlayFreezed = true;
            }

            if (Baseball.IsHit && !_model.IsBallDead)
            {
                if (Baseball.FoulTrigger == eFoulTrigger.TouchGroundFenceOrOutOfPlay)
                {
                    _model.DispatchFoulBall();
                }
                else if (firstHit)
                {
                    _model.DispatchBallFellInPlay();
                }
            }
            return firstHit;
        }

        /// <summary>
        /// Dispatches a foul when the baseline crossing time falls in (previousTime, currentTime],
        /// the ball has already bounced and no catch is planned. For example, previousTime 1.00,
        /// currentTime 1.02, a crossing at 1.01 and a first bounce at 0.8 dispatch a foul.
        /// </summary>
        private void BaseLineCrossingCheck(float previousTime, float currentTime)
        {
            if (Baseball.IsHit)
            {
                if (!_model.IsBallDead)
                {
                    if (!Baseball.IsCaught)
                    {
                        if (Baseball.FoulTrigger == eFoulTrigger.CrossFirstBaseLine ||
                            Baseball.FoulTrigger == eFoulTrigger.CrossThirdBaseLine)
                        {
                            if (Baseball.FoulIntersectionTime > previousTime && Baseball.FoulIntersectionTime <= currentTime &&
                                Baseball.Trajectory.FirstBounceTime <= currentTime &&
                                Baseball.CatchData == null)
                            {
                                _model.DispatchFoulBall();
                            }
                        }
                    }
                }
            }
        }
        private bool IsBallInsideField(float time)
        {
            return time < Baseball.Trajectory.OutsideTime;
        }

        private Baseball Baseball { get { return _model.Baseball; } }
    }
}
