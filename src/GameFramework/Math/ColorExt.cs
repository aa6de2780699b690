/*
 * Builds Unity colors from 0–255 channel values or from a packed 0xRRGGBB integer; alpha is always
 * 1.
 */
using UnityEngine;

namespace GameFramework.Math
{
    public static class ColorExt
    {
        public static Color Create(int r, int g, int b)
        {
            return new Color(r / 255f, g / 255f, b / 255f);
        }

        public static Color Create(uint hex)
        {
            // 0x3366FF gives r 51, g 102, b 255, so the color is (0.2, 0.4, 1); bits above the low
            // 24 are ignored.
            var r = (int)(hex & 0xff0000) >> 16;
            var g = (int)(hex & 0xff00) >> 8;
            var b = (int)(hex & 0xff);
            return Create(r, g, b);
        }
    }
}
