/*
 * Runs the roster editing screen. Enter starts a chain of coroutines on the simulation data
 * manager. It first loads a bundle task for updated roster team info, then a saved or active
 * roster chosen by game mode plus the current team's bundle, and finally shows the view. Each
 * stage waits on trackedBundleLoadStatus: the stage sets it to Running, and Run changes it when
 * the task's Execute status changes, so Run must tick for any stage to finish. UI events validate
 * the team roster, switch teams through CurrentTeamIdx, or open popups. Their answers arrive in
 * OnPopupFeedback and lead to saving, the roster list contexts or going back.
 */
using GameFramework;
using GFAsyncLib;
using GFContextLib;
using UnityEngine;
using Task = GameFramework.Task;

namespace Game
{
    public class ManageRostersComponent : MultiplayerManagerCallbackListenerComponent
    {
        public enum eManageRosterMode
        {
            Global,
            RestrictedToGameMode
        }
        
        /// <summary>
        /// Index of the team being edited, kept in the range 0 to 29 by the wrap-around in the team
        /// change handlers.
        /// </summary>
        private int _currentTeamIdx;
        /// <summary>
        /// When true the view allows global roster editing, and a confirmed save opens the roster
        /// list in save mode instead of going back.
        /// </summary>
        private bool _globalRosterManagement;
        
        /// <summary>
        /// Context this screen was opened from; GoBack compares it with the two roster list
        /// contexts to decide where to go.
        /// </summary>
        protected GameFlowContextMgr.ContextUid _prevContext;

        /// <summary>
        /// Created in Enter and cleared in Leave. Run only ticks it while it is non-null, and the
        /// team setter adds bundles to it, so it must exist before a team change.
        /// </summary>
        private RosterBundleLoadTask rosterBundleLoadingTask;
        /// <summary>
        /// Last status seen from the bundle task. Stages set it to Running after queuing work, and
        /// their wait conditions pass once Run has replaced it with a different status.
        /// </summary>
        private Task.Status trackedBundleLoadStatus;

        /// <summary>
        /// Setting the index starts a coroutine with three parts. It adds the new team's roster
        /// bundle to the load task and marks it Running, waits until Run sees the status change,
        /// then filters the view to that team.
        /// </summary>
        public int CurrentTeamIdx
        {
            get { return _currentTeamIdx; }
            set
            {
                _currentTeamIdx = value;
                ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(LoadData(() =>
                    {
                        rosterBundleLoadingTask.AddBundle(BundleUtils.GetTeamRosterAssetBundle(UIScreenFactory.ManageRostersViewInstance.GetTeamIdFromIndex(_currentTeamIdx)));
                        trackedBundleLoadStatus = Task.Status.Running;
                    },
                    () => !(trackedBundleLoadStatus == Task.Status.Running),
                    () => UIScreenFactory.ManageRostersViewInstance.SetTeamFilterType(_currentTeamIdx)));
            }
        }

        /// <summary>
        /// Same action task layout as the roster list component: one focus and one unfocus action,
        /// running only while active.
        /// </summary>
        public ManageRostersComponent(GameFlowContextMgr.ContextUid prevContext , bool globalRosterManagement) :
            base(
                new ActionTaskCount(aNumEnterActions: 0, aNumExitActions: 0, aNumFocusActions: 1, aNumUnfocusActions: 1,
                    aNumSleepActions: 0, aNumWakeActions: 0),
                GFContextRunScope.eRunWhenActive)
        {
            _prevContext = prevContext;
            _globalRosterManagement = globalRosterManagement;
        }

