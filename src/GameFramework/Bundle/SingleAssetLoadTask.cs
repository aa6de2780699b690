using System;
using UnityEngine;

namespace GameFramework.Bundle
{
	/// <summary>
	/// Loads one asset of a bundle asynchronously and hands it to the callback with its path; the
	/// callback gets null when the bundle lacks the asset.
	/// </summary>
	public class SingleAssetLoadTask: Task
	{
		string _assetPath;
		AssetBundle _assetBundle;
		Action<string, UnityEngine.Object> _onAssetLoaded;
		string _bundlePath;
		AssetBundleRequest _request;

		public SingleAssetLoadTask(string assetPath, AssetBundle assetBundle, Action<string, UnityEngine.Object> onAssetLoaded, string bundlePath)
		{
			_assetPath = assetPath;
			_assetBundle = assetBundle;
			_onAssetLoaded = onAssetLoaded;
			_bundlePath = bundlePath;
		}

		protected override void DoStart ()
		{
			base.DoStart ();
			// Without a bundle there is nothing to load: the callback then gets null.
			_request = _assetBundle != null ? _assetBundle.LoadAssetAsync(_assetPath) : null;
		}

		protected override Status DoExecute (float deltaTime)
		{
			base.DoExecute(deltaTime);
			if ( _request != null && !_request.isDone )
			{
				return Status.Running;
			}
			UnityEngine.Object asset = _request != null ? _request.asset : null;
			if ( asset == null )
			{
				Debug.LogError("Asset " + _assetPath + " not found in bundle " + _bundlePath);
			}
			_onAssetLoaded(_assetPath, asset);
			return Status.Succeeded;
		}
	}
}
