/*
 * Loads an asset bundle as a framework Task: DoStart asks the ResourceStreamer for the bundle, the
 * streamer's callback stores Failed or Succeeded, and DoExecute reports that stored status on each
 * tick. BundlePath describes where a bundle lives, either a path relative to the streamer's bundle
 * directory or an archive path, and builds the strings used to reach it.
 */
using GameFramework;
using GameFramework.Bundle;

namespace Game
{
    public class BundleLoadingTask : Task
    {
        private BundlePath bundleContainer;
        private Status status;

        public BundleLoadingTask(BundlePath bundleContainer)
        {
            this.bundleContainer = bundleContainer;
        }

        /// <summary>
        /// A plain string becomes a non-archive BundlePath relative to the bundle directory.
        /// </summary>
        public BundleLoadingTask(string bundle) : this(new BundlePath(bundle))
        {} 

        protected override void DoStart() {
            base.DoStart();

            ManagerSingleton<ResourceStreamer>.Instance.RequestAssetBundle(bundleContainer, OnBundleLoaded);
        }

        protected override Status DoExecute(float deltaTime)
        {
            return this.status;
        }

        private void OnBundleLoaded(string bundle, RequestBundleResult result) {
            // Only RequestBundleResult.Failed counts as failure; every other result value is
            // treated as success.
            if(result == RequestBundleResult.Failed)
            {
                this.status = Status.Failed;
            }
            else
            {
                this.status = Status.Succeeded;
            }
        }
    }
}

namespace GameFramework.Bundle
{
    public class BundlePath
    {
        private string _archiveAbsolutePath;

        public BundlePath(string bundle)
        {
            this.BundleRelativePath = bundle;
            // A null archive path is what makes IsArchive false, so this constructor always yields
            // a non-archive path.
            this._archiveAbsolutePath = null;                                               
            this.LoadFromGlobalStorage = false;
            this.DeviceID = -1;
        }

        /// <summary>
        /// Passing a null archivePath here also gives a non-archive path; deviceID defaults to -1,
        /// the same value the one-argument constructor sets.
        /// </summary>
        public BundlePath(string archivePath, string bundleRelativePath, bool loadFromGlobalStorage, int deviceID = -1)
        {
            this.BundleRelativePath = bundleRelativePath;
            this._archiveAbsolutePath = archivePath;
            this.LoadFromGlobalStorage = loadFromGlobalStorage;
            this.DeviceID = deviceID;
        }

        public string BundleRelativePath { get; private set; }

        public bool IsArchive { get { return this._archiveAbsolutePath != null; } }

        public bool LoadFromGlobalStorage { get; private set; }

        public int DeviceID { get; private set; }

        public string FullPath {
            get{
                string  path;
                if (IsArchive)
                {
                    // For archives a "/" is inserted, so archive "a" and relative "b/c" give
                    // "a/b/c"; the non-archive branch joins kBundleDirectory and the relative path
                    // with no separator added.
                    path = this._archiveAbsolutePath + "/";
                }
                else
                {
                    path = global::ManagerSingleton<global::ResourceStreamer>.Instance.kBundleDirectory;
                }
                path += this.BundleRelativePath;
                return path;
            }
        }

        public string FilePath { 
            get{
                string path;
                if (IsArchive)
                {
                    // Unlike FullPath, an archive's FilePath is the archive path alone, without
                    // BundleRelativePath.
                    path = this._archiveAbsolutePath;
                    // An archive of the global storage is read where the storage keeps its files.
                    if (LoadFromGlobalStorage) path = "file://" + UnityEngine.Application.persistentDataPath + "/" + path;
                }
                else
                {
                    path = global::ManagerSingleton<global::ResourceStreamer>.Instance.kBundleDirectory + this.BundleRelativePath;
                }
                return path;
            }
        }

        public static implicit operator BundlePath(string bundle)
        {
            return new BundlePath(bundle);
        }
    }
}
