/*
 * Calls the action each step while the timer is still counting, then succeeds without calling it
 * on the step the timer reports done.
 */
using System;
using UnityEngine;

namespace GameFramework
{
    public class TimedDelegateTask : Task
    {
		private CustomTimer _timer;

        private Action _action;

        public TimedDelegateTask(float delay, Action action)
        {
            _timer = new CustomTimer(delay, true);

            _action = action;
        }

        /// <summary>
        /// The timer is reset on the first Execute, so the delay counts from then rather than from
        /// construction.
        /// </summary>
        protected override void DoStart()
        {
            _timer.Reset();
        }

        /// <summary>
        /// deltaTime is ignored; timing comes only from the timer.
        /// </summary>
        protected override Status DoExecute(float deltaTime)
        {
            if (_timer.UpdateTimer())
            {
                return Status.Succeeded;
            }

            if (_action != null)
            {
                _action();
            }

            return Status.Running;
        }
    }
}
