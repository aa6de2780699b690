/*
 * Holds one timed stretch of a ball's ground path: start and end points on the ground plane, their
 * times, the horizontal velocity and the trajectory it belongs to. The constructors differ only in
 * how the end is found, all store through Init, and nothing can change the values afterwards.
 */
using UnityEngine;
using GameFramework;

namespace Game
{
    public class CatchZone
    {
        /// <summary>
        /// With no end time, the end point is projected 100 time units along the velocity and
        /// EndTime is infinite. For example, velocity (3, 4) from (0, 0) ends at (300, 400).
        /// </summary>
        public CatchZone(ITrajectory trajectory, Vector2 horizontalVelocity, Vector2 startPosition, float startTime)
        {
            _horizontalVelocity = horizontalVelocity;
            Init(trajectory, startPosition, startTime, startPosition + horizontalVelocity * 100.0f, float.PositiveInfinity);
        }

        /// <summary>
        /// The end point is extrapolated at constant velocity over the zone's duration; for
        /// example, (2, 0) over 1.5 from (10, 10) ends at (13, 10).
        /// </summary>
        public CatchZone(ITrajectory trajectory, Vector2 horizontalVelocity, Vector2 startPosition, float startTime, float endTime)
        {
            _horizontalVelocity = horizontalVelocity;
            Init(trajectory, startPosition, startTime, startPosition + horizontalVelocity * (endTime - startTime), endTime);
        }

        public CatchZone(ITrajectory trajectory, Vector2 horizontalVelocity, Vector2 startPosition, float startTime, Vector2 endPosition, float endTime)
        {
            _horizontalVelocity = horizontalVelocity;
            Init(trajectory, startPosition, startTime, endPosition, endTime);
        }

        public float StartTime
        {
            get
            {
                return _startTime;
            }
        }

        public float EndTime
        {
            get
            {
                return _endTime;
            }
        }

        public Vector2 StartPosition
        {
            get
            {
                return _startPosition;
            }
        }

        public Vector2 EndPosition
        {
            get
            {
                return _endPosition;
            }
        }

        public Vector2 HorizontalVelocity
        {
            get
            {
                return _horizontalVelocity;
            }
        }

        public ITrajectory Trajectory
        {
            get
            {
                return _trajectory;
            }
        }

        void Init(ITrajectory trajectory, Vector2 startPosition, float startTime, Vector2 endPosition, float endTime)
        {
            _startPosition = startPosition;
            _endPosition = endPosition;
            _startTime = startTime;
            _endTime = endTime;
            _trajectory = trajectory;
        }

        /// <summary>
        /// Each type is drawn at its own height, ((int)type + 1) / 10, so type 0 sits at 0.1 and
        /// type 2 at 0.3, which keeps overlapping zones apart.
        /// </summary>
        public void DebugDraw(eCatchZoneType type)
        {
            float height = ((int)type + 1) / 10.0f;
            Debug.DrawLine(_startPosition.ToVector3XZ().WithY(height), _endPosition.ToVector3XZ().WithY(height), type.GetColor());
        }

        public override string ToString()
        {
            return "StartTime: " + StartTime + "  EndTime: " + EndTime;
        }

        private Vector2 _startPosition;
        private Vector2 _endPosition;
        private float _startTime = 0.0f;
        private float _endTime = 0.0f;
        private Vector2 _horizontalVelocity;
        private ITrajectory _trajectory;

    }
}
