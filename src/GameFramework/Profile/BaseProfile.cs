/*
 * Holds a user's name, device, guest flag and save flag; subclasses may change the name, device
 * and guest status are set only by the constructor, and trophy unlocking starts enabled.
 */
using UnityEngine;

namespace GameFramework.Profile
{
    public class BaseProfile : IProfile
    {
        public BaseProfile(string name, Device device, bool isGuest, bool isSaveEnabled)
        {
            Name = name;
            Device = device;
            IsGuest = isGuest;
            IsSaveEnabled = isSaveEnabled;
            CanUnlockTrophies = true;
        }

        public string Name
        {
            get; 
            protected set;
        }

        public Device Device
        {
            get; 
            private set;
        }

        public bool IsGuest
        {
            get; 
            private set;
        }

        public bool IsSaveEnabled
        {
            get; 
            set;
        }

        public bool CanUnlockTrophies
        {
            get; 
            set;
        }

        public bool IsLocalProfile
        {
            get
            {
                // Guests never count as local, whatever their device reports.
                return !IsGuest && Device.IsLocalUser();
            }
        }
        
    }
}
