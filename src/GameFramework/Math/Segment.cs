/*
 * A straight segment stored as start, direction and length, with End and Displacement derived from
 * them and a nearest-point query clamped to the two ends.
 */
using UnityEngine;

namespace GameFramework.Math
{
    /// <summary>
    /// Line segment implementation
    /// </summary>
    public class Segment
    {
        /// <summary>
        /// Direction is stored as given, so End and Displacement are right only for a unit-length
        /// direction.
        /// </summary>
        public Segment(Vector3 origin, Vector3 direction, float length)
        {
            Start = origin;
            Direction = direction;
            Length = length;
        }

        public Segment(Vector3 start, Vector3 end)
        {
            Start = start;
            Direction = end - start;
            Length = Direction.magnitude;
            // Equal start and end give a length of 0, and this division leaves the direction not a
            // number.
            Direction /= Length;
        }

        public Vector3 Start
        {
            get;
            private set;
        }

        public Vector3 End
        {
            get { return Start + Displacement; }
        }

        public Vector3 Direction
        {
            get;
            private set;
        }

        public float Length
        {
            get;
            private set;
        }

        public Vector3 Displacement
        {
            get { return Direction*Length; }
        }

        /// <summary>
        /// Returns the closest point on the segment from point
        /// </summary>
        public Vector3 ClosestPoint(Vector3 point)
        {
            var x = point - Start;

            var xProjected = Vector3.Project(x, Direction);
            
            // For start (0,0,0) and end (10,0,0), the point (4,3,0) projects to (4,0,0), (-2,1,0)
            // clamps to Start and (12,0,0) clamps to End.
            if (Vector3.Dot(xProjected, Direction) <= 0)
            {
                return Start;
            }

            if (xProjected.sqrMagnitude >= Length*Length)
            {
                return End;
            }

            return Start + xProjected;
        }
    }
}
