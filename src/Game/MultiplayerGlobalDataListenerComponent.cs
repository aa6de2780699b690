/*
 * Abstract base for menu components that react to online and multiplayer events. Enter subscribes
 * to popup answers and to MultiplayerManager's popup and roster-permission events; Leave removes
 * the subscriptions. After Enter, Run polls GlobalData flags raised during a game each frame and
 * handles the first one set, in a fixed priority. If none is set, it checks whether sign-in was
 * lost, then calls ResetIngameMultiplayerFlags. Every popup goes through DisplayPopUp, which also
 * records the roster flags that the RosterUpdated answer later reads. Subclasses change behavior
 * through virtual hooks such as ShouldCheckIfConnected, DisconnectedFromLive and the connection
 * handlers.
 */
using UnityEngine;
using System;

namespace Game
{
    public abstract class MultiplayerGlobalDataListenerComponent : GFContextLib.GFContextComponent
    {
        /// <summary>
        /// Run does nothing until Enter sets this; Leave clears it.
        /// </summary>
        private bool _enterWasDone;
        /// <summary>
        /// Set by HandleGenericDisconnection so the sign-in check in Run fires once per visit;
        /// subclasses can read it.
        /// </summary>
        protected bool _disconnectionFromLiveDetected;

        /// <summary>
        /// True from DeactivateInputs until ReactivateInputs. Run uses it to unlock input if
        /// sign-in is lost while a join is pending.
        /// </summary>
        private bool _isInputLocked = false;

        /// <summary>
        /// Stored by AskPermissionRosterUpdate and called with the popup answer. A newer request
        /// replaces the older callback.
        /// </summary>
        private Action<bool> rosterUpdateResponseCallback;
        /// <summary>
        /// Like _shouldForceRosterSelection, this is overwritten by every DisplayPopUp call. The
        /// RosterUpdated answer reads both flags: forced and not initial opens the load/delete
        /// roster list, forced and initial opens the initial roster list, and not forced only
        /// disables input for loading.
        /// </summary>
        protected bool _initialRosterCheck;
        private float lastTime;

        protected abstract GameFramework.Device GetDevice();

        protected bool _shouldForceRosterSelection;
        
        public MultiplayerGlobalDataListenerComponent(GFContextLib.GFContextComponent.ActionTaskCount taskCount, GFContextLib.GFContextRunScope aRunScope = GFContextLib.GFContextRunScope.eRunWhenActive)
            : base(taskCount, aRunScope)
        {
            _shouldForceRosterSelection = true;
        }

        protected override GFAsyncLib.GFAsyncTask Enter(uint aActionTask)
        {
            _enterWasDone = true;
            _disconnectionFromLiveDetected = false;

            ((MenuContext)Context).PopupUserFeedbackComponent.onTransitionCompleted += GenericPopupFeedback;
            MultiplayerManager.OnDisplayPopup += DisplayPopUp;
            MultiplayerManager.OnAskPermissionRosterUpdate += AskPermissionRosterUpdate;

            return base.Enter(aActionTask);
        }

        protected override GFAsyncLib.GFAsyncTask Leave(uint aActionTask)
        {
            _enterWasDone = false;
            _disconnectionFromLiveDetected = false;
            ((MenuContext)Context).PopupUserFeedbackComponent.onTransitionCompleted -= GenericPopupFeedback;
            MultiplayerManager.OnDisplayPopup -= DisplayPopUp;
            MultiplayerManager.OnAskPermissionRosterUpdate -= AskPermissionRosterUpdate;

            return base.Leave(aActionTask);
        }

        /// <summary>
        /// Returns true only when a popup specific to the error was shown, so callers skip their
        /// generic popup. Only TooManyConnectedPlayers has one.
        /// </summary>
        protected bool ShowPopupForConnectionError(ConnectionError errorCode)
        {
            switch(errorCode)
            {
                case ConnectionError.TooManyConnectedPlayers:
                    DisplayPopUp(PopupTransitionMap.ePopupTransition.FriendlySessionIsFull, GameFramework.Device.Invalid);
                    return true;
                default:
                    break;
            }

            return false;
        }

