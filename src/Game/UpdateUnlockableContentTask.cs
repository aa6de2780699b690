/*
 * Task that asks GameContentAcessibilityManager to refresh unlockable-content status and then
 * reports Running on each DoExecute until the manager's completion event fires, after which it
 * reports Succeeded. The handler unsubscribes itself, so a single completion ends the task.
 */
using GameFramework;

namespace Game
{
    public class UpdateUnlockableContentTask : GameFramework.Task
    {
        private GameFramework.Task.Status _status;

        public UpdateUnlockableContentTask()
        {
        }

        protected override void DoStart()
        {
            base.DoStart();
            _status = Task.Status.Running;
            // Subscribing before the update call ensures that a completion raised synchronously
            // inside that call is still caught.
            GameContentAcessibilityManager.Instance.OnUnlockableContentCheckCompleted += OnUnlockableContentCheckComplete;
            GameContentAcessibilityManager.Instance.UpdateUnlockableContentStatus();
        }

        override protected GameFramework.Task.Status  DoExecute( float deltaTime )
        {
            base.DoExecute( deltaTime );
            return _status;
        }

        void OnUnlockableContentCheckComplete()
        {
            GameContentAcessibilityManager.Instance.OnUnlockableContentCheckCompleted -= OnUnlockableContentCheckComplete;
            // The next DoExecute returns this value and ends the task.
            _status = Task.Status.Succeeded;
        }
    }
}
