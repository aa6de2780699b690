/*
 * Runs an optional action once per Execute call and reports success at once, so a sequence moves
 * past it in the same step.
 */
using System;
using UnityEngine;

namespace GameFramework
{
    public class DelegateTask : Task
	{
        private Action _action;

        public DelegateTask(Action action)
        {
            _action = action;
        }

        protected override Status DoExecute(float deltaTime)
        {
            if (_action != null)
            {
                _action();
            }

            return Status.Succeeded;
        }
    }
}
