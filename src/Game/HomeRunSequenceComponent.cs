/*
 * Drives the home-run cutscene context. On entry it pauses the simulation and gathers the scoring
 * team, both teams' run totals and that team's home-run prefab, then hands them to the shared
 * home-run view. It also lowers every fielder, runner and umpire by 100 units and, when the ball
 * has a trajectory, works out the hit distance in feet. The component subscribes to the view's UI
 * event on Enter and unsubscribes when the view reports the sequence complete, at which point it
 * asks the context manager to end the context. HomeRunSequenceContext creates the component and
 * declares its enter and leave dependencies on the menu component.
 */
using GameFramework;
using GFAsyncLib;
using GFContextLib;
using System;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Enter ends by returning the base class's Enter task, so the base listener's setup runs after
    /// the work done here.
    /// </summary>
    public class HomeRunSequenceComponent : MultiplayerGlobalDataListenerComponent
    {
        private GameObject _3dAnim = null;

        public HomeRunSequenceComponent() : base(new ActionTaskCount(0, 0, 1, 1, 1, 1), GFContextRunScope.eRunWhenEntered)
        {
            
        }

        /// <summary>
        /// Shortcut to the GlobalData singleton; Enter reads it once to get the game setup.
        /// </summary>
        private GlobalData GlobalData
        {
            get { return ManagerSingleton<GlobalData>.Instance; }
        }

        /// <summary>
        /// Enter builds the Resources path as this prefix, then the team abbreviation, then
        /// kPrefabSuffix; for example "TeamSpecific/" + "XYZ" + "_Homerun_Prefab".
        /// </summary>
        private static readonly string kTeamAssetFilePath = "TeamSpecific/";
        private static readonly string kPrefabSuffix = "_Homerun_Prefab";

        protected override GFAsyncTask Enter(uint aActionTask)
        {
            // Pauses the simulation for the length of the sequence; nothing in this component
            // unpauses it.
            ManagerSingleton<SimulationManager>.Instance.SetPause(true);

            GameSetup gameSetup = GlobalData.GameSetup;

            // Subscribed here and removed only inside OnUICallback, when the view reports
            // completion.
            UIScreenFactory.HomeRunSequenceViewInstance.OnUIScreenViewEvent += OnUICallback;

            // The scoring team is whichever side is currently on offense, mapped from side to team
            // through the game setup.
            eTeam teamScored = gameSetup.GetTeam(ManagerSingleton<BallGameModel>.Instance.GetOffenseSide());
            // Indexed by TeamSide (0 home, 1 away), as the view reads them; totals already
            // include this home run's runs.
            int[] runsArray = new int[] { ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(TeamSide.Home), ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(TeamSide.Away) };
            // Unlike runsArray, this array is ordered away first and home second, matching the
            // teams parameter of SetHomeRunSequence.
            eTeam[] teams = { gameSetup.GetTeam(TeamSide.Away), gameSetup.GetTeam(TeamSide.Home) };
            CYVERATeamInfo teamInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(teamScored);
            // Loads the scoring team's prefab asset; the view instantiates its own copy of it.
            GameObject anim = (GameObject)Resources.Load(kTeamAssetFilePath + teamInfo.Abbreviation + kPrefabSuffix);

            // CurrentHomeRunTotal is passed as runsScored, which the view subtracts from the
            // scoring side's total to show the score before the home run.
            UIScreenFactory.HomeRunSequenceViewInstance.SetHomeRunSequence(teamScored, teams, runsArray, ManagerSingleton<BallGameModel>.Instance.CurrentHomeRunTotal, anim, ManagerSingleton<BallGameModel>.Instance.InningSide);

            // Each fielder, runner and umpire is moved 100 units down on y, keeping x and z.
            ManagerSingleton<BallGameModel>.Instance.FielderCollection.ForEach(x => x.SetPosition(new Vector3(x.GetPosition().x, x.GetPosition().y - 100, x.GetPosition().z)));
            ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ForEach(x => x.SetPosition(new Vector3(x.GetPosition().x, x.GetPosition().y - 100, x.GetPosition().z)));
            ManagerSingleton<BallGameModel>.Instance.UmpireCollection.ForEach(x => x.SetPosition(new Vector3(x.GetPosition().x, x.GetPosition().y - 100, x.GetPosition().z)));

            // Distance is only computed when there is a ball with a trajectory; otherwise the
            // label keeps its previous visibility and the empty text that SetHomeRunSequence set.
            if (ManagerSingleton<BallGameModel>.Instance.Baseball != null && ManagerSingleton<BallGameModel>.Instance.Baseball.Trajectory != null)
            {
                // Foul-pole home runs hide the distance label and skip the distance calculation.
                if (ManagerSingleton<BallGameModel>.Instance.Baseball.IsFoulPoleHomeRun)
                {
                    UIScreenFactory.HomeRunSequenceViewInstance.ShowDistanceLabel(false);
                }
                else
                {
                    UIScreenFactory.HomeRunSequenceViewInstance.ShowDistanceLabel(true);

                    Vector3 bouncePosition;
                    // The landing point is the first bounce when there is one; a FirstBounceTime
                    // of positive infinity means no bounce, so the trajectory's end position is
                    // used instead.
                    if (ManagerSingleton<BallGameModel>.Instance.Baseball.Trajectory.FirstBounceTime != float.PositiveInfinity)
                    {
                        bouncePosition = ManagerSingleton<BallGameModel>.Instance.Baseball.Trajectory.GetPosition(ManagerSingleton<BallGameModel>.Instance.Baseball.Trajectory.FirstBounceTime);
                    }
                    else
                    {
                        bouncePosition = ManagerSingleton<BallGameModel>.Instance.Baseball.Trajectory.GetEndPosition();
                    }

                    // Straight-line distance from the landing point to home plate; the factor
                    // below treats it as metres, e.g. 120 × 3.28084 = 393.7, which the int cast
                    // truncates to 393.
                    float distance = Vector3.Distance(bouncePosition, ManagerSingleton<BallGameModel>.Instance.Bases[(int)eBaseType.ke_HomePlate].GetPosition());

                    // Convert Distance To Feet
                    distance *= 3.28084f;

                    // The same truncated value is shown locally and sent to all clients by RPC, so
                    // every view shows the same number.
                    UIScreenFactory.HomeRunSequenceViewInstance.SetDistance((int)distance);
                    ManagerSingleton<BallGameModel>.Instance.SendServerToClientRPC("RPC_HomeRunSequenceView_SetDistance", RPCMode.All, (int)distance);
                }
            }

            return base.Enter(aActionTask);
        }

        /// <summary>
        /// Hides the HUD and shows the home-run view when the context gains focus; the returned
        /// task is already done.
        /// </summary>
        protected override GFAsyncTask Focus(uint aActionTask)
        {
            UIScreenFactory.HUDMenuViewInstance.uiObject.SetActive(false);
            UIScreenFactory.HomeRunSequenceViewInstance.uiObject.SetActive(true);
            return AsyncTaskMgr.DoneInstance;
        }

        /// <summary>
        /// Unlike Focus, checks that the view still exists before hiding it; the HUD is not shown
        /// again here.
        /// </summary>
        protected override GFAsyncTask Unfocus(uint aActionTask)
        {
            base.Unfocus(aActionTask);
            if (UIScreenFactory.HomeRunSequenceViewInstance != null)
            {
                UIScreenFactory.HomeRunSequenceViewInstance.uiObject.SetActive(false);
            }
            return AsyncTaskMgr.DoneInstance;
        }

        /// <summary>
        /// Runs the base Leave but returns an already-done task instead of the base task.
        /// </summary>
        protected override GFAsyncTask Leave(uint aActionTask)
        {
            base.Leave(aActionTask);
            return AsyncTaskMgr.DoneInstance;
        }

        protected override void Run(float aDeltaTime)
        {
            base.Run(aDeltaTime);
        }

        /// <summary>
        /// Input comes from the view's primary device, the same device the view passes when it
        /// dispatches its completion event.
        /// </summary>
        protected override Device GetDevice()
        {
            return UIScreenFactory.HomeRunSequenceViewInstance.PrimaryDevice;
        }

        /// <summary>
        /// Only eHomeRunSequenceComplete is handled, and the view dispatches it after the Outro
        /// animation. The handler detaches itself before ending the context, so a later dispatch
        /// cannot request a second end.
        /// </summary>
        private void OnUICallback(UIEventID eventId, object obj)
        {
            switch (eventId)
            {
                case UIEventID.eHomeRunSequenceComplete:
                    {
                        UIScreenFactory.HomeRunSequenceViewInstance.OnUIScreenViewEvent -= OnUICallback;
                        ContextMgr.RequestContextEnd();

                        break;
                    }
            }
        }

        /// <summary>
        /// Frees Resources assets that are no longer referenced.
        /// </summary>
        void OnDestructionCompleted()
        {
            Resources.UnloadUnusedAssets();
        }
    }

    public class HomeRunSequenceContext : MenuContext
    {
        protected HomeRunSequenceComponent _homeRunSequenceComponent;

        public HomeRunSequenceContext(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            _homeRunSequenceComponent = new HomeRunSequenceComponent();
            AddContextComponent(_homeRunSequenceComponent);
            // Dependencies point in opposite directions for enter and leave, so the order of the
            // two components on leave is the reverse of their order on enter.
            AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, _homeRunSequenceComponent);
            AddContextComponentDependency(GFContextAction.eLeave, _homeRunSequenceComponent, MenuComponent);
        }
    }
}
