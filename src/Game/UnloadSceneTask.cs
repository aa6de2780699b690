/*
 * Unloads the current scene by loading the scene named in kEmptySceneName non-additively. When
 * that load finishes, the handler starts unloading unused assets. DoExecute polls that operation,
 * and once it is done, forces a garbage collection and reports success.
 */
using GameFramework;
using UnityEngine;

namespace Game
{
    public class UnloadSceneTask : Task
    {
        private const string kEmptySceneName = "EmptyScene";

        Task.Status status;
        AsyncOperation _unloadUnusedAssets;

        public UnloadSceneTask()
        {
        }

        protected override void DoStart()
        {
            base.DoStart();

            UnityService<LevelLoader>.Instance.LevelLoadingFinished += OnLevelLoadingFinished;
            UnityService<LevelLoader>.Instance.LoadLevelFromBuildTargets(kEmptySceneName, false);
        }

        protected override GameFramework.Task.Status DoExecute(float deltaTime)
        {
            base.DoExecute(deltaTime);
            if (_unloadUnusedAssets != null && _unloadUnusedAssets.isDone)
            {
                // The operation is cleared so the garbage collection runs only once.
                _unloadUnusedAssets = null;
                System.GC.Collect();
                status = Task.Status.Succeeded;
            }

            // The default status is returned until the asset unload has finished.
            return status;
        }

        private void OnLevelLoadingFinished(string levelName)
        {
            _unloadUnusedAssets = Resources.UnloadUnusedAssets();
            UnityService<LevelLoader>.Instance.LevelLoadingFinished -= OnLevelLoadingFinished;
        }
    }
}
