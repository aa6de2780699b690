/*
 * Switches the debug menu between a hidden context and a visible context. The constructor
 * registers both uids, and CreateContext builds the matching context on demand. Entering the
 * hidden context hides the menu and listens for an opener request; while it runs, a three-finger
 * touch also requests the visible context. The visible context shows the menu and updates its
 * controller on each run. When the menu reports that it was hidden, the visible context requests
 * the hidden context again.
 */
using GFContextLib;
using GFAsyncLib;
using UnityEngine;
using Game.debug;
using GameFramework.debug;

namespace Game
{
    public class DebugMenuContextMgr : GFContextMgr
    {
        public enum ContextUid : uint
        {
            eHiddenContext = 1,
            eVisibleContext,
        }

        private class HiddenContext : SimpleContext
        {
            public HiddenContext(GFAsyncTaskMgr asyncTaskMgr) : base(asyncTaskMgr)
            {
            }

            protected override void OnEnter()
            {
                ManagerSingleton<DebugMenu>.Instance.Hide();

                // GameObject.Find returns null when no object named DebugMenuCollision exists, and
                // this line then throws. It also throws if that object has no DebugMenuOpener.
                GameObject.Find("DebugMenuCollision").GetComponent<DebugMenuOpener>().OnShouldOpen += () => ContextMgr.RequestContextTransition((uint)DebugMenuContextMgr.ContextUid.eVisibleContext, 0, null, true);
            }

            protected override void OnRun(float deltaTime)
            {
                // The touch count is checked on every run, so holding three fingers requests the
                // transition on each run until the context changes.
                if (Input.touchCount == 3)
                {
                    ContextMgr.RequestContextTransition((uint)DebugMenuContextMgr.ContextUid.eVisibleContext, 0, null, true);
                }
            }
        }

        private class VisibleContext : SimpleContext
        {
            DebugMenuController _controller;

            public VisibleContext(GFAsyncTaskMgr asyncTaskMgr) : base(asyncTaskMgr)
            {
                _controller = new DebugMenuController();
            }

            protected override void OnEnter()
            {
                ManagerSingleton<DebugMenu>.Instance.Show();
                // OnLeave removes this handler again, so a menu close only leads to a transition
                // while this context is active.
                ManagerSingleton<DebugMenu>.Instance.OnHidden += OnClosed;
            }

            protected override void OnRun(float deltaTime)
            {
                base.OnRun(deltaTime);

                _controller.Update();
            }

            protected override void OnLeave()
            {
                ManagerSingleton<DebugMenu>.Instance.OnHidden -= OnClosed;
            }

            private void OnClosed()
            {
                ContextMgr.RequestContextTransition((uint)DebugMenuContextMgr.ContextUid.eHiddenContext, 0, null, true);
            }
        }

        public DebugMenuContextMgr(GFAsyncTaskMgr aAsyncTaskMgr)
            : base(aAsyncTaskMgr)
        {
            RegisterContextUid((uint)ContextUid.eHiddenContext, false);
            RegisterContextUid((uint)ContextUid.eVisibleContext, false);
        }

        protected override GFContext CreateContext(uint aContextUid)
        {
            switch ((ContextUid)aContextUid)
            {
                case ContextUid.eHiddenContext:
                    return new HiddenContext(AsyncTaskMgr);
                case ContextUid.eVisibleContext:
                    return new VisibleContext(AsyncTaskMgr);
                default:
                    // Any uid that is not registered here yields null.
                    return null;
            }
        }
    }
}