        protected override GFAsyncTask Enter(uint aActionTask)
        {
            // The view receives the mode flag and context before Display, which runs only at the
            // end of the load chain.
            UIScreenFactory.ManageRostersViewInstance.IsGlobalRosterEditionEnable = _globalRosterManagement;
            UIScreenFactory.ManageRostersViewInstance.Context = Context;
            UIScreenFactory.ManageRostersViewInstance.OnUIScreenViewEvent += new UIScreenView.UIScreenViewEvent(OnUICallback);
            ((ManageRostersContext)Context).PopupUserFeedbackComponent.onTransitionCompleted += OnPopupFeedback;

            // Captured by the lambdas below. It starts true so the franchise and postseason paths
            // don't wait on it, and the other modes set it false until the active roster load
            // reports back.
            bool hasLoadedRoster = true;
            ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(LoadData(() =>
            {
                // Stage one builds a load task for the updated roster team info. The wait lambda
                // after it lets stage two start only after Run has moved the status off Running.
                rosterBundleLoadingTask = new RosterBundleLoadTask(BundleUtils.GetUpdatedRosterTeamInfo());
                trackedBundleLoadStatus = Task.Status.Running;
            },
            () => !(trackedBundleLoadStatus == Task.Status.Running),
            () => ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(LoadData(() =>
                {
                    var gameType = ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode;
                    // Franchise and postseason read the roster saved in their own progress and
                    // initialize the view at once, so the current team's bundle can be queued
                    // straight away.
                    if (gameType == eGameMode.Franchise)
                    {
                        ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.LoadSavedRoster(false);
                        UIScreenFactory.ManageRostersViewInstance.Initialize();
                        rosterBundleLoadingTask.AddBundle(BundleUtils.GetTeamRosterAssetBundle(UIScreenFactory.ManageRostersViewInstance.CurrentTeam));
                    }
                    else if (gameType == eGameMode.Postseason)
                    {
                        ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActivePostseason.LoadSavedRoster(false);
                        UIScreenFactory.ManageRostersViewInstance.Initialize();
                        rosterBundleLoadingTask.AddBundle(BundleUtils.GetTeamRosterAssetBundle(UIScreenFactory.ManageRostersViewInstance.CurrentTeam));
                    }
                    else
                    {
                        // Other modes use the active roster, and when its name is the downloaded
                        // roster name the updated team list is refreshed first. Initialization and
                        // the bundle request wait for the LoadActiveRoster callback, which also
                        // sets the status to Running again.
                        if (UILocalization.kDownloadedRosterName ==
                            ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveRosterName)
                        {
                            ManagerSingleton<SimulationDataManager>.Instance.UpdateUpdatedTeamList();
                        }
                        hasLoadedRoster = false;
                        ManagerSingleton<SimulationDataManager>.Instance.LoadActiveRoster(() =>
                        {
                            ManagerSingleton<SimulationDataManager>.Instance.SetLoadedRosterAsTeamList();
                            hasLoadedRoster = true;
                            UIScreenFactory.ManageRostersViewInstance.Initialize();
                            rosterBundleLoadingTask.AddBundle(BundleUtils.GetTeamRosterAssetBundle(UIScreenFactory.ManageRostersViewInstance.CurrentTeam));
                            trackedBundleLoadStatus = Task.Status.Running;
                        });
                    }
                    // Set after every branch so the final wait cannot pass before Run reports a
                    // status change. That wait calls Display only when the roster has loaded, the
                    // view reports its data loaded, and the status has left Running.
                    trackedBundleLoadStatus = Task.Status.Running;
                },
                () => hasLoadedRoster && UIScreenFactory.ManageRostersViewInstance.IsDataLoaded && !(trackedBundleLoadStatus == Task.Status.Running),
                UIScreenFactory.ManageRostersViewInstance.Display))));

            if (!ManagerSingleton<AudioScripts>.Instance.IsMusicPlaying(ManagerSingleton<AudioScripts>.Instance.MusicMenus.AudioID))
            {
                ManagerSingleton<AudioScripts>.Instance.MusicMenus.Play();
            }

            base.Enter(aActionTask);
            return AsyncTaskMgr.DoneInstance;
        }

        protected override GFAsyncTask Leave(uint aActionTask)
        {
            UIScreenFactory.ManageRostersViewInstance.OnUIScreenViewEvent -= new UIScreenView.UIScreenViewEvent(OnUICallback);
            ((ManageRostersContext)Context).PopupUserFeedbackComponent.onTransitionCompleted -= OnPopupFeedback;
            // Dropping the task stops Run from ticking it after the screen is left; the next Enter
            // builds a new one.
            rosterBundleLoadingTask = null;
            base.Leave(aActionTask);
            return AsyncTaskMgr.DoneInstance;
        }

