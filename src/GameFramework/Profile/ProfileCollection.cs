/*
 * Signs in one guest profile bound to the first Unity input device and marks the collection ready.
 */
using UnityEngine;

namespace GameFramework.Profile
{
    public class ProfileCollection : BaseProfileCollection
    {
        public ProfileCollection()
        {
        }

        /// <summary>
        /// The main device argument is ignored; only saveAllowed reaches the profile.
        /// </summary>
        public override void RetrieveProfiles(Device mainDevice, bool saveAllowed)
        {
            SignIn(new Profile(Localization.Get("id_login_guest"), Device.UnityInputDevice1, false,
                               saveAllowed));
            IsReady = true;
        }
    }

    public static class ProfileCollectionFactory
    {
        /// <summary>
        /// Both arguments are ignored; each call returns a new ProfileCollection.
        /// </summary>
        public static IProfileCollection Create(string gameIdentifier, ulong saveGameSize)
        {
            return new ProfileCollection();
        }
    }
}
