/*
 * Singleton that creates one BattingInfo at construction and exposes it for reading; only this
 * class can replace it.
 */
using UnityEngine;

namespace Game.debug
{
    public class DebugInfo : Singleton<DebugInfo>
    {
        private DebugInfo()
        {
            this.BattingInfo = new BattingInfo();
        }

        public BattingInfo BattingInfo
        {
            get;
            private set;
        }
    }
}
