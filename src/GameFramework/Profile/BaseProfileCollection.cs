/*
 * Keeps the list of signed-in profiles and the events that report changes to it. Subclasses
 * implement RetrieveProfiles, fill the list through SignIn and SignOut, and set IsReady; until
 * IsReady turns true, sign-ins and sign-outs change the list without raising events, and turning
 * it true raises OnReady. Dispose sets IsReady back to false without any event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameFramework.Profile
{
    public abstract class BaseProfileCollection : IProfileCollection, IEnumerable<IProfile>
    {
        #region IProfile EVENTS

        /// <summary>
        /// Each event starts with an empty handler, so raising it needs no null check even with no
        /// subscribers.
        /// </summary>
        public event Action OnReady = delegate { };
        public event Action<IProfile> OnSignIn = delegate { };
        public event Action<IProfile> OnSignOut = delegate { };
        public event Action<IProfile> OnProfileRemoved = delegate { };
        public event Action OnStorageSelectionFailure = delegate { };
        public event Action<Device> OnMainUserChanged = delegate { };

        #endregion

        /// <summary>
        /// Asynchronous method that fetches all user profiles as well as the saved data (if applicable)
        /// At the end when everything is loaded, we can sign in the main user (the user holding the 'A' button)
        /// </summary>
        public abstract void RetrieveProfiles(Device mainDevice, bool saveAllowed);

        
        public BaseProfileCollection()
        {
            _profiles = new List<IProfile>();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #region IProfileCollection

        /// <summary>
        /// An index outside 0 to Count - 1 throws, as List indexing does.
        /// </summary>
        public IProfile this[int i]
        {
            get { return _profiles[i]; }
        }

        public int Count
        {
            get { return _profiles.Count; }
        }

        public bool IsReady
        {
            get
            {
                return _isReady;
            }
            protected set
            {
                // Only a false-to-true change raises OnReady; setting true again is silent.
                if (_isReady != value)
                {
                    _isReady = value;
                    if (_isReady)
                    {
                        OnReady();
                    }
                }
            }
        }

        public virtual bool PendingDestruction { get; set; }
        public bool IsMainUserProfileChangeAllowed { get; set; }

        #endregion

        /// <summary>
        /// Calls to this method are dropped unless the DEBUG_DELEGATE symbol is defined.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG_DELEGATE")]
        private void TrackDelegates()
        {
           
        }

        #region IDisposable

        public virtual void Dispose()
        {
            IsReady = false;
        }

        #endregion

        /// <summary>
        /// Returns the first profile whose Device equals the given one by ==, or null when none
        /// match or the list is empty.
        /// </summary>
        public IProfile FindProfile(Device device)
        {
            for (int i = 0; i < Count; ++i)
            {
                var profile = this[i];
                if (profile.Device == device)
                {
                    return profile;
                }
            }

            return null;
        }

        #region IEnumerable<IProfile> members

        public IEnumerator<IProfile> GetEnumerator()
        {
            return _profiles.GetEnumerator();
        }
        #endregion

        #region Sign In / Sign Out

        protected virtual void SignIn(IProfile profile)
        {
            // The profile is added even before the collection is ready; only the event waits on
            // IsReady, and adding the same profile twice keeps both entries.
            _profiles.Add(profile);
            if (IsReady)
            {
                OnSignIn(profile);
            }	
        }

        protected virtual void SignOut(IProfile profile)
        {
            // Remove drops only the first matching entry, and OnSignOut is raised even if the
            // profile was not in the list.
            _profiles.Remove(profile);
            if (IsReady)
            {
                OnSignOut(profile);
            }
        }

        #endregion
        
        protected void StorageSelectionFailure()
        {
            OnStorageSelectionFailure();
        }

        protected void DispatchOnMainUserChanged(Device device)
        {
            OnMainUserChanged(device);
        }

        #region IUpdatable

        public virtual void Execute() { }

        #endregion

        #region Private members

        private bool _isReady;
        private List<IProfile> _profiles;

        #endregion
    }
}
