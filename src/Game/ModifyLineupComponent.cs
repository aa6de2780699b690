/*
 * Drives the lineup-editing screen, which can be reached from season, postseason, franchise,
 * exhibition, friendly or ranked flows. The context it came from, passed to the constructor, picks
 * where Back goes and whether the friendly or the ranked popup variants are used. View events
 * either go back, continue into in-game setup, or open popups. Each frame Run watches an online
 * game for a lost connection and shows a disconnection popup once. OnPopupFeedback handles the
 * answers: a confirmed quit notifies the other peers, tears the connection down a frame later and
 * returns to the main menu. Enter, Leave and Run chain to the base class, which handles the
 * generic multiplayer events.
 */
using UnityEngine;
using System.Collections;

namespace Game
{
    public class ModifyLineupComponent : MultiplayerManagerCallbackListenerComponent
    {
        /// <summary>
        /// Context this screen was entered from; it selects Back destinations and friendly versus
        /// ranked popups.
        /// </summary>
        private GameFlowContextMgr.ContextUid _prevContext;

        /// <summary>
        /// Latches after the first lost connection is seen, so Run reacts only once per visit.
        /// </summary>
        private bool _hasDisconnected = false;
        /// <summary>
        /// Set in Leave so a disconnection noticed while leaving is not acted on.
        /// </summary>
        private bool _isLeaving;

        public ModifyLineupComponent(GameFlowContextMgr.ContextUid prevContext)
            : base(new ActionTaskCount((uint)0 * 1, (uint)0 * 10, (uint)1, (uint)1, 0, 0),
                     GFContextLib.GFContextRunScope.eRunWhenActive)
        {
            _prevContext = prevContext;
        }

        protected override GFAsyncLib.GFAsyncTask Enter(uint aActionTask)
        {
            // Both flags are reset on every Enter so a later visit to this screen can detect a new
            // disconnection.
            _hasDisconnected = false;
            _isLeaving = false;
            UIScreenFactory.ModifyLineupViewInstance.OnUIScreenViewEvent += OnUICallback;
            ((ModifyLineupContext)Context).PopupUserFeedbackComponent.onTransitionCompleted += OnPopupFeedback;

            // The base Enter registers the multiplayer and popup handlers; its returned task is
            // discarded, so this enter always completes at once.
            base.Enter(aActionTask);
            return AsyncTaskMgr.DoneInstance;
        }

        protected override GFAsyncLib.GFAsyncTask Leave(uint aActionTask)
        {
            _isLeaving = true;
            UIScreenFactory.ModifyLineupViewInstance.OnUIScreenViewEvent -= OnUICallback;
            ((ModifyLineupContext)Context).PopupUserFeedbackComponent.onTransitionCompleted -= OnPopupFeedback;
            base.Leave(aActionTask);
            return AsyncTaskMgr.DoneInstance;
        }

        protected override void Run(float aDeltaTime)
        {

            // Acts only in an online game whose connection is gone, once per visit and not while
            // leaving.
            if(!_isLeaving && MultiplayerManager.IsOnlineGame && !MultiplayerManager.IsConnected && !_hasDisconnected)
            {
                _hasDisconnected = true;

                // A status other than None means the disconnect was expected, for example one that
                // StopFriendlyConnection set for a confirmed quit. In that case the status is only
                // reset and no popup is shown.
                if(ManagerSingleton<GlobalData>.Instance.DisconnectionStatus == GlobalData.eDisconnectionStatus.None)
                {
                    HandleDisconnection();
                }
                else
                {
                    ManagerSingleton<GlobalData>.Instance.ResetDisconnectionType();
                }
            }
            base.Run(aDeltaTime);
        }

        private void HandleDisconnection()
        {
            //Close pop-ups that might have been opened (Aquire Team, etc.)
            var popupContextManager = ContextSystem.GetContextMgr<PopupFlowContextMgr>();
            // Any popup opened from this screen is closed first so the disconnection popup
            // replaces it.
            popupContextManager.RequestContextEnd();


            // When the first sign-in check fails, a second check with false picks the no-internet
            // or the online-service popup. When it passes, the previous context picks the friendly
            // or the ranked disconnection popup.
            if(!Core.IsUserSignedIn((uint)UIScreenFactory.ModifyLineupViewInstance.PrimaryDevice, true))
            {
                if(Core.IsUserSignedIn((uint)UIScreenFactory.ModifyLineupViewInstance.PrimaryDevice, false))
                {
                    DisplayPopUp(PopupTransitionMap.ePopupTransition.NoInternet, GameFramework.Device.Invalid);
                }
                else
                {
                    DisplayPopUp(PopupTransitionMap.ePopupTransition.NeedAccesToOnlineService, GameFramework.Device.Invalid);
                }
            }
            else if(_prevContext == GameFlowContextMgr.ContextUid.eFriendlyModeContext)
            {
                DisplayPopUp(PopupTransitionMap.ePopupTransition.FriendlyDualDisconnectionTeamSelect, GameFramework.Device.Invalid);
            }
            else
            {
                DisplayPopUp(PopupTransitionMap.ePopupTransition.RankedDisconnectionInFrontEnd, GameFramework.Device.Invalid);
            }
        }

