/*
 * Ties one streamed object's availability to an asset bundle held through the ResourceStreamer
 * singleton. Load requests the bundle, the streamer's callback marks the proxy loaded and reports
 * it to the owner, and Unload releases the bundle. IsRequested guards both directions, so repeated
 * Load calls make one request and Unload releases only a bundle this proxy requested.
 */
using System;
using UnityEngine;

namespace Game
{
    public class StreamedObjectProxy : IDisposable, IProxy
    {
        public StreamedObjectProxy(StreamedObject streamedObject, GameFramework.Bundle.BundlePath bundlePath, Action<StreamedObjectProxy> onObjectLoaded)
        {
            _streamedObject = streamedObject;
            _onObjectLoaded = onObjectLoaded;
            _bundlePath = bundlePath;
            IsRequested = false;
            IsLoaded = false;
        }

        public UnityEngine.Object Object { get { return _streamedObject.Object; } }

        public bool IsRequested { get; private set; }
        public bool IsLoaded { get; private set; }

        public string objectPath { get { return _streamedObject.AssetPath; } }

        /// <summary>
        /// Unload runs first because it still needs _bundlePath. After the fields are cleared,
        /// Object and objectPath dereference null, so the proxy cannot be used again.
        /// </summary>
        public void Dispose()
        {
            Unload();

            // Drops all the References
            _streamedObject = null;
            _onObjectLoaded = null;
            _bundlePath = null;
        }

        public void Load()
        {
            if (!IsRequested)
            {
                IsRequested = true;

                ManagerSingleton<ResourceStreamer>.Instance.RequestAssetBundle(_bundlePath, OnBundleLoaded);
            }
        }

        public void Unload()
        {
            IsLoaded = false;

            if (IsRequested)
            {
                IsRequested = false;

                // The release is skipped when the streamer is not valid or no longer tracks this
                // bundle path.
                if (ManagerSingleton<ResourceStreamer>.IsValid() && ManagerSingleton<ResourceStreamer>.Instance.IsBundleLoadedOrRequested(_bundlePath))
                {
                    ManagerSingleton<ResourceStreamer>.Instance.ReleaseAssetBundle(_bundlePath);
                }
            }
        }

        private void OnBundleLoaded(string bundlePath, RequestBundleResult result)
        {
            // A callback arriving after Unload sees IsRequested false and is ignored, so a late
            // load never marks an unloaded proxy as loaded; a failed result also leaves IsLoaded
            // false and the owner is not notified.
            if (IsRequested && result == RequestBundleResult.Succeeded)
            {
                IsLoaded = true;

                _onObjectLoaded(this);
            }
        }

        private GameFramework.Bundle.BundlePath _bundlePath;
        private Action<StreamedObjectProxy> _onObjectLoaded;
        private StreamedObject _streamedObject;
    }
}
