/*
 * A user profile: its name, owning Device, guest and local status, and settable flags for saving
 * and trophy unlocking.
 */
namespace GameFramework.Profile
{
    public interface IProfile
    {
        string Name { get; }
        Device Device { get; }
        bool IsGuest { get; }

        bool IsSaveEnabled { get; set; }
        bool IsLocalProfile { get; }
        bool CanUnlockTrophies { get; set; }
    }
}
