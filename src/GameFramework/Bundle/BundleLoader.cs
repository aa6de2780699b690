using System;
using UnityEngine;
using System.Collections.Generic;

namespace GameFramework.Bundle
{
	/// <summary>
	/// Load all the bundle and asset synchronous, one by one.
	/// </summary>
	public class BundleLoader 
	{
		AssetBundleCreateRequest _assetBundleCreateRequest;

	    // Asset bundle loader has a terrible performance when error happens so we don't want to try to load all bundles again when error happens.
        Queue<SingleBundleLoader> _loaderQueue;

        public enum ErrorCode
        {
            Success = 0,
            Failure = 1
        }

        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check.
        /// </summary>
        public event Action<string, AssetBundle, Dictionary<string, UnityEngine.Object>, ErrorCode> OnLoaded = (a, b, c, d) => { };

		public BundleLoader ()
		{
            _loaderQueue = new Queue<SingleBundleLoader>();
		}

		/// <summary>
		/// Only the queue head runs, so bundles load one at a time in request order. OnLoaded fires
		/// on success and failure alike, and a full collection follows each finished bundle.
		/// </summary>
		public void Execute(float deltaTime)
		{
            if (_loaderQueue.Count > 0)
            {
                SingleBundleLoader loader = _loaderQueue.Peek();
                Task.Status result = loader.Execute(deltaTime);
                if (Task.Status.Running != result)
                {
                    OnLoaded(loader.AssetBundlePath.FullPath, loader.AssetBundle, loader.Assets, result == Task.Status.Succeeded ? ErrorCode.Success : ErrorCode.Failure);
                    _loaderQueue.Dequeue();
                    loader = null;
                    GC.Collect();
                }
            }
		}
            
		public void LoadBundle(BundlePath bundlePath)
		{
            _loaderQueue.Enqueue(new SingleBundleLoader(bundlePath));
		}
	}
}
