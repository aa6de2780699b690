/*
 * Drives the choose-pitcher screen between team selection and the game. Enter may load the home
 * and away roster bundles before showing the view, then connects this component to the view's UI
 * events and to popup feedback. Each active frame, Run advances the bundle load and watches for a
 * lost online connection, which it reports once per entry through a disconnection popup. Presses
 * on the view either open confirmation popups or exchange roster RPCs with the opponent. Popup
 * answers come back through OnPopupFeedback, which requests the next context. Leave removes the
 * three subscriptions made in Enter.
 */
namespace Game
{
using System;
using System.Collections.Generic;
using System.Linq;
using GameFramework;

public class ChoosePitcherComponent : MultiplayerManagerCallbackListenerComponent
{
    /// <summary>
    /// Context that led here: it picks friendly or ranked popups and RPC flow, where Nav Back
    /// returns offline, and which Modify Lineup screen opens.
    /// </summary>
    protected GameFlowContextMgr.ContextUid _prevContext;
    /// <summary>
    /// Latch so that a lost connection is handled only once per entry; Enter resets it.
    /// </summary>
    private bool _hasDisconnected = false;
    /// <summary>
    /// Set in Leave so Run stops checking the connection while the context is exiting.
    /// </summary>
    private bool _isLeaving = false;
    /// <summary>
    /// Roster bundle load that Run advances; null when no download is needed, or after Leave.
    /// </summary>
    private RosterBundleLoadTask rosterBundleLoadingTask;
    /// <summary>
    /// Last status copied from the load task; the wait lambda in Enter ends once this is no longer
    /// Running.
    /// </summary>
    private GameFramework.Task.Status trackedBundleLoadStatus;

    /// <summary>
    /// Runs only while the context is active (eRunWhenActive); prevContext is kept for all later
    /// branching.
    /// </summary>
    public ChoosePitcherComponent(GameFlowContextMgr.ContextUid prevContext)
        : base(new ActionTaskCount(0, 0, 1, 1, 0, 0), GFContextLib.GFContextRunScope.eRunWhenActive)
    {
        _prevContext = prevContext;
    }

    protected override GFAsyncLib.GFAsyncTask Enter(uint aActionTask)
    {
        _hasDisconnected = false;
        _isLeaving = false;

        // With downloadable rosters the view is displayed only after the load reports a status
        // other than Running; otherwise it is shown at once.
        if(RosterUtils.HasDownloadableRoster)
        {
            ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(
                LoadData(() =>
                {
                    // Set to Running before the task exists, so a default or stale status from an
                    // earlier entry cannot end the wait before the new task reports.
                    trackedBundleLoadStatus = GameFramework.Task.Status.Running;
                    // One task is built with the home team's bundle and the away team's bundle is
                    // added to it, so a single status covers both.
                    rosterBundleLoadingTask = new RosterBundleLoadTask(BundleUtils.GetTeamRosterAssetBundle(ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeam(TeamSide.Home)), null);
                    rosterBundleLoadingTask.AddBundle(BundleUtils.GetTeamRosterAssetBundle(ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeam(TeamSide.Away)));
                }, () => trackedBundleLoadStatus != GameFramework.Task.Status.Running, () => UIScreenFactory.ChoosePitcherViewInstance.Display()));
        }
        else
        {
            UIScreenFactory.ChoosePitcherViewInstance.Display();
        }

        // Both handlers are attached to the same view event; each switch acts only on its own
        // event IDs.
        UIScreenFactory.ChoosePitcherViewInstance.OnUIScreenViewEvent += OnUICallback;
        UIScreenFactory.ChoosePitcherViewInstance.OnUIScreenViewEvent += OnNetworkUICallback;
        ((ChoosePitcherContext)Context).PopupUserFeedbackComponent.onTransitionCompleted += OnPopupFeedback;

        // Base setup runs after the subscriptions; Enter returns a finished task, so entering the
        // context does not wait for the roster load.
        base.Enter(aActionTask);

        return AsyncTaskMgr.DoneInstance;
    }

