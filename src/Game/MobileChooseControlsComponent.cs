/*
 * Lets a mobile player pick a control scheme and saves it in the main user's options. Enter
 * subscribes OnUICallback to the choose-controls view's event, and Leave removes it. Leave also
 * builds an InitializationTask, returns it as the leave task and keeps it in a field so Run can
 * step it each frame. The callback records the choice, marks it as made, saves the options and
 * requests the roster check context.
 */
using UnityEngine;

namespace Game
{
    public class MobileChooseControlsComponent : GFContextLib.GFContextComponent
    {
        /// <summary>
        /// Null until Leave creates it; Run skips it until then.
        /// </summary>
        private InitializationTask _initilizationTask;

        public MobileChooseControlsComponent()
            : base(new ActionTaskCount((uint)0*1, (uint)0*10, (uint)1, (uint)1, 0, 0),
                     GFContextLib.GFContextRunScope.eRunWhenActive)
        {

        }

        protected override GFAsyncLib.GFAsyncTask Enter(uint aActionTask)
        {
            UIScreenFactory.MobileChooseControlsMenuViewInstance.OnUIScreenViewEvent += OnUICallback;
            return AsyncTaskMgr.DoneInstance;
        }

        protected override GFAsyncLib.GFAsyncTask Leave(uint aActionTask)
        {
            UIScreenFactory.MobileChooseControlsMenuViewInstance.OnUIScreenViewEvent -= OnUICallback;

            // The same task object goes back to the context system as the leave task and stays in
            // the field, so Run keeps calling its Run method while the component still runs.
            _initilizationTask = new InitializationTask(AsyncTaskMgr, "SceneInitialization");
            return _initilizationTask;
        }

        protected override void Run(float aDeltaTime)
        {
            if (_initilizationTask != null)
            {
                _initilizationTask.Run();
            }
        }

        private void OnUICallback(UIEventID eventId, object obj)
        {
            // The payload is unboxed straight to int, so it must be a boxed int device value; any
            // other type makes this cast throw.
            GameFramework.Device device = (GameFramework.Device)(int)obj;

            switch (eventId)
            {
                case UIEventID.eClassicInput:
                    ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.MobileControlType = eMobileControlType.Hardcore;
                    break;

                // Touch input also forces automatic fielding, while classic input leaves the
                // fielding setting as it was.
                case UIEventID.eTouchInput:
                    ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.MobileControlType = eMobileControlType.Natural;
                    ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.FieldingControlType = eFielderControlType.Automatic;
                    break;
            }

            // This runs for every event id, including ones neither case matches, so any event from
            // this view counts as a choice and leaves the screen.
            ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.HasChoosenMobileInputType = true;
            ManagerSingleton<GlobalData>.Instance.Session.MainUser.SaveOptionsData();

            ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eRosterCheckContext, 0, device, true);
        }
    }
}
