/*
 * Holds per-platform variants of one Unity asset and picks one of them through an implicit
 * conversion to T. ClearConsoleData empties several desktop and console slots. The conversion
 * reads only the Android, mobile and console slots, plus the high-quality Android and mobile slots
 * when the quality is High.
 */
using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class PlatformDependentObject<T> where T : UnityEngine.Object
    {
        [SerializeField]
        protected T _windows;

        [SerializeField]
        protected T _macOSX;

        [SerializeField]
        protected T _console;

        [SerializeField]
        protected T _ps3;

        [SerializeField]
        protected T _ps4;

        [SerializeField]
        protected T _xbox360;

        [SerializeField]
        protected T _xboxOne;

        [SerializeField]
        private T _mobile;

        [SerializeField]
        private T _android;

        [SerializeField]
        private T _iOS;

        [SerializeField]
        private T _mobileHighQuality;

        [SerializeField]
        private T _androidHighQuality;

        [SerializeField]
        private T _iOSHighQuality;

        /// <summary>
        /// Leaves _ps3, _xbox360 and every mobile slot in place. Once _console is null, the
        /// conversion can no longer fall back to it.
        /// </summary>
        public void ClearConsoleData()
        {
            _windows = null;
            _xboxOne = null;
            _console = null;
            _ps4 = null;
            _macOSX = null;
        }

        public static implicit operator T(PlatformDependentObject<T> obj)
        {
            // The order of choice is Android high quality, then mobile high quality (both only at
            // High quality), then Android. After that comes console, used only when mobile is
            // missing and with a warning, and otherwise mobile, which may itself be null.
            if (QualityManager.GetCurrentQuality() == QualityManager.eQuality.High)
            {
                if (obj._androidHighQuality != null)
                    return obj._androidHighQuality;
                if (obj._mobileHighQuality != null)
                    return obj._mobileHighQuality;
            }

            if (obj._android != null)
                return obj._android;

            if (obj._mobile == null && obj._console != null)
            {
                Debug.LogWarning("Missing mobile asset, using console version of " + obj._console);
                return obj._console;
            }

            return obj._mobile;
        }
    }

    [Serializable]
    public class PlatformDependentGameObject : PlatformDependentObject<GameObject>
    {
    }
}
