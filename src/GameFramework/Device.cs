/*
 * Identifies where input comes from: four local Unity input devices numbered 0 to 3, then network
 * and AI.
 */
using UnityEngine;

namespace GameFramework
{
    public enum Device
    {
        Invalid = -1,

        UnityInputDevice1,
        UnityInputDevice2,
        UnityInputDevice3,
        UnityInputDevice4,
        /// <summary>
        /// LocalUserCount is 4 and NetworkDevice reuses that value, so Ai is 5 and Count is 6.
        /// </summary>
        LocalUserCount,

        NetworkDevice = LocalUserCount,
        Ai,
        Count
    }
}
