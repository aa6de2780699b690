/*
 * Drives the start screen. It waits until startup data and the user session are both ready, then
 * either offers to resume the newest autosaved game or plays the intro or door-opening front-end
 * animation, and it shows the start button once the view animation completes. Pressing start
 * records the input device, then either shows a save-icon popup that leads to the roster check or
 * starts session sign-in directly. Popup answers come back through OnPopupFeedback, which routes
 * to game setup, to a reset of the saved game, or to the next menu. GoToNextMenu stores the target
 * in storedNextContext while an invite or join is pending, and GenericOnConnectedToSomeone or
 * error-popup feedback completes that transition later.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.debug;
using GFAsyncLib;
using GFContextLib;
using UnityEngine;

namespace Game
{
    public class StartMenuComponent : MultiplayerManagerCallbackListenerComponent
    {
        /// <summary>
        /// Initialised with an empty delegate so it can be raised without a null check. It is
        /// raised with false when startup data loads and with true when start is pressed.
        /// </summary>
        public event System.Action<bool> OnStartSelected = delegate {};

        /// <summary>
        /// Input device used for sign-in, popups and context transitions. It stays Invalid until
        /// Enter starts a sign-in or the start button reports a device, and CanCheckForDevice
        /// depends on it.
        /// </summary>
        private GameFramework.Device mainDevice = GameFramework.Device.Invalid;
        
        /// <summary>
        /// Tag of the scene object whose children hold the IndependantMenuView; every view lookup
        /// here assumes such an object exists.
        /// </summary>
        private const string _kUITag = "UIIndependantMenu";
        /// <summary>
        /// Sentinel meaning that no deferred transition is stored in storedNextContext.
        /// </summary>
        private const GameFlowContextMgr.ContextUid kNoTransitionContext = GameFlowContextMgr.ContextUid.eNoContext;

        /// <summary>
        /// When true, the next startup completion runs CheckForGameInprogress once and clears the
        /// flag.
        /// </summary>
        private bool _showGameInProgressPopup = false;
        /// <summary>
        /// _startButtonDisplayed lets Run activate the start button only once per entry;
        /// _showStartButton is cleared while an autosave resume is being offered.
        /// </summary>
        private bool _startButtonDisplayed = false;
        private bool _showStartButton = true;
        /// <summary>
        /// Save icon position captured at load and restored by PopupCleanup and GoToNextMenu.
        /// </summary>
        private Vector3 _defaultSaveIconPosition;

        private IndependantMenuView menuView;

        private bool _isStartupDataLoaded = false;

        /// <summary>
        /// Context to enter once a pending invite, join or error popup resolves; it is eNoContext
        /// when nothing is deferred.
        /// </summary>
        private GameFlowContextMgr.ContextUid storedNextContext = GameFlowContextMgr.ContextUid.eNoContext;

        private bool _inPopup = false;
        /// <summary>
        /// Ensures the resume-game popup is offered at most once per entry.
        /// </summary>
        private bool _continuePopupShown = false;

        /// <summary>
        /// Newest autosave found by CheckForGameInprogress, or null when there is none; the resume
        /// popup and its feedback handling both use it.
        /// </summary>
        private AutosaveGameType _latestGameInProgress = null;

        /// <summary>
        /// These two flags are set while an autosave load or save runs, and the coroutines poll
        /// them each frame. A running load also makes CheckForGameInprogress do nothing.
        /// </summary>
        private bool _loadingInProgress = false;
        private bool _saveInProgress = false;

        /// <summary>
        /// The constructor argument is added to OnStartSelected alongside the empty default
        /// handler.
        /// </summary>
        public StartMenuComponent(System.Action<bool> onStartSelected) : base(new GFContextComponent.ActionTaskCount(0, 0, 1, 1, 0, 0), GFContextRunScope.eRunWhenEntered)
        {
            OnStartSelected += onStartSelected;
        }

        /// <summary>
        /// Resets the per-entry display flags and starts sign-in when no ready session exists. It
        /// then starts a coroutine on SimulationDataManager that receives LoadStartupData, a
        /// predicate requiring both loaded startup data and a ready session, and the completion
        /// delegate below.
        /// </summary>
        protected override GFAsyncTask Enter(uint actionTaskUid)
        {
            ResetDisplaySetup();
            ManagerSingleton<GlobalData>.Instance.GamePhase = eGamePhase.IN_MENUS;
            // Cleared so the predicate waits for LoadStartupData on this entry rather than
            // trusting a previous one.
            _isStartupDataLoaded = false;

            if (!SessionLoaded)
            {
                // Open sign in
                _showGameInProgressPopup = true;
                mainDevice = GameFramework.Device.UnityInputDevice1;
                ManagerSingleton<GlobalData>.Instance.Session.StartingDevice = mainDevice;
                // Session callbacks are registered before the session context is requested, so
                // OnSessionReady or OnStorageSelectionFailure can unhook them.
                RegisterSessionResultCallback();
                ContextSystem.GetContextMgr<SessionContextMgr>().RequestContextTransition((uint)SessionContextMgr.ContextUid.eSessionContext, 0, mainDevice, true);
            }

            
            ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(LoadData(LoadStartupData, delegate()
            {
                return _isStartupDataLoaded && SessionLoaded;
            }, delegate 
            {
                // The flag set on entry limits the autosave scan to one run per entry.
                if (_showGameInProgressPopup)
                {
                    _showGameInProgressPopup = false;
                    CheckForGameInprogress();
                }

                ManagerSingleton<AudioScripts>.Instance.MusicTheme.Play();

                // There are three outcomes. A found autosave is resumed through the
                // ForceContinuePreviousGame popup, with the start button held back. Without one, a
                // first visit plays the intro animation; otherwise the doors open.
                if (!_continuePopupShown && _latestGameInProgress != null)
                {
                    _continuePopupShown = true;
                    _showStartButton = false;

                    _latestGameInProgress.EnableAutosave();

                    ManagerSingleton<FrontEndSceneManager>.Instance.SetFrontEndState(FrontEndSceneManager.eAnimationList.DoorsOpen);
                    ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(RunLoadGameInProgressTask(
                        _latestGameInProgress,
                        GetDevice(),
                        PopupTransitionMap.ePopupTransition.ForceContinuePreviousGame,
                        GameFlowContextMgr.ContextUid.eMainMenuContextPlay));
                }
                else if (!ManagerSingleton<GlobalData>.Instance.HasPlayedIntroSequence)
                {
                    UIScreenFactory.StartMenuViewInstance.SetFullScreenCurtain(false);
                    ManagerSingleton<FrontEndSceneManager>.Instance.SetFrontEndState(FrontEndSceneManager.eAnimationList.Intro, true);
                }
                else
                {
                    UIScreenFactory.StartMenuViewInstance.SetFullScreenCurtain(false);
                    ManagerSingleton<FrontEndSceneManager>.Instance.SetFrontEndState(FrontEndSceneManager.eAnimationList.DoorsOpen);
                }
            }));
            return base.Enter(actionTaskUid);
        }

        /// <summary>
        /// Undoes the subscriptions made in LoadStartupData and drops the cached view, so
        /// DisplayAutoSavePopUp has to look it up again.
        /// </summary>
        protected override GFAsyncTask Leave(uint actionTaskUid)
        {

            _inPopup = false;
            
            UIScreenFactory.StartMenuViewInstance.OnUIScreenViewEvent -= OnUICallback;
            ((StartMenuContext)Context).PopupUserFeedbackComponent.onTransitionCompleted -= OnPopupFeedback;
            menuView = null;
            return base.Leave(actionTaskUid);
        }

        /// <summary>
        /// Runs through the Enter coroutine. It initialises rosters, tells listeners start has not
        /// been selected, clears popup and deferred-context state, and caches the view and the save
        /// icon's default position. Setting _isStartupDataLoaded last satisfies half of the wait
        /// predicate.
        /// </summary>
        private void LoadStartupData()
        {
            ManagerSingleton<SimulationDataManager>.Instance.InitRosters();

            OnStartSelected(false);
            _inPopup = false;
            storedNextContext = GameFlowContextMgr.ContextUid.eNoContext;

            menuView = GameObject.FindGameObjectWithTag(_kUITag).GetComponentInChildren<IndependantMenuView>();
            _defaultSaveIconPosition = menuView.SavingIcon.transform.position;

            // Each subscription here must be matched by the removal in Leave; running this twice
            // without Leave in between would deliver every event twice.
            UIScreenFactory.StartMenuViewInstance.OnUIScreenViewEvent += OnUICallback;
            ((StartMenuContext)Context).PopupUserFeedbackComponent.onTransitionCompleted += OnPopupFeedback;

            // The start button stays hidden until Run sees a ready session and a finished view
            // animation.
            UIScreenFactory.StartMenuViewInstance.SetStartButtonActive(false);
            _isStartupDataLoaded = true;
        }

        protected override void GenericOnFailedToConnect(ConnectionError errorCode)
        {
            // The generic auto-decline popup is shown only when ShowPopupForConnectionError
            // reports that it did not handle the error.
            if (!ShowPopupForConnectionError(errorCode))
            {
                DisplayPopUp(PopupTransitionMap.ePopupTransition.FriendlySessionUnavailableAutoDecline, GameFramework.Device.Invalid, true, false);
            }
        }

        protected override void GenericOnConnectedToSomeone()
        {
            // The base handler runs only while a context is deferred; otherwise the connection
            // event is ignored here.
            if (storedNextContext != kNoTransitionContext)
            {
                IndependantMenuView independantMenuView = GameObject.FindGameObjectWithTag(_kUITag).GetComponentInChildren<IndependantMenuView>();
                independantMenuView.ShowFetchingLeaderboardIcon(false);
                base.GenericOnConnectedToSomeone();
            }
        }

        /// <summary>
        /// Empty override with no base call, so this component does not toggle inputs; the same
        /// holds for ReactivateInputs.
        /// </summary>
        protected override void DeactivateInputs()
        {
            
        }

        protected override void ReactivateInputs()
        {
            
        }

        protected override GameFramework.Device GetDevice()
        {
            return mainDevice;
        }

        /// <summary>
        /// Device checks are allowed only after a device has been chosen.
        /// </summary>
        protected override bool CanCheckForDevice()
        {
            return mainDevice != GameFramework.Device.Invalid;
        }

        private bool SessionLoaded
        {
            get
            {
                // Null-safe: a missing session counts as not loaded.
                return ManagerSingleton<GlobalData>.Instance.Session != null && ManagerSingleton<GlobalData>.Instance.Session.IsReady;
            }
        }

        /// <summary>
        /// Called from Enter so each visit to the start menu re-runs the autosave check and the
        /// start-button logic.
        /// </summary>
        private void ResetDisplaySetup()
        {
            _startButtonDisplayed = false;
            _showStartButton = true;
            _continuePopupShown = false;
            _showGameInProgressPopup = true;
            _latestGameInProgress = null;
        }

        protected override void Run(float aDeltaTime)
        {
            base.Run(aDeltaTime);

            // Once the session is ready, the start button is activated a single time, as soon as
            // the start menu view's animation has completed.
            if (SessionLoaded)
            {
                _showStartButton = true;
                if (!_startButtonDisplayed && _showStartButton && UIScreenFactory.StartMenuViewInstance.IsAnimationComplete)
                {
                    _startButtonDisplayed = true;
                    UIScreenFactory.StartMenuViewInstance.SetStartButtonActive(true);
                }
            }
        }

        /// <summary>
        /// Coroutine that loads the autosave with the loading label shown, waiting frame by frame
        /// until LoadGameProgress invokes its callback. If the save still holds a game and a popup
        /// is requested, it sets the game mode and runs that popup, whose answer returns through
        /// OnPopupFeedback. Otherwise it lifts the curtain and allows the start button again.
        /// </summary>
        private System.Collections.IEnumerator RunLoadGameInProgressTask(
          AutosaveGameType autosaveObj,
          GameFramework.Device device, 
          PopupTransitionMap.ePopupTransition continuePoppup, 
          GameFlowContextMgr.ContextUid nextContext)
        {
            IndependantMenuView mv = GameObject.FindGameObjectWithTag(_kUITag).GetComponentInChildren<IndependantMenuView>();

            mv.RequestSavingIcon(true);
            LoadingIcon loadingIcon = mv.SavingIcon.GetComponentInChildren<LoadingIcon>();
            loadingIcon.ShowLoadingLabel = true;

            _loadingInProgress = true;
            // The callback only clears the flag and the loop below does the waiting, so if the
            // callback never runs the coroutine never ends.
            autosaveObj.LoadGameProgress(delegate 
            {
                _loadingInProgress = false;
            });

            while (_loadingInProgress)
            {
                yield return null;
            }
            
            loadingIcon.ShowLoadingLabel = false;

            mv.RequestSavingIcon(false);
            if (autosaveObj.HasGameInProgress && continuePoppup != PopupTransitionMap.ePopupTransition.None)
            {

                ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode = autosaveObj.GameMode;
                GFContextMgr.ContextTransition contextTransition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition(
                    (uint) PopupFlowContextMgr.ContextUid.eGenericPopupContext,
                    (uint)continuePoppup, mainDevice, true);
                ((StartMenuContext)Context).PopupUserFeedbackComponent.RunTransition(contextTransition, continuePoppup);
            }
            else
            {
                UIScreenFactory.StartMenuViewInstance.SetFullScreenCurtain(false);
                _showStartButton = true;
            }
        }

        /// <summary>
        /// Coroutine that overwrites the autosave with an empty GameInProgress and waits for the
        /// save callback the same way the load task does. It then goes to eXblaMainMenuContext
        /// through GoToNextMenu, so invite handling still applies.
        /// </summary>
        private System.Collections.IEnumerator RunResetGameInProgressTask(AutosaveGameType autosaveObj, GameFramework.Device device)
        {
            IndependantMenuView mv = GameObject.FindGameObjectWithTag(_kUITag).GetComponentInChildren<IndependantMenuView>();

            mv.RequestSavingIcon(true);
            LoadingIcon loadingIcon = mv.SavingIcon.GetComponentInChildren<LoadingIcon>();
            loadingIcon.ShowLoadingLabel = true;

            _saveInProgress = true;
            autosaveObj.SaveGameProgress(new GameInProgress(), delegate 
            {
                _saveInProgress = false;
            }, false);

            while (_saveInProgress)
            {
                yield return null;
            }

            loadingIcon.ShowLoadingLabel = false;

            mv.RequestSavingIcon(false);
            GoToNextMenu(GameFlowContextMgr.ContextUid.eXblaMainMenuContext);
        }

        /// <summary>
        /// Picks the most recently saved of the Exhibition, Franchise and StandalonePostseason
        /// autosaves, checked in that order. A later one replaces the current pick only when its
        /// SaveTime is strictly greater, so ties keep the earlier one. For example, an Exhibition
        /// save at T1 and a Franchise save at a later T2, with no postseason autosave, picks
        /// Franchise. Nothing changes when the session isn't ready or a load is running.
        /// </summary>
        private void CheckForGameInprogress()
        {
            if (!ManagerSingleton<GlobalData>.Instance.Session.IsReady)
            {
                return;
            }

            if (ManagerSingleton<GlobalData>.Instance.Session.IsReady && !_loadingInProgress)
            {
                DateTime? lastSavedTime = null;

                AutosaveGameType tempInProgress = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Exhibition;
                if (tempInProgress.HasAutoSave && (!lastSavedTime.HasValue || (lastSavedTime.HasValue && tempInProgress.SaveTime > lastSavedTime.Value)))
                {
                    _latestGameInProgress = tempInProgress;
                    lastSavedTime = _latestGameInProgress.SaveTime;
                }

                tempInProgress = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise;
                if (tempInProgress.HasAutoSave && (!lastSavedTime.HasValue || (lastSavedTime.HasValue && tempInProgress.SaveTime > lastSavedTime.Value)))
                {
                    _latestGameInProgress = tempInProgress;
                    lastSavedTime = _latestGameInProgress.SaveTime;
                }

                tempInProgress = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason;
                if (tempInProgress.HasAutoSave && (!lastSavedTime.HasValue || (lastSavedTime.HasValue && tempInProgress.SaveTime > lastSavedTime.Value)))
                {
                    // lastSavedTime isn't updated here because no comparison follows.
                    _latestGameInProgress = tempInProgress;
                }
            }
        }

        private void OnUICallback(UIEventID eventId, object obj)
        {
            // Only eNavContinue is acted on; its payload is the Device that pressed start.
            switch (eventId)
            {
                case UIEventID.eStadiumIntroFinished:
                {
                    break;
                }
                case UIEventID.eNavContinue:
                {
                    mainDevice = (GameFramework.Device) obj;
                    ManagerSingleton<GlobalData>.Instance.Session.StartingDevice = mainDevice;

                    // Listeners hear true here, after the false sent when startup data loaded.
                    OnStartSelected(true);
                    UIScreenFactory.StartMenuViewInstance.RequestStartButtonOutroAnimation();

                    SignInMainDevice();

                    break;
                }
                case UIEventID.eShowSignOutPopup:
                {
                    break;
                }
            }
        }

        /// <summary>
        /// When saving is allowed, the save-icon popup comes first and its feedback requests the
        /// session transition; otherwise the session transition is requested directly.
        /// </summary>
        private void SignInMainDevice()
        {
            if (Session.IsSaveAllowed)
            {
                DisplayAutoSavePopUp();
            }
            else
            {
                RegisterSessionResultCallback();
                ContextSystem.GetContextMgr<SessionContextMgr>().RequestContextTransition((uint)SessionContextMgr.ContextUid.eSessionContext, 0, mainDevice, true);
            }
        }

        private void DisplayAutoSavePopUp()
        {
            // menuView is null after Leave, so it is looked up again before the save icon is
            // shown.
            if (menuView == null)
            {
                menuView = GameObject.FindGameObjectWithTag(_kUITag).GetComponentInChildren<IndependantMenuView>();
            }
            if (menuView != null)
            {
                menuView.RequestSavingIcon(true);
            }

            _inPopup = true;
            PopupTransitionMap.ePopupTransition popupTransitionId = PopupTransitionMap.ePopupTransition.SaveIconExplained;
            GFContextMgr.ContextTransition contextTransition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition(
                (uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext,
                (uint)(popupTransitionId), mainDevice, true);
            ((StartMenuContext)Context).PopupUserFeedbackComponent.RunTransition(contextTransition, popupTransitionId);

        }

        /// <summary>
        /// Ends popup state and puts the save icon back where LoadStartupData found it.
        /// </summary>
        private void PopupCleanup()
        {
            _inPopup = false;
            if (menuView != null)
            {
                menuView.RequestSavingIcon(false);
                menuView.SavingIcon.transform.position = _defaultSaveIconPosition;
            }
        }

        private void OnPopupFeedback(PopupTransitionMap.ePopupTransition transitionId, PopupButtonData popupData, GameFramework.Device device)
        {
            // Error and restriction popups clear the out-of-game invite flag. If GoToNextMenu
            // deferred a context, the transition goes there now instead of waiting for a
            // connection.
            if (transitionId == PopupTransitionMap.ePopupTransition.MissingPrivileges
            || transitionId == PopupTransitionMap.ePopupTransition.ParentalControlEnabled
            || transitionId == PopupTransitionMap.ePopupTransition.FriendlyCannotAcceptWhileTrial
            || transitionId == PopupTransitionMap.ePopupTransition.FriendlySessionUnavailableAutoDecline
            || transitionId == PopupTransitionMap.ePopupTransition.ParentalControlEnabled)
            {
                ManagerSingleton<GlobalData>.Instance.ResetOutgameInviteFlag();

                if (storedNextContext != kNoTransitionContext)
                {
                    
                    IndependantMenuView independantMenuView = GameObject.FindGameObjectWithTag(_kUITag).GetComponentInChildren<IndependantMenuView>();
                    independantMenuView.ShowFetchingLeaderboardIcon(false);
                    ContextMgr.RequestContextTransition((uint)storedNextContext, 0, mainDevice, true);
                }
                PopupCleanup();
            }
            else if (transitionId == PopupTransitionMap.ePopupTransition.SaveIconExplained)
            {
                // After the save icon explanation, the roster check transition is requested before
                // the session sign-in transition.
                TransitionToRosterOrScreenSize();
                RegisterSessionResultCallback();
                ContextSystem.GetContextMgr<SessionContextMgr>().RequestContextTransition((uint)SessionContextMgr.ContextUid.eSessionContext, 0, mainDevice, true);
            }
            else if (transitionId == PopupTransitionMap.ePopupTransition.ForceContinuePreviousGame)
            {
                // A negative answer discards the saved game: it resets the save, invalidates the
                // active game, then saves an empty one and heads to the main menu through
                // RunResetGameInProgressTask.
                if (popupData.Type == PopupButtonData.eButtonType.NegativeAnswer)
                {
                    _latestGameInProgress.ResetGameInProgress();
                    ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveGameInProgress.IsDataValid = false;
                    ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(RunResetGameInProgressTask(_latestGameInProgress, device));
                }
                else if (popupData.Type == PopupButtonData.eButtonType.PositiveAnswer)
                {
                    // Let's continue!
                    ManagerSingleton<GlobalData>.Instance.GameSetup.DoStartupDownloadRosterCheck = false;
                    // Continuing skips the startup roster download check, marks the start menu
                    // view, and prepares the autosaved game in its own game mode before entering
                    // in-game setup.
                    UIScreenFactory.StartMenuViewInstance.ContinuingGame = true;
                    ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode = _latestGameInProgress.GameMode;
                    _latestGameInProgress.PrepareGame(true);
                    ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eInGameSetupContext, 0, device, true);
                }

                // The curtain is lifted for any answer, including answers of neither type.
                UIScreenFactory.StartMenuViewInstance.SetFullScreenCurtain(false);
            }
        }

        /// <summary>
        /// Public entry to the roster check, routed through GoToNextMenu so that a pending invite
        /// can defer it.
        /// </summary>
        public void TransitionToRosterOrScreenSize()
        {
            GoToNextMenu(GameFlowContextMgr.ContextUid.eRosterCheckContext);
        }

        /// <summary>
        /// Moves to nextContext unless an invite needs handling first. With a received out-of-game
        /// invite and a live connection, the base connection handler runs instead. Without a
        /// connection, a join may be started and the context is stored while the fetching icon
        /// shows. An invite in process defers the same way, and an invite accepted on IIS clears
        /// that flag and defers without the icon. Only the final branch transitions at once.
        /// </summary>
        private void GoToNextMenu(GameFlowContextMgr.ContextUid nextContext)
        {
            if (menuView != null)
            {
                PopupCleanup();
                menuView.SavingIcon.transform.position = _defaultSaveIconPosition;
            }

            if (ManagerSingleton<GlobalData>.Instance.HasReceivedOutgameInvite)
            {
                if (MultiplayerManager.IsConnected)
                {
                    base.GenericOnConnectedToSomeone();
                }
                else
                {
                    if (!ManagerSingleton<MultiplayerManager>.Instance.IsProcessingJoin)
                    {
                        Core.IsUserSignedIn((uint)mainDevice, true);
                        if (!Core.IsVersionUpdated())
                        {
                            // When the version check fails, the context is entered immediately and
                            // nothing is stored.
                            ContextMgr.RequestContextTransition((uint)nextContext, 0, mainDevice, true);
                            return;
                        }
                        else if (Core.IsRestrictedByParentalControl(6))
                        {
                            // This popup's feedback later clears the invite flag and runs any
                            // stored context.
                            DisplayPopUp(PopupTransitionMap.ePopupTransition.ParentalControlEnabled,
                                         GameFramework.Device.Invalid,
                                         true);
                        }
                        else if (Core.IsMultiplayerAllowed(mainDevice))
                        {
                            ManagerSingleton<MultiplayerManager>.Instance.JoinSession();
                        }
                    }

                    // The context is stored even when a join is already being processed. It is
                    // finished later by GenericOnConnectedToSomeone or by error-popup feedback.
                    storedNextContext = nextContext;
                    IndependantMenuView independantMenuView = GameObject.FindGameObjectWithTag(_kUITag).GetComponentInChildren<IndependantMenuView>();
                    independantMenuView.ShowFetchingLeaderboardIcon(true);
                }
            }
            else if (ManagerSingleton<MultiplayerManager>.Instance.IsInviteInProcess)
            {
                storedNextContext = nextContext;
                IndependantMenuView independantMenuView = GameObject.FindGameObjectWithTag(_kUITag).GetComponentInChildren<IndependantMenuView>();
                independantMenuView.ShowFetchingLeaderboardIcon(true);
            }
            else if (ManagerSingleton<MultiplayerManager>.Instance.InviteAcceptedOnIIS)
            {
                GameFramework.debug.Log.Network("StartMenuComponent.GoToNextMenu -- Invite Accepted on IIS");
                // The flag is consumed so the next call takes the normal path.
                ManagerSingleton<MultiplayerManager>.Instance.InviteAcceptedOnIIS = false;
                storedNextContext = nextContext;
            }
            else
            {
                IndependantMenuView independantMenuView = GameObject.FindGameObjectWithTag(_kUITag).GetComponentInChildren<IndependantMenuView>();
                independantMenuView.ShowFetchingLeaderboardIcon(false);
                ContextMgr.RequestContextTransition((uint)nextContext, 0, mainDevice, true);
            }
        }

        /// <summary>
        /// A storage selection failure only unhooks the session callbacks.
        /// </summary>
        private void OnStorageSelectionFailure()
        {
            RemoveSessionResultCallback();
        }

        /// <summary>
        /// Both session callbacks are single-shot: whichever fires removes the pair.
        /// </summary>
        private void OnSessionReady()
        {
            RemoveSessionResultCallback();
            ManagerSingleton<PromptsManager>.Instance.CreateControllerDisconnectCallback();
        }

        private void RegisterSessionResultCallback()
        {
            // Removing first keeps at most one subscription of each handler, even when sign-in is
            // requested again.
            RemoveSessionResultCallback();
            ManagerSingleton<GlobalData>.Instance.Session.OnReady += OnSessionReady;
            ManagerSingleton<GlobalData>.Instance.Session.OnStorageSelectionFailure += OnStorageSelectionFailure;
        }

        private void RemoveSessionResultCallback()
        {
            ManagerSingleton<GlobalData>.Instance.Session.OnReady -= OnSessionReady;
            ManagerSingleton<GlobalData>.Instance.Session.OnStorageSelectionFailure -= OnStorageSelectionFailure;
        }
    }
}
