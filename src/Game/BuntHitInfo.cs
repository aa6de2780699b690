/*
 * Adds the direction a bunt was aimed, kept for reporting.
 */
using GameFramework.debug;

namespace Game
{
    public class BuntHitInfo : BatHitInfo
    {
        [DebugMenuInspect("No name", "No Category")]
        public HitDirection HorizontalAiming { get; set; }
    }
}
