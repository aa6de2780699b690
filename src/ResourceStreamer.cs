/*
 * Loads asset bundles on demand with reference counts and serves their assets by asset path. Each
 * full bundle path maps to a _BundleInfo. A first request starts BundleLoader, which Update
 * advances each frame and which reports through OnBundleLoaded, where the assets join one table
 * shared by all bundles. Releasing the last reference unloads a loaded bundle, or marks a loading
 * one PendingDeletion so it is unloaded once its load ends. The object persists across scene
 * loads.
 */
using System;
using System.Collections.Generic;
using GameFramework.Bundle;
using GameFramework;
using UnityEngine;
using Game;
using Game.Imp;


public class ResourceStreamer : ManagerSingleton<ResourceStreamer> {

	const string kBundleRoot = "Bundles";
	[NonSerialized] public string kBundleDirectory;
	
	Dictionary<string, _BundleInfo> _loadedBundles;
	Dictionary<string, UnityEngine.Object> _loadedAssets;
	BundleLoader _bundleLoader;
	
	/// <summary>
	/// A repeated request adds a reference and subscribes the callback. The callback also runs at
	/// once if the bundle is loaded, and it stays subscribed afterwards. A request for a bundle
	/// marked PendingDeletion sets it back to Requested, so the finished load is kept.
	/// </summary>
	public void RequestAssetBundle(BundlePath bundlePath, Action<string, RequestBundleResult> onRequestCompleted) {
		_BundleInfo bundleInfo;
		var fullPath = bundlePath.FullPath;
		if(!_loadedBundles.TryGetValue(fullPath, out bundleInfo)) {
			bundleInfo = new _BundleInfo (bundlePath.FullPath, bundlePath.BundleRelativePath);
			bundleInfo.OnAssetBundleLoaded += onRequestCompleted;
			_loadedBundles.Add(fullPath, bundleInfo);
			_bundleLoader.LoadBundle(bundlePath);
		}
		else {
			bundleInfo.RefCounted.Acquire();
			if(bundleInfo.Status == eBundleStatus.PendingDeletion) { bundleInfo.Status = eBundleStatus.Requested; } // Reset the demand to delete the bundle
			bundleInfo.OnAssetBundleLoaded += onRequestCompleted;
			if(bundleInfo.Status == eBundleStatus.Loaded) onRequestCompleted(fullPath, RequestBundleResult.Succeeded);
		}
	}
	
	public void ReleaseAssetBundle(BundlePath bundlePath, Action<string, ReleaseBundleResult> onReleaseCompleted = null) {
		_BundleInfo bundleInfo;
		var fullPath = bundlePath.FullPath;
		if(_loadedBundles.TryGetValue(fullPath, out bundleInfo)) {
			
			bundleInfo.RefCounted.Release();
			// While other references remain, the callback runs at once and nothing else changes.
			if(bundleInfo.RefCounted.Count <= 0) {
				if(onReleaseCompleted != null) bundleInfo.OnAssetBundleUnloaded += onReleaseCompleted;
				// A bundle that is still loading is only marked here; OnBundleLoaded later unloads
				// it and raises the unload event with the callback added above.
				if(bundleInfo.Status == eBundleStatus.Requested) {
					bundleInfo.Status = eBundleStatus.PendingDeletion;
				}
				else {
					_loadedAssets.Remove(bundleInfo.Assets);
					bundleInfo.AssetBundle.Unload(true);
					
					_loadedBundles.Remove(fullPath);
					bundleInfo.SendOnUnloadEvent(ReleaseBundleResult.Succeeded);
				}
			}
			else if(onReleaseCompleted != null) {
				onReleaseCompleted(fullPath, ReleaseBundleResult.Succeeded);
			}
		}
		else if(onReleaseCompleted != null) {
			onReleaseCompleted(fullPath, ReleaseBundleResult.Succeeded);
		}
	}

