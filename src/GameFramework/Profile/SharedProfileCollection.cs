/*
 * Abstract profile collection whose own RetrieveProfiles signs in no profile and leaves readiness
 * unchanged.
 */
using UnityEngine;

namespace GameFramework.Profile
{
    public abstract class SharedProfileCollection : BaseProfileCollection
    {
        protected SharedProfileCollection()
        {
        }

        public override void RetrieveProfiles(Device mainDevice, bool saveAllowed)
        {
            
        }
    }
}
