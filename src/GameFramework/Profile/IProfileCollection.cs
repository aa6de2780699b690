/*
 * A disposable set of profiles, read by index up to Count, that raises events when it becomes
 * ready, when a user signs in or out, when a profile is removed, when storage selection fails and
 * when the main user changes.
 */
using System;

namespace GameFramework.Profile
{
    public interface IProfileCollection : IDisposable
    {
        event Action OnReady;
        event Action<IProfile> OnSignIn;
        event Action<IProfile> OnSignOut;
        event Action<IProfile> OnProfileRemoved;
        event Action OnStorageSelectionFailure;
        event Action<Device> OnMainUserChanged;

        IProfile this[int i] { get; }

        int Count { get; }
        bool IsReady { get; }
        bool PendingDestruction { get; set; }
        bool IsMainUserProfileChangeAllowed { get; set; }

        void Execute();

        /// <summary>
        /// Takes the main user's Device and whether save games are allowed for the profiles
        /// retrieved.
        /// </summary>
        void RetrieveProfiles(Device mainDevice, bool saveGameAllowed);
    }
}
