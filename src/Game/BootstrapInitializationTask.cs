/*
 * Waits for the scene's bootstrap initializer to finish: each DoExecute looks up the object tagged
 * "BootstrapInitialization" until one exists, subscribes to its Initialized event, starts
 * InitializeLevel, then keeps returning the status the event handler sets to Succeeded.
 */
using GameFramework;
using UnityEngine;

namespace Game
{
    public class BootstrapInitializationTask : Task
    {
        private bool _initializationTriggered = false;
        private Status status;

        protected override Status DoExecute(float deltaTime)
        {
            if (!_initializationTriggered)
            {
                RetrieveInitializer();
            }

            return status;
        }

        private void RetrieveInitializer()
        {
            GameObject initializerObject = GameObject.FindGameObjectWithTag("BootstrapInitialization");
            if (initializerObject != null)
            {
                ISceneInitialization initializer = initializerObject.GetComponent<SceneInitialization>();
                // Subscribing before InitializeLevel means a completion raised during that call
                // still reaches the handler.
                initializer.Initialized += OnInstantiationCompleted;
                _initializationTriggered = true;

                initializer.InitializeLevel();
            }
        }

        protected virtual void OnInstantiationCompleted(IAsyncInitialization caller)
        {
            caller.Initialized -= OnInstantiationCompleted;
            this.status = Status.Succeeded;
        }
    }
}
