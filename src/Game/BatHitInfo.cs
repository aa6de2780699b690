/*
 * Carries the measured result of one bat-ball contact (hit type, quality, launch angles and exit
 * speed), each shown in the debug menu inspector.
 */
using GameFramework.debug;

namespace Game
{
    public class BatHitInfo
    {
        [DebugMenuInspect("No name", "No Category")]
        public eHitType HitType { get; set; }

        [DebugMenuInspect("No name", "No Category")]
        public HitQuality HitQuality { get; set; }

        /// <summary>
        /// Written in degrees by the bunt calculator.
        /// </summary>
        [DebugMenuInspect("No name", "No Category")]
        public float VerticalLaunchAngle { get; set; }

        [DebugMenuInspect("No name", "No Category")]
        public float HorizontalLaunchAngle { get; set; }

        [DebugMenuInspect("No name", "No Category")]
        public float SpeedOffBat { get; set; }
    }
}
