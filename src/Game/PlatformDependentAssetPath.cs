using System;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Stores asset paths per platform and resolves them through the resource streamer.
    /// </summary>
    [Serializable]
    public class PlatformDependentAssetPath<T> where T : UnityEngine.Object
    {
        [SerializeField, GameFramework.ObjectPath(typeof(UnityEngine.Object))]
        private string _console;

        [SerializeField, GameFramework.ObjectPath(typeof(UnityEngine.Object))]
        private string _ps3;

        [SerializeField, GameFramework.ObjectPath(typeof(UnityEngine.Object))]
        private string _ps4;

        [SerializeField, GameFramework.ObjectPath(typeof(UnityEngine.Object))]
        private string _xbox360;

        [SerializeField, GameFramework.ObjectPath(typeof(UnityEngine.Object))]
        private string _xboxOne;

        [SerializeField, GameFramework.ObjectPath(typeof(UnityEngine.Object))]
        private string _mobile;

        [SerializeField, GameFramework.ObjectPath(typeof(UnityEngine.Object))]
        private string _android;

        [SerializeField, GameFramework.ObjectPath(typeof(UnityEngine.Object))]
        private string _iOS;

        public static implicit operator T(PlatformDependentAssetPath<T> obj)
        {
            // The console path is always replaced: the Android path is used when it is not empty,
            // otherwise the mobile path.
            var assetPath = obj._console; 

            if (!string.IsNullOrEmpty(obj._android))
            {
                assetPath = obj._android;
            }
            else
            {
                assetPath = obj._mobile;
            }

            UnityEngine.Object asset = null;

            // Strips the file extension for the resource lookup. A path without a '.' is
            // used as it is, and a null path throws.
            var extensionIndex = assetPath.LastIndexOf('.');
            var resourcePath = extensionIndex >= 0 ? assetPath.Substring(0, extensionIndex) : assetPath;
            ManagerSingleton<ResourceStreamer>.Instance.TryGetAsset(resourcePath, out asset);

            // A failed lookup yields null. An asset of a different type throws
            // InvalidCastException.
            return (T)asset;
        }
    }

    [Serializable]
    public class PlatformDependentTexturePath : PlatformDependentAssetPath<UnityEngine.Texture2D>
    {
    }
}
