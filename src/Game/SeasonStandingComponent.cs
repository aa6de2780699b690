/*
 * Shows franchise season standings for one league at a time. Enter subscribes to the standings
 * view and caches the current season; it opens with the league of the user's team. eChangeLeague
 * toggles between the two leagues and redraws, while eNavBack detaches the handler and requests a
 * back transition. Leave detaches the handler and drops the cached view.
 */
using GameFramework;
using Game.EventData;
using GFAsyncLib;
using GFContextLib;

namespace Game
{


    public class SeasonStandingComponent : MultiplayerManagerCallbackListenerComponent
    {
        private SeasonStandingView seasonStandingView;
        private Season currentSeason;

        /// <summary>
        /// prevContext is not kept. The component runs only while its context is entered.
        /// </summary>
        public SeasonStandingComponent(GameFlowContextMgr.ContextUid prevContext)
            : base(new GFContextComponent.ActionTaskCount(0, 0, 1, 1, 0, 0), GFContextRunScope.eRunWhenEntered)
        {
        }

        protected override GFAsyncLib.GFAsyncTask Enter(uint aActionTask)
        {
            UIScreenFactory.SeasonStandingViewInstance.OnUIScreenViewEvent += OnUICallback;

            base.Enter(aActionTask);

            // Cached here for eChangeLeague, which redraws without looking up the season again.
            currentSeason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason;

            if (seasonStandingView == null)
            {
                seasonStandingView = UIScreenFactory.SeasonStandingViewInstance;
            }
            // If the user's team is in the American league, American standings are shown first;
            // otherwise the other league is shown.
            seasonStandingView.ShowAmericanStandings = currentSeason.CurrentUserTeam.GetLeague() == eLeague.American;
            seasonStandingView.ShowStandings(ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason, seasonStandingView.ShowAmericanStandings);

            return AsyncTaskMgr.DoneInstance;
        }

        protected override GFAsyncLib.GFAsyncTask Leave(uint aActionTask)
        {
            UIScreenFactory.SeasonStandingViewInstance.OnUIScreenViewEvent -= OnUICallback;

            base.Leave(aActionTask);

            seasonStandingView = null;

            return AsyncTaskMgr.DoneInstance;
        }

        private void OnUICallback(UIEventID eventId, object obj)
        {
            if (eventId == UIEventID.eNavBack)
            {
                // For eNavBack, obj must be the UIScreenView that raised the event; its primary
                // device drives the back transition.
                var currentView = (UIScreenView)obj;
                GameFramework.Device device = currentView.PrimaryDevice;
                UIScreenFactory.SeasonStandingViewInstance.OnUIScreenViewEvent -= OnUICallback;
                ContextMgr.RequestContextBackTransition(0, 0, device);
            }
            else if (eventId == UIEventID.eChangeLeague)
            {
                // The cached view is refilled if it was cleared, so the toggle below always has a
                // view to work on.
                if (seasonStandingView == null)
                {
                    seasonStandingView = UIScreenFactory.SeasonStandingViewInstance;
                }
                seasonStandingView.ShowAmericanStandings = !seasonStandingView.ShowAmericanStandings;
                UIScreenFactory.SeasonStandingViewInstance.ShowStandings(currentSeason, seasonStandingView.ShowAmericanStandings);
            }
        }

        protected override GameFramework.Device GetDevice()
        {
            return UIScreenFactory.SeasonStandingViewInstance.PrimaryDevice;
        }
    }
}
