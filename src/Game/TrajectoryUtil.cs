/*
 * Static helpers that decide where and when a fielder can reach a ball. Three groups of checks:
 * side tests on a landing point, height and distance tests on segments, and collision-time
 * solvers. Each solver turns the moving ball and either a fixed circle or a growing fielder reach
 * into a polynomial in time: squared ball-to-centre distance minus squared reach. Its real roots
 * go to the matching GetTimeRangesFor* method. That method reads the polynomial's sign around the
 * roots and keeps the intervals where the value is not positive, and AddValidRange clips each
 * interval to [min, max]. The class has no fields, so nothing is shared between calls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

using GameFramework;
using GameFramework.Math.Float;



namespace Game
{
    /// <summary>
    /// Has no fields and only static methods; results depend on arguments alone, so the methods can
    /// be called in any order.
    /// </summary>
    public class TrajectoryUtil
    {
        /// <summary>
        /// Tests whether ballPosAfterAnim, taken relative to fielderPos, falls on sideToCheck.
        /// Lateral distance is measured along fielderRight. Below middleRange only Middle matches.
        /// Otherwise Right or Left match by which way the offset points along fielderRight, and
        /// Middle can still match when the point lies ahead along forward.
        /// </summary>
        public static bool IsOnTheSide(Vector2 fielderPos, Vector2 forward, Vector2 fielderRight, Vector2 ballPosAfterAnim, eCatchSide sideToCheck, float middleRange, bool isCatchForThrow, bool debug )
        {
            // Points from the fielder to the ball position; both dot tests below depend on that
            // direction.
            Vector2 targetToFielder = ballPosAfterAnim - fielderPos;
            float targetToFielderMagnitude = targetToFielder.magnitude;


            // When the ball position coincides with the fielder there is no direction to test, so
            // the point counts as Middle and nothing else.
            if( targetToFielderMagnitude > 0.0f )
            {
				// Any middleRange under 0.1, including 0 or a negative value, is replaced by a
				// default: 0.25 when the catch leads to a throw and 1.0 otherwise.
				if( middleRange < 0.1f )
				{
					if(  isCatchForThrow  )
					{
						middleRange = 0.25f;
					}
					else
					{
						middleRange = 1.0f;
					}
				}

                // Only the length of this projection is used, so it tells how far to the side the
                // point lies but not which side; the sign comes from the dot products below.
                Vector2 dot = targetToFielder.Project( fielderRight );
                float dotmagnitude = dot.magnitude;

                // Example: fielderRight (1,0), offset (0.5,3), middleRange 1 gives a lateral
                // length of 0.5, so only Middle returns true.
                if( dotmagnitude < middleRange )
                {
                    return sideToCheck == eCatchSide.Middle;
                }
                else
                {
                    // rightdot and leftdot are exact negatives of each other, so at most one of
                    // the Right and Left tests can pass.
                    float rightdot = Vector2.Dot( fielderRight.normalized, targetToFielder );
                    float leftdot = Vector2.Dot( -fielderRight.normalized, targetToFielder );
                    

                    // These use a strict greater-than, so a lateral length exactly equal to
                    // middleRange fails both side tests and leaves only the forward test.
                    bool rightSideOrInfront = ( dotmagnitude > middleRange && rightdot > 0.0f && ( sideToCheck == eCatchSide.Right ) );
                    bool leftSideOrInfront = ( dotmagnitude > middleRange && leftdot > 0.0f && ( sideToCheck == eCatchSide.Left ) );
                    // Middle can pass in this branch as well. With fielderRight (1,0), forward
                    // (0,1), offset (2,3) and middleRange 1, both Right and Middle return true for
                    // the same point.
                    bool infront = Vector2.Dot( forward.normalized, targetToFielder ) > 0.0f && ( sideToCheck == eCatchSide.Middle );

                    bool isOnTheSide = rightSideOrInfront || leftSideOrInfront || infront;

                    return isOnTheSide;
                }
            }
            else
            {
                return sideToCheck == eCatchSide.Middle;
            }
        }



        //================================================================================
        //For ground arc trajectories.
        //================================================================================
        public static bool IsWithinHeightReach(Vector3 pos1, Vector3 pos2, float minHeight, float maxHeight, float espilon, bool debug )
        {
            // True when either endpoint's height lies inside [minHeight, maxHeight], or when the
            // two heights straddle the band with one at or above maxHeight and the other at or
            // below minHeight. Every comparison is given espilon as its tolerance. Two endpoints
            // both above the band, or both below it, give false.
            bool withinHeightReach = ( pos1.y.AreGreaterThanOrEqual( minHeight, espilon ) && pos1.y.AreLessThanOrEqual( maxHeight, espilon ) ) || ( pos2.y.AreGreaterThanOrEqual( minHeight, espilon ) && pos2.y.AreLessThanOrEqual( maxHeight, espilon ) ) || ( pos1.y.AreGreaterThanOrEqual( maxHeight, espilon ) && pos2.y.AreLessThanOrEqual( minHeight, espilon ) ) || ( pos2.y.AreGreaterThanOrEqual( maxHeight, espilon ) && pos1.y.AreLessThanOrEqual( minHeight, espilon ) );
            return withinHeightReach;
        }

        public static bool IsWithinRangeReach( Vector2 fielderPos, Vector2 pos1, Vector2 pos2, float maxRange, bool debug )
        {
            Vector2 closestPoint;
            float dist;
            // Discards the closest point and distance that the full overload reports.
            return IsWithinRangeReach( fielderPos, pos1, pos2, maxRange, debug, out closestPoint, out dist );
        }

        public static bool IsWithinRangeReach( Vector2 fielderPos, Vector2 pos1, Vector2 pos2, float maxRange, bool debug, out Vector2 closestPoint, out float dist )
        {
            LineSegment segment = new LineSegment( pos1, pos2 );
            // The closest point is searched on the finite segment from pos1 to pos2, with 0.00001
            // passed as precision; fielderPos may lie beyond either end.
            closestPoint = segment.ClosestPoint( fielderPos, 0.00001f );
            dist = ( fielderPos - closestPoint ).magnitude;
            // Compares dist against 0 with maxRange + 0.1 passed as the tolerance, so the allowed
            // distance grows with maxRange plus a fixed 0.1 margin.
            bool withinRange = dist.AreLessThanOrEqual(0.0f, maxRange + 0.1f );
            return withinRange;
        }

        public static bool IsTrajectoryReachable( BaseballSubTrajectory traj, Vector2 fielderPos, float startTime, float endTime, float radius )
        {
            // Only two samples are taken, so the reachability test below works on the straight
            // chord between the positions at startTime and endTime, not on the curve between them.
            Vector2 startPos = traj.trajectory.GetPosition( startTime );
            Vector2 endPos = traj.trajectory.GetPosition( endTime );
            // Uses the coarser precision 0.1 rather than the overload's 0.00001 default, for both
            // the closest-point search and the final comparison.
            return IsTrajectoryReachable( startPos, endPos, fielderPos, radius, 0.1f );
        }

        public static bool IsTrajectoryReachable( Vector2 startPos, Vector2 endPos, Vector2 center, float radius, float precision = 0.00001f )
        {
            // Squared values are compared throughout, so no square root is needed: radius 2 tests
            // the squared distance against 4.
            float sqrRadius = radius * radius;

            LineSegment lineSegment = new LineSegment( startPos, endPos, new float[ 2 ] );
            
            //Closest Distance between Line Segment and Point
            //Distance from a Point to a Line Segment
            //http://mathworld.wolfram.com/Point-LineDistance2-Dimensional.html

            float closestSqrDist = lineSegment.SqrDistanceToClosestPoint(center, precision);

            // True when the circle of the given radius around center touches or contains any point
            // of the segment, within precision.
            bool reachable = closestSqrDist.AreLessThanOrEqual( sqrRadius, precision );
            return reachable;
        }

        /// <summary>
        /// Solves |S + V t - C|² = radius² for a ball moving at constant horizontal velocity V from
        /// S, the XZ part of trajectoryStartPos. The result is a quadratic in t, and the intervals
        /// where the ball is inside the circle come back clipped to [min, max].
        /// </summary>
        private static List<TimeRange> Get2DCollisionTimeTrajectoryWithCircle( float min, float max, Vector2 center, float radius, Vector2 horizontalVelocity, Vector3 trajectoryStartPos )
        {
			float z1x = horizontalVelocity.x; // ball1.velocity.x
            float z1y = horizontalVelocity.y;       // ball1.velocity.y

            Vector2 zeroXZ = trajectoryStartPos.ToVector2XZ();
            float z2x = zeroXZ.x; // ball2.position.x
            float z2y = zeroXZ.y;       // ball2.position.y

			float sat = z2x  - center.x;         // sat = static - target    z2x as ball2.position.x
			float sot = z2y  - center.y;         // sot = static - target

            // a is the squared speed, b is 2·V·(S − C), and c (after the radius is subtracted
            // below) is the squared start distance minus radius².
            float a = z1x * z1x + z1y * z1y;                       // Vx*Vx + Vy*Vy
            float b = 2f * z1x * sat + 2f * z1y * sot;             // 2*Vx*(Sx - Tx) + 2*Vy*(Sy - Ty)
            float c = sat * sat + sot * sot;                       // (Sx - Tx)*(Sx - Tx) + (Sy - Ty)*(Sy - Ty)

            // Example: V (1,0), S (0,0), C (5,0), radius 1 gives a 1, b -10, c 24; the roots are 4
            // and 6, and the ball is inside the circle between them.
            c -= radius * radius;


            // Continuing the example, the polynomial is 3 at t = 3, left of the first root;
            // GetTimeRangesForQuadratic reads that as outside and returns [4, 6] clipped to [min,
            // max].
            QuadraticEquation equation = new QuadraticEquation( a, b, c );
            List<float> solutions = equation.Solve();
            // The runningCatch and valueBelowLimitFound outputs of the range builder are dropped
            // here.
            if( solutions.Count > 0 )
            {
                bool runningCatch;
                bool valueBelowLimitFound;
                return GetTimeRangesForQuadratic( equation, min, max, solutions, out runningCatch, out valueBelowLimitFound );
            }

            // Returns null, not an empty list, when the path never meets the circle, so callers
            // must check for null.
            return null;
        }

        /// <summary>
        /// Same circle test for a ball under constant horizontal acceleration A. The path S + V t +
        /// ½ A t² makes squared distance minus radius² a quartic: a = ¼|A|², b = A·V, c = |V|² +
        /// A·(S − C), d = 2 V·(S − C), e = |S − C|² − radius².
        /// </summary>
        public static List<TimeRange> Get2DCollisionTimeAcceleratedTrajectoryWithCircle( float min, float max, Vector2 center, float radius, Vector2 horizontalAcceleration, Vector2 horizontalVelocity, Vector3 trajectoryStartPos )
        {
            float trajAccx = horizontalAcceleration.x;
            float trajAccy = horizontalAcceleration.y;
            float z1x = horizontalVelocity.x; // ball1.velocity.x
            float z1y = horizontalVelocity.y;       // ball1.velocity.y


            Vector2 zeroXZ = trajectoryStartPos.ToVector2XZ();
            float z2x = zeroXZ.x; // ball2.position.x
            float z2y = zeroXZ.y;       // ball2.position.y

            float z3x = center.x;    // ball3.position.x
            float z3y = center.y;    // ball3.position.y

            // a is a quarter of the squared acceleration, so it is never negative and only reaches
            // zero when both acceleration components are zero.
            float a = 0.25f * trajAccx * trajAccx + 0.25f * trajAccy * trajAccy;
            
            // If a is within 0.001 of zero, the quartic is not solved; the constant-velocity
            // quadratic is used instead and the acceleration is ignored.
            if( a.AreEqual(0.0f, 0.001f ) )
            {
                return Get2DCollisionTimeTrajectoryWithCircle( min, max, center, radius, horizontalVelocity, trajectoryStartPos );
            }

            // The x and y terms are written out separately; c and d group each axis's terms in
            // parentheses, and e expands (S − C)² term by term.
            float b = trajAccx * z1x + trajAccy * z1y;
            float c = trajAccx * z2x + z1x * z1x - z3x * trajAccx + ( trajAccy * z2y + z1y * z1y - z3y * trajAccy );
            float d = 2f * z1x * z2x - 2f * z3x * z1x + ( 2f * z1y * z2y - 2f * z3y * z1y );

            float e = z2x * z2x - 2 * z3x * z2x + z3x * z3x + ( z2y * z2y - 2 * z3y * z2y + z3y * z3y );

            // After this subtraction the quartic is positive while the ball is farther than radius
            // from center and not positive while it is within reach.
            e -= radius * radius;

            // GetTimeRangesForQuartic sorts the returned list in place and reads its first root,
            // so it is only called when at least one root exists.
            QuarticEquation equation = new QuarticEquation( a, b, c, d, e );
            List<float> solutions = equation.Solve();
            if( solutions.Count > 0 )
            {
                bool runningCatch;
                bool valueBelowLimitFound;
                return GetTimeRangesForQuartic( equation, min, max, solutions, out runningCatch, out valueBelowLimitFound );
            }

            // As in the quadratic helper, no real root gives null rather than an empty list.
            return null;
        }

        //================================================================================

        private static bool AddValidRange( ref List<TimeRange> list, float min, float max, float rangeStart, float rangeEnd )
        {
            // Appends the part of [rangeStart, rangeEnd] that overlaps [min, max] to list. A range
            // with a NaN end, or lying wholly below min or wholly above max, adds nothing. An
            // infinite rangeEnd, positive or negative, becomes max, and a negative-infinite
            // rangeStart becomes min. The returned flag is false on every path.
            bool negative = false;
            // A NaN end means there is no collision point, so the range is skipped.
            if( float.IsNaN( rangeStart ) || float.IsNaN( rangeEnd ) )
            {
                //Add nothing because there are not collision points.
            }
            else if( ( rangeStart < min && rangeEnd < min ) || ( rangeStart > max && rangeEnd > max ) )
            {
                //Add nothing because the values are outside the bounds.
            }
            else
            {
                // Open-ended intervals from the range builders arrive as infinities, and this maps
                // them onto the window: (-∞, 3] with min 0 becomes [0, 3].
                if( float.IsNegativeInfinity( rangeStart ) )
                {
                    negative = false;
                    rangeStart = min;
                }

                // IsInfinity is true for both infinities, so a negative-infinite end also becomes
                // max.
                if( float.IsInfinity( rangeEnd ) )
                {
                    rangeEnd = max;
                }

                // Example with min 0 and max 5: (-2, 3) becomes [0, 3], (4, 8) becomes [4, 5], and
                // (6, 9) was already skipped above. A single root (2, 2) is kept as the zero-width
                // range [2, 2].
                if( rangeStart < min && rangeEnd.AreLessThanOrEqual( max, 0.001f) )
                {
                    negative = false;

                    list.Add(new TimeRange(min, rangeEnd));
                }
                else if( rangeStart.AreGreaterThanOrEqual( min, 0.001f) && rangeEnd > max )
                {
                    list.Add(new TimeRange(rangeStart, max));
                }
                else
                {
                    // Clamps both ends for ranges the two checks above do not catch. Those are
                    // ranges already inside the window, and ranges that start below min and end
                    // beyond max by more than the 0.001 tolerance, which become [min, max].
                    if( rangeStart < min )
                    {
                        rangeStart = min;
                    }

                    if( rangeEnd > max )
                    {
                        rangeEnd = max;
                    }

                    list.Add(new TimeRange(rangeStart, rangeEnd));
                }

            }

            // Every assignment sets this to false, so callers that store the result get false
            // whenever any range builder branch calls this method.
            return negative;
        }

        /// <summary>
        /// True when range1 or range2 lies in [0, value], or when range1 is at or below 0 and
        /// range2 is at or above value, each within 0.001. Callers pass min as value. Example with
        /// value 1: roots (0.5, 0.5) give true, (2, 2) give false, (-1, 3) give true, (-1, -0.5)
        /// give false.
        /// </summary>
        public static bool IsValueBetween( float value, float range1, float range2 )
        {
            // A root below zero counts only through the third clause, where range1 ≤ 0 and range2
            // reaches value.
            if( ( range1.AreGreaterThanOrEqual( 0.0f, 0.001f ) && range1.AreLessThanOrEqual( value, 0.001f ) ) ||
                ( range2.AreGreaterThanOrEqual( 0.0f, 0.001f ) && range2.AreLessThanOrEqual( value, 0.001f ) ) ||
                ( range1.AreLessThanOrEqual( 0.0f, 0.001f ) && range2.AreGreaterThanOrEqual( value, 0.001f ) ) )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Picks the time intervals where the quartic's value is not positive by reading its sign
        /// left of the first root and, for two or three roots, between the first two roots. A count
        /// of roots outside 1 to 4 returns an empty list. solutions must be non-empty, since
        /// solutions[0] is read before any count check.
        /// </summary>
        public static List<TimeRange> GetTimeRangesForQuartic( QuarticEquation equation, float min, float max, List<float> solutions, out bool runningCatch, out bool valueBelowLimitFound)
        {
            // Sorting mutates the caller's list; the branches below rely on ascending order to
            // pair roots into intervals.
            solutions.Sort();

            int numSolutions = solutions.Count;

            List<TimeRange> timeranges = new List<TimeRange>( 4 );

            runningCatch = true;
            valueBelowLimitFound = false;

            // One unit left of the smallest root lies before every root, so this sign holds on the
            // whole span up to solutions[0].
            float valueLeft = equation.Calculate( solutions[ 0 ] - 1.0f );
            // Mathf.Sign returns 1 for zero, so a value of exactly 0 left of the first root also
            // counts as positive here.
            bool comesFromANegativeVolume = ( Mathf.Sign( valueLeft ) == Mathf.Sign( 1.0f ) );

            // A single root where the sign is positive on the left is a touching root, giving the
            // zero-width range [s0, s0]. If the sign is negative on the left, the quartic is not
            // positive anywhere and the whole window [min, max] is returned.
            if (numSolutions == 1)
            {
                if (comesFromANegativeVolume)
                {
                    valueBelowLimitFound = IsValueBetween(min, solutions[0], solutions[0]);
                    runningCatch = AddValidRange(ref timeranges, min, max, solutions[0], solutions[0]);
                }
                else
                {
                    // Set true directly because the whole window counts as reachable, which
                    // includes min.
                    valueBelowLimitFound = true;
                    runningCatch = AddValidRange(ref timeranges, min, max, float.NegativeInfinity, float.PositiveInfinity);
                }
            }
            else if (numSolutions == 2)
            {
                // The midpoint is computed as (s0 + s1) / 2, the middle of the interval between
                // the two roots. For roots 2 and 6 it gives 4, and for roots -2 and 6 it gives 2.
                float midpoint = (solutions[0] + solutions[1]) / 2.0f;
                // If the midpoint matches the left sign, the polynomial returns to the same side
                // after s0, so both roots are touching points and each becomes a zero-width range.
                bool sameSign = Mathf.Sign(equation.Calculate(midpoint)) == Mathf.Sign(valueLeft);

                if (sameSign)
                {
                    valueBelowLimitFound = IsValueBetween(min, solutions[0], solutions[0]) || IsValueBetween(min, solutions[1], solutions[1]);
                    runningCatch = AddValidRange(ref timeranges, min, max, solutions[0], solutions[0]);
                    runningCatch = AddValidRange(ref timeranges, min, max, solutions[1], solutions[1]);
                }
                else if (comesFromANegativeVolume)
                {
                    // Positive on the left with a sign change means the value dips below zero
                    // between the roots, giving [s0, s1].
                    valueBelowLimitFound = IsValueBetween(min, solutions[0], solutions[1]);
                    runningCatch = AddValidRange(ref timeranges, min, max, solutions[0], solutions[1]);
                }
                else
                {
                    // Negative on the left with a positive middle gives two open-ended intervals,
                    // (-∞, s0] and [s1, +∞), which AddValidRange clamps to min and max.
                    valueBelowLimitFound = IsValueBetween(min, solutions[0], solutions[0]) || IsValueBetween(min, solutions[1], solutions[1]);
                    runningCatch = AddValidRange(ref timeranges, min, max, float.NegativeInfinity, solutions[0]);
                    runningCatch = AddValidRange(ref timeranges, min, max, solutions[1], float.PositiveInfinity);
                }
            }
            else if (numSolutions == 3)
            {
                // With three distinct reported roots one of them must be a touching root; the
                // midpoint sign decides which.
                float midpoint = (solutions[0] + solutions[1]) / 2.0f;
                bool sameSign = Mathf.Sign(equation.Calculate(midpoint)) == Mathf.Sign(valueLeft);

                // Both clauses mean the value at the midpoint of s0 and s1 is positive. In that
                // case s0 is a touching point and the dip runs from s1 to s2. Otherwise the dip is
                // [s0, s1] and s2 is the touching point.
                if ((comesFromANegativeVolume && sameSign) || (!comesFromANegativeVolume && !sameSign))
                {
                    valueBelowLimitFound = IsValueBetween(min, solutions[0], solutions[0]) || IsValueBetween(min, solutions[1], solutions[2]);
                    runningCatch = AddValidRange(ref timeranges, min, max, solutions[0], solutions[0]);
                    runningCatch = AddValidRange(ref timeranges, min, max, solutions[1], solutions[2]);
                }
                else
                {
                    valueBelowLimitFound = IsValueBetween(min, solutions[0], solutions[1]) || IsValueBetween(min, solutions[2], solutions[2]);
                    runningCatch = AddValidRange(ref timeranges, min, max, solutions[0], solutions[1]);
                    runningCatch = AddValidRange(ref timeranges, min, max, solutions[2], solutions[2]);
                }
            }
            else if (numSolutions == 4)
            {
                // With four roots the sign alternates: positive on the left gives dips [s0, s1]
                // and [s2, s3]. Negative on the left gives (-∞, s0], [s1, s2] and [s3, +∞).
                if (comesFromANegativeVolume)
                {
                    valueBelowLimitFound = IsValueBetween(min, solutions[0], solutions[1]) || IsValueBetween(min, solutions[2], solutions[3]);
                    runningCatch = AddValidRange(ref timeranges, min, max, solutions[0], solutions[1]);
                    runningCatch = AddValidRange(ref timeranges, min, max, solutions[2], solutions[3]);
                }
                else
                {
                    valueBelowLimitFound = IsValueBetween(min, solutions[0], solutions[0]) || IsValueBetween(min, solutions[1], solutions[2]) || IsValueBetween(min, solutions[3], solutions[3]);
                    runningCatch = AddValidRange(ref timeranges, min, max, float.NegativeInfinity, solutions[0]);
                    runningCatch = AddValidRange(ref timeranges, min, max, solutions[1], solutions[2]);
                    runningCatch = AddValidRange(ref timeranges, min, max, solutions[3], float.PositiveInfinity);
                }
            }


            // runningCatch holds whatever the last AddValidRange call returned, so it stays true
            // only when no branch ran.
            return timeranges;
        }

        /// <summary>
        /// Cubic counterpart of the quartic builder, used when the quartic term vanishes. An odd
        /// degree means one end of the time axis is always not positive, so at least one interval
        /// here is open-ended. solutions must be non-empty because solutions[0] is read before the
        /// count is checked.
        /// </summary>
        public static List<TimeRange> GetTimeRangesForCubic( CubicEquation equation, float min, float max, List<float> solutions, out bool runningCatch, out bool valueBelowLimitFound)
        {
            runningCatch = true;
            solutions.Sort();
            int numSolutions = solutions.Count;

            List<TimeRange> timeranges = new List<TimeRange>( 3 );


            // Sign just left of the smallest root after sorting; as with the quartic, a value of
            // exactly 0 counts as positive.
            float valueLeft = equation.Calculate( solutions[ 0 ] - 1.0f );
            bool comesFromANegativeVolume = ( Mathf.Sign( valueLeft ) == Mathf.Sign( 1.0f ) );

            valueBelowLimitFound = false;

            // One root: positive on the left means the value drops below zero after s0, giving
            // [s0, +∞); negative on the left gives (-∞, s0].
            if (numSolutions == 1)
            {
                if (comesFromANegativeVolume)
                {
                    valueBelowLimitFound = IsValueBetween(min, solutions[0], solutions[0]);
                    runningCatch = AddValidRange(ref timeranges, min, max, solutions[0], float.PositiveInfinity);
                }
                else
                {
                    valueBelowLimitFound = IsValueBetween(min, solutions[0], solutions[0]);
                    runningCatch = AddValidRange(ref timeranges, min, max, float.NegativeInfinity, solutions[0]);
                }
            }
            else if (numSolutions == 2)
            {
                // Unlike the quartic, the midpoint sign is compared with +1 directly, so positive
                // here means the value between the two roots is at or above zero.
                float midpoint = (solutions[0] + solutions[1]) / 2.0f;
                bool positive = Mathf.Sign(equation.Calculate(midpoint)) == Mathf.Sign(1.0f);

                // Positive on the left with a positive middle makes s0 a touching point and the
                // dip start at s1. A negative middle means the value stays at or below zero from
                // s0 on.
                if (comesFromANegativeVolume)
                {
                    if (positive)
                    {
                        valueBelowLimitFound = IsValueBetween(min, solutions[0], solutions[0]) || IsValueBetween(min, solutions[1], solutions[1]);
                        runningCatch = AddValidRange(ref timeranges, min, max, solutions[0], solutions[0]);
                        runningCatch = AddValidRange(ref timeranges, min, max, solutions[1], float.PositiveInfinity);
                    }
                    else
                    {
                        valueBelowLimitFound = IsValueBetween(min, solutions[0], solutions[0]);
                        runningCatch = AddValidRange(ref timeranges, min, max, solutions[0], float.PositiveInfinity);
                    }
                }
                else
                {
                    // Negative on the left with a positive middle gives (-∞, s0] plus the touching
                    // point s1. A negative middle makes s0 the touching point inside a dip that
                    // runs until s1.
                    if (positive)
                    {
                        valueBelowLimitFound = IsValueBetween(min, solutions[0], solutions[0]) || IsValueBetween(min, solutions[1], solutions[1]);
                        runningCatch = AddValidRange(ref timeranges, min, max, float.NegativeInfinity, solutions[0]);
                        runningCatch = AddValidRange(ref timeranges, min, max, solutions[1], solutions[1]);
                    }
                    else
                    {
                        valueBelowLimitFound = IsValueBetween(min, solutions[1], solutions[1]);
                        runningCatch = AddValidRange(ref timeranges, min, max, float.NegativeInfinity, solutions[1]);
                    }
                }
            }
            else if (numSolutions == 3)
            {
                // Three roots alternate signs: positive on the left gives [s0, s1] and [s2, +∞);
                // negative on the left gives (-∞, s0] and [s1, s2].
                if (comesFromANegativeVolume)
                {
                    valueBelowLimitFound = IsValueBetween(min, solutions[0], solutions[1]) || IsValueBetween(min, solutions[2], solutions[2]);
                    runningCatch = AddValidRange(ref timeranges, min, max, solutions[0], solutions[1]);
                    runningCatch = AddValidRange(ref timeranges, min, max, solutions[2], float.PositiveInfinity);
                }
                else
                {
                    valueBelowLimitFound = IsValueBetween(min, solutions[0], solutions[0]) || IsValueBetween(min, solutions[1], solutions[2]);
                    runningCatch = AddValidRange(ref timeranges, min, max, float.NegativeInfinity, solutions[0]);
                    runningCatch = AddValidRange(ref timeranges, min, max, solutions[1], solutions[2]);
                }
            }

            return timeranges;
        }

        /// <summary>
        /// Quadratic counterpart. One root is kept as a zero-width range. For two roots, the side
        /// of the roots that is not positive is chosen from the sign one unit left of s0. An empty
        /// solutions list returns an empty list without indexing.
        /// </summary>
        public static List<TimeRange> GetTimeRangesForQuadratic(QuadraticEquation equation, float min, float max, List<float> solutions, out bool runningCatch, out bool valueBelowLimitFound)
        {
            runningCatch = true;

            solutions.Sort();
            int numSolutions = solutions.Count;

            List<TimeRange> timeranges = new List<TimeRange>( 2 );
            valueBelowLimitFound = false;

            // A single reported root is treated as a touching point and becomes [s0, s0] after
            // clipping.
            if (numSolutions == 1)
            {
                valueBelowLimitFound = IsValueBetween(min, solutions[0], solutions[0]);
                runningCatch = AddValidRange(ref timeranges, min, max, solutions[0], solutions[0]);
            }
            else if (numSolutions == 2)
            {
                // True when the value left of the first root is positive or zero, meaning the
                // parabola dips between the roots.
                bool valueLeft = Mathf.Sign( equation.Calculate( solutions[0] - 1.0f ) ) == Mathf.Sign( 1.0f );

                // Example from the circle case: roots 4 and 6 with value 3 at t = 3 give [4, 6]. A
                // negative left value gives (-∞, 4] and [6, +∞), clipped to the window.
                if (valueLeft)
                {
                    valueBelowLimitFound = IsValueBetween(min, solutions[0], solutions[1]);
                    runningCatch = AddValidRange(ref timeranges, min, max, solutions[0], solutions[1]);
                }
                else
                {
                    valueBelowLimitFound = IsValueBetween(min, solutions[0], solutions[0]) || IsValueBetween(min, solutions[1], solutions[1]);
                    runningCatch = AddValidRange(ref timeranges, min, max, float.NegativeInfinity, solutions[0]);
                    runningCatch = AddValidRange(ref timeranges, min, max, solutions[1], float.PositiveInfinity);
                }
            }

            return timeranges;
        }

        /// <summary>
        /// Builds ranges for the linear case d·t + e = 0 from its one root sol1. Any numSolutions
        /// other than 1 returns an empty list.
        /// </summary>
        public static List<TimeRange> GetTimeRangesForLinear(float min, float max, int numSolutions, float sol1, out bool runningCatch, out bool valueBelowLimitFound)
        {
            List<TimeRange> timeranges = new List<TimeRange>( 1 );
            runningCatch = true;
            valueBelowLimitFound = false;

            if (numSolutions == 1)
            {
                // The side is chosen by the sign of sol1 − 1, which depends on the root itself,
                // not on the equation's value. With min 0 and max 5, a root of 3 gives [3, 5] and
                // a root of 0.5 gives [0, 0.5].
                bool valueLeft = Mathf.Sign(sol1 - 1.0f) == Mathf.Sign(1.0f);

                valueBelowLimitFound = IsValueBetween(min, sol1, sol1);

                if (valueLeft)
                {
                    runningCatch = AddValidRange(ref timeranges, min, max, sol1, float.PositiveInfinity);
                }
                else
                {
                    runningCatch = AddValidRange(ref timeranges, min, max, float.NegativeInfinity, sol1);
                }
            }

            // runningCatch stays true only when numSolutions is not 1.
            return timeranges;
        }

        /// <summary>
        /// Finds when a fielder's reach covers the ball. The ball moves along ballPos + ballVel t +
        /// ½ ballAcc t². The fielder's reach radius, with δ the adjusted fielderDelay, expands as
        /// fielderVel (t + δ) + ½ fielderAcc (t + δ)². The constants a to e expand |ball −
        /// fielderPos|² − reach² into a quartic in t. The degree is lowered whenever a leading
        /// coefficient is within 0.001 of zero.
        /// </summary>
        public static List<TimeRange> Get2DCollisionAcceleratedBaseballAcceleratedFielder( float startCatchTime, float lowerLimit, float max, Vector2 ballAcc, Vector2 ballVel, Vector2 ballPos, float fielderAcc, float fielderVel, Vector2 fielderPos, float fielderDelay, float catchRange, out bool runningCatch, out bool foundSolutionsBelowLimit, bool debug = false)
        {
            //Get time needed to cover ballRadius with the fielder.
            float timeToCoverRadius = fielderVel > 0.0f ? catchRange / fielderVel : 0.0f;

            // Example: catchRange 1.5 and fielderVel 6 add 0.25 to fielderDelay. With fielderVel 0
            // or below nothing is added.
            fielderDelay += timeToCoverRadius;

            float lowerLimitTemp = lowerLimit;
            // A negative lowerLimit is raised to 0, so the returned ranges never start before time
            // 0.
            lowerLimitTemp = lowerLimitTemp < 0.0f ? 0.0f : lowerLimitTemp;

            foundSolutionsBelowLimit = false;
            runningCatch = true;
            //Input Parameters from Real World - Ball and Fielder
            //Ball's Trajectory (Acceleration)
            float z1ax = ballAcc.x; // ball1.acceleration.x
            float z1ay = ballAcc.y; // ball1.acceleration.y
            //Ball's Velocity
            float z1x = ballVel.x; // ball1.velocity.x
            float z1y = ballVel.y; // ball1.velocity.y
            //Ball's Position
            float z2x = ballPos.x; // ball2.position.x
            float z2y = ballPos.y; // ball2.position.y

            //Fielder's Position
            float z3x = fielderPos.x; // ball2.position.x
            float z3y = fielderPos.y; // ball2.position.y

            //Calculations
            //Compute Power of Two (PoTs).
            float satx = z2x - z3x;
            float saty = z2y - z3y;
            float z1ax_pot = z1ax * z1ax;
            float z1ay_pot = z1ay * z1ay;
            float z1x_pot = z1x * z1x;
            float z1y_pot = z1y * z1y;
            float fielderAcc_PoT = fielderAcc * fielderAcc;
            float fielderVel_PoT = fielderVel * fielderVel;
            float fielderDelay_Pot = fielderDelay * fielderDelay;

            //Constants
            float a = 0.25f * ( z1ax_pot + z1ay_pot - fielderAcc_PoT );
            float b = z1ax * z1x + z1ay * z1y - ( fielderAcc * fielderVel + fielderAcc_PoT * fielderDelay );
            float c = z1x_pot + z1y_pot + z1ax * satx + z1ay * saty - ( 1.5f * fielderAcc_PoT * fielderDelay_Pot + 3 * fielderAcc * fielderVel * fielderDelay + fielderVel_PoT );

            float d = z1x * ( 2.0f * satx ) + z1y * ( 2.0f * saty ) - ( 3.0f * fielderAcc * fielderDelay_Pot * fielderVel + 2.0f * fielderVel_PoT * fielderDelay + fielderAcc_PoT * fielderDelay_Pot * fielderDelay );

            float e = satx * satx + saty * saty - ( 0.25f *  fielderAcc_PoT * fielderDelay_Pot * fielderDelay_Pot + fielderAcc * fielderDelay_Pot * fielderDelay * fielderVel + fielderDelay_Pot * fielderVel_PoT );

            // Only the first coefficient that is not negligible picks the equation; for example a
            // ≈ 0 with b clearly non-zero solves b t³ + c t² + d t + e.
            if( !a.AreEqual( 0.0f, 0.001f ) )
            {
                QuarticEquation equation = new QuarticEquation( a, b, c, d, e );
                List<float> solutions = equation.Solve();
                if( solutions.Count > 0 )
                {
                    return GetTimeRangesForQuartic( equation, lowerLimitTemp, max, solutions, out runningCatch, out foundSolutionsBelowLimit );
                }
            }
            else if( !b.AreEqual( 0.0f, 0.001f ) )
            {
                // The cubic solver reports its real roots through GetSolutions, and its count is
                // checked before the list is passed on.
                CubicEquation equation = new CubicEquation( b, c, d, e );
                CubicEquation.CubicSolutions solutionsInfo = equation.GetSolutions();
                List<float> solutions = solutionsInfo.RealSolutionList;
                if( solutionsInfo.NumRealSolutions > 0 )
                {
                    return GetTimeRangesForCubic( equation, lowerLimitTemp, max, solutions, out runningCatch, out foundSolutionsBelowLimit );
                }
            }
            else if( !c.AreEqual( 0.0f, 0.001f ) )
            {
                // Reached only when a and b are both negligible, so dropping them leaves c t² + d
                // t + e.
                QuadraticEquation equation = new QuadraticEquation( c, d, e );
                List<float> solutions = equation.Solve();
                if( solutions.Count > 0 )
                {
                    return GetTimeRangesForQuadratic( equation, lowerLimitTemp, max, solutions, out runningCatch, out foundSolutionsBelowLimit );
                }
            }
            else if( !d.AreEqual( 0.0f, 0.001f ) )
            {
                // With only d and e left the equation is linear and has exactly one root, -e/d.
                int numSolutions = 1;
                float sol1 = -e / d;
                return GetTimeRangesForLinear( lowerLimitTemp, max, numSolutions, sol1, out runningCatch, out foundSolutionsBelowLimit );
            }

            // Returns null when all four leading coefficients are negligible or the chosen
            // equation has no real root; the out flags then keep their starting values,
            // runningCatch true and foundSolutionsBelowLimit false.
            return null;
        }

        //================================================================================
        /// <summary>
        /// Predicts the time the fielder would need to reach the closest of the given segments. The prediction is used 
        /// to select the closest fielder.
        /// </summary>
        /// <param name="fielder"></param>
        /// <param name="delay"></param>
        /// <param name="segments"></param>
        /// <returns></returns>
        public static float GetBestTimesForSegments(Fielder fielder, float delay, List<LineSegment> segments)
        {
            // Starts at infinity, so an empty segment list returns Mathf.Infinity and puts that
            // fielder last when sorting.
            float bestTime = Mathf.Infinity;
            float time = 0;

            // Keeps the smallest time over all segments; ties keep the earlier value because the
            // comparison is strict.
            for (int i = 0; i < segments.Count; i++)
            {
                time = GetTimeToClosestPoint(fielder, delay, segments[i]);
                if (time < bestTime)
                {
                    bestTime = time;
                }
            }

            return bestTime;
        }


        /// <summary>
        /// Straight-line time from the fielder's XZ position to the nearest point of segment at
        /// MaxMovingSpeed, with delay deducted. Example: distance 12, speed 6 and delay 0.5 give
        /// 1.5.
        /// </summary>
        private static float GetTimeToClosestPoint(Fielder fielder, float delay, LineSegment segment)
        {
            Vector2 position = fielder.GetXZPosition();
            Vector2 closestPoint = segment.ClosestPoint(position, 0.00001f);
            float distance = (position - closestPoint).magnitude;
            // Float division: a MaxMovingSpeed of 0 gives positive infinity for any non-zero
            // distance.
            float time = distance / fielder.MaxMovingSpeed;

            // Subtracting the delay can make the time negative. Fielders that arrive before the
            // delay ends get 0, as they are there in time.
            time -= delay;

            if (time < 0)
            {
                return 0.0f;
            }

            return time;
        }


        /// <summary>
        /// Reorders fielders by how soon each could reach any catchable part of the trajectory.
        /// Each time range is turned into the straight segment between the ball's XZ positions at
        /// its start and end times, and the fielders are sorted by their smallest time over those
        /// segments.
        /// </summary>
        public static void SortFielderByProximityOfCatchableRanges(ref List<Fielder> fielders, float delay, List<TimeRange> ranges, BaseballSubTrajectory traj)
        {
            // variables
            List<LineSegment> catchableSegments = new List<LineSegment>();
            TimeRange currentRange = null;
            // convert the ranges into spatial segments
            for (int i = 0; i < ranges.Count; i++)
            {
                currentRange = ranges[i];
                // The segment is a chord between two sampled positions, so the curved path between
                // MinTime and MaxTime is approximated by a straight line.
                LineSegment segment = new LineSegment(traj.GetPosition(currentRange.MinTime).ToVector2XZ(), traj.GetPosition(currentRange.MaxTime).ToVector2XZ());
                catchableSegments.Add(segment);
            }

            // OrderBy is a stable ascending sort, so fielders with equal times keep their previous
            // order; the ref parameter receives a new list.
            fielders = fielders.OrderBy(x => GetBestTimesForSegments(x, delay, catchableSegments)).ToList();
        }

        /// <summary>
        /// Returns the time spans of a sub-trajectory during which the ball is at or below height.
        /// Rolling or point trajectories, and trajectories whose peak does not exceed height, count
        /// as catchable for their whole duration.
        /// </summary>
        public static List<TimeRange> GetCatchableRanges(BaseballSubTrajectory traj, float height)
        {
            // if it is rolling, the whole trajectory can be considered
            if (traj.IsRolling || traj.IsPoint)
            {
                List<TimeRange> ranges = new List<TimeRange>();
                // Catchable from time 0 to traj.duration.
                ranges.Add(new TimeRange(0.0f, traj.duration));
                return ranges;
            }

            // check if the heihgt is within the height ranges
            float maxHeight = traj.GetMaxHeight();
            // The peak is compared with a 0.001 tolerance, so a peak just above height still
            // counts as fully catchable.
            if (maxHeight.AreLessThanOrEqual(height, 0.001f))
            {
                List<TimeRange> ranges = new List<TimeRange>();
                ranges.Add(new TimeRange(0.0f, traj.duration));
                return ranges;
            }
            else
            {
                // otherwise we will have to check de collisions
                float firstTime;
                float lastTime;
                // Asks the trajectory for the times it crosses height, returning how many
                // crossings it found along with the first and last.
                uint colls = traj.trajectory.Solve(height, out firstTime, out lastTime);
                // Two crossings split the flight: below height on the way up until firstTime and
                // again from lastTime to the end. Example: duration 3 with crossings at 0.4 and
                // 2.6 gives [0, 0.4] and [2.6, 3].
                if (colls == 2)
                {
                    List<TimeRange> ranges = new List<TimeRange>();
                    ranges.Add(new TimeRange(0.0f, firstTime));
                    ranges.Add(new TimeRange(lastTime, traj.duration));
                    return ranges;
                }
                else if (colls == 1)
                {
                    List<TimeRange> ranges = new List<TimeRange>();
                    ranges.Add(new TimeRange(0.0f, traj.duration));
                    return ranges;
                }
                else
                {
                    // No crossing even though the peak exceeds height is logged as an error, and
                    // an empty list comes back, so callers get no catchable ranges.
                    Debug.LogError("Could not find a catchable height for traj starting at " + traj.StartTime);
                    return new List<TimeRange>();
                }
            }
        }


        /// <summary>
        /// Decides whether the ball reaches the fielder from the right or the left. It compares the
        /// sign of forward × right with forward × (start − end), and for dynamic ballistic paths
        /// also with forward × horizontal velocity. A point trajectory is always Middle.
        /// </summary>
        public static eCatchSide GetCatchSide( BaseballSubTrajectory traj, float catchTime, Vector2 position, Vector2 forward, Vector2 right )
        {
            if( traj.IsPoint )
            {
                return eCatchSide.Middle;
            }


            Vector2 start = traj.StartPosition;
            Vector2 end = traj.EndPosition;
            // Points from the end of the trajectory back to its start, so the cross product below
            // describes where the ball comes from.
            Vector2 traVector = start - end;


            //To determine which side, we can use the cross product, now for determining where the ball is coming from
            //we can use the dot product.
            float or = forward.Cross( right );

            // Dynamic ballistic paths must agree on both the velocity and the start-to-end
            // direction. Mixed signs give None rather than a side.
            if( traj.IsDynamicBallistic )
            {
                Vector2 traVelocity = traj.trajectory.HorizontalVelocity;

                float velocityXZCross = forward.Cross( traVelocity );
                float startToEndXZCross = forward.Cross( traVector );

                // Mathf.Sign returns 1 for zero, so a cross product of exactly 0 counts as the
                // same side as a positive orientation.
                if( Mathf.Sign( or ) == Mathf.Sign( velocityXZCross ) && Mathf.Sign( or ) == Mathf.Sign( startToEndXZCross ) )
                {
                    return eCatchSide.Right;
                }
                else if( Mathf.Sign( or ) != Mathf.Sign( velocityXZCross ) && Mathf.Sign( or ) != Mathf.Sign( startToEndXZCross ) )
                {
                    return eCatchSide.Left;
                }
                else
                {
                    return eCatchSide.None;
                }
            }


            float xzCross = forward.Cross( traVector );
            
            // For other paths only the start-to-end direction is used, and the result is always
            // Right or Left, never Middle or None.
            if( Mathf.Sign( or ) == Mathf.Sign( xzCross ) )
            {
                return eCatchSide.Right;
            }
            else
            {
                return eCatchSide.Left;
            }
        }


        /// <summary>
        /// Returns the times when a fielder running at constant speed from fielderPos, with no
        /// delay, could meet a ball moving at constant velocity. The times are the roots of
        /// |ballPos + ballVel t − fielderPos|² = (fielderVel t)².
        /// </summary>
        public static List<float> Get2DCollisionConstantSpeedBaseballFielder(Vector2 ballVel, Vector2 ballPos, float fielderVel, Vector2 fielderPos)
        {
            List<float> times = new List<float>(4);
            //Input Parameters from Real World - Ball and Fielder

            //Ball's Velocity
            float z1x = ballVel.x; // ball1.velocity.x
            float z1y = ballVel.y;       // ball1.velocity.y

            //Ball's Position
            float z2x = ballPos.x; // ball2.position.x
            float z2y = ballPos.y;       // ball2.position.y

            //Fielder's Position
            float z3x = fielderPos.x;
            float z3y = fielderPos.y;

            float satx = z2x - z3x;         // sat = static - target
            float saty = z2y - z3y;         // sat = static - target

            // a is the ball's squared speed minus the fielder's squared speed, so it is negative
            // whenever the fielder is faster than the ball.
            float a = z1x * z1x + z1y * z1y - fielderVel * fielderVel;
            float b = 2f * (z1x * satx + z1y * saty);
            float c = satx * satx + saty * saty;            // (Sx - Tx)*(Sx - Tx) + (Sy - Ty)*(Sy - Ty)

            float t1;
            float t2;
            uint solutionCount;
            QuadraticEquation quadraticEquation = new QuadraticEquation( a, b, c );
            t1 = t2 = 0;
            // Example: a ball standing still 10 units away and a fielder speed of 5 give a -25, b
            // 0 and c 100, with roots ±2.
            solutionCount = quadraticEquation.Solve(0.0f, out t1, out t2);
            // Roots are added as solved with no filtering, so negative times such as -2 in the
            // example above are returned too; no root gives an empty list.
            if( solutionCount == 1 )
            {
                times.Add( t1 );
            }
            if( solutionCount > 1 )
            {
                times.Add( t1 );
                times.Add( t2 );
            }

            return times;
        }
    }
}
