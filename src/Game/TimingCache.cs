/*
 * Memoizes runner-to-base times, runner positions at a given time, fielder run times and throw
 * times, so repeated queries in a short window skip recomputation. Each public query searches a
 * small bounded list for a matching subject and key and returns the stored answer on a hit; on a
 * miss it computes, stores and returns the answer. The lists expire together: Update clears them
 * on its first unpaused call and then on every kMaxFramePerUpdates-th unpaused call, so no entry
 * outlives that many unpaused updates. The private throw helpers add the animation event time to
 * the cached flight time.
 */
using System;
using UnityEngine;
using GameFramework;

namespace Game
{
    public class TimingCache
    {
        private abstract class BaseTiming
        {
            public float CheckTime;
            public float Time;
        }

        /// <summary>
        /// One cached result: Time holds the computed value, and Subject, From and To form the
        /// lookup key.
        /// </summary>
        private class Timing<S, F, T> : BaseTiming
        {
            public S Subject;
            public F From;
            public T To;

            public Timing(float time, S subject, F from, T to)
            {
                CheckTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
                Subject = subject;
                Time = time;
                From = from;
                To = to;
            }
        }

        /// <summary>
        /// Also stores the landing point, so a cache hit can fill the catchPosition out parameter
        /// without recomputing the trajectory.
        /// </summary>
        private class ThrowTiming : Timing<Fielder, Vector2, Base>
        {
            public Vector3 CatchPosition;

            public ThrowTiming(float time, Fielder subject, Vector2 from, Base to, Vector3 catchPosition) : base(time, subject, from, to)
            {
                CatchPosition = catchPosition;
            }
        }

        private abstract class PositionAtTime
        {
            public float CheckTime;
            public float Time;
            public Vector2 Position;

            public PositionAtTime(float atTime, Vector2 position)
            {
                CheckTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
                Time = atTime;
                Position = position;
            }
        }
        /// <summary>
        /// Keyed by subject and query time rather than by a start position; the position is stored
        /// as the answer.
        /// </summary>
        private class Positionning<F> : PositionAtTime
        {
            public F Subject;

            public Positionning(F subject, float atTime, Vector2 position) : base(atTime, position)
            {
                Subject = subject;
            }
        }

        /// <summary>
        /// 2 frame seem to be enough since runners moves quickly between bases when running the bases in a roll. The only major drawback is with aggressive
        /// breadcrumb of fielders but other than being dumb, it shouldn't have a significant performance overhead
        /// </summary>
        [SerializeField]  static readonly int kMaxFramePerUpdates = 2;

        /// <summary>
        /// With kMaxFramePerUpdates at 2 this cycles between 0 and 1; Update clears the cache
        /// whenever it finds the counter at 0.
        /// </summary>
        private int _frameCounter;

        /// <summary>
        /// The capacities bound each linear search: four entries per runner list, ten fielder runs
        /// and 36 throws. Adding past a limit evicts the oldest entry first.
        /// </summary>
        private LimitedList<Timing<Runner, Vector2, Base>> _runnerTimeToBase = new LimitedList<Timing<Runner, Vector2, Base>>(4);
        private LimitedList<Timing<Runner, Vector2, Base>> _runnerToBaseTime = new LimitedList<Timing<Runner, Vector2, Base>>(4);
        private LimitedList<Positionning<Runner>> _runnerPositionAtTime = new LimitedList<Positionning<Runner>>(4);
        private LimitedList<Timing<Fielder, Vector2, Base>> _fielderRunToBase = new LimitedList<Timing<Fielder, Vector2, Base>>(10);
        private LimitedList<ThrowTiming> _fielderThrowTime = new LimitedList<ThrowTiming>(36);

        public TimingCache()
		{
        }

        public void Update()
        {
            // Paused updates neither clear the lists nor advance the counter. Trace: with the
            // counter at 0 the lists are cleared and it becomes 1, the next call keeps the entries
            // and wraps to 0, and the third call clears again.
            if (!ManagerSingleton<SimulationManager>.Instance.IsPaused)
            {
                if (_frameCounter == 0)
                {
                    Reset();
                }

                ++_frameCounter;
                _frameCounter %= kMaxFramePerUpdates;
            }
        }

        /// <summary>
        /// Public, so owners can drop all cached answers outside the Update cycle; the frame
        /// counter is left unchanged.
        /// </summary>
        public void Reset()
        {
            _runnerTimeToBase.Clear();
            _runnerToBaseTime.Clear();
            _runnerPositionAtTime.Clear();
            _fielderRunToBase.Clear();
            _fielderThrowTime.Clear();
        }

        public float GetRunnerToBaseTime(Runner runner, Base targetBase)
        {
            // Uses the runner's current ground-plane position as both the start point and part of
            // the cache key.
            return GetRunnerToBaseTime(runner, runner.GetXZPosition(), targetBase);
        }

