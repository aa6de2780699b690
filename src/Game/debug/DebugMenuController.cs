/*
 * Keeps up and down stick-quadrant buttons for four devices and rebuilds them whenever the session
 * reports ready. The constructor builds them once before subscribing, so the arrays are filled
 * from the start and refreshed after each ready event. Update does nothing.
 */
using GameFramework;
using GameFramework.debug;
using GameFramework.debug.control;
using UnityEngine;

using Game.debug;

namespace Game.debug
{
    public class DebugMenuController
    {
        public DebugMenuController()
        {
            _up = new StickQuadrantButton[4];
            _down = new StickQuadrantButton[4];

            OnDeviceChanged();

            ManagerSingleton<GlobalData>.Instance.Session.OnReady+= new Session.Ready(OnDeviceChanged);
        }

        public void Update()
        {
        }

        private bool GetButtonDown(string eventName)
        {
           return InputManagerAbstractionLayer.Instance.GetButtonDown(eventName, true);
        }

        private void OnDeviceChanged()
        {
            // Loop indices 0 to 3 are cast directly to Device, and the arrays are sized 4 to
            // match.
            for (int i = 0; i < 4; i++)
            {
                _up  [i] = new StickQuadrantButton((Device)i, InputUtils.eInputQuadrant.Up);
                _down[i] = new StickQuadrantButton((Device)i, InputUtils.eInputQuadrant.Down);
            }
        }

        private StickQuadrantButton[] _up;
        private StickQuadrantButton[] _down;
    }
}
