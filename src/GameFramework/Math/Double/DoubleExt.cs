/*
 * Double helpers for sign-preserving roots and comparisons with an absolute tolerance, 0.001 by
 * default.
 */
using System;

namespace GameFramework.Math.Double
{
    public static class DoubleExt
    {
        public static double SignedRoot(this double val, int root)
        {
            // An odd root keeps the sign, so SignedRoot(-8, 3) is -2. An even root drops it, so
            // SignedRoot(-16, 2) is 4.
            return (root % 2 == 0 ? 1 : System.Math.Sign(val)) * System.Math.Pow(System.Math.Abs(val), 1.0 / root);
        }

        public static bool AreGreaterThanOrEqual(this double v1, double v2, double epsilon = 0.001f)
        {
            // 0.9995 counts as at least 1.0 because the gap of 0.0005 is within the default
            // tolerance.
            return v1 > v2 || v1.AreEqual(v2, epsilon);
        }

        public static bool AreLessThanOrEqual(this double v1, double v2, double epsilon = 0.001f)
        {
            return v1 < v2 || v1.AreEqual(v2, epsilon);
        }

        public static bool AreEqual(this double v1, double v2, double epsilon = 0.001f)
        {
            return System.Math.Abs(v1 - v2) <= epsilon;
        }
    }
}