        public float GetRunnerToBaseTime(Runner runner, Vector2 runnerPosition, Base targetBase)
        {
            float elapsedTime = default(float);
            // The key includes the start position, so the same runner queried from a new spot
            // misses, stores another entry and pushes out older ones.
            Timing<Runner, Vector2, Base> timing = _runnerToBaseTime.Find(x => x.Subject == runner && x.From == runnerPosition && x.To == targetBase);
            if (timing != null)
            {
                elapsedTime = timing.Time;
            }
            else
            {
                elapsedTime = UpdateRunnerToBaseTime(runner, targetBase, runnerPosition);
                Timing<Runner, Vector2, Base> newTiming = new Timing<Runner, Vector2, Base>(elapsedTime, runner, runnerPosition, targetBase);
                _runnerToBaseTime.Add(newTiming);
            }

            return elapsedTime;
        }

        private float UpdateRunnerToBaseTime(Runner runner, Base targetBase, Vector2 runnerPosition)
        {
            float runningSpeed = runner.BaserunningSpeed; //ft/s

            float distance = runnerPosition.DistanceTo(targetBase.RunnerPosition.ToVector2XZ());

            float slideDistance = ManagerSingleton<BallGameModel>.Instance.AnimationConstants.SlideDistance + ManagerSingleton<BallGameModel>.Instance.AnimationConstants.SlideDistanceDelta;
            // Beyond slide range the last stretch is replaced by the slide event time. For
            // example, 90 ft, a 10 ft slide range and 25 ft/s give 80 / 25 = 3.2 s plus
            // SlideToBaseEventTime; inside that range it is plain distance over speed.
            if (distance > slideDistance)
            {
                return ((distance - slideDistance) / runningSpeed) + ManagerSingleton<BallGameModel>.Instance.AnimationConstants.SlideToBaseEventTime;
            }

            return distance / runningSpeed; //seconds
        }

        public Vector2 GetRunnerPositionAtTime(Runner targetRunner, float elapsedTime)
        {
            Vector2 retPosition = Vector2.zero;
            // Keyed by runner and query time only, so within one cache window a repeat query
            // returns the position extrapolated from where the runner stood at the first call.
            PositionAtTime posAtTime = _runnerPositionAtTime.Find(x => x.Subject == targetRunner && x.Time == elapsedTime);
            if (posAtTime != null)
            {
                retPosition = posAtTime.Position;
            }
            else
            {
                retPosition = UpdateRunnerPositionAtTime(targetRunner, elapsedTime);
                Positionning<Runner> newTiming = new Positionning<Runner>(targetRunner, elapsedTime, retPosition);
                _runnerPositionAtTime.Add(newTiming);
            }

            return retPosition;
        }

        private Vector2 UpdateRunnerPositionAtTime(Runner targetRunner, float elapsedTime)
        {
            float rs = targetRunner.BaserunningSpeed;
            float returnDistance = elapsedTime * rs; //ft/s

            // He runs toward his action's target, or his next base while veering or idle.
            Vector2 direction = targetRunner.GetRunningDirection();
            // Unity's Normalize leaves a near-zero direction at zero, so a runner with no
            // direction reports its current position. Otherwise the runner moves in a straight
            // line: 20 ft/s for 0.5 s puts it 10 ft along the direction.
            direction.Normalize();
            return targetRunner.GetXZPosition() + (direction * returnDistance);
        }

        public float GetFielderRunTime(Fielder fielder, Base targetBase)
        {
            return GetFielderRunTime(fielder, fielder.GetXZPosition(), targetBase);
        }

        public float GetFielderRunTime(Fielder fielder, Vector2 startPos, Base targetBase)
        {
            // Same lookup-then-store pattern as the runner timings, keyed by fielder, start
            // position and base.
            Timing<Fielder, Vector2, Base> existingTiming = _fielderRunToBase.Find(x => x.Subject == fielder && x.From == startPos && x.To == targetBase);
            if (existingTiming != null)
            {
                return existingTiming.Time;
            }

            float elapsedTime = UpdateFielderRunTime(fielder, startPos, targetBase);
            Timing<Fielder, Vector2, Base> newTiming = new Timing<Fielder, Vector2, Base>(elapsedTime, fielder, startPos, targetBase);
            _fielderRunToBase.Add(newTiming);

            return elapsedTime;
        }

        private float UpdateFielderRunTime(Fielder fielder, Vector2 runPos, Base targetBase)
        {
            // Straight-line ground distance divided by fielding speed, with no acceleration or
            // turn time; for example, 60 ft at 20 ft/s gives 3 s.
            float fs = fielder.GetFieldingSpeed(false); //ft/s

            float distance = targetBase.GetXZPosition().DistanceTo(runPos);

            return distance / fs; //seconds
        }

        /// <summary>
        /// returns Time in Seconds
        /// </summary>
        private float GetThrowTimeWithThrowAnimTime(Fielder thrower, Base targetBase, out Vector3 catchPosition)
        {
            // Adds the throw animation's event time to the cached flight time; the animation data
            // is chosen toward the model's base with the same BaseType as targetBase.
            AnimationData.Data animData = AnimationData.GetThrowAnimData(thrower, ManagerSingleton<BallGameModel>.Instance.Bases[(int)targetBase.BaseType].GetXZPosition());

            float throwTime = GetThrowTimeAtLocation(thrower, animData, targetBase, out catchPosition);

            return throwTime + animData.EventTime;
        }

