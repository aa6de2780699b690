/*
 * Sends a Unity Ping to an address and reports reachability. The timeout is measured by summing
 * the frame deltas passed to DoExecute (3 seconds by default). A finished ping reports true and an
 * expired timeout reports false, but the task itself ends Succeeded in both cases.
 */
using GameFramework;
using System;
using UnityEngine;

namespace  Game 
{
    public class PingServerTask : Task
    {
        public PingServerTask(string address, Action<bool> resultCallback, float timeout = 3)
        {
            _address = address;
            _resultCallback = resultCallback;
            _timeout = timeout;
        }

        protected override void DoStart()
        {
            base.DoStart();
            _ping = new Ping(_address);
        }

        protected override Task.Status DoExecute(float deltaTime)
        {
            base.DoExecute(deltaTime);

            if(!_ping.isDone)
            {
                // The counter only advances while the ping is pending; with the 3 s default and
                // 0.5 s frames, the sixth call reaches exactly 3.0 s (not yet over), and the
                // seventh reaches 3.5 s and times out.
                _timeoutCounter += deltaTime;
            }

            Task.Status currentTaskStatus = Status.Running;

            if(_ping.isDone)
            {
                if (_resultCallback != null)
                {
                    _resultCallback(true);
                }
                currentTaskStatus = Status.Succeeded;
            }
            else if (_timeoutCounter > _timeout)
            {
                if (_resultCallback != null)
                {
                    _resultCallback(false);
                }
                currentTaskStatus = Status.Succeeded;
            }

            return currentTaskStatus;
        }

        private Action<bool> _resultCallback;
        private string _address;
        private Ping _ping;
        private float _timeout;
        private float _timeoutCounter;
    }
}
