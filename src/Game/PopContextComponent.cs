/*
 * On entry, steps back out of the current context unless the one-shot QuickSubsToPause flag is
 * set, in which case it only clears the flag and stays.
 */
using UnityEngine;
using GameFramework;
using GFAsyncLib;

namespace Game
{
    public class PopContextComponent : GFContextLib.GFContextComponent
    {
        public PopContextComponent()
            : base(new ActionTaskCount(0, 0, 1, 0, 0, 0), GFContextLib.GFContextRunScope.eRunWhenActive)
        {
        }
        
        protected override GFAsyncTask Enter(uint aActionTask)
        {
            base.Enter(aActionTask);

            if (ManagerSingleton<GlobalData>.Instance.QuickSubsToPause)
            {
                ManagerSingleton<GlobalData>.Instance.QuickSubsToPause = false;
            }
            else
            {
                if (ContextMgr.PreviousContextUid == 0)
                {
                    ContextMgr.RequestContextEnd();
                }
                else
                {
                    // UserData holds either the Device itself or an object array with the Device
                    // first; that device is passed on to the back transition.
                    Device device = (Context.UserData is Device) ? (Device)Context.UserData : (Device)((object[])Context.UserData)[0];
                    ContextMgr.RequestContextBackTransition(0, 0, device);
                }
            }

            return AsyncTaskMgr.DoneInstance;
        }
    }
}
