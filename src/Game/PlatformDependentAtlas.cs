/*
 * A platform-dependent atlas wrapper whose implicit conversion to UIAtlas always returns the
 * Windows slot.
 */
using UnityEngine;
using System;

namespace Game
{
    [Serializable]
    public class PlatformDependentAtlas : PlatformDependentObject<UIAtlas>
    {
        public static implicit operator UIAtlas(PlatformDependentAtlas obj)
        {
            return obj._windows;
        }
    }
}
