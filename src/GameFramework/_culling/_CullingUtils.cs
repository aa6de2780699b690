/*
 * Negates the vector components picked by the low three bits (1 for x, 2 for y, 4 for z), so
 * indices 0 to 7 give all eight sign patterns; 5 negates x and z.
 */
using UnityEngine;

namespace GameFramework._culling
{
    public static class _CullingUtils
    {
        public static Vector3 NegateComponentsSign(this Vector3 vector, int bitField)
        {
            var v = vector;
            if ((bitField & 1) != 0)
            {
                v.x *= -1;
            }

            if ((bitField & 2) != 0)
            {
                v.y *= -1;
            }

            if ((bitField & 4) != 0)
            {
                v.z *= -1;
            }

            return v;
        }
    }
}
