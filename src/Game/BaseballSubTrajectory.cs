/*
 * Places a trajectory on the ball's absolute timeline between a start and an end time. Absolute
 * times become the trajectory's local time by subtracting the start time, and solved local times
 * are shifted back. It answers position, velocity, height and distance queries, the crossing times
 * with a horizontal circle, and the time ranges in which a fielder could reach the ball. Solutions
 * outside the start-to-end window are rejected.
 */
using System.Collections.Generic;
using GameFramework;
using UnityEngine;

namespace Game
{
    public class BaseballSubTrajectory
    {
        public ITrajectory trajectory;
        private float      _startTime;
        private float      _endTime;

        public BaseballSubTrajectory(float startTime, ITrajectory trajectory)
        {
            StartTime = startTime;
            this.trajectory = trajectory;
        }

        /// <summary>
        /// With no trajectory, every type check is false.
        /// </summary>
        public bool IsDynamicBallistic { get { return trajectory != null && trajectory.GetTrajectoryType == eTrajectoryType.DynamicBallistic; } }
        public bool IsBallistic { get { return trajectory != null && trajectory.GetTrajectoryType == eTrajectoryType.Ballistic; } }
        public bool IsRolling { get { return trajectory != null && trajectory.GetTrajectoryType == eTrajectoryType.Rolling; } }
        public bool IsPoint { get { return trajectory != null && trajectory.GetTrajectoryType == eTrajectoryType.Point; } }
        public float StartTime
        {
            get { return _startTime; }
            set
            {
                _startTime = value;
            }
        }
        /// <summary>
        /// Setting EndTime pushes the new span into the trajectory. Changing StartTime afterwards
        /// leaves the trajectory's Duration stale, so StartTime must be set first.
        /// </summary>
        public float EndTime
        {
            get { return _endTime; }
            set
            {
                _endTime = value;
                if (trajectory != null)
                {
                    trajectory.Duration = duration;
                }
            }
        }

        public Vector3 GetPosition(float time)
        {
            return trajectory.GetPosition(time - StartTime);
        }

        public Vector3 GetTangentialVelocity(float time)
        {
            return trajectory.GetTangentialVelocity(time - StartTime);
        }

        public Vector3 StartPosition { get { return GetPosition(_startTime); } }
        public Vector3 EndPosition { get { return GetPosition(_endTime); } }

        public float GetMaxHeight()
        {
            return trajectory.GetMaxHeight();
        }

        /// <summary>
        /// Intersects the circle with the straight XZ segment from the start to the end position.
        /// Each intersection point's distance from the start, less 1 mm and never below zero, is
        /// then turned into an absolute time. The returned count is the geometric one even when a
        /// time solve fails, and a point trajectory gives 0.
        /// </summary>
        public uint Solve(Vector2 center, float radius, out float solution1, out float solution2)
        {
            solution1 = 0f;
            solution2 = 0f;

            if (trajectory is PointTrajectory)
            {
                return 0;
            }


            Vector2 intersectionPoint1, intersectionPoint2;
            Vector2 lineStart = StartPosition.ToVector2XZ();
            Vector2 lineEnd = EndPosition.ToVector2XZ();
            uint intersectionCount = VectorTools.CircleLineSegmentIntersect(center, radius, lineStart, lineEnd, out intersectionPoint1, out intersectionPoint2);

            if (intersectionCount > 0)
            {
                float distanceFromLineStart = Mathf.Max(0,(intersectionPoint1 - lineStart).magnitude - 0.001f);
                bool solveSuccess = Solve(distanceFromLineStart, out solution1);
            }

            if (intersectionCount > 1)
            {
                float distanceFromLineStart = Mathf.Max(0, (intersectionPoint2 - lineStart).magnitude - 0.001f);
                bool solveSuccess = Solve(distanceFromLineStart, out solution2);
            }

            return intersectionCount;
        }

        /// <summary>
        /// Adds StartTime to the local solution and accepts it only inside [StartTime, EndTime].
        /// For example, StartTime 2 and local 0.5 give 2.5, which is accepted if EndTime is at
        /// least 2.5.
        /// </summary>
        public bool Solve(float distance, out float solution)
        {
            if (trajectory.Solve(distance, out solution))
            {
                solution += StartTime;
                if (solution >= StartTime && solution <= EndTime)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Drops roots outside the window, moving the second root into the first slot when the
        /// first is dropped. For example, start 1, end 2 and local roots 0.3 and 1.4 become 1.3 and
        /// 2.4; the second is dropped and 1 is returned.
        /// </summary>
        public uint Solve(float height, out float solution1, out float solution2)
        {
            uint sol = trajectory.Solve(height, out solution1, out solution2);
            solution1 += StartTime;
            solution2 += StartTime;

            uint sol_out = sol;
            if (sol >= 1)
            {
                if (solution1 < StartTime || solution1 > EndTime)
                {
                    --sol_out;
                    solution1 = solution2;
                }
            }
            if (sol == 2)
            {
                if (solution2 < StartTime || solution2 > EndTime)
                    --sol_out;
            }

            return sol_out;
        }

        public float duration { get { return EndTime - StartTime; } }

        /// <summary>
        /// Draws in local time, from 0 to the span length.
        /// </summary>
        public void DebugDraw(uint resolution)
        {
            trajectory.DebugDraw(0.0f, EndTime - StartTime, resolution);
        }

        public List<TimeRange> GetCatchRanges(float catchDistance, float startCatchTime,
            float lowerLimit, float max, float fielderAcc, float fielderVel, Vector2 fielderPos, float fielderDelay,
            out bool runningCatch, out bool foundSolutionsBelowLimit, bool debug = false)
        {
            // An empty limit window yields null with both flags false.
            if (lowerLimit > max)
            {
                runningCatch = false;
                foundSolutionsBelowLimit = false;
                return null;
            }
            if (!IsPoint)
            {
                return TrajectoryUtil.Get2DCollisionAcceleratedBaseballAcceleratedFielder(
                    startCatchTime, lowerLimit, max,
                    trajectory.HorizontalAcceleration,
                    trajectory.HorizontalVelocity, StartPosition.ToVector2XZ(),
                    fielderAcc, fielderVel, fielderPos, fielderDelay, catchDistance,
                    out runningCatch, out foundSolutionsBelowLimit, debug);
            }
            else
            {
                // A point trajectory is a resting ball: it is catchable from the current play time
                // onward without end and is counted as a running catch.
                runningCatch = true;
                foundSolutionsBelowLimit = false;
                List<TimeRange> catchRanges = new List<TimeRange>();
                catchRanges.Add(new TimeRange(ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime, Mathf.Infinity));
                return catchRanges;
            }
        }

        public override string ToString()
        {
            return "Trajectory type: "+trajectory.GetType().Name + "  StartTime: " + StartTime + "  EndTime: " + EndTime + " Start Pos: "+StartPosition+" End Pos: "+EndPosition;
        }
    }
}
