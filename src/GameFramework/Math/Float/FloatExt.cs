using UnityEngine;

namespace GameFramework.Math.Float
{
    public static class FloatExt
    {
       
        /// <summary>
        /// Returns root of val, returns positive or negative root based on sign of val
        /// </summary>
        /// <param name="val">val to calculate</param>
        /// <param name="root">root. This must be >= 1, otherwise the result is undefined</param>
        /// <returns>root of val</returns>
        public static float SignedRoot(float val, int root)
        {
            // Odd roots take the root of |val| and reapply the sign, so SignedRoot(-8, 3) is -2.
            // Even roots do the same, so SignedRoot(-4, 2) is -2.
            return Mathf.Sign(val) * Mathf.Pow(Mathf.Abs(val), 1.0f/(float) root);
        }

        ///<summary>Returns true if v1 is greater than or equal to v2 within an epsilon tolerance</summary>
        ///<param name="v2">Value to compare against</param>
        ///<param name="epsilon">within tolerance</param>
        ///<returns>true if they are within epsilon</returns>
        public static bool AreGreaterThanOrEqual(this float v1, float v2, float epsilon = 0.001f)
        {
            // A v1 just below v2 but within epsilon also passes. For example, 0.9995 against 1 is
            // true.
            return v1 > v2 || AreEqual(v1, v2, epsilon);
        }

        ///<summary>Returns true if v1 is less than or equal to v2 within an epsilon tolerance</summary>
        ///<param name="v2">Value to compare against</param>
        ///<param name="epsilon">within tolerance</param>
        ///<returns>true if they are within epsilon</returns>
        public static bool AreLessThanOrEqual(this float v1, float v2, float epsilon = 0.001f)
        {
            return v1 < v2 || AreEqual(v1, v2, epsilon);
        }

        ///<summary>Approximate comparison of floats, returns true if they are within an epsilon tolerance</summary>
        ///<param name="v2">Value to compare against</param>
        ///<param name="epsilon">within tolerance</param>
        ///<returns>true if they are within epsilon</returns>
        public static bool AreEqual(this float v1, float v2, float epsilon=0.001f)
        {
            // The bound is inclusive. A NaN operand always compares false.
            return Mathf.Abs(v1 - v2) <= epsilon;
        }
    }
}
