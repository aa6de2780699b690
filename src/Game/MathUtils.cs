/*
 * Stateless numeric helpers: a signed cube root, a 2D segment intersection test, and a Box-Muller
 * normal sample built from two uniform values.
 */
using System.Runtime;
using UnityEngine;

namespace Game
{
    public class MathUtils
    {
        public static float CubeRt(float value)
        {
            // Pow with exponent 1/3 gives NaN for negative bases, so the sign is split off: -8
            // gives -(8^(1/3)) = -2.
            return Mathf.Sign(value)*Mathf.Pow(Mathf.Abs(value), 1.0f/3.0f);
        }

        /// <summary>
        /// Checks by sign comparisons, without division, that both intersection parameters lie in
        /// [0, 1]. Parallel segments return false, and touching endpoints count as a crossing. For
        /// (0,0)-(2,2) against (0,2)-(2,0): ua = -8, ub = -4 and u = -4, both ratios are 0.5, so
        /// the result is true.
        /// </summary>
        public static bool LineIntersect2d(Vector2 l1p1, Vector2 l1p2, Vector2 l2p1, Vector2 l2p2)
        {
            Vector2 l1;
            Vector2 l2;
            Vector2 d;
            float ua;
            float ub;
            float u;

            l1 = l1p2 - l1p1;
            l2 = l2p1 - l2p2;
            d = l1p1 - l2p1;

            ub = l2.y * d.x - l2.x * d.y;
            ua = l1.y * l2.x - l1.x * l2.y;
            u = l1.x * d.y - l1.y * d.x;

            float ub2;
            ub2 = ua;

            if (ua == 0f || ub2 == 0f)
            {
                return false;
            }

            if (ua > 0)
            {
                if (ub < 0 || ub > ua)
                    return false;
            }
            else
            {
                if (ub > 0 || ub < ua)
                    return false;
            }

            if (ub2 > 0)
            {
                if (u < 0 || u > ub2)
                    return false;
            }
            else
            {
                if (u > 0 || u < ub2)
                    return false;
            }

            return true;
        }

        public static float BoxMuller(float random1, float random2, float average, float standardDeviation)
        {
            // Keeping random1 above zero keeps the natural log finite.
            random1 = Mathf.Max(random1, Mathf.Epsilon);

            return average + standardDeviation * Mathf.Sqrt(-2f * Mathf.Log(random1, (float)System.Math.E)) * Mathf.Sin(random2 * 2f * Mathf.PI);
        }
    }
}