        protected override void Run(float aDeltaTime)
        {
            base.Run(aDeltaTime);
            if (rosterBundleLoadingTask != null)
            {
                // Each change of Execute's status, for example from Running to any other value,
                // refreshes the downloaded rosters and is stored. Storing it is what releases the
                // wait conditions in Enter and in the team setter.
                var executeStatus = rosterBundleLoadingTask.Execute(aDeltaTime);
                if (executeStatus != trackedBundleLoadStatus)
                {
                    ManagerSingleton<SimulationDataManager>.Instance.UpdateDownloadedRosters();
                    trackedBundleLoadStatus = executeStatus;
                }
            }
        }
        
        /// <summary>
        /// Detaches the UI handler before requesting the transition so the view cannot send further
        /// events during it.
        /// </summary>
        private void GoBack()
        {
            UIScreenFactory.ManageRostersViewInstance.OnUIScreenViewEvent -= new UIScreenView.UIScreenViewEvent(OnUICallback);
            if (_prevContext == GameFlowContextMgr.ContextUid.eManageRosterListLoadDeleteContext ||
                _prevContext == GameFlowContextMgr.ContextUid.eManageRosterListSaveContext)
            {
                // Skip the context that would allow changing a navbar. This allows easier back reference due to the component being shared
                ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eXblaMainMenuContext, 0, (Device)Context.UserData, true);
            }
            else
            {
                ContextMgr.RequestContextBackTransition(0, 0, null);
            }
        }

