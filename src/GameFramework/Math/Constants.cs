/*
 * Shared float constants: two tolerances, the square root of two and its inverse, and a
 * meters-to-feet factor.
 */
namespace GameFramework.Math
{
    public static class Constants
    {
        public const float DistEpsilon          = 0.1f;
        public const float Epsilon              = 0.001f;
        public const float Pythagora            = 1.4142135f;
        public const float InversePythagora     = 0.70710677f;
        /// <summary>
        /// Multiply meters by this to get feet, so 10 m gives 32.8084 ft.
        /// </summary>
        public const float MetersToFt           = 3.28084f;
    }
}
