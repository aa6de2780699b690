/*
 * Loads a scene by name through the level loader as a task. DoStart subscribes to the loader's
 * finished event, lowers the background loading priority and starts the loading coroutine on the
 * boot manager. The finished handler unloads unused assets, restores normal priority, unsubscribes
 * and sets the status to Succeeded.
 */
using GFAsyncLib;
using GameFramework;
using UnityEngine;

namespace Game
{
    public class LoadSceneTask : Task
    {
        string levelName;
        bool allLevelsAdditive;

        Task.Status status;

        public LoadSceneTask(string levelName, bool allLevelsAdditive)
        {
            this.levelName = levelName;
            this.allLevelsAdditive = allLevelsAdditive;
        }

        protected override void DoStart()
        {
            base.DoStart();

            UnityService<LevelLoader>.Instance.LevelLoadingFinished += OnLevelLoadingFinished;

            Application.backgroundLoadingPriority = ThreadPriority.Low;
            ManagerSingleton<BootManager>.Instance.StartCoroutine(UnityService<LevelLoader>.Instance.LoadLevelFromBuildTargetsCoro(levelName, allLevelsAdditive));
        }

        protected override Task.Status DoExecute(float deltaTime)
        {
            base.DoExecute(deltaTime);
            // The default status is returned until the finished event arrives.
            return status;
        }

        private void OnLevelLoadingFinished(string levelName)
        {
            Resources.UnloadUnusedAssets();
            Application.backgroundLoadingPriority = ThreadPriority.Normal;
            UnityService<LevelLoader>.Instance.LevelLoadingFinished -= OnLevelLoadingFinished;
            status = Status.Succeeded;
        }
    }
}
