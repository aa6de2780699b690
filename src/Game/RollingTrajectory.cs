/*
 * Moves a ball along a straight ground line with constant deceleration until it stops, after which
 * time is clamped so it stays put. The constructor fixes start position, speed, direction and
 * deceleration and precomputes the stop time, which GetSpeed, GetDistance, Solve and DebugDraw all
 * clamp against. Height is always the ball radius, and time lookups along X or Z use the constant
 * start velocity.
 */
namespace Game
{
    using UnityEngine;
    using System;
    using GameFramework;

    public class RollingTrajectory : ITrajectory
    {
        public RollingTrajectory(Vector3 startPosition, Vector3 startVelocity, float deceleration, bool barehandedCatchPossible)
        {
            Duration = -1;
            _startPosition = startPosition;
            StartVelocity = startVelocity;
            _startSpeed = startVelocity.magnitude;
            // With zero speed the direction stays a zero vector, so every position equals the
            // start.
            if (_startSpeed > 0.0f)
            {
                _direction = startVelocity.normalized;
            }
            Deceleration = deceleration;
            // Must follow setting Deceleration, since GetTimeAtSpeed reads it.
            TimeAtVelocityZero = GetTimeAtSpeed(0.0f);
            _barehandedCatchPossible = barehandedCatchPossible;
        }

        public eTrajectoryType GetTrajectoryType { get { return eTrajectoryType.Rolling; } }

        public Vector2 HorizontalAcceleration
        {
            // Points opposite the rolling direction with the deceleration as its length.
            get { return _direction.ToVector2XZ() * -_deceleration; }
        }

        public Vector2 HorizontalVelocity
        {
            get { return StartVelocity.ToVector2XZ(); }
        }

        public float Duration { get; set; }

        public float Deceleration
        {
            get { return _deceleration; }
            private set { _deceleration = value; }
        }

        public float TimeAtVelocityZero { get; private set; }

        public Vector3 StartVelocity { get; private set; }

        public bool IsBarehandedCatchPossible { get { return _barehandedCatchPossible; } }

        public Vector2 GetPosition2D(float time)
        {
            return _startPosition.ToVector2XZ() + _direction.ToVector2XZ() * GetDistance(time);
        }

        public bool GetPositiontHeightAtXZ(Vector2 groundPos, out float result)
        {
            result = (float)Game.Baseball.kBallRadius;
            return true;
        }

        public Vector3 GetPosition(float time)
        {
            // Height is forced to the ball radius whatever the start height.
            return (_startPosition + _direction * GetDistance(time)).WithY((float)Game.Baseball.kBallRadius);
        }

        public Vector3 GetTangentialVelocity(float time)
        {
            return _direction * GetSpeed(time);
        }

        public float GetMaxHeight() { return _startPosition.y; }

        public bool GetZPositionForAGivenX(float xPos, out float zPos)
        {
            // xPos is passed on unchanged as the X distance to cover.
            float time = GetTimeForReachingDistanceX(xPos);
            if (time >= 0.0f)
            {
                zPos = GetPosition(time).z;
                return true;
            }
            else
            {
                zPos = 0.0f;
                return false;
            }
        }

        public bool GetXPositionForAGivenZ(float zPos, out float xPos)
        {
            float time = GetTimeForReachingDistanceZ(zPos);
            if (time >= 0.0f)
            {
                xPos = GetPosition(time).x;
                return true;
            }
            else
            {
                xPos = 0.0f;
                return false;
            }
        }

        /// <summary>
        /// Divides by the constant start X velocity and ignores deceleration; zero X velocity
        /// returns -1.
        /// </summary>
        public float GetTimeForReachingDistanceX(float distanceX)
        {
            float time = -1;
            if (HorizontalVelocity.x != 0.0f)
            {
                time = distanceX / HorizontalVelocity.x;
            }
            return time;
        }

        public float GetTimeForReachingDistanceZ(float distanceZ)
        {
            float time = -1;
            if (HorizontalVelocity.y != 0.0f)
            {
                time = distanceZ / HorizontalVelocity.y;
            }
            return time;
        }