        /// <summary>
        /// returns Time in Seconds
        /// </summary>
        private float GetThrowTimeWithThrowAnimTime(Fielder thrower, Vector2 throwerPosition, Base targetBase, out Vector3 catchPosition)
        {
            // Same sum as the overload above, but the flight lookup starts at throwerPosition
            // while the animation lookup does not take throwerPosition.
            AnimationData.Data animData = AnimationData.GetThrowAnimData(thrower, ManagerSingleton<BallGameModel>.Instance.Bases[(int)targetBase.BaseType].GetXZPosition());
            float throwTime = GetThrowTimeAtLocation(thrower, throwerPosition, animData, targetBase, out catchPosition);
            return throwTime + animData.EventTime;
        }

        /// <summary>
        /// returns Time in Seconds
        /// </summary>
        private float GetThrowTimeAtLocation(Fielder thrower, AnimationData.Data throwAnimData, Base baseLocation, out Vector3 catchPosition)
        {
            return GetThrowTimeAtLocation(thrower, thrower.GetXZPosition(), throwAnimData, baseLocation, out catchPosition);
        }

        /// <summary>
        /// returns Time in Seconds
        /// </summary>
        public float GetThrowTimeAtLocation(Fielder fielder, Vector2 throwerPosition, AnimationData.Data throwAnimData, Base baseLocation, out Vector3 catchPosition)
        {
            float elapsedTime = 0f;
            // A hit returns both the stored time and the catch position, so the out parameter is
            // assigned on both paths.
            ThrowTiming existingTiming = _fielderThrowTime.Find(x => x.Subject == fielder && x.From == throwerPosition && x.To == baseLocation);
            if (existingTiming != null)
            {
                elapsedTime = existingTiming.Time;
                catchPosition = existingTiming.CatchPosition;
            }
            else
            {
                elapsedTime = UpdateThrowTimeAtLocation(fielder, throwerPosition, throwAnimData, baseLocation, out catchPosition);
                ThrowTiming newTiming = new ThrowTiming(elapsedTime, fielder, throwerPosition, baseLocation, catchPosition);
                _fielderThrowTime.Add(newTiming);
            }

            return elapsedTime;
        }

        private float UpdateThrowTimeAtLocation(Fielder thrower, Vector2 throwerPosition, AnimationData.Data throwAnimData, Base baseLocation, out Vector3 catchPosition)
        {
            // The distance is measured from throwerPosition, the same position the trajectory and
            // the cache key use.
            float throwDist = (baseLocation.GetXZPosition() - throwerPosition).magnitude;
            // A throw shorter than the general catch subdivision radius counts as instant, with
            // time 0 and the catch point at the base's full position; with a 5 ft radius, a base 3
            // ft away takes this branch.
            if (throwDist - CatchTypeExt.GetSubdivisionRadius(eCatchType.General) > 0)
            {
                bool solvableThrowTraj;
                return ComputeThrowTime(thrower, throwerPosition, baseLocation.GetXZPosition(), out catchPosition, out solvableThrowTraj);
            }
            else
            {
                catchPosition = baseLocation.GetPosition();
                return 0.0f;
            }
        }

        /// <summary>
        /// Computes flight time without caching. It takes the thrower's context throw speed, places
        /// the ball where the throw animation releases it, and solves a launch velocity toward the
        /// target at reception height under gravity and the maximum throwing angle. It then builds
        /// a trajectory and times it.
        /// </summary>
        public static float ComputeThrowTime(Fielder thrower, Vector2 throwerPosition, Vector2 throwTarget, out Vector3 catchPosition, out bool solvableThrowTraj)
        {
            float throwSpeed = thrower.GetAttributeContextThrowSpeed();

            float runDistance = throwTarget.DistanceTo(throwerPosition);

            AnimationData.Data animData;
            Vector3 throwStartPos = AnimationData.GetBallPosAtThrow(thrower, throwTarget, out animData, throwerPosition);
            Vector3 throwVelocity = BallisticTrajectory.GetLaunchVelocity(throwStartPos, throwTarget.ToVector3XZ().WithY(thrower.FielderConstants.ThrowReceptionHeight), throwSpeed, Physics.gravity.y, thrower.FielderConstants.MaxThrowingAngle);
            BaseballTrajectory traj = new BaseballTrajectory(throwStartPos,
                throwVelocity, 
                0f, 
                Physics.gravity.y, 
                ManagerSingleton<BallGameModel>.Instance.Baseball.Constants, 
                false, 
                false, 
                throwTarget, 
                ManagerSingleton<BallGameModel>.Instance.Baseball.Constants.GetMaxCatchHeight(eCatchZoneType.Normal),
                false, new Vector3(), true);

            float timeToTarget = 0;
            // runDistance is the horizontal thrower-to-target distance; Solve returns the time the
            // ball takes to cover it, and the catch point is the trajectory position at that time.
            // The solvable flag is reported to the caller.
            solvableThrowTraj = traj.Solve(runDistance, out timeToTarget);
            catchPosition = traj.GetPosition(timeToTarget);

            return timeToTarget;
        }
    }
}
