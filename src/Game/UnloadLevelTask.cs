/*
 * Builds a task sequence that first unloads the current scene and then unloads the listed bundles.
 */
using GameFramework;
using GameFramework.Bundle;
using System.Collections.Generic;

namespace Game
{
    public class UnloadLevelTask : TaskSequence
    {        
        Task.Status status;

        public UnloadLevelTask(List<BundlePath> bundles) : base(new List<Task>(), false)
        {
            Init(bundles);
        }

        public UnloadLevelTask() : base(new List<Task>(), false)
        {
            Init(new List<BundlePath>());
        }

        public void Init(List<BundlePath> bundles)
        {
            _tasks.Add(new UnloadSceneTask());

            // The bundles are queued in reverse order: for bundles [A, B, C], the tasks after the
            // scene are C, B, A. This mirrors the order in which LoadLevelTask loads them.
            for(int i = bundles.Count - 1; i >= 0; --i)
            {
                _tasks.Add(new BundleUnloadingTask(bundles[i]));
            }
        }

        protected override Task.Status DoExecute(float deltaTime)
        {
            status = base.DoExecute(deltaTime);
            return status;
        }
    }
}