    protected override GFAsyncLib.GFAsyncTask Leave(uint aActionTask)
    {
        _isLeaving = true;

        UIScreenFactory.ChoosePitcherViewInstance.OnUIScreenViewEvent -= OnUICallback;
        UIScreenFactory.ChoosePitcherViewInstance.OnUIScreenViewEvent -= OnNetworkUICallback;
        ((ChoosePitcherContext)Context).PopupUserFeedbackComponent.onTransitionCompleted -= OnPopupFeedback;
        // Dropping the task makes Run stop advancing it, and an unfinished load is left as is.
        rosterBundleLoadingTask = null;

        base.Leave(aActionTask);

        return AsyncTaskMgr.DoneInstance;
    }

    protected override void Run(float aDeltaTime)
    {
        // Only an online game that has lost its connection counts, only once per entry, and not
        // while leaving.
        if(!_isLeaving && MultiplayerManager.IsOnlineGame && !MultiplayerManager.IsConnected && !_hasDisconnected)
        {
            _hasDisconnected = true;
            // A None status means this side did not request the drop, so the user is told.
            // StopFriendlyConnection sets a status before tearing down, and in that case the
            // status is only cleared here.
            if(ManagerSingleton<GlobalData>.Instance.DisconnectionStatus == GlobalData.eDisconnectionStatus.None)
            {
                HandleDisconnection();
            }
            else
            {
                ManagerSingleton<GlobalData>.Instance.ResetDisconnectionType();
            }
        }

        if(rosterBundleLoadingTask != null)
        {
            // The task is advanced by frame time here; copying its status is what releases the
            // display wait started in Enter.
            GameFramework.Task.Status status = rosterBundleLoadingTask.Execute(aDeltaTime);
            if(status != trackedBundleLoadStatus)
            {
                trackedBundleLoadStatus = status;
            }
        }

        base.Run(aDeltaTime);
    }

    private void HandleDisconnection()
    {
        // Any open popup is ended first so that the disconnection popup replaces it.
        ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextEnd();

        // If the check with the extra true argument fails, the plain sign-in check picks the
        // popup: signed in gives NoInternet, otherwise NeedAccesToOnlineService. In both cases no
        // mode popup follows.
        if(!Core.IsUserSignedIn((uint)GetDevice(), true))
        {
            if(Core.IsUserSignedIn((uint)GetDevice()))
            {
                DisplayPopUp(PopupTransitionMap.ePopupTransition.NoInternet, Device.Invalid, true);
            }
            else
            {
                DisplayPopUp(PopupTransitionMap.ePopupTransition.NeedAccesToOnlineService, Device.Invalid, true);
            }
            return;
        }

        // Friendly sessions get the friendly popup; every other previous context gets the ranked
        // one.
        if(_prevContext == GameFlowContextMgr.ContextUid.eFriendlyModeContext)
        {
            DisplayPopUp(PopupTransitionMap.ePopupTransition.FriendlyDualDisconnectionTeamSelect, Device.Invalid, true);
        }
        else
        {
            DisplayPopUp(PopupTransitionMap.ePopupTransition.RankedDisconnectionInFrontEnd, Device.Invalid, true);
        }
    }

