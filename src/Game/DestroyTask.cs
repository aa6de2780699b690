/*
 * Tears down a match by disposing the camera manager and unsetting the ball game model. This
 * happens at once when the multiplayer manager skips barriers, or otherwise when the DestroyTask
 * barrier fires. When the model reports that unsetup has completed, the task disposes the scene
 * and camera initialization objects it finds by tag and marks itself done.
 */
using GFAsyncLib;
using UnityEngine;

namespace Game
{
    public class DestroyTask : GFAsyncTask
    {
        public DestroyTask(GFAsyncTaskMgr asyncTaskMgr) : base(asyncTaskMgr, Status.eActive)
        {
            // The handler is subscribed before Unsetup can start, so a completion raised
            // synchronously on the immediate path is still received.
            ManagerSingleton<BallGameModel>.Instance.OnUnsetupCompleted += OnUnsetupCompleted;

            if (ManagerSingleton<MultiplayerManager>.Instance.SkipBarrier)
            {
                ManagerSingleton<CameraManager>.Instance.Dispose();
                ManagerSingleton<BallGameModel>.Instance.Unsetup();
            }
            else
            {
                MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.DestroyTask, OnDestroyBarrier, null);
            }
        }

        void OnUnsetupCompleted()
        {
            ManagerSingleton<BallGameModel>.Instance.OnUnsetupCompleted -= OnUnsetupCompleted;

            GameObject sceneInitialization = GameObject.FindGameObjectWithTag("SceneInitialization");
            GameObject cameraInitialization = GameObject.FindGameObjectWithTag("CameraInitialization");

            // Either tagged object may be absent, and a missing one is simply skipped; the task is
            // set done in both cases.
            if (sceneInitialization != null)
            {
                ISceneInitialization init = sceneInitialization.GetComponent<SceneInitialization>();
                init.Dispose();
            }

            if (cameraInitialization != null)
            {
                ISceneInitialization init = cameraInitialization.GetComponent<SceneInitialization>();
                init.Dispose();
            }

            SetDone();
        }

        void OnDestroyBarrier(object o)
        {
            ManagerSingleton<CameraManager>.Instance.Dispose();
            ManagerSingleton<BallGameModel>.Instance.Unsetup();
        }
    }
}
