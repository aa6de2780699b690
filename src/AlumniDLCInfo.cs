/*
 * Unlockable-content info whose base constructor always receives 0 and false.
 */
using Game;

public class AlumniDLCInfo : GameFramework.UnlockableContentInfo
{
    public AlumniDLCInfo() : base(0, false) {}
};
