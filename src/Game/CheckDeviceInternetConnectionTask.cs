/*
 * Reports, in a single DoExecute call, whether Unity sees the device as reachable over a carrier
 * data network or a local area network, then succeeds at once; NotReachable gives false.
 */
using GameFramework;
using System;
using UnityEngine;

namespace Game
{
    public class CheckDeviceInternetConnectionTask : Task
    {
        public CheckDeviceInternetConnectionTask(Action<bool> resultCallback)
        {
            _resultCallback = resultCallback;
        }

        protected override Task.Status DoExecute(float deltaTime)
        {
            base.DoExecute(deltaTime);
            if (_resultCallback != null)
            {
                _resultCallback(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork);
            }
            return Status.Succeeded;
        }

        private Action<bool> _resultCallback;
    }
}