        /// <summary>
        /// Handles answers to popups this screen opened; answers to other transitions are ignored.
        /// </summary>
        protected void OnPopupFeedback(PopupTransitionMap.ePopupTransition transitionId, PopupButtonData popupData, GameFramework.Device device)
        {
            switch(transitionId)
            {
                // The friendly guest quit and the ranked quit share the same handling.
                case PopupTransitionMap.ePopupTransition.GuestQuitFriendlySession:
                    // no break on purpose
                case PopupTransitionMap.ePopupTransition.QuitRankedSession:
                    if (popupData.Type == PopupButtonData.eButtonType.PositiveAnswer)
                    {
                        if (MultiplayerManager.IsConnected)
                        {
                            if(MultiplayerManager.IsOnlineGame && MultiplayerManager.IsConnected)
                            {
                                string RPCName = "RPC_ModifyLineup_DisplayPopupSessionTerminated";
                                // Tells the other peers the session ended before the connection is
                                // torn down, passing one boolean argument.
                                ManagerSingleton<MultiplayerManager>.Instance.SendRPC(RPCName, RPCMode.Others, new object[]
                                {
                                    transitionId == PopupTransitionMap.ePopupTransition.HostCloseFriendlySession
                                });
                            }
                            // The coroutine runs on the GlobalData instance. The host flag is read
                            // now, while still connected, and passed in.
                            ManagerSingleton<GlobalData>.Instance.StartCoroutine(DelayDisconnection(device, MultiplayerManager.IsHost));
                        }
                    }
                    break;
                // These popups only inform the player; a positive answer returns to the main menu,
                // and any other answer leaves the screen as it is.
                case PopupTransitionMap.ePopupTransition.FriendlySessionQuittedByGuest:
                case PopupTransitionMap.ePopupTransition.CouldntRetrieveSR:
                case PopupTransitionMap.ePopupTransition.RankedDisconnectionInFrontEnd:
                case PopupTransitionMap.ePopupTransition.FriendlySessionClosedByHost:
                case PopupTransitionMap.ePopupTransition.FriendlyDualDisconnectionTeamSelect:

                    if (popupData.Type == PopupButtonData.eButtonType.PositiveAnswer)
                    {
                        ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eMainMenuContextPlay, 0, device, true);
                    }
                    break;
            }
        }

