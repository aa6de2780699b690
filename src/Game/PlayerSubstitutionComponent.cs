/*
 * Drives the in-game substitution screen for the pitcher, batter and double-pitcher (both starting
 * pitchers before play) types. Enter hooks UI, popup, force-end, forfeit-prompt and ranked-timer
 * events, builds the screen through InitScreen, and returns a master async task. Most exits (a
 * selection, Back, Continue, a quit answer, a session end, the jump to full substitutions)
 * terminate that task. Leave then unhooks the handlers and resets per-visit state. Run polls every
 * frame for session end, disconnection and invalid rosters, paces automatic selection frames, and
 * advances a one-second countdown chain built by UpdateTimer and OnTimerFinished. The device and
 * any preselected player come from Context.UserData, whose layout depends on the substitution
 * type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.adobe.mobile;
using GameFramework;
using UnityEngine;
using GFAsyncLib;
using static Game.RBITeam;
using GFContextLib;
using Game.EventData;

namespace Game
{
    /// <summary>
    /// Component used to handle the menu to display for the player substitution. (pitcher / batter)
    /// </summary>
    public class PlayerSubstitutionComponent : MultiplayerGlobalDataListenerComponent
    {
        /// <summary>
        /// Run calls AutoSelectFrame only when more than this many seconds of Time.time have passed
        /// since the previous call, and only while _lastRunTime is positive.
        /// </summary>
        private const float kAutoSelectionSpeed = .5f; // Default 10 FPS, I want 2 FPS;
        private const float kOnlineDeltaTime = 1f;
        /// <summary>
        /// Countdown length in Friendly mode for the double-pitcher screen. InitScreen displays it,
        /// and OnTimerFinished compares its tick count against it.
        /// </summary>
        private const float kFriendlySelectionTime = 30f;
        /// <summary>
        /// In Friendly mode the countdown stays hidden until this many ticks have passed. With the
        /// 30-tick total, the player sees only the last 10 (secondLeft is 10 when _currentTime
        /// reaches 20).
        /// </summary>
        private const float kFriendlyDelayBeforeVisibleTimer = 20f;
        /// <summary>
        /// Countdown length in Ranked mode, where the timer is visible from the start because
        /// InitScreen shows it only for Ranked.
        /// </summary>
        private const float kRankedSelectionTime = 8f;
        
        //=============================================================
        // private members
        //=============================================================
        private float _currentTime = 0f;
        /// <summary>
        /// Current link of the countdown chain: a 1f timer followed by OnTimerFinished. Run
        /// executes it each frame, and null means no countdown is running.
        /// </summary>
        private Task _timerTask = null;
        private PlayerSubtitutionType _substitutionType = PlayerSubtitutionType.NotSet;
        /// <summary>
        /// Master task returned by Enter; terminating it closes the screen. Leave sets it to null,
        /// which is why Run checks it before acting.
        /// </summary>
        private GFMasterAsyncTask _substitutionTask = null;
        /// <summary>
        /// Set by OnForceContextEnd and consumed on the next Run, which completes any forced
        /// pitcher change and then terminates the task.
        /// </summary>
        private bool _sessionEnded = false;
        /// <summary>
        /// Time.time of the last automatic selection frame. The value -1 disables autoselection;
        /// SetPlayerSelectionMenu turns it on and Leave turns it off.
        /// </summary>
        private float _lastRunTime = -1f;
        /// <summary>
        /// Deadline that CloseSubstitutionMenuCoroutine waits for before it leaves the screen.
        /// </summary>
        private float _targetTime = 0;
        /// <summary>
        /// True while the delayed online close is waiting. It stops CloseSubstitutionMenu from
        /// starting a second coroutine. Clearing it, in Run or Leave, makes the waiting coroutine
        /// give up without closing.
        /// </summary>
        private bool _closing = false;
        private bool _wasRightCameraVisible = false;
        private bool _wasLeftCameraVisible = false;
        /// <summary>
        /// Set when the user jumps from quick substitutions to the pause menu.
        /// CloseSubstitutionMenu then takes its pause branch, and Leave does not turn the
        /// onboarding panel back on.
        /// </summary>
        private bool _leaveToPauseMenu = false;


        /// <summary>
        /// Overlay view that holds the ranked timer, the forfeit message and prompt, and the
        /// fetching icon. It is looked up once, when the component is built.
        /// </summary>
        private IndependantMenuView _independantMenuView = null;
        /// <summary>
        /// Devices that have already submitted a selection; any later selection from the same
        /// device is ignored until Leave or InitScreen clears the list. In the double-pitcher
        /// screen, the screen closes once the list holds two devices.
        /// </summary>
        private List<Device> _deviceThatHasSelected = new List<Device>();

        //=============================================================
        // Constructors
        //=============================================================
        public PlayerSubstitutionComponent(PlayerSubtitutionType substitutionType)
            : base(new GFContextComponent.ActionTaskCount(0, 0, 1, 1, 0, 0), GFContextRunScope.eRunWhenEntering)
        {
            _substitutionType = substitutionType;
            // The view is found by tag at construction time, so an object tagged
            // "UIIndependantMenu" must already exist in the scene. Otherwise FindGameObjectWithTag
            // returns null and this line throws.
            _independantMenuView = UnityEngine.GameObject.FindGameObjectWithTag("UIIndependantMenu").GetComponentInChildren<IndependantMenuView>();
        }

        //=============================================================
        // properties
        //=============================================================
        private bool IsObserver
        {
            get
            {
                // True when the main device read from Context.UserData equals
                // Device.LocalUserCount. Observers do not apply single substitutions themselves,
                // they drive the view's ranked timer, and they keep waiting when a
                // single-substitution countdown runs out.
                return GetMainUserDevice() == Device.LocalUserCount;
            }
        }

        //=============================================================
        // protected members
        //=============================================================
        protected override GFAsyncTask Enter(uint aActionTask)
        {
            // Clears the flag left by an earlier visit, so Leave restores the onboarding panel
            // unless this visit also leaves to the pause menu.
            _leaveToPauseMenu = false;

            // Init. Future proofed for sims in mp
            UIScreenFactory.PlayerSubstitutionViewInstance.IsObserver = IsObserver;

            // Show the HUD
            HUDView view = UIScreenFactory.HUDMenuViewInstance;
            // A pitcher change made while the scoreboard camera is active hides the HUD entirely.
            // Every other case shows the HUD and adjusts its panels.
            if (_substitutionType == PlayerSubtitutionType.Pitcher && CameraManager.Instance.CurrentMode == CameraMode.Scoreboard)
            {
                view.uiObject.SetActive(false);
            }
            else
            {
                view.uiObject.SetActive(true);
                // Process Current pitcher visibility based on FGM
                if (!BallGameModel.Instance.ForcedPitcherSub)
                {
                    view.SetCurrentPitcherInformationsVisibility(true);
                }
                else
                {
                    // A forced pitcher change hides both the current-pitcher and current-batter
                    // panels instead of showing pitcher information.
                    view.PlayScreenAnimation(HUDVariables.eAnimationControllerType.CurrentPitcherPanel, HUDVariables.eAnimationList.Hidden);
                    view.PlayScreenAnimation(HUDVariables.eAnimationControllerType.CurrentBatterPanel, HUDVariables.eAnimationList.Hidden);
                }

                // Hide the nux popup
                OnboardingPanel.Instance.gameObject.SetActive(false);
            }

            // Resets flags from a previous visit. A stale _disconnected would otherwise suppress
            // the dual-disconnection popup and drop the countdown.
            _sessionEnded = false;
            _disconnected = false;

            // Really hackish recuperation of ...there is no forced end here.. 
            _substitutionTask = new GFMasterAsyncTask(this.AsyncTaskMgr);
            BootManager.Instance.OnForceContextEnd += OnForceContextEnd;

            // Register UI callback
            UIScreenFactory.PlayerSubstitutionViewInstance.OnUIScreenViewEvent += OnUICallback;

            // The opponent-timer handlers are hooked only in Ranked mode, matching the Ranked-only
            // unhooking in Leave.
            if (GlobalData.Instance.GameSetup.GameMode == eGameMode.Ranked)
            {
                MultiplayerManager.Instance.onRankedOpponentTimerOver += OnRankedOpponentTimerOver;
                MultiplayerManager.Instance.onRankedOpponentTimerUpdate += OnRankedOpponentTimerUpdate;
            }

            ((MenuContext)this.Context).PopupUserFeedbackComponent.onTransitionCompleted += OnPopupFeedback;

            // Set up visual
            if (!GlobalData.Instance.Session.IsReady && GlobalData.Instance.GameSetup.GameMode != eGameMode.Demo)
                OnForceContextEnd();
            else
                InitScreen();

            _independantMenuView.onShowForfeitPrompt += ShowForfeitPrompt;

            // Call last
            base.Enter(aActionTask);

            // Returned while still pending. If the session was not ready outside Demo mode,
            // InitScreen was skipped and _sessionEnded is already set, so the first Run terminates
            // this task without building a menu.
            return _substitutionTask;
        }

        protected override void GenericOnInviteAccept()
        {
            // After base handling, any disconnection status other than None marks this screen as
            // disconnected. That keeps Run from showing the dual-disconnection popup and drops the
            // countdown on its next pass.
            base.GenericOnInviteAccept();
            if (GlobalData.Instance.DisconnectionStatus != GlobalData.eDisconnectionStatus.None)
            {
                _disconnected = true;
            }
        }

        /// <summary>
        /// Marks the session as lost for this visit: a dual disconnection, an accepted invite with
        /// a disconnection status, or an invalid roster. Once set, Run shows no further
        /// disconnection popup and discards the countdown. Enter clears it.
        /// </summary>
        bool _disconnected = false;
        /// <summary>
        /// Each frame runs these steps in order: finish a pending session end, detect a
        /// double-pitcher disconnection, check the roster, pace autoselection, advance the
        /// countdown, and finally call base.Run.
        /// </summary>
        protected override void Run(float aDeltaTime)
        {
            // End if required
            if (_sessionEnded && _substitutionTask != null)
            {
                // Force subsitutions handling
                if (_substitutionType == PlayerSubtitutionType.Pitcher &&
                    UIScreenFactory.PlayerSubstitutionViewInstance.IsForcedSubstitution)
                {
                    // A forced pitcher change that ended before any choice takes the first entry
                    // of the defense's available pitchers, so the forced replacement still
                    // happens.
                    List<PitcherInfo> pitchers = BallGameModel.Instance.GetDefenseLineup().GetAvailablePitchers();
                    var pitcher = SimulationDataManager.Instance.GetPlayerList(BallGameModel.Instance.GetDefenseLineup().RosterType).GetPlayer(pitchers[0].PlayerId);
                    BallGameModel.Instance.ReplacePitcher(pitcher);

                    GameSetup gameSetup = GlobalData.Instance.GameSetup;
                    var def = gameSetup.GetUserDefense();
                    // Analytics are sent only when the defending user is not the AI.
                    if (def.Device != Device.Ai)
                    {
                        ADBMobile.TrackAction("Forced Pitcher Subsitution", null);
                    }
                }

                // Both flags are cleared before terminating. A coroutine waiting in
                // CloseSubstitutionMenuCoroutine then sees _closing false and exits without
                // closing a second time.
                _closing = false;
                _sessionEnded = false;
                _substitutionTask.TerminateTask(true);
            }


            // Doublepitcher popup timer
            if (_substitutionType == PlayerSubtitutionType.DoublePitcher &&
                (GlobalData.Instance.GameSetup.GameMode == eGameMode.Friendly || GlobalData.Instance.GameSetup.GameMode == eGameMode.Ranked))
            {
                // Shown once per visit, because _disconnected is set before the popup. It also
                // requires a ready session and a live task. Friendly and Ranked each get their own
                // popup type.
                if (!(MultiplayerManager.IsConnected) && GlobalData.Instance.Session.IsReady && _substitutionTask != null && _disconnected == false)
                {
                    _disconnected = true;
                    PopupTransitionMap.ePopupTransition popuptype = (GlobalData.Instance.GameSetup.GameMode == eGameMode.Friendly) ? PopupTransitionMap.ePopupTransition.FriendlyDualDisconnectionInGame : PopupTransitionMap.ePopupTransition.RankedSessionDualDisconnected;
                    DisplayPopup(popuptype);
                }
            }

            // Check if storage device available
            if (GlobalData.Instance.Session.IsReady && GlobalData.Instance.GameSetup.IsRosterTypeInvalid()
                && _substitutionTask != null)
            {
                // An invalid roster type with a ready session sends the user back to the main menu
                // with the storage-removed popup. The force end, the loading phase and the
                // transition are all requested before the task is terminated.
                _disconnected = true;
                BootManager.Instance.ForceContextEnd();
                GlobalData.Instance.GamePhase = eGamePhase.LOADING_SCREEN;
                ContextSystem.GetContextMgr<GameFlowContextMgr>().RequestContextTransition(
                    (uint)GameFlowContextMgr.ContextUid.eMainMenuContextPlay, 
                    (uint)GFContextMgr.ContextTransitionId.eDefault,
                    new object[] { GlobalData.Instance.Session.MainUser.Device, PopupTransitionMap.ePopupTransition.StorageDeviceRemoved }, true);

                ContextSystem.GetContextMgr<PauseMenuFlowContextMgr>().PreviousContextUid = 0;

                _substitutionTask.TerminateTask(true);
            }

            // Autoselect handling
            if (_lastRunTime > 0 && Time.time - _lastRunTime > kAutoSelectionSpeed)
            {
                // For example, if the last frame ran at 10.0, calls at 10.3 do nothing; at 10.6
                // the view advances one step and 10.6 becomes the new base time.
                _lastRunTime = Time.time;
                UIScreenFactory.PlayerSubstitutionViewInstance.AutoSelectFrame();
            }

            // Handle timer display if any
            if (_timerTask != null)
            {
                // Advances the countdown by this frame's delta. OnTimerFinished may replace or
                // null _timerTask during this call.
                _timerTask.Execute(aDeltaTime);

                if (_disconnected)
                {
                    // After a disconnection the countdown is dropped, so no automatic pick is made
                    // for a session that is gone.
                    _timerTask = null;
                }
            }

            // Call last
            base.Run(aDeltaTime);
        }

        protected override void GenericConnectedToServer()
        {
            // A forced context end is requested before the base connection handling runs.
            BootManager.Instance.ForceContextEnd();   // Hide HUD options

            base.GenericConnectedToServer();
        }

        protected override GFAsyncTask Leave(uint aActionTask)
        {
            // Call first
            base.Leave(aActionTask);

            // Undoes what Enter hooked and resets per-visit state. Removing a handler that an
            // earlier close path already removed does nothing with C# events.
            _closing = false;
            UIScreenFactory.PlayerSubstitutionViewInstance.OnUIScreenViewEvent -= OnUICallback;
            BootManager.Instance.OnForceContextEnd -= OnForceContextEnd;
            _lastRunTime = -1f;


            if (GlobalData.Instance.GameSetup.GameMode == eGameMode.Ranked)
            {
                // In Ranked mode the timer is stopped only when both the previous and next context
                // ids are 0, or when the session is no longer ready. Any other transition leaves
                // the view's timer as it is, but the handlers are unhooked in every case.
                if (((ContextMgr.PreviousContextUid == 0 && ContextMgr.NextContextUid == 0) || // From In-game
                    (GlobalData.Instance.Session.IsReady == false)))    // Storage Device unplugged
                {
                    StopRankedTimer();
                }
                
                MultiplayerManager.Instance.onRankedOpponentTimerOver -= OnRankedOpponentTimerOver;
                MultiplayerManager.Instance.onRankedOpponentTimerUpdate -= OnRankedOpponentTimerUpdate;
            }
            else if (GlobalData.Instance.GameSetup.GameMode == eGameMode.Friendly)
            {
                // Friendly mode always stops the timer on leave.
                StopRankedTimer();
            }

            ((MenuContext)this.Context).PopupUserFeedbackComponent.onTransitionCompleted -= OnPopupFeedback;

            // Clearing these lets the next Enter start without stale selections, a stale task or a
            // stale countdown.
            _deviceThatHasSelected.Clear();
            _substitutionTask = null;
            _sessionEnded = false;
            _timerTask = null;
            _currentTime = 0;

            // Sets IsSubstitutionButtonPressAllowed back to true on every leave, whichever path
            // closed the screen.
            BallGameModel.Instance.IsSubstitutionButtonPressAllowed = true;

            _independantMenuView.onShowForfeitPrompt -= ShowForfeitPrompt;

            // Leaving for the pause menu keeps the onboarding panel hidden. Every other exit turns
            // it back on.
            if(!_leaveToPauseMenu)
                OnboardingPanel.Instance.gameObject.SetActive(true);

            return AsyncTaskMgr.DoneInstance;
        }

        private bool CameFromIngame()
        {
            // From in game.
            return ContextMgr.PreviousContextUid == 0u;
        }

        protected void DisplayPopup(PopupTransitionMap.ePopupTransition popupType)
        {
            // The popup type doubles as the transition id of the generic popup context. The answer
            // returns through PopupUserFeedbackComponent.onTransitionCompleted, which Enter wired
            // to OnPopupFeedback.
            GFContextMgr.ContextTransition contextTransition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition(
                (uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext, (uint)popupType, GlobalData.Instance.Session.MainUser.Device, true);
            ((MenuContext)this.Context).PopupUserFeedbackComponent.RunTransition(contextTransition, popupType);
        }

        protected void OnPopupFeedback(PopupTransitionMap.ePopupTransition transitionId, PopupButtonData popupData, Device device)
        {
            // Handles three groups of popups: quit confirmations, an opponent quitting, and
            // disconnection or loss notices. Any other popup type is ignored.
            switch (transitionId)
            {
                case PopupTransitionMap.ePopupTransition.PauserQuitRankedSession:
                case PopupTransitionMap.ePopupTransition.QuitGame:
                    // Only a positive answer acts; any other button leaves the screen open.
                    switch (popupData.Type)
                    {
                        // Yes
                        case PopupButtonData.eButtonType.PositiveAnswer:
                            // Back to main menu
                            Utils.HasEnteredMainMenuLoadingFlow = true;

                            // A Friendly quit returns this machine to the main menu. It notifies
                            // the other side only when the answering device is not
                            // Device.LocalUserCount and the connection is up.
                            if (GlobalData.Instance.GameSetup.GameMode == eGameMode.Friendly)
                            {
                                ContextSystem.GetContextMgr<GameFlowContextMgr>().RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eMainMenuContextPlay,
                                    (uint)GFContextMgr.ContextTransitionId.eDefault, GlobalData.Instance.Session.MainUser.Device, true);

                                if (MultiplayerManager.IsConnected && device != Device.LocalUserCount)
                                {
                                    MultiplayerManager.Instance.SendRPC("RPC_PlayerSubstitution_OpponentLeft", RPCMode.Others);
                                }
                            }
                            else if (GlobalData.Instance.GameSetup.GameMode == eGameMode.Ranked &&
                                MultiplayerManager.IsConnected && device != Device.LocalUserCount)
                            {
                                // Multiplayer disconnection only if user disconnecting, not local player
                                MultiplayerManager.Instance.SendRPC("RPC_PlayerSubstitution_OpponentLeft", RPCMode.Others);
                                // In a Ranked quit the RPC goes out first, then DelayDisconnection
                                // waits a frame before stopping the match, and this machine moves
                                // to the leaderboard context. A Ranked quit answered from
                                // Device.LocalUserCount, or while disconnected, skips all three
                                // steps but still closes the screen below.
                                GlobalData.Instance.StartCoroutine(DelayDisconnection(device));

                                ContextSystem.GetContextMgr<GameFlowContextMgr>().RequestContextTransition(
                                    (uint)GameFlowContextMgr.ContextUid.eLeaderboardContext, 0, device, true);
                            }

                            ContextSystem.GetContextMgr<PauseMenuFlowContextMgr>().PreviousContextUid = 0;

                            // Both quit branches end here by terminating the task.
                            _substitutionTask.TerminateTask(true);
                            break;
                    }
                    break;
                case PopupTransitionMap.ePopupTransition.RankedSessionQuittedByOpponent:
                    ContextSystem.GetContextMgr<PauseMenuFlowContextMgr>().PreviousContextUid = 0;
                    // When the opponent quits, this only closes the screen; no context transition
                    // is requested here.
                    _substitutionTask.TerminateTask(true);
                    break;

                case PopupTransitionMap.ePopupTransition.RankedSessionDualDisconnected:
                case PopupTransitionMap.ePopupTransition.UserLoseRankedSession:
                case PopupTransitionMap.ePopupTransition.RankedSessionLostByOpponent:
                case PopupTransitionMap.ePopupTransition.FriendlySessionUnavailable:
                case PopupTransitionMap.ePopupTransition.FriendlyDualDisconnectionInGame:
                    // Disconnection and loss notices hide the timer, force the context end and
                    // request the main menu for the answering device. The task is not terminated
                    // here.
                    _independantMenuView.SetRankedTimerVisibility(false);
                    BootManager.Instance.ForceContextEnd();
                    this.ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eMainMenuContextPlay, (uint)GFContextMgr.ContextTransitionId.eDefault, device, true);
                    break;
            }
        }
        
        #region Quit

        private void HandleQuitClick(Device fromDevice)
        {
            // The popup depends only on the game mode: Ranked gets the ranked-quit popup, and
            // every other mode gets the generic quit popup.
            PopupTransitionMap.ePopupTransition popupType = (GlobalData.Instance.GameSetup.GameMode == eGameMode.Ranked) ?
                PopupTransitionMap.ePopupTransition.PauserQuitRankedSession :
                PopupTransitionMap.ePopupTransition.QuitGame;

            DisplayPopup(popupType);
        }

        /// <summary>
        /// Ends the popup context only when one is current (its uid is not 0), so calling this with
        /// no popup open does nothing.
        /// </summary>
        private void ClosePopup()
        {
            // Close Popup
            if (ContextSystem.GetContextMgr<PopupFlowContextMgr>().CurrentContextUid != 0)
                ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextEnd();
        }

        /// <summary>
        /// Add a one frame delay before disconnection, to allow time before view is closed (currently forced)
        /// Hackish way of handling this... But what can be done ?
        /// Other possibility could be adding a delayed/force rpc call (here it is done by dialing with realtime session only).
        /// </summary>
        private IEnumerator DelayDisconnection(GameFramework.Device device)
        {
            // In a Unity coroutine, yielding 0 waits one frame. The coroutine is started on
            // GlobalData.Instance, so it keeps running after this screen closes. The disconnection
            // status is recorded before the match is stopped.
            yield return 0;

            GlobalData.Instance.DisconnectionStatus = GlobalData.eDisconnectionStatus.RequestedByUserInRanked;
            MultiplayerManager.Instance.StopRankedMatch();
        }
        #endregion

        private void OnUICallback(UIEventID eventId, object obj)
        {
            // Receives view events only while subscribed. The type of obj depends on the event: a
            // Device for the gamer-card, quit and full-substitution events, and ItemSelectionData
            // for selections.
            switch (eventId)
            {
                case UIEventID.eLeaderboardShowGamerCard:
                    MultiplayerManager.Instance.ShowGamerCard((Device)obj);
                    break;

                case UIEventID.eItemSelection:
                    ItemSelectionData itemSelectionData = (ItemSelectionData)obj;
                    PlayerSubstitutionData dataItem = itemSelectionData.Object as PlayerSubstitutionData;
                    Device device = itemSelectionData.Device;

                    // A second selection from the same device is dropped, whatever it picked.
                    if (_deviceThatHasSelected.Contains(device))
                        return;

                    _deviceThatHasSelected.Add(device);

                    // The selecting device decides which lineup changes: the home user's device
                    // updates the home card, and any other device updates the away card.
                    if (_substitutionType == PlayerSubtitutionType.DoublePitcher)
                    {
                        // New data !
                        if (device == GlobalData.Instance.GameSetup.GetUser(TeamSide.Home).Device)
                            BallGameModel.Instance.HomeLineupCard.ReplacePitcher(dataItem.Data, GlobalData.Instance.GameSetup.GetTeam(TeamSide.Home));
                        else
                            BallGameModel.Instance.AwayLineupCard.ReplacePitcher(dataItem.Data, GlobalData.Instance.GameSetup.GetTeam(TeamSide.Away));

                        GameSetup gameSetup = GlobalData.Instance.GameSetup;
                        var def = gameSetup.GetUserDefense();
                        if (def.Device != Device.Ai)
                        {
                            ADBMobile.TrackAction("Double Pitcher Substitution", null);
                        }

                        // Disable menu for the user
                        UIScreenFactory.PlayerSubstitutionViewInstance.DisableMenuNavigation(device);
                        // Duplicates are rejected above, so a count of 2 means two distinct
                        // devices have chosen. The timer is hidden and the screen closes.
                        if (_deviceThatHasSelected.Count == 2)
                        {
                            _independantMenuView.SetRankedTimerVisibility(false);
                            _substitutionTask.TerminateTask(true); // Close screen
                        }
                    }
                    else
                    {
                        // New data !
                        if (!IsObserver)
                        {
                            // Observers do not apply the change locally; they only close the menu.
                            SubstitutePlayer(dataItem.Data);
                        }

                        // Friendly mode hides the timer as soon as a selection is made. In Ranked
                        // mode the timer is left for Leave to handle.
                        if (GlobalData.Instance.GameSetup.GameMode == eGameMode.Friendly)
                        {
                            _independantMenuView.SetRankedTimerVisibility(false);
                        }

                        // End flow;
                        CloseSubstitutionMenu();    // Send back info about selection ?
                    }
                    break;

                case UIEventID.eNavContinue:
                    // Continue closes the double-pitcher screen early and keeps whatever pitchers
                    // are on the cards; outside Demo, InitScreen has already preset the pitchers
                    // of the day. It is ignored in Demo, for other types, and once the task is
                    // done.
                    if (_substitutionTask != null && !_substitutionTask.IsDone &&
                        _substitutionType == PlayerSubtitutionType.DoublePitcher && GlobalData.Instance.GameSetup.GameMode != eGameMode.Demo)
                    {
                        UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eGeneric, false);
                        _substitutionTask.TerminateTask(true); // Close screen
                    }
                    break;

                case UIEventID.eNavBack:
                    // Back is ignored in the double-pitcher screen, which also disables back input
                    // in InitScreen.
                    if (_substitutionType != PlayerSubtitutionType.DoublePitcher)
                    {
                        CloseSubstitutionMenu();
                    }
                    break;

                case UIEventID.eNavQuit:
                    HandleQuitClick((Device)obj);
                    break;

                case UIEventID.eForfeitRankedMatch:
                    // Forfeits the ranked match with the ExceedPauseTimerLimit type.
                    BallGameModel.Instance.ForceForfeit(BallGameModel.eForfeitType.ExceedPauseTimerLimit, false);
                    break;
                case UIEventID.eGotoFullSubstitutions:
                    GotoFullSubstitutions(obj);
                    break;
                case UIEventID.eQuickSubsToPause:
                    // Both flags are set before closing, so CloseSubstitutionMenu takes its pause
                    // branch.
                    _leaveToPauseMenu = true;
                    GlobalData.Instance.QuickSubsToPause = true;
                    CloseSubstitutionMenu();
                    break;
            }
        }

        

        private void GotoFullSubstitutions(object obj)
        {
            // Hands control to the pause flow's full-substitutions context. It hides the HUD
            // callouts and the HUD, requests the transition for the device in obj, closes any
            // popup, unhooks the UI handler and terminates the task, then notifies the other side
            // if needed.
            HUDView view = UIScreenFactory.HUDMenuViewInstance;

            // Hide all the callouts we might be displaying
            view.HideAllPlayerAttributeCallouts();

            // Hide the HUD, since we won't use it in the menus
            view.uiObject.SetActive(false);

            // Make sure nothing else uses the transform stack and construct it from the beginning
            if (GlobalData.Instance.GameSetup.IsMultiplayer)
            {
                // In multiplayer, the view's SkipMultiplayerBarriers is set before the pause flow
                // starts.
                UIScreenFactory.PlayerSubstitutionViewInstance.SkipMultiplayerBarriers = true;
            }

            // Analytics are sent every time, without the AI check used for substitutions.
            ADBMobile.TrackAction("Enter Full Substitution Menu", null);

            // Start the sub flow. The next exit will lead back to the in-game pause context
            Device deviceToUse = (Device)obj;
            PauseMenuFlowContextMgr.ContextUid nextUid = PauseMenuFlowContextMgr.ContextUid.eFullSubstitutionsFromQuickSubsContext;
            ContextSystem.GetContextMgr<PauseMenuFlowContextMgr>().RequestContextTransition((uint)nextUid, 0, deviceToUse, true);

            ClosePopup();

            // This context is done. Leave it.
            UIScreenFactory.PlayerSubstitutionViewInstance.OnUIScreenViewEvent -= OnUICallback;
            // The handler is unhooked before terminating, so no further view events reach this
            // component during the switch.
            _substitutionTask.TerminateTask(true);

            // If it was from the other device in multiplayer, then let the other system switch contexts
            if (GlobalData.Instance.GameSetup.IsMultiplayer && 
                deviceToUse != Device.LocalUserCount &&
                MultiplayerManager.IsConnected)
            {
                // Sent only in multiplayer, when the requesting device is not
                // Device.LocalUserCount and the connection is up.
                MultiplayerManager.Instance.SendRPC(
                    "RPC_PlayerSubstitution_CloseFriendlyOpponentPlayerSubstitutionMenu", RPCMode.Others, true);
            }
        }

        private void CloseSubstitutionMenu()
        {
            // There are three ways out: to the pause menu; a delayed close for Ranked or Friendly
            // play opened from the game; or an immediate close in all other cases.
            UIScreenFactory.HUDMenuViewInstance.HideAllPlayerAttributeCallouts();
            ClosePopup();

            // The pause branch terminates the task, then asks for the local pause menu with
            // Device.LocalUserCount and false.
            if (_leaveToPauseMenu)
            {
                UIScreenFactory.PlayerSubstitutionViewInstance.OnUIScreenViewEvent -= OnUICallback;
                _substitutionTask.TerminateTask(true);
                UIScreenViewMgr.Instance.DispatchEvent(UIEventID.eOpenLocalPauseMenu, 
                    new object[] { Device.LocalUserCount, false });
            }
            else
            {
                // Online play opened from the game closes through the coroutine. The _closing
                // check keeps repeated calls from stacking several coroutines, and the method
                // returns without terminating the task.
                if (CameFromIngame())
                {
                    if (GlobalData.Instance.GameSetup.GameMode == eGameMode.Ranked ||
                        GlobalData.Instance.GameSetup.GameMode == eGameMode.Friendly)
                    {
                        // Launch coroutine to counter latency between network & local
                        if (!_closing)
                        {
                            BallGameModel.Instance.StartCoroutine(CloseSubstitutionMenuCoroutine());
                        }
                        return;// Back to ingame
                    }
                }

                // Offline play, or a screen not opened from the game, closes at once: unhook the
                // handler, terminate the task, end the context.
                UIScreenFactory.PlayerSubstitutionViewInstance.OnUIScreenViewEvent -= OnUICallback;
                _substitutionTask.TerminateTask(true); // Close screen
                ContextMgr.RequestContextEnd();
            }
        }

        /// <summary>
        /// Manage the latency between network packets and back to ingame resume
        /// Badly coded, but we have to show the user that something happened (perceived)
        /// </summary>
        private IEnumerator CloseSubstitutionMenuCoroutine()
        {
            // Reset substitution buttons at the same time we return to ingame
            _targetTime = Time.time + UIConfig.TimeDelayOnMenuCloseOnline;
            // Inputs and the focus controller are switched off for the wait, and focus is
            // re-enabled only if this coroutine completes the close itself. Unity runs a coroutine
            // synchronously up to its first yield, so _closing is already true when
            // CloseSubstitutionMenu returns.
            UIScreenFactory.PlayerSubstitutionViewInstance.DeactivateInputs();
            UIScreenViewMgr.Instance.FocusController.Deactivate();
            _closing = true;

            // Start animation in roller
            IndependantMenuView menuView = UnityEngine.GameObject.FindGameObjectWithTag("UIIndependantMenu").GetComponentInChildren<IndependantMenuView>();
            // The fetching icon is shown during the wait and hidden afterwards unless the context
            // is already leaving.
            menuView.ShowFetchingLeaderboardIcon(true);

            // Waits one frame at a time until the deadline passes, or until Run or Leave clears
            // _closing.
            while (_closing && Time.time < _targetTime)
            {
                yield return 0;
            }

            // This coroutine might still be running, but the application has ended.
            // Do not try to close the menu twice
            if (UIScreenFactory.PlayerSubstitutionViewInstance == null ||
                EnterStatus == GFContextEnterStatus.eLeaving)
            {
                // If the view is gone or this context is already leaving, the coroutine stops
                // without touching the view.
                yield break;
            }
            
            menuView.ShowFetchingLeaderboardIcon(false);

            // A cleared _closing means another path has already closed the screen, so this
            // coroutine stops after hiding the icon.
            if (!_closing)
            {
                yield break;
            }

            // Normal completion: unhook the handler, restore controller focus, terminate the task
            // and end the context.
            UIScreenFactory.PlayerSubstitutionViewInstance.OnUIScreenViewEvent -= OnUICallback;

            // Allow controller again
            UIScreenViewMgr.Instance.FocusController.Activate();

            _substitutionTask.TerminateTask(true); // Close screen
            ContextMgr.RequestContextEnd();
        }

        private void SubstitutePlayer(PlayerData playerData)
        {
            // Applies the chosen player to the game model by type: Pitcher replaces the pitcher,
            // Batter replaces the batter, and any other type does nothing. Analytics are sent only
            // when the defending user (for pitchers) or the offensive user (for batters) is not
            // the AI.
            GameSetup gameSetup = GlobalData.Instance.GameSetup;

            if (_substitutionType == PlayerSubtitutionType.Pitcher)
            {
                BallGameModel.Instance.ReplacePitcher(playerData);

                var def = gameSetup.GetUserDefense();
                if (def.Device != Device.Ai)
                {
                    ADBMobile.TrackAction("Pitcher Substitution", null);
                }
            }
            else if (_substitutionType == PlayerSubtitutionType.Batter)
            {
                BallGameModel.Instance.ReplaceBatter(playerData);

                var def = gameSetup.GetUserOffense();
                if (def.Device != Device.Ai)
                {
                    ADBMobile.TrackAction("Batter Substitution", null);
                }
            }
        }

        private void StartRankedTimer()
        {
            // Every client shows the timer, but only the observer starts the view's own countdown.
            // Elsewhere, the displayed value can change through OnRankedOpponentTimerUpdate.
            _independantMenuView.SetRankedTimerVisibility(true);

            if (IsObserver)
            {
                _independantMenuView.StartRankedTimer();
            }
        }

        private void StopRankedTimer()
        {
            // Hides the timer and the forfeit message on every client. Only the observer stops the
            // view's countdown, mirroring StartRankedTimer.
            _independantMenuView.SetRankedTimerVisibility(false);
            _independantMenuView.SetForfeitMessageVisibility(false);

            // Try to be clean by forcing visibility to false, even if timer is not running.
            if (IsObserver)
            {
                _independantMenuView.StopRankedTimer();
            }
        }

        //=================================================
        // Screen initialisation
        //
        private void InitScreen()
        {
            // Clears earlier selections so each device can choose again on this visit.
            _deviceThatHasSelected.Clear();

            // Set main device information to the screen, now this is also fed with context user data.
            UIScreenFactory.PlayerSubstitutionViewInstance.DrivingDevice = GetMainUserDevice();
            UIScreenFactory.PlayerSubstitutionViewInstance.SetCurrentDateVisibility(false);
            // Ranked mode shows the timer from the start; every other mode hides it here. Friendly
            // mode reveals it later from OnTimerFinished.
            _independantMenuView.SetRankedTimerVisibility(GlobalData.Instance.GameSetup.GameMode == eGameMode.Ranked);

            if (GlobalData.Instance.GameSetup.GameMode == eGameMode.Friendly ||
                GlobalData.Instance.GameSetup.GameMode == eGameMode.Ranked)
            {
                // Only for doublepitcher, because substitution ends 
                if (_substitutionType == PlayerSubtitutionType.DoublePitcher)
                {
                    // Only the double-pitcher screen gets the local countdown: 30 ticks in
                    // Friendly mode, 8 in Ranked.
                    UpdateTimer(GlobalData.Instance.GameSetup.GameMode == eGameMode.Friendly ? Mathf.RoundToInt(kFriendlySelectionTime) : Mathf.RoundToInt(kRankedSelectionTime));
                }
            }

            String screenTitle = "";

            // Double-pitcher path: preset or autoselect the starters. Single-substitution path:
            // build one menu from Context.UserData and wait for the InitializeMenu barrier.
            if (_substitutionType == PlayerSubtitutionType.DoublePitcher)
            {
                // Select Starting Pitchers
                screenTitle = UILocalization.kPitcherSelection;
                GameSetup gameSetup = GlobalData.Instance.GameSetup;
                LineupCard homeLineup = gameSetup.GetLineupCard(TeamSide.Home);
                LineupCard awayLineup = gameSetup.GetLineupCard(TeamSide.Away);

                // Play intro music
                ManagerSingleton<AudioScripts>.Instance.MusicGameIntro.Play();

                // Set different information about the pitcher selection
                UIScreenFactory.PlayerSubstitutionViewInstance.SetSubstitutionType(_substitutionType, UIScreenFactory.PlayerSubstitutionViewInstance.PrimaryDevice);
                // When both sides are the AI, each takes its first available pitcher, the view is
                // hidden and the task is terminated at once, so no menu appears.
                if (gameSetup.GetUser(TeamSide.Home).Device == Device.Ai &&
                    gameSetup.GetUser(TeamSide.Away).Device == Device.Ai)
                {
                    // Autoselect
                    PlayerData pitcher = SimulationDataManager.Instance.GetPlayerList(homeLineup.RosterType).GetPlayer(
                        homeLineup.GetAvailablePitchers()[0].PlayerId);
                    homeLineup.ReplacePitcher(pitcher, gameSetup.GetTeam(TeamSide.Home));

                    pitcher = SimulationDataManager.Instance.GetPlayerList(awayLineup.RosterType).GetPlayer(
                        awayLineup.GetAvailablePitchers()[0].PlayerId);
                    awayLineup.ReplacePitcher(pitcher, gameSetup.GetTeam(TeamSide.Away));

                    UIScreenFactory.PlayerSubstitutionViewInstance.uiObject.SetActive(false);
                    _substitutionTask.TerminateTask(true);
                }
                else
                {
                    // Outside Demo mode, the pitchers of the day are preset and the title changes.
                    // In Demo mode the title stays as pitcher selection and no pitchers are
                    // preset.
                    if (GlobalData.Instance.GameSetup.GameMode != eGameMode.Demo)
                    {
                        // Get the pitchers of the day
                        screenTitle = UILocalization.kTodaysPitchers;
                        // The indexes come from GameSetup and select entries in each card's
                        // AllPitchers list.
                        PlayerData playerOfTheDayHome = homeLineup.AllPitchers[GlobalData.Instance.GameSetup.HomeTeamPitcherIndex];
                        PlayerData playerOfTheDayAway = awayLineup.AllPitchers[GlobalData.Instance.GameSetup.AwayTeamPitcherIndex];
                        // Set Date Title
                        bool isDateInitialized =
                            eGameMode.Franchise == GlobalData.Instance.GameSetup.GameMode &&
                            !GlobalData.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.Postseason.Initialized;
                        // The date line is shown only in Franchise mode, and only while the
                        // current season's Postseason is not initialized.
                        UIScreenFactory.PlayerSubstitutionViewInstance.SetCurrentDateVisibility(
                            isDateInitialized);
                        if (isDateInitialized)
                        {
                            var schedule = GlobalData.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.UserSchedule;
                            // The schedule entry is indexed by games played, so a season with zero
                            // games played reads the first entry.
                            var scheduleEntry = schedule[GlobalData.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.GamesPlayed];
                            var scheduleDate = scheduleEntry.Date;
                            var formattedDate = GetFormatedDate(scheduleDate);
                            UIScreenFactory.PlayerSubstitutionViewInstance.SetCurrentDate(formattedDate);
                        }

                        // Populate pitcher of the day information for two players
                        for (PlayingUser u = PlayingUser.Player1; u < PlayingUser.Count; ++u)
                        {
                            // Covers each PlayingUser from Player1 up to Count, giving each one
                            // its own side's pitcher of the day.
                            var side = gameSetup.GetTeamSide(u);
                            var uDevice = gameSetup.GetUser(side).Device;
                            var team = gameSetup.GetTeam(side);
                            var playerData = (side == TeamSide.Home ? playerOfTheDayHome : playerOfTheDayAway);
                            var rosterType = gameSetup.GetRosterType(side);
                            UIScreenFactory.PlayerSubstitutionViewInstance.SetPitcherOfDay(uDevice, team, playerData, rosterType);
                        }

                        // The cards are set to the pitchers of the day before anyone chooses.
                        // Closing through Continue keeps them unless a selection has replaced
                        // them.
                        homeLineup.ReplacePitcher(playerOfTheDayHome, gameSetup.GetTeam(TeamSide.Home));
                        awayLineup.ReplacePitcher(playerOfTheDayAway, gameSetup.GetTeam(TeamSide.Away));
                        UIScreenFactory.PlayerSubstitutionViewInstance.SetPitcherOfDayInitialFocus();
                    }

                    // Prompts are set with a false observer flag here, unlike the online
                    // single-substitution case in CompleteCreation.
                    UIScreenFactory.PlayerSubstitutionViewInstance.SetPrompts(_substitutionType, false);

                    // Simple focus fixes
                    if (gameSetup.GetUser(PlayingUser.Player1).Device == Device.LocalUserCount ||
                        gameSetup.GetUser(PlayingUser.Player1).Device == Device.Ai)
                    {
                        // For each panel whose player is Device.LocalUserCount or the AI, every
                        // child of its menu container is moved to layer 0. Panel 0 belongs to
                        // Player1 and panel 1 to Player2.
                        Transform menuContainer = UIScreenFactory.PlayerSubstitutionViewInstance.uiObject.GetComponent<PlayerSubstitutionVariables>().PlayerSubstitutionPanel[0].MenuContainer.transform;
                        for (int i = 0; i < menuContainer.childCount; i++)
                        {
                            menuContainer.GetChild(i).gameObject.layer = 0;
                        }
                    }
                    if (gameSetup.GetUser(PlayingUser.Player2).Device == Device.LocalUserCount ||
                        gameSetup.GetUser(PlayingUser.Player2).Device == Device.Ai)
                    {
                        Transform menuContainer = UIScreenFactory.PlayerSubstitutionViewInstance.uiObject.GetComponent<PlayerSubstitutionVariables>().PlayerSubstitutionPanel[1].MenuContainer.transform;
                        for (int i = 0; i < menuContainer.childCount; i++)
                        {
                            menuContainer.GetChild(i).gameObject.layer = 0;
                        }
                    }
                }

                //Back done by the both user if navigating
                UIScreenFactory.PlayerSubstitutionViewInstance.SetBackInput(false);
            }
            else
            {
                // Choose Pitcher Substitution or Choose Lefty / Righty / Switch Batter
                screenTitle = (_substitutionType == PlayerSubtitutionType.Pitcher) ?
                    UILocalization.kPitcherSubstitution : UILocalization.kBatterSubstitution;

                // Set main device information
                object[] userData = (object[])Context.UserData;
                // For single substitutions, UserData is an object array: entry 0 is the driving
                // device, and entry 1 is an optional PlayerData to preselect.
                Device deviceForData = (Device)userData[0];
                UIScreenFactory.PlayerSubstitutionViewInstance.SetSubstitutionType(_substitutionType, deviceForData);



                // Create the user menu with data sent from game context
                PlayerData requiredPlayerSelection = (userData[1] != null) ?
                    (PlayerData)userData[1] : null;

                // The menu is built from the current defensive lineup for a pitcher change, or the
                // offensive lineup for a batter change.
                SetPlayerSelectionMenu(deviceForData, null, requiredPlayerSelection);

                // CompleteCreation runs only when the InitializeMenu barrier completes.
                MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.InitializeMenu, CompleteCreation);
            }

            // Set the screen title
            UIScreenFactory.PlayerSubstitutionViewInstance.SetScreenTitle(screenTitle);
        }
        
       
        private void CompleteCreation(object obj)
        {
            // The double-pitcher screen skips the prompt, back-input and timer setup, because
            // InitScreen already handled them.
            if (_substitutionType != PlayerSubtitutionType.DoublePitcher)
            {
                // Could be factorized later

                if (GlobalData.Instance.GameSetup.GameMode == eGameMode.Friendly ||
                    GlobalData.Instance.GameSetup.GameMode == eGameMode.Ranked)
                {
                    // Online modes pass IsObserver to the prompts; other modes pass false. Back
                    // input is enabled in both cases.
                    UIScreenFactory.PlayerSubstitutionViewInstance.SetPrompts(_substitutionType, IsObserver);
                    UIScreenFactory.PlayerSubstitutionViewInstance.SetBackInput(true);
                }
                else
                {
                    UIScreenFactory.PlayerSubstitutionViewInstance.SetPrompts(_substitutionType, false);
                    UIScreenFactory.PlayerSubstitutionViewInstance.SetBackInput(true);
                }

                // The ranked timer starts only for a screen opened from the game, and never for a
                // forced substitution.
                if (GlobalData.Instance.GameSetup.GameMode == eGameMode.Ranked &&
                    CameFromIngame() &&
                    !UIScreenFactory.PlayerSubstitutionViewInstance.IsForcedSubstitution)
                {
                    StartRankedTimer();
                }
            }

            // && binds tighter than ||, so this reads (not Ranked and not Friendly) or connected.
            // For example, offline Franchise completes the view, while Friendly while disconnected
            // skips it.
            if (GlobalData.Instance.GameSetup.GameMode != eGameMode.Ranked &&
                GlobalData.Instance.GameSetup.GameMode != eGameMode.Friendly ||
                MultiplayerManager.IsConnected)      // To avoid stacking if timer going out too fast
            {
                UIScreenFactory.PlayerSubstitutionViewInstance.CompleteCreation();
            }
        }

        private void UpdateTimer(int seconds)
        {
            // Builds one link of the countdown, a 1f timer followed by OnTimerFinished, and
            // displays the seconds passed in. OnTimerFinished calls this again to chain the ticks.
            _timerTask =
                new TaskSequence(
                    new TimerTask(1f, true),
                    new DelegateTask(() => { OnTimerFinished(); })
                );

            _independantMenuView.SetRankedTimer(seconds, false);
        }

        private void OnTimerFinished()
        {
            // Example in Ranked mode while connected: tick 1 gives _currentTime 1 and secondLeft
            // 7, then UpdateTimer(7). On tick 8, _currentTime reaches 8, so the countdown stops at
            // 0 and the focused button is selected.
            _currentTime++;
            float selectionDuration = (GlobalData.Instance.GameSetup.GameMode == eGameMode.Friendly) ? 
                kFriendlySelectionTime : kRankedSelectionTime;

            int secondLeft = Mathf.RoundToInt(selectionDuration - _currentTime);

            if (_currentTime >= selectionDuration)
            {
                // Exception - Online obs still have to wait for the main user to select
                
                if (IsObserver && _substitutionType != PlayerSubtitutionType.DoublePitcher)
                {
                    // Observers outside the double-pitcher screen return here before clearing the
                    // countdown or selecting, and wait for the main user.
                    return;
                }

                _timerTask = null;
                _currentTime = selectionDuration;
                _independantMenuView.SetRankedTimer(0, false);

                // Autoselect
                Device mainDevice = GetMainUserDevice();
                // The automatic pick is whatever button the main device has focused. If nothing is
                // focused, no selection is made and the screen stays open.
                GameObject focused = UIScreenViewMgr.Instance.FocusController.GetFocus(mainDevice);

                if (focused != null)
                {
                    int playerId = UIScreenFactory.PlayerSubstitutionViewInstance.GetPlayerIdFromButton(mainDevice, focused);
                    UIScreenFactory.PlayerSubstitutionViewInstance.SetPlayerSelection(mainDevice, playerId);
                }
            }
            else if (MultiplayerManager.IsConnected) // In multiplayer, update time infinitely until done by other player
            {
                // Friendly mode reveals the timer once 20 ticks have passed, leaving 10 visible.
                if (GlobalData.Instance.GameSetup.GameMode == eGameMode.Friendly &&
                    _currentTime >= kFriendlyDelayBeforeVisibleTimer)
                {
                    _independantMenuView.SetRankedTimerVisibility(true);
                }

                // While connected, the next link is scheduled with the remaining seconds until the
                // duration is reached.
                UpdateTimer(secondLeft);
            }
            else // In off we stop here, no slave. It is just visual feedback.
            {
                // When not connected, the first tick ends the countdown: the counter jumps to the
                // full duration and the timer is hidden without selecting.
                _timerTask = null;
                _currentTime = selectionDuration;
                _independantMenuView.SetRankedTimerVisibility(false);
            }
        }

        private String GetFormatedDate(DateTime date)
        {
           // The key is built from the month number, so a March date uses
           // "PlayerSubstitutionMonth_3". The localized text is then formatted with the day as its
           // first argument.
           return  String.Format(Localization.Get("PlayerSubstitutionMonth_" + date.Month),date.Day);
        }

        private void SetPlayerSelectionMenu(Device device, LineupCard aLineupCard = null, PlayerData playerToSelect = null)
        {
            //=================================================================
            // Build all the information required for the substitution framework

            LineupCard lineup;
            // Builds the ordered entry list for one device's menu, hands it to the view, and for
            // an AI double-pitcher advances the view's autoselection at once.
            List<PlayerData> allPlayers = new List<PlayerData>();
            List<PlayerData> availablePlayers = new List<PlayerData>();
            List<PlayerSubstitutionData> pitchers = new List<PlayerSubstitutionData>();
            List<PlayerSubstitutionData> usedPitchers = new List<PlayerSubstitutionData>();
            PlayerSubstitutionData closer = null;

            //===========================================
            // Gather the informations about the lineup
            GameSetup gameSetup = GlobalData.Instance.GameSetup;
            // The home user's device maps to Home; any other device is treated as Away.
            TeamSide teamSide = device == gameSetup.GetUser(TeamSide.Home).Device ? TeamSide.Home : TeamSide.Away;
            eTeam currentTeam = gameSetup.GetTeam(teamSide);
            eRosterType rosterType = gameSetup.GetRosterType(teamSide);

            // Depending on the state of the game, we can me modified multiple fields of the gamesetup, thus we need to forceRefresh
            // Caching this value with the rest of the game setup only if there are modifications is compuselory...
            // Look at BallGameModel.OnGameStart / OnOpenLineups
            RBITeam.RosterData rosterData = gameSetup.GetTeamRosterData(teamSide);

            // Get pitching infos
            if (_substitutionType == PlayerSubtitutionType.Pitcher || _substitutionType == PlayerSubtitutionType.DoublePitcher)
            {
                // A non-null aLineupCard overrides the defensive lineup for the pitcher types. The
                // batter path always uses the offensive lineup.
                lineup = (aLineupCard != null ? aLineupCard : BallGameModel.Instance.GetDefenseLineup());
                allPlayers = lineup.AllPitchers;
                List<PitcherInfo> availablePitchers = lineup.GetAvailablePitchers();
                for (int i = 0; i < availablePitchers.Count; i++)
                {
                    // Available pitchers are turned into PlayerData through the roster type's
                    // player list, and GetPlayerStatus then matches them by Id.
                    PlayerData playerData = SimulationDataManager.Instance.GetPlayerList(lineup.RosterType).GetPlayer(availablePitchers[i].PlayerId);
                    availablePlayers.Add(playerData);
                }
            }
            else if (_substitutionType == PlayerSubtitutionType.Batter)
            {
                // Batters are listed from the bench, with availability taken from the lineup's
                // available batters.
                lineup = BallGameModel.Instance.GetOffenseLineup();
                allPlayers = lineup.AllBenchPlayers;
                availablePlayers = lineup.GetAvailableBatters();
            }

            //=====================================
            // Arrange the information by priority
            List<PlayerSubstitutionData> arrangedList = new List<PlayerSubstitutionData>();
            PlayerSubstitutionData currentPitcherSubData = null;
            // These values are reset for each player. A non-starter, or a starter missing from
            // the roster, keeps the default rotation and IP.
            int pitcherRotation = -1;
            float ipCurrentSeason = 0f;
            for (int i = 0; i < allPlayers.Count; i++)
            {
                // Reset for each player, so a rotation or IP value cannot carry over from the
                // previous pitcher.
                pitcherRotation = -1;
                ipCurrentSeason = 0f;
                PlayerSubstitutionData.ePlayerState state = GetPlayerStatus(allPlayers[i], availablePlayers);

                // The current pitcher is left out of the menu entirely.
                if (state != PlayerSubstitutionData.ePlayerState.Current)
                {
                    // if is pitcher, get rotation and IP;
                    if (allPlayers[i].NaturalPosition == eRBITeamPosition.StartingPitcher)
                    {
                        // The rotation position is found by scanning the roster pitchers for a
                        // matching Id; if several match, the last one wins. IP comes from the
                        // current-season pitching stats.
                        for (int pitcherItr = 0; pitcherItr < rosterData.Pitchers.Count; ++pitcherItr)
                        {
                            PitcherInfo pitcherInfo = rosterData.Pitchers[pitcherItr];
                            if (allPlayers[i].Id == pitcherInfo.PlayerId)
                            {
                                pitcherRotation = pitcherInfo.RotationPosition;
                                ipCurrentSeason = allPlayers[i].PitchingStats.GetStat(eStats.IP, true);
                            }
                        }
                    }

                    var newPlayerSubData = CreatePlayerData(i, allPlayers[i], currentTeam, pitcherRotation, ipCurrentSeason, state, rosterType);

                    // Make decision where to add the player
                    if (newPlayerSubData.Data.NaturalPosition == eRBITeamPosition.StartingPitcher &&
                        newPlayerSubData.State == PlayerSubstitutionData.ePlayerState.Available)
                    {
                        // Available starters in rotation 1 to kPitchersInRotation go to the
                        // rotation list. A starter at the closer rotation position becomes the
                        // single closer, with a later one replacing an earlier one. Any other
                        // available starter joins the general list, which the default of -1 also
                        // sends there.
                        if (newPlayerSubData.PitcherRotation > 0 && 
                            newPlayerSubData.PitcherRotation <= RBITeam.kPitchersInRotation)
                        {
                            pitchers.Add(newPlayerSubData);
                        }
                        else if (newPlayerSubData.PitcherRotation == RBITeam.kCloserPitcherRotationPosition)
                        {
                            closer = newPlayerSubData;
                        }
                        else
                        {
                            arrangedList.Add(newPlayerSubData);
                        }
                    }
                    else if (newPlayerSubData.Data.NaturalPosition == eRBITeamPosition.StartingPitcher &&
                             newPlayerSubData.State == PlayerSubstitutionData.ePlayerState.Used)
                    {
                        // Used starters are collected separately so they can be placed at the end.
                        usedPitchers.Add(newPlayerSubData);
                    }
                    else
                    {
                        // If not pitcher, then ...
                        arrangedList.Add(newPlayerSubData);
                    }

                    // The player requested by the game context is tracked only if they are
                    // available; otherwise no entry is preselected.
                    if (state == PlayerSubstitutionData.ePlayerState.Available && playerToSelect != null &&
                        playerToSelect.Id == allPlayers[i].Id)
                    {
                        currentPitcherSubData = newPlayerSubData;
                    }
                }
            }

            // Gather data for pitchers, or keep it in the same order for batters
            if (_substitutionType == PlayerSubtitutionType.Pitcher || _substitutionType == PlayerSubtitutionType.DoublePitcher)
            {
                //========================================================
                // Order pitchers only if they are in the pitchers bullpen
                arrangedList.Sort();

                // Final pitcher order: closer, then the general list sorted by
                // PlayerSubstitutionData's comparison, then rotation starters in roster order,
                // then used starters sorted. Example: relievers R1 and R2, closer C, starter S in
                // rotation 2 and used starter U give C, sorted R1/R2, S, U. Batters keep bench
                // order.
                if (closer != null)
                {
                    arrangedList.Insert(0, closer);
                }

                for (int i = 0; i < pitchers.Count; i++)
                {
                    arrangedList.Add(pitchers[i]);
                }

                // Add used pitchers too
                usedPitchers.Sort();

                for (int i = 0; i < usedPitchers.Count; i++)
                {
                    arrangedList.Add(usedPitchers[i]);
                }
            }

            // Got the list, set it.
            _lastRunTime = Time.time;
            
            // Setting _lastRunTime just above turns on autoselect pacing in Run. Player1 is the
            // device matching GameSetup's Player1 user; every other device counts as Player2.
            PlayingUser gamesetupPlayingUser = device == GlobalData.Instance.GameSetup.GetUser(PlayingUser.Player1).Device ?
                PlayingUser.Player1 : PlayingUser.Player2;

            // Player2's menu goes through SetAISelectionMenu together with the preselected entry;
            // Player1's goes through SetUserSelectionMenu without it.
            if (gamesetupPlayingUser == PlayingUser.Player2)
                UIScreenFactory.PlayerSubstitutionViewInstance.SetAISelectionMenu(gamesetupPlayingUser, device, currentTeam, arrangedList, currentPitcherSubData);
            else
                UIScreenFactory.PlayerSubstitutionViewInstance.SetUserSelectionMenu(gamesetupPlayingUser, device, currentTeam, arrangedList);

            
            if (_substitutionType == PlayerSubtitutionType.DoublePitcher && device == Device.Ai)
            {
                // An AI double-pitcher advances the view available-count plus one times right
                // away. With 5 available pitchers, AutoSelectFrame is called 6 times in this call.
                for (int i = 0; i < availablePlayers.Count + 1; i++)
                {
                    UIScreenFactory.PlayerSubstitutionViewInstance.AutoSelectFrame();
                }
            }
        }

        private PlayerSubstitutionData.ePlayerState GetPlayerStatus(PlayerData playerToExamine, List<PlayerData> availablePlayers)
        {
            // Available when the Id appears in the available list. Current when a current pitcher
            // entry exists and the player equals the current pitcher under ==. Otherwise the
            // player is Used.
            for (int i = 0; i < availablePlayers.Count; i++)
            {
                if (playerToExamine.Id == availablePlayers[i].Id)
                {
                    return PlayerSubstitutionData.ePlayerState.Available;
                }
            }

            var lineupCard = BallGameModel.Instance.GetCurrentPitcherEntry();

            if (lineupCard != null && playerToExamine == BallGameModel.Instance.GetCurrentPitcher())
            {
                return PlayerSubstitutionData.ePlayerState.Current;
            }

            return PlayerSubstitutionData.ePlayerState.Used;
        }

        private List<PlayerData> GetUsedPlayers(List<PlayerData> allPlayers, List<PlayerData> availablePlayers)
        {
            List<PlayerData> usedPlayers = new List<PlayerData>();

            for (int i = 0; i < allPlayers.Count; i++)
            {
                bool found = false;

                for (int j = 0; j < availablePlayers.Count; j++)
                {
                    if (allPlayers[i] == availablePlayers[j])
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    usedPlayers.Add(allPlayers[i]);
                }
            }

            return usedPlayers;
        }

        // Could be used in the AI push
        private PlayerData GetRandomStartingPitcher(List<PlayerData> pitchers)
        {
            List<PlayerData> startingPitchers = new List<PlayerData>();

            for (int i = 0; i < pitchers.Count; i++)
            {
                if (pitchers[i].NaturalPosition == eRBITeamPosition.StartingPitcher)
                {
                    startingPitchers.Add(pitchers[i]);
                }
            }

            return startingPitchers[UnityEngine.Random.Range(0, startingPitchers.Count)];
        }

        private Device GetMainUserDevice()
        {
            Device mainDevice;
            // The double-pitcher screen stores a bare Device in UserData, and other types store an
            // object array with the device first. Any other shape makes the cast throw.
            if (_substitutionType == PlayerSubtitutionType.DoublePitcher)
            {
                mainDevice = (Device)Context.UserData;
            }
            else
            {
                object[] userData = (object[])Context.UserData;
                mainDevice = (Device)userData[0];
            }

            return mainDevice;
        }

        private PlayerSubstitutionData CreatePlayerData(int playerIndex, PlayerData playerData, eTeam team, int pitcherRotation, float inningsPitchedCurrentYear, PlayerSubstitutionData.ePlayerState playerState, eRosterType rosterType)
        {
            // Copies the values into a new entry, and sets IsBatter only for the batter screen.
            var returnData = new PlayerSubstitutionData()
            {
                PlayerIndex = playerIndex,
                CurrentTeam = team,
                Data = playerData,
                PitcherRotation = pitcherRotation,
                InningsPitchedCurrentYear = inningsPitchedCurrentYear,
                State = playerState,
                IsBatter = _substitutionType == PlayerSubtitutionType.Batter,
                RosterType = rosterType
            };

            return returnData;
        }

        private void OnForceContextEnd()
        {
            // Only sets the flag; the actual close happens on the next Run, inside the frame loop.
            _sessionEnded = true;
        }

        private void OnRankedOpponentTimerUpdate(int seconds)
        {
            // Opponent updates pass true as the second argument, while the local UpdateTimer
            // passes false.
            _independantMenuView.SetRankedTimer(seconds, true);
        }

        private void OnRankedOpponentTimerOver()
        {
            // When the opponent's timer runs out, the forfeit-risk message is shown;
            // StopRankedTimer hides it again.
            _independantMenuView.SetForfeitMessage(UILocalization.kRanked_ForfeitRisk);
            _independantMenuView.SetForfeitMessageVisibility(true);
        }

        /// <summary>
        /// Get device from context userdata
        /// </summary>
        protected override Device GetDevice()
        {
            // Returns the view's PrimaryDevice rather than reading Context.UserData.
            return UIScreenFactory.PlayerSubstitutionViewInstance.PrimaryDevice;
        }

        private void ShowForfeitPrompt()
        {
            // Handler for the overlay's onShowForfeitPrompt, hooked in Enter and unhooked in
            // Leave.
            UIScreenFactory.PlayerSubstitutionViewInstance.SetForfeitPromptEnable(true);
        }
    }
}
