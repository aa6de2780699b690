/*
 * Drives the roster list screen, whose behaviour depends on the screen mode and follow-up context
 * given at construction. Enter connects the view's UI events, popup answers and 3D scene animation
 * events to this component. It then starts a search for an updated roster archive, which Run
 * advances each frame, and the view is filled once the search completes. UI events either move
 * between contexts directly or open a generic popup, and the answer returns through
 * OnPopupFeedback. A confirmed save runs a chain of callbacks: view save, active roster reload,
 * then the main menu, while Leave removes the subscriptions Enter made.
 */
using System;
using GFAsyncLib;
using GFContextLib;
using GameFramework;
using GameFramework.GlobalStorage;

namespace Game
{
    public class ManageRosterListComponent : MultiplayerManagerCallbackListenerComponent
    {
        /// <summary>
        /// Device that answered the most recent popup. GetDevice returns it and the post-save
        /// transition uses it, so until a popup has been answered it holds the field's default
        /// value.
        /// </summary>
        private Device _currentDevice;
        /// <summary>
        /// Search for the updated roster archive, created in Enter and ticked by Run;
        /// OnSearchComplete disposes it when the result arrives.
        /// </summary>
        private Finder finder;

        /// <summary>
        /// Fixed per instance; it chooses how the view is set up and how back and selection events
        /// are handled.
        /// </summary>
        protected ManageRosterListView.eScreenMode _viewMode;
        /// <summary>
        /// Context requested after a selection in the default mode and after the CameraBack scene
        /// animation finishes.
        /// </summary>
        protected GameFlowContextMgr.ContextUid _nextContext;

        /// <summary>
        /// Declares one focus and one unfocus action task and no other actions, and runs only while
        /// its context is active.
        /// </summary>
        public ManageRosterListComponent(GameFlowContextMgr.ContextUid nextContext , ManageRosterListView.eScreenMode viewMode) :
            base(
                new ActionTaskCount(aNumEnterActions: 0, aNumExitActions: 0, aNumFocusActions: 1, aNumUnfocusActions: 1,
                    aNumSleepActions: 0, aNumWakeActions: 0),
                GFContextRunScope.eRunWhenActive)
        {
            _nextContext = nextContext;
            _viewMode = viewMode;
            
        }
        
        /// <summary>
        /// Records whether the archive was found for other roster code to read and releases the
        /// finder. Only then does it fill the list screen, so the list is built after the flag is
        /// known.
        /// </summary>
        private void OnSearchComplete(FindResult result)
        {
            RosterUtils.HasDownloadableRoster = result.FileExists;
            finder.Dispose();
            UIScreenFactory.ManageRosterListViewInstance.PopulateScreen();       
        }

        protected override GFAsyncTask Enter(uint aActionTask)
        {
            // Subscribed on each Enter and removed in Leave. Removing through a new delegate
            // instance works because C# delegate equality compares the target object and the
            // method.
            UIScreenFactory.ManageRosterListViewInstance.OnUIScreenViewEvent += new UIScreenView.UIScreenViewEvent(OnUICallback);
            ((ManageRosterListContext)Context).PopupUserFeedbackComponent.onTransitionCompleted += OnPopupFeedback;
            ManagerSingleton<FrontEndSceneManager>.Instance.On3dSceneAnimationFinished += On3dSceneAnimationFinished;

            // Menu music starts only when it isn't already playing, so coming from another menu
            // doesn't restart the track.
            if (!ManagerSingleton<AudioScripts>.Instance.IsMusicPlaying(ManagerSingleton<AudioScripts>.Instance.MusicMenus.AudioID))
            {
                ManagerSingleton<AudioScripts>.Instance.MusicMenus.Play();
            }

           
            finder = new Finder();
            // The result arrives through OnSearchComplete, and Run must keep calling Execute for
            // the search to progress.
            finder.Find("UpdatedRoster.archive", OnSearchComplete);

            // Device and mode are assigned before Preload so the view has them when it prepares.
            UIScreenFactory.ManageRosterListViewInstance.PrimaryDevice = (Device) Context.UserData;
            UIScreenFactory.ManageRosterListViewInstance.CurrentScreenMode = _viewMode;
            UIScreenFactory.ManageRosterListViewInstance.Preload();

            base.Enter(aActionTask);
            return AsyncTaskMgr.DoneInstance;
        }

