/*
 * Runs the league leaders screen while its context is active. Entering subscribes to the view's UI
 * events, caches its LeagueLeadersVariables component and fills the scroll list; leaving
 * unsubscribes. A back event returns to the context given to the constructor, using the device of
 * the view that raised it.
 */
using GFContextLib;
using GameFramework;

namespace Game
{
    public class LeagueLeadersComponent : MultiplayerManagerCallbackListenerComponent
    {
        protected GameFlowContextMgr.ContextUid _prevContext;
        private bool _directionalInputPressed;
        private LeagueLeadersVariables _leagueLeadersVariables;

        public LeagueLeadersComponent(GameFlowContextMgr.ContextUid prevContext) :
            base(new ActionTaskCount(0, 0, 1, 1, 0, 0), GFContextRunScope.eRunWhenActive)
        {
            _prevContext = prevContext;
        }

        private GlobalData GlobalData
        {
            get { return ManagerSingleton<GlobalData>.Instance; }
        }

        #region GFContextComponent Members

        protected override GFAsyncLib.GFAsyncTask Enter(uint aActionTask)
        {
            UIScreenFactory.LeagueLeadersViewInstance.OnUIScreenViewEvent += OnUICallback;
            _leagueLeadersVariables = UIScreenFactory.LeagueLeadersViewInstance.uiObject.GetComponent<LeagueLeadersVariables>();

            UIScreenFactory.LeagueLeadersViewInstance.FillScrollList();

            base.Enter(aActionTask);

            return AsyncTaskMgr.DoneInstance;
        }

        protected override GFAsyncLib.GFAsyncTask Leave(uint aActionTask)
        {
            UIScreenFactory.LeagueLeadersViewInstance.OnUIScreenViewEvent -= OnUICallback;
            base.Leave(aActionTask);

            return AsyncTaskMgr.DoneInstance;
        }

        protected override void Run(float aDeltaTime)
        {
            base.Run(aDeltaTime);

            // GetComponent gives null when the component is missing, so the arrows are only
            // updated when it was found; each frame both arrows take the scrollbar foreground's
            // alpha and fade with it.
            if (_leagueLeadersVariables != null)
            {
                _leagueLeadersVariables.ScrollbarUpArrow.alpha = _leagueLeadersVariables.ScrollbarForeground.alpha;
                _leagueLeadersVariables.ScrollbarDownArrow.alpha = _leagueLeadersVariables.ScrollbarForeground.alpha;
            }
        }

        #endregion

        protected override GameFramework.Device GetDevice()
        {
            return UIScreenFactory.LeagueLeadersViewInstance.PrimaryDevice;
        }



        #region Events

        private void OnUICallback(UIEventID eventId, object obj)
        {
            // Events whose payload is not a UIScreenView are ignored, and only eNavBack acts.
            UIScreenView view = obj as UIScreenView;
            if (view != null)
            {
                Device device = view.PrimaryDevice;
                switch (eventId)
                {
                    case UIEventID.eNavBack:
                        // The handler unsubscribes before requesting the transition so a second
                        // back event cannot request it again.
                        UIScreenFactory.LeagueLeadersViewInstance.OnUIScreenViewEvent -= OnUICallback;
                        ContextMgr.RequestContextTransition((uint)_prevContext, 0, device);
                        break;

                    default:
                        break;
                }
            }
        }

        #endregion
    }
}