        protected virtual void GenericPopupFeedback(PopupTransitionMap.ePopupTransition transitionId, PopupButtonData popupData, GameFramework.Device device)
        {
            switch(transitionId)
            {
                // A positive answer skips the barrier and proceeds as connected. Any other answer
                // marks the connection as cancelled and destroys it.
                case PopupTransitionMap.ePopupTransition.FriendlyInviteAccepted:
                    // Accepted
                    if (popupData.Type == PopupButtonData.eButtonType.PositiveAnswer)
                    {
                        ManagerSingleton<MultiplayerManager>.Instance.SkipBarrier = true;
                        GenericConnectedToServer();
                    }
                    else
                    {
                        ManagerSingleton<GlobalData>.Instance.DisconnectionStatus = GlobalData.eDisconnectionStatus.CancelConnection;
                        ManagerSingleton<MultiplayerManager>.Instance.StartDestroyConnection();
                    }
                    break;
                case PopupTransitionMap.ePopupTransition.FriendlyAcceptInvite:
                    // Joining locks input until a connect or failure handler unlocks it; declining
                    // clears the stored invite index.
                    if (popupData.Type == PopupButtonData.eButtonType.PositiveAnswer)
                    {
                        ManagerSingleton<GlobalData>.Instance.DisconnectionStatus = GlobalData.eDisconnectionStatus.InviteAccepted;
                        ManagerSingleton<MultiplayerManager>.Instance.JoinSession();
                        DeactivateInputs();
                    }
                    else
                    {
                        ManagerSingleton<MultiplayerManager>.Instance.ClearInviteUserIndex();
                    }
                    break;
                case PopupTransitionMap.ePopupTransition.NoInternet:
                    // no break on purpose
                case PopupTransitionMap.ePopupTransition.NeedAccesToOnlineService:
                    // Both sign-in problems lead to the same exit, the main menu by default.
                    DeconnectionForNoServices();
                    break;
                case PopupTransitionMap.ePopupTransition.AskRosterUpdate:
                case PopupTransitionMap.ePopupTransition.AskRosterUpdateCorrupted:
                case PopupTransitionMap.ePopupTransition.AskRosterUpdateInvalid:
                    // Only positive and negative answers call the callback. A negative answer also
                    // unpauses a running game that AskPermissionRosterUpdate paused.
                    if (popupData.Type == PopupButtonData.eButtonType.PositiveAnswer)
                    {
                        if (rosterUpdateResponseCallback != null)
                        {
                            rosterUpdateResponseCallback(true);
                        }
                    }
                    else if (popupData.Type == PopupButtonData.eButtonType.NegativeAnswer)
                    {
                        if (rosterUpdateResponseCallback != null)
                        {
                            rosterUpdateResponseCallback(false);
                        }

                        if (ManagerSingleton<GlobalData>.Instance.GamePhase == eGamePhase.IN_GAME)
                        {
                            ManagerSingleton<SimulationManager>.Instance.SetPause(false);
                        }
                    }
                    break;
                case PopupTransitionMap.ePopupTransition.RosterUpdated:
                    if (_shouldForceRosterSelection && !_initialRosterCheck)
                    {
                        ManagerSingleton<GlobalData>.Instance.GameSetup.DefaultToDownloadRoster = true;
                        ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eManageRosterListLoadDeleteContext, 0, (GetDevice()), true);
                    }
                    else if (_shouldForceRosterSelection && _initialRosterCheck)
                    {
                        ManagerSingleton<GlobalData>.Instance.GameSetup.DefaultToDownloadRoster = true;
                        ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eManageRosterListInitialContext, 0, (GetDevice()), true);
                    }
                    else
                    {
                        ManagerSingleton<MultiplayerManager>.Instance.DisableInputForLoading(true);
                    }

                    // Unpauses a running game after the roster update.
                    if (ManagerSingleton<GlobalData>.Instance.GamePhase == eGamePhase.IN_GAME)
                    {
                        ManagerSingleton<SimulationManager>.Instance.SetPause(false);
                    }

                    // Restores the default; the next DisplayPopUp overwrites it again anyway.
                    _shouldForceRosterSelection = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Stores the callback and pauses a running game before asking. DisplayPopUp is called with
        /// its defaults, so the later RosterUpdated handling is forced and not initial. A reason
        /// matching no case shows no popup.
        /// </summary>
        public virtual void AskPermissionRosterUpdate(eRosterUpdateReason reason, Action<bool> userResponseCallback)
        {
            rosterUpdateResponseCallback = userResponseCallback;

            if (ManagerSingleton<GlobalData>.Instance.GamePhase == eGamePhase.IN_GAME)
            {
                ManagerSingleton<SimulationManager>.Instance.SetPause(true);
            }

            switch (reason)
            {
                case eRosterUpdateReason.NoLocalRoster:
                case eRosterUpdateReason.CheckForNewRoster:
                    DisplayPopUp(PopupTransitionMap.ePopupTransition.AskRosterUpdate, GameFramework.Device.Invalid);
                    break;
                case eRosterUpdateReason.CorruptedLocalRoster:
                    DisplayPopUp(PopupTransitionMap.ePopupTransition.AskRosterUpdateCorrupted, GameFramework.Device.Invalid);
                    break;
                case eRosterUpdateReason.InvalidLocalRosterFormat:
                    DisplayPopUp(PopupTransitionMap.ePopupTransition.AskRosterUpdateInvalid, GameFramework.Device.Invalid);
                    break;
            }
        }