        protected override GFAsyncTask Leave(uint aActionTask)
        {
            // Mirrors the subscriptions made in Enter, so a left screen no longer routes events to
            // this component.
            UIScreenFactory.ManageRosterListViewInstance.OnUIScreenViewEvent -= new UIScreenView.UIScreenViewEvent(OnUICallback);
            ((ManageRosterListContext)Context).PopupUserFeedbackComponent.onTransitionCompleted -= OnPopupFeedback;
            ManagerSingleton<FrontEndSceneManager>.Instance.On3dSceneAnimationFinished -= On3dSceneAnimationFinished;

            base.Leave(aActionTask);
            return AsyncTaskMgr.DoneInstance;
        }

        protected override void Run(float aDeltaTime)
        {
            base.Run(aDeltaTime);
            // Finder is only assigned in Enter, so the check keeps Run from dereferencing null
            // before the search exists.
            if (finder != null)
                finder.Execute(aDeltaTime);
        }

        private void OnUICallback(UIEventID eventId, object obj)
        {
            switch (eventId)
            {
                // In the initial roster check mode, back does not change context here; it clears
                // the prompts and sets the animator's "Transition" parameter to 1. In other modes
                // the handler is detached first, so no further view events reach this component
                // during the back transition.
                case UIEventID.eNavBack:
                {
                    if (_viewMode == ManageRosterListView.eScreenMode.InitialRosterCheck)
                    {
                        ManagerSingleton<PromptsManager>.Instance.Clear();
                        UIScreenFactory.ManageRosterListViewInstance.MenuVariables.AnimatorController.SetInteger("Transition", 1);
                    }
                    else
                    {
                        UIScreenFactory.ManageRosterListViewInstance.OnUIScreenViewEvent -= new UIScreenView.UIScreenViewEvent(OnUICallback);
                        ContextMgr.RequestContextBackTransition(0, 0, (Device)Context.UserData);
                    }
                }
                    break;
                // Selection closes the list in load/delete and save modes and acts like back in
                // the initial roster check mode. Otherwise it loads the saved roster of the
                // current mode's progress, franchise or standalone postseason, before moving on to
                // the follow-up context.
                case UIEventID.eItemSelection:
                {
                    if (_viewMode == ManageRosterListView.eScreenMode.LoadDelete || 
                        _viewMode == ManageRosterListView.eScreenMode.Save)
                    {
                        ContextMgr.RequestContextBackTransition(0, 0, (Device)Context.UserData);
                    }
                    else if (_viewMode == ManageRosterListView.eScreenMode.InitialRosterCheck)
                    {
                        ManagerSingleton<PromptsManager>.Instance.Clear();
                        UIScreenFactory.ManageRosterListViewInstance.MenuVariables.AnimatorController.SetInteger("Transition", 1);
                    }
                    else
                    {
                        if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode ==  eGameMode.Franchise)
                        {
                            ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.LoadSavedRoster(true);
                        }
                        else
                        {
                            ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.LoadSavedRoster(true);
                        }
                        ContextMgr.RequestContextTransition((uint)_nextContext, 0, (Device)Context.UserData, true);
                    }
                }break;
                // Each popup case asks the popup context manager for a generic popup transition
                // with the popup's id and hands it to the context's feedback component.
                // OnPopupFeedback, subscribed to that component, handles the answer by the same
                // id. The focus controller is activated for the popup, and the delete warning also
                // marks the X prompt unusable.
                case UIEventID.eManageRosterListDeleteRoster:
                {
                    var transitionId = PopupTransitionMap.ePopupTransition.ManageRosterDeleteWarning;
                    var transition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext, (uint)transitionId, (Device)Context.UserData, true);
                    ((ManageRosterListContext)Context).PopupUserFeedbackComponent.RunTransition(transition, transitionId);
                    UIScreenViewMgr.Instance.FocusController.Activate();
                    ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eX_Button, false);
                }break;
                case UIEventID.eManageRosterListDeleteDefaultRoster:
                {
                    var transitionId = PopupTransitionMap.ePopupTransition.ManageRosterUnableToDeletePrompt;
                    var transition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext, (uint)transitionId, (Device)Context.UserData, true);
                    ((ManageRosterListContext)Context).PopupUserFeedbackComponent.RunTransition(transition, transitionId);
                    UIScreenViewMgr.Instance.FocusController.Activate();
                }
                    break;
                case UIEventID.eManageRosterListCreateNew:
                {
                    var transitionId = PopupTransitionMap.ePopupTransition.ManageRosterCreateNew;
                    var transition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext, (uint)transitionId, (Device)Context.UserData, true);
                    ((ManageRosterListContext)Context).PopupUserFeedbackComponent.RunTransition(transition, transitionId);
                    UIScreenViewMgr.Instance.FocusController.Activate();
                }break;
                case UIEventID.eManageRosterListOverwriteRoster:
                {
                    var transitionId = PopupTransitionMap.ePopupTransition.ManageRosterOverwriteWarning;
                    var transition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext, (uint)transitionId, (Device)Context.UserData, true);
                    ((ManageRosterListContext)Context).PopupUserFeedbackComponent.RunTransition(transition, transitionId);
                    UIScreenViewMgr.Instance.FocusController.Activate();
                }break;
                case UIEventID.eManageRosterWarnAbortingSave:
                {
                    var transitionId = PopupTransitionMap.ePopupTransition.ManageRosterLoadWarning;
                    var transition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext, (uint)transitionId, (Device)Context.UserData, true);
                    ((ManageRosterListContext)Context).PopupUserFeedbackComponent.RunTransition(transition, transitionId);
                    UIScreenViewMgr.Instance.FocusController.Activate();
                }break;
            }
        }

        /// <summary>
        /// Dispatches on the popup id. Answer types other than positive or negative, and ids not
        /// listed here, do nothing beyond recording the device.
        /// </summary>
        protected void OnPopupFeedback(PopupTransitionMap.ePopupTransition transitionId , PopupButtonData popupData, Device device)
        {
            _currentDevice = device;
            
            if (transitionId == PopupTransitionMap.ePopupTransition.ManageRosterDeleteWarning)
            {
                switch (popupData.Type)
                {
                    case PopupButtonData.eButtonType.PositiveAnswer: 
                        UIScreenFactory.ManageRosterListViewInstance.DeleteSelectedRoster();
                    break;

                    // Declining the delete reloads the list data from the view.
                    case PopupButtonData.eButtonType.NegativeAnswer:  
                        UIScreenFactory.ManageRosterListViewInstance.LoadRosterListData();
                    break;
                }
            }
            else if (transitionId == PopupTransitionMap.ePopupTransition.ManageRosterOverwriteWarning || transitionId == PopupTransitionMap.ePopupTransition.ManageRosterCreateNew)
            {
                switch (popupData.Type)
                {
                    // The view saves the selected roster and calls RosterSavedCallback when done;
                    // game progress is saved right after the request and an analytics action is
                    // recorded.
                    case PopupButtonData.eButtonType.PositiveAnswer:
                        UIScreenFactory.ManageRosterListViewInstance.SaveSelectedRosterWithCurrentList(RosterSavedCallback); 
                        ManagerSingleton<GlobalData>.Instance.Session.MainUser.SaveGameProgressData();
                        com.adobe.mobile.ADBMobile.TrackAction("Created new roster", null);
                        break;
                    
                    case PopupButtonData.eButtonType.NegativeAnswer:
                        break;
                }
            }
            else if (transitionId == PopupTransitionMap.ePopupTransition.ManageRosterLoadWarning)
            {
                switch (popupData.Type)
                {
                    // Confirming the load warning detaches the UI handler and leaves through a
                    // back transition.
                    case PopupButtonData.eButtonType.PositiveAnswer:
                        UIScreenFactory.ManageRosterListViewInstance.OnUIScreenViewEvent -= new UIScreenView.UIScreenViewEvent(OnUICallback);
                        ContextMgr.RequestContextBackTransition(0, 0, (Device)Context.UserData);
                    break;
                    
                    case PopupButtonData.eButtonType.NegativeAnswer:
                    break;
                }
            }
        }
        
        /// <summary>
        /// Only the CameraBack clip leads anywhere. It requests the follow-up context and
        /// unsubscribes this handler, so a later CameraBack cannot request the transition a second
        /// time.
        /// </summary>
        private void On3dSceneAnimationFinished(FrontEndSceneManager.eAnimationList clip)
        {
            switch (clip)
            {
                case FrontEndSceneManager.eAnimationList.CameraBack:
                    ContextMgr.RequestContextTransition((uint)_nextContext, 0, (Device)Context.UserData, true);
                    ManagerSingleton<FrontEndSceneManager>.Instance.On3dSceneAnimationFinished -= On3dSceneAnimationFinished;
                break;
            }
        }

        /// <summary>
        /// Second step of the save chain: reloads the active roster and continues in
        /// EndRosterSaveTask once it is loaded.
        /// </summary>
        private void RosterSavedCallback()
        {
            ManagerSingleton<SimulationDataManager>.Instance.LoadActiveRoster(EndRosterSaveTask);
        }
        
        /// <summary>
        /// Last step of the save chain: hides the wait indicator and goes to the main menu context
        /// with the device that answered the save popup.
        /// </summary>
        private void EndRosterSaveTask()
        {
            UIScreenFactory.ManageRosterListViewInstance.DeactivateWaitIcon();
            ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eXblaMainMenuContext, 0, _currentDevice, true);
        }

        protected override Device GetDevice()
        {
            return _currentDevice;
        }
    }
}
