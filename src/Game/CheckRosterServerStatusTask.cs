/*
 * Completes on its first execution and always passes true to the callback; no request is made to
 * any server.
 */
using GameFramework;
using System;

namespace Game
{
    public class CheckRosterServerStatusTask : Task
    {
        public CheckRosterServerStatusTask(Action<bool> resultCallback)
        {
            _resultCallback = resultCallback;
        }

        protected override Task.Status DoExecute(float deltaTime)
        {
            base.DoExecute(deltaTime);
            if (_resultCallback != null)
            {
                _resultCallback(true);
            }
            return Status.Succeeded;
        }

        private Action<bool> _resultCallback;
    }
}
