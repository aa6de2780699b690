/*
 * Drives the initialization of the object carrying a given tag through two multiplayer barriers.
 * Run polls until an object with that tag exists, then requests the InitializationTaskIn barrier
 * once. That barrier's callback starts the object's level initialization and waits for its
 * Initialized event, which requests the InitializationTaskOut barrier. For the SceneInitialization
 * tag, the task then plays the intro animation and finishes when the ball game model reports that
 * setup has completed. For any other tag, it finishes at the second barrier.
 */
using GFAsyncLib;
using UnityEngine;

namespace Game
{
    public class InitializationTask : GFAsyncTask
    {
        bool _initializationTriggered = false;
        string _tagObjectToInitialize = string.Empty;

        public InitializationTask(GFAsyncTaskMgr asyncTaskMgr, string tagObjectToInitialize) : base(asyncTaskMgr, Status.eActive)
        {
            _tagObjectToInitialize = tagObjectToInitialize;
        }

        void OnInitSync(object data)
        {
            GameObject obj = GameObject.FindGameObjectWithTag(_tagObjectToInitialize);
            ISceneInitialization init = obj.GetComponent<SceneInitialization>();
            ((IAsyncInitialization)init).Initialized += OnInstantiationCompleted;
            init.InitializeLevel();
        }

        public void Run()
        {
            if (!_initializationTriggered)
            {
                RetrieveInitializer();
            }
        }

        void RetrieveInitializer()
        {
            GameObject obj = GameObject.FindGameObjectWithTag(_tagObjectToInitialize);
            if (obj != null)
            {
                MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.InitializationTaskIn, OnInitSync, null);
                // The flag is set only once the tagged object has been found, so Run keeps polling
                // until then and never requests the barrier twice.
                _initializationTriggered = true;
            }
        }       

        protected virtual void OnInstantiationCompleted(IAsyncInitialization caller)
        {
            // The handler removes itself first, so a later Initialized event does not request a
            // second out barrier.
            caller.Initialized -= OnInstantiationCompleted;

            MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.InitializationTaskOut, OnCompleteSync, null);
        }

        void OnCompleteSync(object data)
        {
            if(_tagObjectToInitialize == "SceneInitialization")
            {
                ManagerSingleton<BallGameModel>.Instance.OnSetupCompleted += OnBallGameSetupCompleted; 
                ManagerSingleton<BallGameModel>.Instance.PlayIntroAnim(null);
            }
            else
            {
                SetDone();
            }
        }

        void OnBallGameSetupCompleted()
        {
            ManagerSingleton<BallGameModel>.Instance.OnSetupCompleted -= OnBallGameSetupCompleted;
            SetDone();
        }
    }
}
