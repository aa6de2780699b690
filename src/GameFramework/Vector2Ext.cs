using UnityEngine;

namespace GameFramework
{
    public static class Vector2Ext
    {
        public static float DistanceTo(this Vector2 v1, Vector2 v2)
        {
            return Vector2.Distance(v1, v2);
        }

        /// <summary>
        /// Faster than calling SqrMagnitude on the result of a subtraction
        /// </summary>
        public static float SqrDistanceTo(this Vector2 v1, Vector2 v2)
        {
            return (v1 - v2).SqrMagnitude();
        }

        // |a x b| = |a| * |b| * sin(theta); 
        // if we consider that our vectors a and b are in the same plane, 
        // the vector resulting from the cross product is in the same 
        // direction as z
        public static float Cross(this Vector2 v1, Vector2 v2)
        {
            // This is the z component of the 3D cross product. It is positive when v2 is
            // counterclockwise from v1, so (1,0) x (0,1) = 1.
            return v1.x * v2.y - v2.x * v1.y;
        }

        public static Vector2 Project(this Vector2 v1, Vector2 v2)
        {
            // A zero v2 divides by zero.
            return Vector2.Dot(v1, v2) / v2.sqrMagnitude * v2;
        }

        public static Vector3 ToVector3XZ(this Vector2 v)
        {
            return new Vector3(v.x, 0, v.y);
        }

        public static Vector3 ToVector3XY(this Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }

        /// <summary>
        /// Returns a vector normal to this one (Rotated 90 degrees clockwise)
        /// </summary>
        public static Vector2 Right(this Vector2 v)
        {
            // (x, y) becomes (y, -x). For example, (0, 1) becomes (1, 0).
            return new Vector2(v.y, -v.x);
        }

        public static Vector2 Left(this Vector2 v)
        {
            return -v.Right();
        }

        public static Vector2 Rotate(this Vector2 v, float degrees)
        {
            // Positive degrees rotate counterclockwise. For example, (1, 0) rotated by 90 gives
            // (0, 1), up to float error.
            var rad = degrees*Mathf.Deg2Rad;
            var sin = Mathf.Sin(rad);
            var cos = Mathf.Cos(rad);

            var x = v.x;
            var y = v.y;

            return new Vector2(cos*x - sin*y, sin*x + cos*y);
        }

        public static Vector2 RotateRadians(this Vector2 v, float radians)
        {
            var sin = Mathf.Sin(radians);
            var cos = Mathf.Cos(radians);

            var x = v.x;
            var y = v.y;

            return new Vector2(cos*x - sin*y, sin*x + cos*y);
        }
    }
}