	public bool IsBundleLoadedOrRequested(BundlePath bundlePath) {
		bool found = false;
		if(bundlePath != null) {
			_BundleInfo bundleInfo;
			if(_loadedBundles.TryGetValue(bundlePath.FullPath, out bundleInfo)) {
				// A PendingDeletion bundle counts as absent, as does a null path.
				found = bundleInfo.Status == eBundleStatus.Loaded || bundleInfo.Status == eBundleStatus.Requested;
			}
		}
		return found;
	}

	public UnityEngine.Object GetAsset(string assetPath) {
		UnityEngine.Object obj;
		if(!_loadedAssets.TryGetValue(assetPath, out obj)) { 
			obj = null; 
		}
		return obj;
	}

	public bool TryGetAsset(string assetPath, out UnityEngine.Object asset) {
		return _loadedAssets.TryGetValue(assetPath, out asset);
	}

	public bool TryGetAsset<T>(string assetPath, out T asset) where T : UnityEngine.Object {
		asset = null;
		UnityEngine.Object obj;
		if(_loadedAssets.TryGetValue(assetPath, out obj)) {
			// Returns false both when the path is unknown and when the stored asset is not a T.
			asset = obj as T;
		}
		return asset != null;
	}

	protected override void Awake() {
		base.Awake();
		var platformDirectory = "Android/";

		var streamingAssetPath = Application.streamingAssetsPath;

        kBundleDirectory = streamingAssetPath + "/" + kBundleRoot + "/" + platformDirectory;

		DontDestroyOnLoad(gameObject);

		_loadedBundles = new Dictionary<string, _BundleInfo>();
		_loadedAssets = new Dictionary<string, UnityEngine.Object>();
		_bundleLoader = new BundleLoader();
		_bundleLoader.OnLoaded += OnBundleLoaded;
    }

    protected override void DoDestroy()
    {
		_bundleLoader.OnLoaded -= OnBundleLoaded;
        base.DoDestroy ();
    }

	void Update() {
		_bundleLoader.Execute(Time.deltaTime);		
	}
	
	void OnBundleLoaded(string fullBundlePath, AssetBundle assetBundle, Dictionary<string, UnityEngine.Object> assets, BundleLoader.ErrorCode error) {
		_BundleInfo bundleInfo;
		if(_loadedBundles.TryGetValue(fullBundlePath, out bundleInfo)) {
			if(error == BundleLoader.ErrorCode.Success) {
				// The last reference went away during loading. Load callbacks get Cancelled, the
				// bundle is unloaded and dropped, and then release callbacks get Succeeded.
				if(bundleInfo.Status == eBundleStatus.PendingDeletion) {
					bundleInfo.SendOnLoadEvent(RequestBundleResult.Cancelled);
					assetBundle.Unload(true);
					_loadedBundles.Remove(fullBundlePath);
					bundleInfo.SendOnUnloadEvent(ReleaseBundleResult.Succeeded);
				}
				else {
					bundleInfo.SetLoaded(assetBundle, assets);					
					foreach(var kvp in assets) {
						// The indexer overwrites, so an asset path already supplied by another
						// bundle now points at this bundle's object.
						_loadedAssets[kvp.Key] = kvp.Value;
					}
					bundleInfo.SendOnLoadEvent(RequestBundleResult.Succeeded);
				}
			}
			else {
				// A failed load notifies Failed and forgets the bundle, so a later request starts
				// a fresh load.
				bundleInfo.SendOnLoadEvent(RequestBundleResult.Failed);
				_loadedBundles.Remove(fullBundlePath);
				if(assetBundle != null) { assetBundle.Unload(true); }
			}
		}
		else {
			if(assetBundle != null) { assetBundle.Unload(true); }
		}
	}
}

[Serializable]
public class StreamedObject : ScriptableObject {
	/// <summary>
	/// The path is looked up on each access, so this is null until a bundle holding that asset has
	/// loaded.
	/// </summary>
	public UnityEngine.Object Object { get { return ManagerSingleton<ResourceStreamer>.Instance.GetAsset(AssetPath); } }

	[SerializeField] public string AssetPath = string.Empty;
}
