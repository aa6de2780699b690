using UnityEngine;

namespace Game
{
    /// <summary>
    /// Holds the hit tuning and decides whether the bat meets the ball. Seen from above, the ball
    /// travels along a segment each frame and the bat is a segment that turns about the batter:
    /// the ball is hit when its segment crosses the bat where it is now or where it was last
    /// frame, or when the ball lies in the area the bat swept between the two.
    /// </summary>
    public class HitQualityCalculator : ManagerSingleton<HitQualityCalculator>
    {
        [SerializeField]
        private HitConstants _hitConstants;

        public HitConstants HitConstants
        {
            get { return _hitConstants; }
        }

        /// <summary>
        /// Tests the ball's segment of this frame against the current and the previous bat
        /// segment; contact tells how they met (None when they did not).
        /// </summary>
        public bool IsBallHit(Vector2 ballBegin, Vector2 ballEnd,
                              Vector2 batBegin, Vector2 batEnd,
                              Vector2 previousBatBegin, Vector2 previousBatEnd,
                              Vector2 batterPosition,
                              out BallBatContact contact)
        {
            bool overlapsCurrent = SegmentsIntersect(ballBegin, ballEnd, batBegin, batEnd);
            bool overlapsLast = SegmentsIntersect(ballBegin, ballEnd, previousBatBegin, previousBatEnd);

            if (overlapsCurrent && overlapsLast)
            {
                contact = BallBatContact.OverlapsCurrentAndLast;
            }
            else if (overlapsCurrent)
            {
                contact = BallBatContact.OverlapsCurrent;
            }
            else if (overlapsLast)
            {
                contact = BallBatContact.OverlapsLast;
            }
            else if (IsInSweptArea(ballBegin, batBegin, batEnd, previousBatBegin, previousBatEnd, batterPosition) ||
                     IsInSweptArea(ballEnd, batBegin, batEnd, previousBatBegin, previousBatEnd, batterPosition))
            {
                contact = BallBatContact.InBetween;
            }
            else
            {
                contact = BallBatContact.None;
            }

            return contact != BallBatContact.None;
        }

        private static bool SegmentsIntersect(Vector2 aBegin, Vector2 aEnd, Vector2 bBegin, Vector2 bEnd)
        {
            Vector2 intersection;
            float tA, tB;
            return VectorTools.LinesIntersect(aBegin, aEnd - aBegin, bBegin, bEnd - bBegin, out intersection, out tA, out tB) &&
                   tA >= 0.0f && tA <= 1.0f && tB >= 0.0f && tB <= 1.0f;
        }

        /// <summary>
        /// True when the point lies in the ring sector about the batter that the bat covered
        /// between its two positions: between their directions (the narrower way round) and
        /// between the nearest and the farthest bat ends.
        /// </summary>
        private static bool IsInSweptArea(Vector2 point, Vector2 batBegin, Vector2 batEnd,
                                          Vector2 previousBatBegin, Vector2 previousBatEnd, Vector2 pivot)
        {
            Vector2 currentDirection = (batBegin + batEnd) * 0.5f - pivot;
            Vector2 previousDirection = (previousBatBegin + previousBatEnd) * 0.5f - pivot;
            float sweep = SignedAngle(previousDirection, currentDirection);
            if (Mathf.Approximately(sweep, 0.0f))
            {
                return false;
            }

            float pointAngle = SignedAngle(previousDirection, point - pivot);
            bool withinAngle = sweep > 0.0f ? (pointAngle >= 0.0f && pointAngle <= sweep)
                                            : (pointAngle <= 0.0f && pointAngle >= sweep);
            if (!withinAngle)
            {
                return false;
            }

            float minRadius = Mathf.Min((batBegin - pivot).magnitude, (previousBatBegin - pivot).magnitude);
            float maxRadius = Mathf.Max((batEnd - pivot).magnitude, (previousBatEnd - pivot).magnitude);
            float distance = (point - pivot).magnitude;
            return distance >= minRadius && distance <= maxRadius;
        }

        /// <summary>
        /// Angle in degrees from one direction to the other, counterclockwise positive.
        /// </summary>
        private static float SignedAngle(Vector2 from, Vector2 to)
        {
            return Mathf.Atan2(from.x * to.y - from.y * to.x, from.x * to.x + from.y * to.y) * Mathf.Rad2Deg;
        }
    }
}
