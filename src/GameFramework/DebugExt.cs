/*
 * Draws a debug marker for a point as three crossing segments, one per axis, each of length size
 * centered on the point, via Debug.DrawLine with depth testing off so it shows through geometry.
 * The two shorter overloads carry Conditional("ENABLE_WARNINGS"), so calls to them are dropped at
 * compile time unless that symbol is defined; the full overload is always kept. With size 1 each
 * segment runs from −0.5 to +0.5 around the point.
 */
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

namespace GameFramework
{
    static class DebugExt
    {
        private static Color defaultColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        private static float defaultPointSize = 1.0f;

        [Conditional("ENABLE_WARNINGS")]
        public static void DrawPoint(Vector3 point)
        {
            DrawPoint(point, defaultPointSize, defaultColor);
        }

        [Conditional("ENABLE_WARNINGS")]
        public static void DrawPoint(Vector3 point, float size)
        {
            DrawPoint(point, size, defaultColor);
        }

        public static void DrawPoint(Vector3 point, float size, Color color, float duration = 0.0f)
        {
            float halfSize = size / 2.0f;

            Vector3 start = point;
            start.x += halfSize;
            Vector3 end = point;
            end.x -= halfSize;
            Debug.DrawLine(start, end, color, duration, false);

            start = point;
            start.y += halfSize;
            end = point;
            end.y -= halfSize;
            Debug.DrawLine(start, end, color, duration, false);

            start = point;
            start.z += halfSize;
            end = point;
            end.z -= halfSize;
            Debug.DrawLine(start, end, color, duration, false);
        }
    }
}
