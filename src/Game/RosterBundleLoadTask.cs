/*
 * Reloads a roster bundle. DoStart asks the resource streamer to release the desired bundle, and
 * only when that release completes is a loading task for the bundle queued. DoExecute runs the
 * base sequence once a task is queued. On every execution whose stored status differs from the
 * default value, it invokes the optional callback.
 */
using System;
using GameFramework;
using GameFramework.Bundle;
using System.Collections.Generic;

namespace Game
{
	public class RosterBundleLoadTask : TaskSequence
	{
		private Dictionary<string, BundlePath> loadedRosterBundles;
		private Task.Status _status;

		private BundlePath _desiredRosterBundle;
		private Action _resultCallback;

		public RosterBundleLoadTask(BundlePath desiredBundle, Action resultCallback = null) : base(new List<Task>(), true)
		{
			_desiredRosterBundle = desiredBundle;
			loadedRosterBundles = new Dictionary<string, BundlePath>();
			_resultCallback = resultCallback;
		}

		public void AddBundle(BundlePath path)
		{
			// Bundles are keyed by full path, so a bundle that was already added is not queued a
			// second time.
			if (!loadedRosterBundles.ContainsKey(path.FullPath))
			{
				loadedRosterBundles.Add(path.FullPath, path);
				base._tasks.Add(new BundleLoadingTask(path));
			}
		}

		protected override void DoStart()
		{
			ManagerSingleton<ResourceStreamer>.Instance.ReleaseAssetBundle(_desiredRosterBundle, OnReleaseCompleted);
		}

		private void OnReleaseCompleted(string bundle, ReleaseBundleResult result)
		{
			AddBundle(_desiredRosterBundle);
		}

		protected override Task.Status DoExecute(float deltaTime)
		{
			if (_tasks.Count > 0)
			{
				_status = base.DoExecute(deltaTime);
			}

			if (_status != default(Task.Status))
			{
				if(_resultCallback != null){
					_resultCallback();
				}
			}

			return _status;
		}
	}
}
