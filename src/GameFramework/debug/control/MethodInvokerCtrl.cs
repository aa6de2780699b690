/*
 * Wraps a reflected method in a button labeled with displayName, or the method's name when that is
 * empty, sized 60 by 40 scaled by the screen DPI ratio. Invoke calls the method on the given
 * object with no arguments, so it fits parameterless methods only.
 */
using GameFramework.UI;
using System.Reflection;
using System;
using GameFramework.reflection;
using Game;

namespace GameFramework.debug.control
{
	public class MethodInvokerCtrl : Button
	{
		public MethodInvokerCtrl(MethodInfo methodInfo, string displayName)
        : base(0, 0, 0, 0, (String.IsNullOrEmpty(displayName) ? methodInfo.Name : displayName))
		{

            if (GlobalData.Instance.CheckConfigDebugFlag())
            {
                _methodInfo = methodInfo;
            }

            Width = 60*DebugMenu.GetScreenDPIRatio();
            Height = 40 * DebugMenu.GetScreenDPIRatio();
        }

		public void Invoke(object obj)
		{
            if (GlobalData.Instance.CheckConfigDebugFlag())
            {
                _methodInfo.Invoke(obj, null);
            }
		}

        private MethodInfo _methodInfo;
    }
}