    /// <summary>
    /// Receives answers from the popups this component opens; transition IDs not listed here are
    /// ignored.
    /// </summary>
    protected void OnPopupFeedback(PopupTransitionMap.ePopupTransition transitionId, PopupButtonData popupData, Device device)
    {
        switch(transitionId)
        {
            case PopupTransitionMap.ePopupTransition.GuestQuitFriendlySession:
            case PopupTransitionMap.ePopupTransition.QuitRankedSession:
                // The session ends only when the first choice is picked while still connected;
                // other buttons do nothing here.
                if(popupData.Type == PopupButtonData.eButtonType.Choice1 && MultiplayerManager.IsConnected)
                {
                    if(MultiplayerManager.IsOnlineGame && MultiplayerManager.IsConnected)
                    {
                        string rpcCallName = "RPC_ChoosePitcher_DisplayPopupSessionTerminated";
                        // The opponent is told by RPC before the connection is closed.
                        ManagerSingleton<MultiplayerManager>.Instance.SendRPC(rpcCallName, UnityEngine.RPCMode.Others, transitionId == PopupTransitionMap.ePopupTransition.HostCloseFriendlySession);
                    }
                    // The host flag is read now and decides which side is recorded as having asked
                    // for the disconnect.
                    ManagerSingleton<GlobalData>.Instance.StartCoroutine(DelayDisconnection(device, MultiplayerManager.IsHost));
                }
                break;
            case PopupTransitionMap.ePopupTransition.FriendlySessionQuittedByGuest:
            case PopupTransitionMap.ePopupTransition.CouldntRetrieveSR:
            case PopupTransitionMap.ePopupTransition.RankedDisconnectionInFrontEnd:
            case PopupTransitionMap.ePopupTransition.FriendlySessionClosedByHost:
            case PopupTransitionMap.ePopupTransition.FriendlyDualDisconnectionTeamSelect:
                // Any disconnection or session-ended popup confirmed with the first choice returns
                // to the main menu play context.
                if(popupData.Type == PopupButtonData.eButtonType.Choice1)
                {
                    // Loop back to beginning of Frontend contexts. If we disconnect from this screen, we have no choice but to offline play.
                    ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eMainMenuContextPlay, 0u, device, true);
                }
                break;
            case PopupTransitionMap.ePopupTransition.AdvanceFromChoosePitcher:
                switch(popupData.Type)
                {
                    case PopupButtonData.eButtonType.Choice1:
                        // Handlers are removed before the transition, so no further view events
                        // reach this component while the game starts.
                        UIScreenFactory.ChoosePitcherViewInstance.OnUIScreenViewEvent -= OnUICallback;
                        UIScreenFactory.ChoosePitcherViewInstance.OnUIScreenViewEvent -= OnNetworkUICallback;
                        // Start the game!
                        ManagerSingleton<GlobalData>.Instance.GameSetup.InitLineup();
                        com.adobe.mobile.ADBMobile.TrackAction("Started a game", null);
                        TeamSelectionView.BlackboardData.ShouldUse = false;

                        // Exhibition games reload the saved roster and refresh the exhibition
                        // autosave time before the progress save below.
                        if(ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Exhibition)
                        {
                            ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Exhibition.LoadSavedRoster(true);
                            ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.UpdateAutosaveTime(eGameMode.Exhibition);
                        }

                        UIScreenFactory.ChoosePitcherViewInstance.GoingIntoGame = true;

                        //Save slot data & sync
                        ManagerSingleton<GlobalData>.Instance.Session.MainUser.SaveGameProgressData();
                        UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eStartGame);
                        // The in-game setup context is requested only after the lineup, the
                        // GoingIntoGame flag and the saved progress are all in place.
                        ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eInGameSetupContext, 0u, device, true);
                        break;
                    case PopupButtonData.eButtonType.Choice2:
                        UIScreenFactory.ChoosePitcherViewInstance.OnUIScreenViewEvent -= OnUICallback;
                        UIScreenFactory.ChoosePitcherViewInstance.OnUIScreenViewEvent -= OnNetworkUICallback;
                        // Modify Lineup goes to the lineup screen of the mode that came before. Any
                        // other previous context gets no transition here, and the handlers stay
                        // unsubscribed.
                        switch(_prevContext)
                        {
                            case GameFlowContextMgr.ContextUid.eSeasonModeContext:
                                ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eSeasonChoosePitcherToModifyLineupContext, 0u, device, true);
                                break;
                            case GameFlowContextMgr.ContextUid.eExhibitionModeContext:
                                ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eExhibitionModifyLineupContext, 0u, device, true);
                                break;
                            case GameFlowContextMgr.ContextUid.eStandAlonePostSeasonModeContext:
                                ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eStandAlonePostSeasonChoosePitcherToModifyLineupContext, 0u, device, true);
                                break;
                            case GameFlowContextMgr.ContextUid.eNewFranchiseModeContext:
                            case GameFlowContextMgr.ContextUid.eFranchiseTeamSelectDisplayContext:
                                ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eFranchiseChoosePitcherToModifyLineupContext, 0u, device, true);
                                break;
                            default:
                                break;
                        }
                        break;
                    // Any other button type cancels the dialog on the view, and no transition is
                    // requested.
                    default:
                        UIScreenFactory.ChoosePitcherViewInstance.OnDialogCancelled();
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Coroutine started after the quit RPC. It waits one frame, records who asked for the
    /// disconnect, closes the connection and returns to the main menu.
    /// </summary>
    private System.Collections.IEnumerator DelayDisconnection(Device device, bool isHost)
    {
        GameFramework.debug.Log.Network("ChoosePitcherComponent.DelayDisconnection");
        // The one-frame wait separates the RPC send from the connection teardown.
        yield return 0;
        var disconnectionStatus = isHost ? GlobalData.eDisconnectionStatus.RequestedByHost : GlobalData.eDisconnectionStatus.RequestedByGuest;
        StopFriendlyConnection(disconnectionStatus);
        ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eMainMenuContextPlay, 0u, device, true);
    }

    private void StopFriendlyConnection(GlobalData.eDisconnectionStatus status)
    {
        GameFramework.debug.Log.Network("StopFriendlyConnection");
        // If already disconnected, nothing is set or torn down, but DelayDisconnection still moves
        // to the main menu.
        if(MultiplayerManager.IsConnected)
        {
            // The status is set before teardown, so Run treats the coming connection loss as
            // requested and only resets it.
            ManagerSingleton<GlobalData>.Instance.DisconnectionStatus = status;
            ManagerSingleton<MultiplayerManager>.Instance.StartDestroyConnection();
        }
    }

    /// <summary>
    /// Handles the online roster handshake; events whose object is not a UIScreenView are ignored.
    /// </summary>
    void OnNetworkUICallback(UIEventID eventId, object obj)
    {
        GameFramework.debug.Log.Network("OnNetworkUICallback(" + eventId + ")");
        var screenView = obj as UIScreenView;
        if(screenView != null)
        {
            Device device = screenView.PrimaryDevice;
            switch(eventId)
            {
                case UIEventID.eOnlineRostersInited:
                    // The home team's DH setting is what gets sent, the same rule NavContinue
                    // applies to both rosters.
                    var usesDH = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeam(TeamSide.Home)).UsesDH;
                    UIScreenFactory.ChoosePitcherViewInstance.SendRosterToOpponent(usesDH);
                    break;
                case UIEventID.eOnlineRostersSynced:
                    // Once rosters are synced, the mode's own choose-pitcher context is requested;
                    // a previous context other than friendly or ranked requests nothing.
                    if(_prevContext == GameFlowContextMgr.ContextUid.eFriendlyModeContext)
                    {
                        ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eFriendlyChoosePitcherContext, 0u, device, true);
                    }
                    else if(_prevContext == GameFlowContextMgr.ContextUid.eRankedModeContext)
                    {
                        ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eRankedChoosePitcherContext, 0u, device, true);
                    }
                    break;
                case UIEventID.eOnlineWarningPopup:
                    // Previous contexts other than friendly get the ranked disconnection popup;
                    // the answer comes back to OnPopupFeedback.
                    var transitionId = _prevContext == GameFlowContextMgr.ContextUid.eFriendlyModeContext ? PopupTransitionMap.ePopupTransition.FriendlyDualDisconnectionTeamSelect : PopupTransitionMap.ePopupTransition.RankedDisconnectionInFrontEnd;
                    GFContextLib.GFContextMgr.ContextTransition transition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext, (uint)transitionId);
                    ((ChoosePitcherContext)Context).PopupUserFeedbackComponent.RunTransition(transition, transitionId);
                    break;
            }
        }
    }

    void OnUICallback(UIEventID eventId, object obj)
    {
        GameFramework.debug.Log.Network("OnUICallback(" + eventId + ")");
        var screenView = obj as UIScreenView;
        if(screenView != null)
        {
            Device device = screenView.PrimaryDevice;
            switch(eventId)
            {
                case UIEventID.eNavBack:
                    // Online, going back needs a quit confirmation (guest quit for friendly,
                    // otherwise ranked quit), which OnPopupFeedback resolves. Offline, this
                    // component unsubscribes and returns straight to the previous context.
                    if(MultiplayerManager.IsOnlineGame)
                    {
                        var popupTransitionId = _prevContext == GameFlowContextMgr.ContextUid.eFriendlyModeContext ? PopupTransitionMap.ePopupTransition.GuestQuitFriendlySession : PopupTransitionMap.ePopupTransition.QuitRankedSession;
                        GFContextLib.GFContextMgr.ContextTransition transition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext, (uint)popupTransitionId, Context.UserData);
                        ((ChoosePitcherContext)Context).PopupUserFeedbackComponent.RunTransition(transition, popupTransitionId);
                    }
                    else
                    {
                        UIScreenFactory.ChoosePitcherViewInstance.OnUIScreenViewEvent -= OnUICallback;
                        UIScreenFactory.ChoosePitcherViewInstance.OnUIScreenViewEvent -= OnNetworkUICallback;
                        ContextMgr.RequestContextTransition((uint)_prevContext, 0u, device, true);
                    }
                    break;
                case UIEventID.eNavContinue:
                    // Both rosters use the home team's DH rule. Each roster is built against the
                    // opposing pitcher's handedness, so the home roster uses
                    // AwayTeamPitcherHandedness and the away roster uses
                    // HomeTeamPitcherHandedness.
                    bool isHomeTeamUsesDH = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeam(TeamSide.Home)).UsesDH;
                    RBITeam rbiTeam = ManagerSingleton<SimulationDataManager>.Instance.GetRBITeam(ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeam(TeamSide.Home), ManagerSingleton<GlobalData>.Instance.GameSetup.GetRosterType(TeamSide.Home));
                    RBITeam.RosterData rosterData = rbiTeam.GetRosterData(isHomeTeamUsesDH, ManagerSingleton<GlobalData>.Instance.GameSetup.AwayTeamPitcherHandedness, ManagerSingleton<GlobalData>.Instance.RosterSize);
                    ManagerSingleton<GlobalData>.Instance.GameSetup.HomeTeamRosterData = rosterData;

                    rbiTeam = ManagerSingleton<SimulationDataManager>.Instance.GetRBITeam(ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeam(TeamSide.Away), ManagerSingleton<GlobalData>.Instance.GameSetup.GetRosterType(TeamSide.Away));
                    rosterData = rbiTeam.GetRosterData(isHomeTeamUsesDH, ManagerSingleton<GlobalData>.Instance.GameSetup.HomeTeamPitcherHandedness, ManagerSingleton<GlobalData>.Instance.RosterSize);
                    ManagerSingleton<GlobalData>.Instance.GameSetup.AwayTeamRosterData = rosterData;

                    // Online modes request no transition here. The local roster is marked ready
                    // and the opponent is told by RPC; the later steps are handled by the network
                    // events in OnNetworkUICallback.
                    if(_prevContext == GameFlowContextMgr.ContextUid.eFriendlyModeContext || _prevContext == GameFlowContextMgr.ContextUid.eRankedModeContext)
                    {
                        UIScreenFactory.ChoosePitcherViewInstance.StopRankedTimer();
                        UIScreenFactory.ChoosePitcherViewInstance.SetLocalRosterInited();
                        string rpcCallName = "RPC_ChoosePitcherRostersInited";
                        ManagerSingleton<MultiplayerManager>.Instance.SendRPC(rpcCallName, UnityEngine.RPCMode.Others);
                    }
                    else
                    {
                        // Offline modes ask for confirmation first; OnPopupFeedback handles the
                        // AdvanceFromChoosePitcher answer.
                        var transitionId = PopupTransitionMap.ePopupTransition.AdvanceFromChoosePitcher;
                        GFContextLib.GFContextMgr.ContextTransition transition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext, (uint)transitionId);
                        ((ChoosePitcherContext)Context).PopupUserFeedbackComponent.RunTransition(transition, transitionId);
                    }
                    break;
                case UIEventID.eClosePopups:
                    ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextEnd();
                    break;
            }
        }
    }

    /// <summary>
    /// The view's primary device is the one HandleDisconnection uses for its sign-in checks.
    /// </summary>
    protected override Device GetDevice()
    {
        return UIScreenFactory.ChoosePitcherViewInstance.PrimaryDevice;
    }
}
}
