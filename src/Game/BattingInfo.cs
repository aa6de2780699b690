/*
 * Pairs the bat-hit data and the AI batter data, both marked for debug-menu inspection; a new
 * instance leaves both properties null.
 */
using GameFramework.debug;

namespace Game
{
    public class BattingInfo
    {
        public BattingInfo()
        {
        }
        
        [DebugMenuInspect]
        public BatHitInfo BatHitInfo
        {
            get;
            set;
        }

        [DebugMenuInspect]
        public AiBatterInfo AiBatterInfo
        {
            get;
            set;
        }
    }
}
