/*
 * Describes a ball's meeting with the outfield fence and raycasts horizontally for fence
 * colliders. FenceEvent holds the time, local time, wall height, normal, ball position and edge of
 * a fence event, with Collide starting false until a caller sets it. CastFence turns a
 * ground-plane direction into a level 3D ray and tests only the Fence layer up to a default of 300
 * units.
 */
namespace Game
{
    using UnityEngine;
    using GameFramework;

    /// <summary>
    /// This class encapsulates relevant information about a fence event.
    /// </summary>
    public class FenceEvent
    {
        public FenceEvent(float time, Vector3 normal, float localTime, float height, Vector3 ballPosition, LineSegment edge)
        {
            this.Collide = false;
            this.Time = time;
            this.LocalTime = localTime;
            this.Normal = normal;
            this.WallHeight = height;
            this.BallPosition = ballPosition;
            this.CollidingEdge = edge;
        }

        public float Time { set; get; }
        public float LocalTime { set; get; }
        public bool Collide { set; get; }
        public float WallHeight { set; get; }
        public LineSegment CollidingEdge { set; get; }
        /// <summary>
        /// Settable only by the constructor, unlike the other fields of the event.
        /// </summary>
        public Vector3 Normal { private set; get; }
        public Vector3 BallPosition { set; get; }
        public LineSegment ClosestSegmentCrossingTheFence { set; get; }
    }

    public static class FenceUtils
    {

        static public bool CastFence(Vector3 startPosition, Vector2 direction, out RaycastHit hit, float distance = kMaxFenceDistanceCheck)
        {
            // The ray has no vertical component, so it stays at the start height.
            Vector3 dir = direction.ToVector3XZ();
            bool fenceHit = Physics.Raycast(new Ray(startPosition, dir), out hit, distance, 1 << LayerMask.NameToLayer("Fence"));

            return fenceHit;
        }

        public const float kMaxFenceDistanceCheck = 300.0f;
        public const float kGroundPositionHeight = 0.1f;
    }
}