        /// <summary>
        /// Height never changes, so both roots are reported as the duration with a single count.
        /// </summary>
        public uint Solve(float y, out float solution1, out float solution2)
        {
            solution1 = Duration;
            solution2 = Duration;

            return 1;
        }

        /// <summary>
        /// Fails if the ball stops before covering distance; otherwise solves -0.5*d*t*t + v0*t -
        /// distance = 0, e.g. v0=10, d=2, distance 16 has roots 2 and 8.
        /// </summary>
        public bool Solve(float distance, out float solution)
        {
            float zeroSpeedTime = TimeAtVelocityZero;
            if (zeroSpeedTime < float.PositiveInfinity && GetDistance(zeroSpeedTime) < distance)
            {
                solution = 0.0f;
                return false;
            }
            QuadraticEquation quad = new QuadraticEquation(0.5f * -Deceleration, _startSpeed, -distance);
            float otherSolution;
            quad.Solve(0.0f, out solution, out otherSolution);

            return true;
        }

        public void DebugDraw(uint resolution)
        {
            DebugDraw(0.0f, TimeAtVelocityZero, resolution);
        }

        public void DebugDraw(float startTime, float endTime, uint resolution)
        {
            startTime = Mathf.Max(0.0f, startTime);
            // Clamping the end to the stop time keeps the line from running past the resting
            // point.
            endTime = Mathf.Min(endTime, TimeAtVelocityZero);
            Debug.DrawLine(GetPosition(startTime), GetPosition(endTime), Color.red);
        }

        /// <summary>
        /// Clamped at the stop time so speed does not go negative.
        /// </summary>
        private float GetSpeed(float time)
        {
            float clampedTime = Math.Min(time, TimeAtVelocityZero);
            return _startSpeed - Deceleration * clampedTime;
        }

        /// <summary>
        /// s = v0*t - d*t*t/2 with t clamped at the stop time; e.g. v0=10, d=2 stops at 5 s after
        /// 25 units, and t=7 also gives 25.
        /// </summary>
        public float GetDistance(float time)
        {
            float clampedTime = Math.Min(time, TimeAtVelocityZero);
            return _startSpeed * clampedTime - Deceleration * (clampedTime * clampedTime) / 2.0f;
        }

        /// <summary>
        /// Non-positive distances return -1; otherwise the smaller root when both are positive,
        /// else the larger, so v0=10, d=2, distance 16 gives 2 rather than 8.
        /// </summary>
        public float GetTimeAtDistance(float distance)
        {
            float time = float.PositiveInfinity;
            if (distance <= 0.0f)
            {
                time = -1.0f; // it's behind us, so not forward in time.
            }
            else
            {
                float A = 0.5f * -Deceleration;
                float B = _startSpeed;
                float C = -distance;
                QuadraticEquation quad = new QuadraticEquation(A, B, C);

                float solution2;
                float solution1;
                quad.Solve(0.0f, out solution2, out solution1);

                time = (solution2 > 0.0f && solution1 > 0.0f) ? Mathf.Min(solution2, solution1) : Mathf.Max(solution2, solution1);
            }

            return time;
        }

        /// <summary>
        /// Equal to the start speed gives 0; a lower speed under deceleration gives (v0 - v)/d,
        /// e.g. 10 to 0 at 2 takes 5; any other case returns infinity as never reached.
        /// </summary>
        public float GetTimeAtSpeed(float speed)
        {
            float time = float.PositiveInfinity;
            if (_startSpeed == speed)
            {
                time = 0.0f;
            }
            else if (IsDecelerating && _startSpeed > speed)
            {
                time = (_startSpeed - speed) / Deceleration;
            }
            return time;
        }

        public bool IsDecelerating { get { return Deceleration > 0.0f; } }

        private Vector3 _startPosition;
        private float _startSpeed;
        private Vector3 _direction;
        private float _deceleration;
        private bool _barehandedCatchPossible;
    }
}
