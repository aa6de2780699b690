/*
 * Stationary trajectory: every position query returns the fixed point, velocities and
 * accelerations are zero, and the duration is infinite with its setter ignored. Height queries at
 * a ground point give the ball radius rather than the point's height, and the X/Z lookups and time
 * solves report no answer except a distance solve for zero. It allows bare-handed catches and
 * reports zero time to stop.
 */
namespace Game
{
    using UnityEngine;


    using GameFramework;

    public class PointTrajectory : ITrajectory
    {
        public PointTrajectory(Vector3 point)
        {
            _point = point;
        }

        public float Duration { get { return float.PositiveInfinity; } set { } }
        public eTrajectoryType GetTrajectoryType { get { return eTrajectoryType.Point; } }
        public Vector2 HorizontalAcceleration { get { return Vector2.zero; } }
        public Vector2 HorizontalVelocity { get { return Vector2.zero; } }
        public float GetDistance(float time) { return 0.0f; }
        public Vector2 GetPosition2D(float time) { return _point.ToVector2XZ(); }
        public bool GetPositiontHeightAtXZ(Vector2 groundPos, out float result) { result = Baseball.kBallRadius; return true; }
        public Vector3 GetPosition(float time) { return _point; }
        public Vector3 GetTangentialVelocity(float time) { return Vector3.zero; }
        public float GetMaxHeight() { return _point.y; }
        public bool GetZPositionForAGivenX(float xPos, out float zPos) { zPos = 0.0f; return false; }
        public bool GetXPositionForAGivenZ(float zPos, out float xPos) { xPos = 0.0f; return false; }
        public float GetTimeForReachingDistanceX(float distanceX) { return -1.0f; }
        public float GetTimeForReachingDistanceZ(float distanceZ) { return -1.0f; }
        public uint Solve(float y, out float solution1, out float solution2) { solution1 = 0.0f; solution2 = 0.0f; return 0; }
        public bool Solve(float distance, out float solution) { solution = 0.0f; return distance == 0.0f; }
        public void DebugDraw(uint resolution) { }
        public void DebugDraw(float startTime, float endTime, uint resolution) { DebugExt.DrawPoint(_point, 5.0f, Color.green, 0.0f); }
        public bool IsDecelerating { get { return false; } }
        public float TimeAtVelocityZero { get { return 0.0f; } }
        public bool IsBarehandedCatchPossible { get { return true; } }

        private Vector3 _point;
    }
}