        protected virtual void DeconnectionForNoServices()
        {
            ContextSystem.GetContextMgr<GameFlowContextMgr>().RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eMainMenuContextPlay, 0, (GetDevice()), true);
        }

        /// <summary>
        /// Locks UI focus and shows the fetching icon on the menu tagged UIIndependantMenu;
        /// ReactivateInputs undoes both.
        /// </summary>
        protected virtual void DeactivateInputs()
        {
            _isInputLocked = true;
            UIScreenViewMgr.Instance.FocusController.Lock();

            var menu = GameObject.FindGameObjectWithTag("UIIndependantMenu").GetComponentInChildren<IndependantMenuView>();
            menu.ShowFetchingLeaderboardIcon(true);
        }

        protected virtual void ReactivateInputs()
        {
            _isInputLocked = false;
            UIScreenViewMgr.Instance.FocusController.Unlock();

            var menu = GameObject.FindGameObjectWithTag("UIIndependantMenu").GetComponentInChildren<IndependantMenuView>();
            menu.ShowFetchingLeaderboardIcon(false);
        }

        protected override void Run(float deltaTime)
        {
            // Only one in-game flag is handled per frame, in this order. If a failed connection
            // and an accepted invite are both set, only the failure is handled before
            // ResetIngameMultiplayerFlags is called.
            if(_enterWasDone)
            {
                if(ManagerSingleton<GlobalData>.Instance.ConnectionFailedWhileInGame)
                {
                    GenericOnFailedToConnect(ConnectionError.Unknown);
                }
                else if (ManagerSingleton<GlobalData>.Instance.ConnectedToServerWhileInGame)
                {
                    GenericConnectedToServer();
                }
                else if(ManagerSingleton<GlobalData>.Instance.PlayerConnectedWhileInGame)
                {
                    GenericPlayerConnected();
                }
                else if(ManagerSingleton<GlobalData>.Instance.InviteWasAcceptedWhileInGame)
                {
                    GenericOnInviteAccept();
                }
                else
                {
                    // A join is pending but sign-in was lost: input is unlocked and the
                    // disconnection handled. The early return skips ResetIngameMultiplayerFlags
                    // for this frame.
                    if(_isInputLocked && !Core.IsUserSignedIn((uint)GetDevice(), true))
                    {
                        ReactivateInputDueToDisconnection();
                        return;
                    }

                    // ShouldCheckIfConnected returns false in this class, so this check only runs
                    // in subclasses that override it.
                    if (ShouldCheckIfConnected() && !_disconnectionFromLiveDetected && !Core.IsUserSignedIn((uint)GetDevice(), true))
                    {
                        HandleGenericDisconnection();
                    }
                    else if (deltaTime > lastTime + 500f)
                    {
                        lastTime = deltaTime;
                    }
                }

                ManagerSingleton<GlobalData>.Instance.ResetIngameMultiplayerFlags();
            }

        }

