using System.Collections.Generic;
using UnityEngine;

namespace GameFramework.Bundle
{
	/// <summary>
	/// Loads one bundle: reads its file, makes the AssetBundle from the bytes, then loads every
	/// asset its index lists. A failed step ends the load as failed, with no bundle and no assets.
	/// </summary>
	public class SingleBundleLoader: TaskSequence
	{
		public BundlePath AssetBundlePath { get; private set; }
		public AssetBundle AssetBundle { get; private set; }
		public Dictionary<string, UnityEngine.Object> Assets { get; private set; }

		public SingleBundleLoader(BundlePath bundlePath)
			: base(new List<Task>())
		{
			AssetBundlePath = bundlePath;
			FileLoadTask fileLoadTask = new FileLoadTask(bundlePath);
			AssetBundleLoadTask assetBundleLoadTask = new AssetBundleLoadTask(fileLoadTask);
			_tasks.Add(fileLoadTask);
			_tasks.Add(assetBundleLoadTask);
			_tasks.Add(new AssetsLoadTask(bundlePath.FullPath, assetBundleLoadTask, OnAllAssetsLoaded));
		}

		private void OnAllAssetsLoaded(AssetBundle assetBundle, Dictionary<string, UnityEngine.Object> assets)
		{
			AssetBundle = assetBundle;
			Assets = assets;
		}
	}
}
