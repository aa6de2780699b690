/*
 * Wraps an asynchronous permission prompt as a task. DoStart hands the reason and AnswerToTask to
 * the supplied prompt delegate, and DoExecute reports Running until that delegate calls back. The
 * answer is then forwarded to the result callback, and the task switches to Succeeded whatever the
 * answer was.
 */
using GameFramework;
using System;

namespace Game
{
    public class AskUpdatePermissionTask : Task
    {
        public AskUpdatePermissionTask(eRosterUpdateReason reason, Action<bool> resultCallback, Action<eRosterUpdateReason, Action<bool>> askPermissionRosterUpdate)
        {
            _reason = reason;
            _resultCallback = resultCallback;
            _askPermissionRosterUpdate = askPermissionRosterUpdate;
            _currentStatus = Status.Running;
        }

        protected override void DoStart()
	    {
            // If the prompt delegate never invokes AnswerToTask, DoExecute keeps returning Running
            // on every call.
            _askPermissionRosterUpdate(_reason, AnswerToTask);
        }

        protected override Status DoExecute(float deltaTime)
	    {
            return _currentStatus;
	    }

        private void AnswerToTask(bool answer)
        {
            if(_resultCallback != null)
            {
                _resultCallback(answer);
            }
            _currentStatus = Status.Succeeded;
        }

        private eRosterUpdateReason _reason;
        private Action<eRosterUpdateReason, Action<bool>> _askPermissionRosterUpdate;
        private Action<bool> _resultCallback;
        private Status _currentStatus;
    }
}