        private IEnumerator DelayDisconnection(GameFramework.Device device, bool isHost)
        {
            GameFramework.debug.Log.Network("ModifyLineupComponent.DelayDisconnection");

            // Waits one frame, so the connection is destroyed on the frame after the RPC call.
            yield return 0;

            // Records who asked for the disconnect. When Run then sees the connection gone, the
            // status is not None, so it resets the status instead of showing a popup.
            GlobalData.eDisconnectionStatus disconnectionStatus = isHost ? GlobalData.eDisconnectionStatus.RequestedByHost : GlobalData.eDisconnectionStatus.RequestedByGuest;
            StopFriendlyConnection(disconnectionStatus);

            ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eMainMenuContextPlay, 0, device, true);
        }


        private void StopFriendlyConnection(GlobalData.eDisconnectionStatus status)
        {
            GameFramework.debug.Log.Network("StopFriendlyConnection");
            
            // If the connection is already gone, the status is left unchanged and nothing is
            // destroyed.
            if (MultiplayerManager.IsConnected)
            {
                ManagerSingleton<GlobalData>.Instance.DisconnectionStatus = status;
                ManagerSingleton<MultiplayerManager>.Instance.StartDestroyConnection();
            }
        }

        private void OnUICallback(UIEventID eventId, object obj)
        {
            // Events whose payload is not a UIScreenView are ignored.
            UIScreenView UIObj = obj as UIScreenView;

            if(UIObj == null)
            {
                return;
            }

            GameFramework.Device device = UIObj.PrimaryDevice;

            switch(eventId)
            {
                case UIEventID.eNavBack:
                    // Online, Back never leaves directly; it opens a quit confirmation whose
                    // answer arrives in OnPopupFeedback.
                    if (MultiplayerManager.IsOnlineGame)
                    {
                        // Print confirmation Pop up.
                        PopupTransitionMap.ePopupTransition popupTransition = _prevContext == GameFlowContextMgr.ContextUid.eFriendlyModeContext
                                                ? PopupTransitionMap.ePopupTransition.GuestQuitFriendlySession : PopupTransitionMap.ePopupTransition.QuitRankedSession;
                        var transition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext, (uint)popupTransition, Context.UserData, true);
                        ((ModifyLineupContext)Context).PopupUserFeedbackComponent.RunTransition(transition, popupTransition);
                    }
                    else
                    {
                        // The handler is removed before the transition so no further view events
                        // arrive while leaving.
                        UIScreenFactory.ModifyLineupViewInstance.OnUIScreenViewEvent -= OnUICallback;

                        // Choose-pitcher contexts return to their mode context, and franchise mode
                        // returns to the new-franchise context. Any other previous context gets no
                        // transition.
                        switch (_prevContext)
                        {
                            case GameFlowContextMgr.ContextUid.eSeasonModeContext:
                            case GameFlowContextMgr.ContextUid.eSeasonChoosePitcherContext:
                                ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eSeasonModeContext, 0, (device), true);
                                break;
                            case GameFlowContextMgr.ContextUid.eStandAlonePostSeasonChoosePitcherContext:
                            case GameFlowContextMgr.ContextUid.eStandAlonePostSeasonModeContext:
                                ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eStandAlonePostSeasonModeContext, 0, (device), true);
                                break;
                            case GameFlowContextMgr.ContextUid.eNewFranchiseModeContext:
                            case GameFlowContextMgr.ContextUid.eFranchiseChoosePitcherContext:
                                ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eNewFranchiseContext, 0, (device), true);
                                break;
                            case GameFlowContextMgr.ContextUid.eExhibitionModeContext:
                                ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eExhibitionModeContext, 0, (device), true);
                                break;
                            default:
                                break;
                        }
                    }

                    
                    break;

                case UIEventID.eNavContinue:
                    
                    // Only friendly and ranked sessions run the lineup timer.
                    if (_prevContext == GameFlowContextMgr.ContextUid.eFriendlyModeContext || _prevContext == GameFlowContextMgr.ContextUid.eRankedModeContext)
                    {
                        UIScreenFactory.ModifyLineupViewInstance.StopRankedTimer();
                    }

                    ManagerSingleton<PromptsManager>.Instance.RemoveAllPrompts();
                    UIScreenFactory.ModifyLineupViewInstance.OnUIScreenViewEvent -= OnUICallback;

                    // The view's lineups are saved first, and GameSetup.InitLineup is run after
                    // that and before the transition, so in-game setup starts with the edited
                    // lineups.
                    UIScreenFactory.ModifyLineupViewInstance.SaveLineupsForGame();

                    ManagerSingleton<GlobalData>.Instance.GameSetup.InitLineup();

                    UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eStartGame, true);
                    ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eInGameSetupContext, (uint)0, (device), true);
                    break;

                case UIEventID.eOnlineWarningPopup:
                    {
                        // Shows the same friendly or ranked disconnection popup that
                        // HandleDisconnection would choose, with null user data.
                        PopupTransitionMap.ePopupTransition transitionId = (_prevContext == GameFlowContextMgr.ContextUid.eFriendlyModeContext)
                            ? PopupTransitionMap.ePopupTransition.FriendlyDualDisconnectionTeamSelect
                            : PopupTransitionMap.ePopupTransition.RankedDisconnectionInFrontEnd;

                        var transition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext, (uint)transitionId,
                            null, true);

                        ((ModifyLineupContext)Context).PopupUserFeedbackComponent.RunTransition(transition, transitionId);
                    }
                    break;
                // Closes whatever popup flow is open.
                case UIEventID.eClosePopups:
                    ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextEnd();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The base class uses this device for sign-in checks, popups and transitions.
        /// </summary>
        protected override GameFramework.Device GetDevice()
        {
            return UIScreenFactory.ModifyLineupViewInstance.PrimaryDevice;
        }
    }

}
