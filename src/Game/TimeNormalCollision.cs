/*
 * Plain data holder that pairs a time, a 2D normal, a height and the colliding LineSegment edge;
 * the constructor fills every field, and all stay publicly writable.
 */
using UnityEngine;
using GameFramework;

namespace Game
{
    public class TimeNormalCollision
    {
        public float Time;
        public Vector2 Normal;
		public float Height;
        public LineSegment CollidingEdge;

        public TimeNormalCollision( float time, Vector2 normal, float height, LineSegment col )
        {
            Time = time;
            Normal = normal;
            Height = height;
            CollidingEdge = col;
        }
    }
}
