/*
 * Unlockable-content info whose base constructor always receives -1 and true.
 */
using Game;

namespace Game
{
    public class FullVersionInfo : GameFramework.UnlockableContentInfo
    {
        public FullVersionInfo() : base(-1,true) {}
    };
}
