/*
 * Loads every asset of an already-loaded bundle in two stages: first a special main asset that
 * lists the bundle's content paths, then one load task per path, run in parallel by the base
 * class. Loaded assets collect into a dictionary keyed by path, which is handed with the bundle to
 * the callback once the base reports success.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace GameFramework.Bundle
{
	public class AssetsLoadTask: TaskParallel
	{
		Dictionary<string, UnityEngine.Object> _assets;
		Action<AssetBundle, Dictionary<string, UnityEngine.Object>> _onAllAssetsLoaded;
		IAssetBundleProvider _assetBundleProvider;
		AssetBundle _assetBundle;
		SingleAssetLoadTask _mainAssetLoadingTask;
		string _bundlePath;
		
		public AssetsLoadTask(string bundlePath, IAssetBundleProvider assetBundleProvider, Action<AssetBundle, Dictionary<string, UnityEngine.Object>> onAllAssetsLoaded)
			: base(new List<Task>())
		{
			_assetBundleProvider = assetBundleProvider;
			_bundlePath = bundlePath;
			_assets = new Dictionary<string, UnityEngine.Object>();
			_onAllAssetsLoaded = onAllAssetsLoaded;
		}
		
		protected override void DoStart ()
		{
			base.DoStart ();
			
			// The provider must already hold its bundle when this task starts.
			_assetBundle = _assetBundleProvider.AssetBundle;
			_mainAssetLoadingTask = new SingleAssetLoadTask("__mainAsset__", _assetBundle , OnMainAssetLoaded, _bundlePath);
		}
		
		protected override Status DoExecute (float deltaTime)
		{
			Status ret = base.DoExecute(deltaTime);
			if ( null != _mainAssetLoadingTask )
			{
				_mainAssetLoadingTask.Execute(deltaTime);
				// While the main asset is loading, Running is forced, so the base result for the
				// still empty task list is ignored.
				ret = Status.Running;
			}
			else if( ret == Status.Succeeded )
			{
				_onAllAssetsLoaded(_assetBundleProvider.AssetBundle, _assets);
			}
			return ret;
		}
		
		private void OnMainAssetLoaded(string mainAssetPath, UnityEngine.Object asset)
		{
			_mainAssetLoadingTask = null;
			if ( null == asset )
			{
				return;
			}
			AssetBundleContent content = asset as AssetBundleContent;
			foreach(string assetPath in content.Content)
			{
				_tasks.Add(new SingleAssetLoadTask(assetPath, _assetBundle , OnAssetLoaded, _bundlePath));
			}
		}
		
		private void OnAssetLoaded(string assetPath, UnityEngine.Object asset)
		{
			if ( asset == null )
			{
				return;
			}
			// Dictionary.Add throws if the same path is added twice; null assets are skipped
			// above.
			_assets.Add(assetPath, asset);
		}
	}
}
