/*
 * Extension helpers for Vector3: distances, dropping one axis to get a Vector2, replacing one
 * component, a tolerant zero test, a uniform sphere sample and a string form.
 */
using GameFramework.Math.Float;
using UnityEngine;

namespace GameFramework
{
    public static class Vector3Ext
    {
        public static float DistanceTo(this Vector3 v1, Vector3 v2)
        {
            return Vector3.Distance(v1, v2);
        }

        /// <summary>
        /// Faster than calling SqrMagnitude on the result of a subtraction
        /// </summary>
        public static float SqrDistanceTo(this Vector3 v1, Vector3 v2)
        {
            return (v1 - v2).SqrMagnitude();
        }

        public static Vector2 ToVector2XZ(this Vector3 v)
        {
            return new Vector2(v.x, v.z);
        }

        public static Vector2 ToVector2XY(this Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        public static Vector2 ToVector2YZ(this Vector3 v)
        {
            return new Vector2(v.y, v.z);
        }

        public static Vector3 WithX(this Vector3 v, float x)
        {
            return new Vector3(x, v.y, v.z);
        }

        public static Vector3 WithY(this Vector3 v, float y)
        {
            return new Vector3(v.x, y, v.z);
        }

        public static Vector3 WithZ(this Vector3 v, float z)
        {
            return new Vector3(v.x, v.y, z);
        }

        public static bool IsZero(this Vector3 v)
        {
            // Each component must be within 0.00001 of zero, boundary included.
            return v.x.AreEqual(0, 0.00001f) && v.y.AreEqual(0, 0.00001f) && v.z.AreEqual(0, 0.00001f);
        }

        /// <summary>
        /// Computes a uniformly distributed point on a sphere of radius 1 and origin (0, 0, 0) in Cartesian coordinates
        /// </summary>
        public static Vector3 PointOnSphere(float u, float v)
        {
            // u and v are expected in 0 to 1; v outside that range makes Acos return NaN.
            var theta = 2*Mathf.PI*u;
            // Taking phi through Acos makes cos(phi) uniform over -1 to 1, which spreads points
            // evenly by area; v = 1 gives phi = 0 and the pole (0, 1, 0).
            var phi = Mathf.Acos(2*v - 1);

            var xp = Mathf.Sin(phi)*Mathf.Cos(theta);
            var yp = Mathf.Cos(phi);
            var zp = Mathf.Sin(phi)*Mathf.Sin(theta);

            return new Vector3(xp, yp, zp);
        }

        public static string ToString(object o)
        {
            // Unboxing throws if o is null or not a boxed Vector3.
            var vec = (Vector3)o;
            return "(" + vec.x + ", " + vec.y + ", " + vec.z + ")";
        }
    }
}
