/*
 * Makes an async task finish once a given amount of game time has passed since it was built. The
 * constructor registers a runnable with the manager's runnable manager. Each time that runnable
 * runs, it calls Execute.
 */
using GFAsyncLib;
using UnityEngine;

namespace Game
{
    public class AsyncDelayedTask : GFAsyncTask
    {
        protected class RunningTask : GFAsyncLib.GFRunnable
        {
            protected System.Action _runCallback;

            public RunningTask(System.Action runCallback)
            {
                _runCallback = runCallback;
            }

            public override void Run()
            {
                _runCallback();
            }
        }

        float _startTime;
        float _timeToWait;
        RunningTask _task;

        public AsyncDelayedTask(float timeToWait, GFAsyncTaskMgr aAsyncTaskMgr) : base(aAsyncTaskMgr, Status.eActive)
        {
            _startTime = Time.time;
            _timeToWait = timeToWait;

            _task = new RunningTask(Execute);
            _task.RunnableMgr = aAsyncTaskMgr.RunnableMgr;
            _task.StartRunning();
        }

        public void Execute()
        {
            // The comparison is strict. With a 2-second wait started at 10.0, a check at exactly
            // 12.0 keeps waiting, and the first check after 12.0 stops the runnable and sets the
            // task done.
            if (Time.time - _startTime > _timeToWait)
            {
                _task.StopRunning();
                SetDone();
            }
        }
    }
}
