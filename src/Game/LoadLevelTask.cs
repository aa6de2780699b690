/*
 * Builds a task sequence that loads each listed bundle and the named scene as child tasks, which
 * the base sequence then executes. The constructor without bundles passes an empty list, so the
 * only child task is the scene load.
 */
using GameFramework;
using GFAsyncLib;
using UnityEngine;
using System.Collections.Generic;
using GameFramework.Bundle;

namespace Game
{
    public class LoadLevelTask : TaskSequence
    {
        Task.Status status;

        public LoadLevelTask(string levelName, List<BundlePath> bundles, bool allLevelsAdditive) : base(new List<Task>(), true)
        {
            Init(levelName, bundles, allLevelsAdditive);
        }

        public LoadLevelTask(string levelName, bool allLevelsAdditive) : base(new List<Task>(), true)
        {
            Init(levelName, new List<BundlePath>(), allLevelsAdditive);
        }

        public void Init(string levelName, List<BundlePath> bundles, bool allLevelsAdditive)
        {
            // The bundle tasks are added in list order, ahead of the scene task, which is always
            // last.
            for (int i = 0; i < bundles.Count; ++i)
            {
                _tasks.Add(new BundleLoadingTask(bundles[i]));
            }

            _tasks.Add(new LoadSceneTask(levelName, allLevelsAdditive));
        }

        protected override Task.Status DoExecute(float deltaTime)
        {
            status = base.DoExecute(deltaTime);
            return status;
        }
    }
}