        /// <summary>
        /// Sets the flag first so Run does not repeat this. With no popup open, it shows a
        /// no-internet or online-service popup and requests the main menu. With a popup already
        /// open, it only closes that popup and requests no transition.
        /// </summary>
        protected virtual void HandleGenericDisconnection()
        {
            _disconnectionFromLiveDetected = true;
            DisconnectedFromLive();
            bool startFallback = false;
            if (ContextSystem.GetContextMgr<PopupFlowContextMgr>().CurrentContextUid == (uint)PopupFlowContextMgr.ContextUid.eNoContext)
            {
                startFallback = true;
                if (Core.IsUserSignedIn((uint)GetDevice(), false))
                {
                    DisplayPopUp(PopupTransitionMap.ePopupTransition.NoInternet, GameFramework.Device.Invalid);
                }
                else
                {
                    DisplayPopUp(PopupTransitionMap.ePopupTransition.NeedAccesToOnlineService, GameFramework.Device.Invalid);
                }
            }
            else
            {
                ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextEnd();
            }

            if (startFallback)
            {
                ContextSystem.GetContextMgr<GameFlowContextMgr>().RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eMainMenuContextPlay, 0, (GetDevice()), true);
            }
        }

        /// <summary>
        /// Input is unlocked before the disconnection is handled, so the popup and menu that follow
        /// can take focus.
        /// </summary>
        protected virtual void ReactivateInputDueToDisconnection()
        {
            ReactivateInputs();
            HandleGenericDisconnection();
        }

        /// <summary>
        /// Hook called at the start of HandleGenericDisconnection; empty here.
        /// </summary>
        protected virtual void DisconnectedFromLive()
        {
            
        }

        /// <summary>
        /// Subclasses return true to have Run watch for lost sign-in.
        /// </summary>
        protected virtual bool ShouldCheckIfConnected()
        {
            return false;
        }

        /// <summary>
        /// Unlocks input, then shows the error-specific popup or a generic unavailable-session
        /// popup.
        /// </summary>
        protected virtual void GenericOnFailedToConnect(ConnectionError errorCode)
        {
            ReactivateInputs();

            if (!ShowPopupForConnectionError(errorCode))
            {
                DisplayPopUp(PopupTransitionMap.ePopupTransition.FriendlySessionUnavailable, GameFramework.Device.Invalid);
            }
        }

        protected virtual void GenericConnectedToServer()
        {
            GameFramework.debug.Log.Network("MultiplayerManagerListenerComponent.GenericConnectedToServer");

            ReactivateInputs();

            // Demo mode goes back to the main menu instead of the friendly lineup screen.
            if(ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Demo)
            {
                ContextSystem.GetContextMgr<GameFlowContextMgr>().RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eMainMenuContextPlay, 0, (GetDevice()), true);
            }
            else
            {
                ContextSystem.GetContextMgr<GameFlowContextMgr>().RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eFriendlyModifyLineupContext, 0, (GetDevice()), true);
            }
        }

        protected virtual void GenericPlayerConnected()
        {
            if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Demo)
            {
                ContextSystem.GetContextMgr<GameFlowContextMgr>().RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eMainMenuContextPlay, 0, (GetDevice()), true);
            }
            else
            {
                // Outside demo mode, the player confirms with a popup, and its answer is handled
                // in GenericPopupFeedback.
                DisplayPopUp(PopupTransitionMap.ePopupTransition.FriendlyInviteAccepted, GameFramework.Device.Invalid);
            }
        }

        private void CompleteGenericOnInviteAccept()
        {
            GameFramework.debug.Log.Network("CompleteGenericOnInviteAccept");

            // The confirmation popup is shown only for ranked mode while connected, and its
            // positive answer joins; otherwise the status is set and the session joined here.
            if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Ranked && MultiplayerManager.IsConnected)
            {
                DisplayPopUp(PopupTransitionMap.ePopupTransition.FriendlyAcceptInvite, GameFramework.Device.Invalid);
            }
            else
            {
                ManagerSingleton<GlobalData>.Instance.DisconnectionStatus = GlobalData.eDisconnectionStatus.InviteAccepted;
                ManagerSingleton<MultiplayerManager>.Instance.JoinSession();
            }

            // Called on both paths.
            ManagerSingleton<GlobalData>.Instance.ResetOutgameInviteFlag();
        }
        
        protected virtual void GenericOnInviteAccept()
        {
            CompleteGenericOnInviteAccept();
        }

        /// <summary>
        /// Every call overwrites both roster flags, even when the transition is None and no popup
        /// is shown. Device.Invalid is replaced by GetDevice.
        /// </summary>
        protected void DisplayPopUp(PopupTransitionMap.ePopupTransition transition, GameFramework.Device device = GameFramework.Device.Invalid, bool forceRosterSelection = true, bool initialRosterCheck = false)
        {
            _shouldForceRosterSelection = forceRosterSelection;
            _initialRosterCheck = initialRosterCheck;
            if (transition != PopupTransitionMap.ePopupTransition.None)
            {
                GameFramework.Device deviceLocal = device == GameFramework.Device.Invalid ? GetDevice() : device;
                var req = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext, (uint)transition, deviceLocal, true);
                ((MenuContext)Context).PopupUserFeedbackComponent.RunTransition(req, transition);
            }
        }

        protected virtual bool CanCheckForDevice()
        {
            // False only in demo mode.
            return !(ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Demo);
        }
    }
}
