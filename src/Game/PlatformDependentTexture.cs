/*
 * A platform-dependent texture holder with extra texture slots for each controller and an editor
 * device index. It converts to Texture through its base class.
 */
using UnityEngine;
using System;

namespace Game
{
    [Serializable]
    public class PlatformDependentTexture : PlatformDependentObject<Texture>
    {
        [SerializeField] protected Texture _executionerX = null;
        [SerializeField] protected Texture _LogitechDualAction = null;
        [SerializeField] protected Texture _LogitechF710 = null;
        [SerializeField] protected Texture _LogitechRumblePad2 = null;
        [SerializeField] protected Texture _MogaPro = null;
        [SerializeField] protected Texture _Ouya = null;
        [SerializeField] protected Texture _SpeedLink = null;
        [SerializeField] protected Texture _SteelSeries = null;

        #region editor propery
        public int DeviceIndex = 1;
        #endregion

        public static implicit operator Texture (PlatformDependentTexture obj)
        {
            // Upcasting first makes the return use the base class's conversion. Returning obj
            // directly would call this same operator again without end.
            PlatformDependentObject<Texture> baseObject = obj;
            return baseObject;
        }
    }
}
