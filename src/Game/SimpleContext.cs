/*
 * Lets subclasses override OnEnter, OnRun and OnLeave instead of writing their own components. The
 * constructor adds one private component, which forwards its enter, run and leave steps to those
 * virtual methods and then defers to the base component behaviour.
 */
using GFContextLib;
using GFAsyncLib;

namespace Game
{
    public class SimpleContext : GFContext
    {
        private class CallbackComponent : GFContextComponent
        {
            private System.Action _onEnter;
            private System.Action<float> _onRun;
            private System.Action _onLeave;

            /// <summary>
            /// Any of the three callbacks may be null; a null callback is skipped.
            /// </summary>
            public CallbackComponent(System.Action OnEnter, System.Action<float> OnRun, System.Action OnLeave) : base(new ActionTaskCount(0, 0, 1, 1, 0, 0), GFContextRunScope.eRunWhenActive)
            {
                _onEnter = OnEnter;
                _onRun = OnRun;
                _onLeave = OnLeave;
            }

            protected override GFAsyncTask Enter(uint aActionTaskUid)
            {
                if (_onEnter != null)
                {
                    _onEnter();
                }

                // The callback runs before the base enter task is created and returned.
                return base.Enter(aActionTaskUid);
            }

            protected override void Run(float deltaTime)
            {
                if (_onRun != null)
                {
                    _onRun(deltaTime);
                }
                base.Run(deltaTime);
            }

            protected override GFAsyncTask Leave(uint aActionTaskUid)
            {
                if (_onLeave != null)
                {
                    _onLeave();
                }

                return base.Leave(aActionTaskUid);
            }
        }

        private CallbackComponent _component;

        public SimpleContext(GFAsyncTaskMgr asyncTaskMgr) : base(asyncTaskMgr)
        {
            // The virtual methods are bound as delegates here, so the subclass overrides are the
            // ones invoked.
            AddContextComponent(new CallbackComponent(OnEnter, OnRun, OnLeave));
        }

        protected virtual void OnEnter()
        {
        }

        protected virtual void OnRun(float deltaTime)
        {
        }

        protected virtual void OnLeave()
        {
        }
    }
}