        /// <summary>
        /// Answers come from the popups opened in OnUICallback, matched by popup id; other ids and
        /// answer types do nothing.
        /// </summary>
        protected void OnPopupFeedback(PopupTransitionMap.ePopupTransition transitionId , PopupButtonData popupData, Device device)
        {
            if (transitionId == PopupTransitionMap.ePopupTransition.ManageRosterSave)
            {
                switch (popupData.Type)
                {
                    case PopupButtonData.eButtonType.PositiveAnswer:
                        UIScreenFactory.ManageRostersViewInstance.OnUIScreenViewEvent -= new UIScreenView.UIScreenViewEvent(OnUICallback);
                        // A positive answer keeps the edits: the view saves them before the
                        // context changes.
                        UIScreenFactory.ManageRostersViewInstance.SaveRosterChanges();
                        if (_globalRosterManagement)
                        {
                            // In global mode, a confirmed save goes on to the roster list in save
                            // mode, which writes the edited team list as a roster set.
                            ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eManageRosterListSaveContext, 0, (Device)Context.UserData, true);
                        }
                        else
                        {
                            ContextMgr.RequestContextBackTransition(0, 0, null);
                        }
                        break;
                    
                    // A negative answer leaves without saving through GoBack, so coming from a
                    // roster list context still routes to the main menu.
                    case PopupButtonData.eButtonType.NegativeAnswer:
                        UIScreenFactory.ManageRostersViewInstance.OnUIScreenViewEvent -= new UIScreenView.UIScreenViewEvent(OnUICallback);
                        GoBack();
                        break;
                }
            }
            else if (transitionId == PopupTransitionMap.ePopupTransition.ManageRosterLoadWarning)
            {
                switch (popupData.Type)
                {
                    // Confirming the load warning drops unsaved edits and opens the roster list in
                    // load/delete mode.
                    case PopupButtonData.eButtonType.PositiveAnswer:
                        UIScreenFactory.ManageRostersViewInstance.OnUIScreenViewEvent -= new UIScreenView.UIScreenViewEvent(OnUICallback);
                        ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eManageRosterListLoadDeleteContext, 0, (Device)Context.UserData, true);
                        break;
                    
                    case PopupButtonData.eButtonType.NegativeAnswer:
                        break;
                }
            }
        }
        
        private void OnUICallback(UIEventID eventId, object obj)
        {
            switch(eventId)
            {
                // A true result from ValidateCurrTeamRoster shows the empty entry error and stops
                // there, so the screen isn't left with that team. Otherwise unsaved lineup changes
                // prompt a save popup, and an unchanged lineup goes straight back.
                case UIEventID.eNavBack:
                    if (UIScreenFactory.ManageRostersViewInstance.ValidateCurrTeamRoster())
                    {
                        var transitionId = PopupTransitionMap.ePopupTransition.ManageRosterEmptyEntryError;
                        var transition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext, (uint)transitionId, (Device)Context.UserData, true);
                        ((ManageRostersContext)Context).PopupUserFeedbackComponent.RunTransition(transition, transitionId);
                        UIScreenViewMgr.Instance.FocusController.Activate();
                        break;
                    }
                    
                    if (UIScreenFactory.ManageRostersViewInstance.LineupDirty)
                    {
                        var transitionId = PopupTransitionMap.ePopupTransition.ManageRosterSave;
                        var transition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext, (uint)transitionId, (Device)Context.UserData, true);
                        ((ManageRostersContext)Context).PopupUserFeedbackComponent.RunTransition(transition, transitionId);
                        UIScreenViewMgr.Instance.FocusController.Activate();
                    }
                    else
                    {
                        GoBack();
                    }
                    break;

                // Team changes run the same check first. The event object is taken as the current
                // index, stored, then stepped with wrap-around over 30 teams, so 0 decreased gives
                // 29 and 29 increased gives 0.
                case UIEventID.eManageRostersTeamDecreased:
                    if (UIScreenFactory.ManageRostersViewInstance.ValidateCurrTeamRoster())
                    {
                        var transitionId = PopupTransitionMap.ePopupTransition.ManageRosterEmptyEntryError;
                        var transition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext, (uint)transitionId, (Device)Context.UserData, true);
                        ((ManageRostersContext)Context).PopupUserFeedbackComponent.RunTransition(transition, transitionId);
                        UIScreenViewMgr.Instance.FocusController.Activate();
                    }
                    else
                    {
                        UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eDecrease);
                        CurrentTeamIdx = (int)obj;
                        CurrentTeamIdx = (CurrentTeamIdx == 0) ? 29 : CurrentTeamIdx-1;
                    }
                break;
                
                case UIEventID.eManageRostersTeamIncreased:
                    if (UIScreenFactory.ManageRostersViewInstance.ValidateCurrTeamRoster())
                    {
                        var transitionId = PopupTransitionMap.ePopupTransition.ManageRosterEmptyEntryError;
                        var transition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext, (uint)transitionId, (Device)Context.UserData, true);
                        ((ManageRostersContext)Context).PopupUserFeedbackComponent.RunTransition(transition, transitionId);
                        UIScreenViewMgr.Instance.FocusController.Activate();
                    }
                    else
                    {
                        UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eIncrease);
                        CurrentTeamIdx = (int)obj;
                        CurrentTeamIdx = (CurrentTeamIdx == 29) ? 0 : CurrentTeamIdx + 1;
                    }
                break;

                // Reports the minimum fielders error through a popup; no state changes here.
                case UIEventID.eManageRostersMinFieldersReached:
                {
                    var transitionId = PopupTransitionMap.ePopupTransition.ManageRosterMinFieldersError;
                    var transition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext, (uint)transitionId, (Device)Context.UserData, true);
                    ((ManageRostersContext)Context).PopupUserFeedbackComponent.RunTransition(transition, transitionId);
                    UIScreenViewMgr.Instance.FocusController.Activate();
                }break;

                // With unsaved lineup changes the load warning asks first; otherwise the handler
                // is detached and the load/delete roster list opens immediately.
                case UIEventID.eManageRostersOpenLoadDeleteScreen:
                    if (UIScreenFactory.ManageRostersViewInstance.LineupDirty)
                    {
                        var transitionId = PopupTransitionMap.ePopupTransition.ManageRosterLoadWarning;
                        var transition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext, (uint)transitionId, (Device)Context.UserData, true);
                        ((ManageRostersContext)Context).PopupUserFeedbackComponent.RunTransition(transition, transitionId);
                        UIScreenViewMgr.Instance.FocusController.Activate();
                    }
                    else
                    {
                        UIScreenFactory.ManageRostersViewInstance.OnUIScreenViewEvent -= new UIScreenView.UIScreenViewEvent(OnUICallback);
                        ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eManageRosterListLoadDeleteContext, 0, (Device)Context.UserData, true);
                    }
                break;
            }
        }

        /// <summary>
        /// Unlike the roster list component, the device comes from the view rather than from a
        /// popup answer.
        /// </summary>
        protected override Device GetDevice()
        {
            return UIScreenFactory.ManageRostersViewInstance.PrimaryDevice;
        }
    }
}
