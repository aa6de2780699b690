/*
 * Tracks one asset bundle for the resource streamer: its paths, load status, reference count and
 * loaded assets. Status starts at Requested and becomes Loaded through SetLoaded. The load and
 * unload events pass AssetBundlePath to every subscriber.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameFramework;

namespace Game.Imp
{
	public class _BundleInfo
	{
		/// <summary>
		/// AssetBundle and Assets stay null until SetLoaded runs.
		/// </summary>
		public _BundleInfo(string assetBundlePath, string externalName) {
			RefCounted = new RefCounted<_BundleInfo>(this);
			
			AssetBundlePath = assetBundlePath;
			ExternalName = externalName;
			AssetBundle = null;
			Assets = null;
			Status = eBundleStatus.Requested;
		}
		
		public string AssetBundlePath { get; private set; }
		public string ExternalName { get; private set; }
		public AssetBundle AssetBundle { get; private set; }
		public Dictionary<string, UnityEngine.Object> Assets { get; private set; }
		public RefCounted<_BundleInfo> RefCounted { get; private set; }
		public eBundleStatus Status { get; set; }
		
		public void SendOnLoadEvent(RequestBundleResult result) { OnAssetBundleLoaded(AssetBundlePath, result); }
		public void SendOnUnloadEvent(ReleaseBundleResult result) { OnAssetBundleUnloaded(AssetBundlePath, result); }
		
		public void SetLoaded(AssetBundle assetBundle, Dictionary<string, UnityEngine.Object> assets) {
			AssetBundle = assetBundle;
			Assets = assets;
			Status = eBundleStatus.Loaded;
		}
		
		/// <summary>
		/// Both events start with an empty handler, so the Send methods can raise them with no
		/// subscribers attached.
		/// </summary>
		public event Action<string, RequestBundleResult> OnAssetBundleLoaded = (a,b) => {};
		public event Action<string, ReleaseBundleResult> OnAssetBundleUnloaded = (a,b) => {};
	}
}
