/*
 * Releases an asset bundle as a Task: DoStart fails at once when the ResourceStreamer reports the
 * bundle neither loaded nor requested, otherwise asks it to release the bundle, and DoExecute
 * keeps returning the status set then or by the release callback.
 */
using GameFramework;

namespace Game
{
    public class BundleUnloadingTask : Task
    {
        private Status status;
        private GameFramework.Bundle.BundlePath bundleContainer;

        public BundleUnloadingTask(GameFramework.Bundle.BundlePath bundleContainer)
        {
            this.bundleContainer = bundleContainer;
        }

        public BundleUnloadingTask(string bundle) : this(new GameFramework.Bundle.BundlePath(bundle))
        { }

        protected override void DoStart()
        {
            base.DoStart();

            GameFramework.Bundle.BundlePath wasBundleRequested = null;

            if (ManagerSingleton<ResourceStreamer>.Instance.IsBundleLoadedOrRequested(bundleContainer))
            {
                wasBundleRequested = bundleContainer;
            }

            if (wasBundleRequested != null)
            {
                ManagerSingleton<ResourceStreamer>.Instance.ReleaseAssetBundle(wasBundleRequested, OnBundleUnloaded);
            }
            else
            {
                this.status = Status.Failed;
            }
        }

        protected override Status DoExecute(float deltaTime)
        {
            return this.status;
        }

        private void OnBundleUnloaded(string bundle, ReleaseBundleResult result)
        {
            // The ReleaseBundleResult is not inspected, so any completed release counts as
            // success.
            this.status = Status.Succeeded;
        }
    }
}
