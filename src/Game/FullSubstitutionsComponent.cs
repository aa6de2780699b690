/*
 * Drives the full substitutions screen while its context is active. Enter hooks the view, popup,
 * force-end and multiplayer timer events, toggles the pause effect, fills the screen and returns a
 * master task; that task ends when Run sees a forced end or when the back handler terminates it.
 * Each frame, Run reads the stick and moves a nav pointer between the Lineup, Bench, OnTheMound
 * and Bullpen blocks, limited by what the view reports as selectable. View events either retarget
 * the pointer, gate input, or open a generic popup whose answer returns through OnPopupFeedback.
 * Leave unhooks the handlers and toggles the pause effect back.
 */
using GFAsyncLib;
using GFContextLib;
using UnityEngine;
namespace Game
{
    public class FullSubstitutionsComponent : GFContextComponent
    {
        #region Data Members

        /// <summary>
        /// Block that currently has focus. Assigning through CurrentNav also moves the view's
        /// pointer. Enter and the eFullSubstitutionsUpdateNav event write this field directly, so
        /// they skip SetNavPointer.
        /// </summary>
        private FullSubstitutionsView.eNavBlock                 _currentNav;
        /// <summary>
        /// Latched when a stick press is captured and cleared on the first frame the stick reads
        /// None, so one press gives one move.
        /// </summary>
        private bool                                            _directionalInputPressed;
        /// <summary>
        /// Quadrant captured at the moment of the press and acted on at release.
        /// HandleDirectionalInput resets it to None, so a stored press is never replayed.
        /// </summary>
        private InputUtils.eInputQuadrant                       _directionalInput;

        /// <summary>
        /// Context this screen was opened from; on back, it picks between a back transition into
        /// the pause menu and ending the pause menu flow entirely.
        /// </summary>
        protected PauseMenuFlowContextMgr.ContextUid            _prevContext;

        /// <summary>
        /// Set by the force-end event and consumed by Run on its next frame, where it terminates
        /// the substitution task.
        /// </summary>
        private bool                                            _sessionEnded;

        /// <summary>
        /// Task returned by Enter; it stays pending until TerminateTask is called. It is null
        /// outside Enter..Leave, which makes Run return at once.
        /// </summary>
        private GFMasterAsyncTask                               _substitutionTask;

        /// <summary>
        /// Looked up once in the constructor; used only to show and hide the ranked opponent timer
        /// and forfeit message.
        /// </summary>
        private IndependantMenuView                             _independentMenuView;

        /// <summary>
        /// Cleared while a player info card is shown and set again when it hides; while false, Run
        /// ignores directional input.
        /// </summary>
        private bool                                            _allowInput = true;
        
        #endregion
        #region Public Functions

        /// <summary>
        /// The tagged object must already exist when this component is constructed:
        /// FindGameObjectWithTag returns null when nothing carries the tag, and the chained
        /// GetComponentInChildren would then throw.
        /// </summary>
        public FullSubstitutionsComponent(PauseMenuFlowContextMgr.ContextUid prevContext)
        : base(new ActionTaskCount(0, 0, 1, 1, 0, 0), GFContextRunScope.eRunWhenActive)
        {
            _prevContext = prevContext;
            _independentMenuView = GameObject.FindGameObjectWithTag("UIIndependantMenu").GetComponentInChildren<IndependantMenuView>();
        }

        #endregion
        #region Event Handlers

        /// <summary>
        /// The setter pushes every new value to the view's nav pointer, so assignments here are
        /// visible on screen immediately.
        /// </summary>
        public FullSubstitutionsView.eNavBlock CurrentNav
        {
            get
            {
                return _currentNav;
            }

            set
            {
                _currentNav = value;
                UIScreenFactory.FullSubstitutionsViewInstance.SetNavPointer(_currentNav);
            }
        }

        /// <summary>
        /// Order matters: handlers are hooked before InitScreen so view events raised during
        /// population reach OnUICallback. The pause effect toggle here is paired with the one in
        /// Leave.
        /// </summary>
        protected override GFAsyncTask Enter(uint aActionTask)
        {
            _sessionEnded = false;
            _substitutionTask = new GFMasterAsyncTask(AsyncTaskMgr);

            ManagerSingleton<BootManager>.Instance.OnForceContextEnd += OnForceContextEnd;
            UIScreenFactory.FullSubstitutionsViewInstance.OnUIScreenViewEvent += OnUICallback;

            // Timer events are hooked in Friendly as well as Ranked, but the timer is only made
            // visible in Ranked; Leave unhooks them under the same mode test.
            if(ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Friendly || ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Ranked)
            {
                ManagerSingleton<MultiplayerManager>.Instance.onRankedOpponentTimerOver            += OnRankedOpponentTimerOver;
                ManagerSingleton<MultiplayerManager>.Instance.onRankedOpponentTimerUpdate            += OnRankedOpponentTimerUpdate;
            }

            (Context as FullSubstitutionsContext).PopupUserFeedbackComponent.onTransitionCompleted += OnPopupFeedback;

            _directionalInputPressed = false;
            // Resets the focus to Lineup through the field, so no SetNavPointer call is made here.
            _currentNav = FullSubstitutionsView.eNavBlock.Lineup;
            
            // Toggle rather than set: it must be called once here and once in Leave, or the pause
            // effect ends up inverted.
            PauseComponent.togglePauseStateEffect();
            InitScreen();

            // The ranked timer is shown only when entering with no previous context (uid 0); Leave
            // mirrors this by hiding it only when the next context uid is 0.
            if(ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Ranked
            && ContextMgr.PreviousContextUid == 0)
            {
                StartRankedTimer();
            }

            // The context stays in Enter until this task is terminated, either by Run after a
            // forced end or by the eNavBack handler.
            return _substitutionTask;
        }

        /// <summary>
        /// Undoes Enter in reverse spirit: it unhooks the events, clears the task so Run stops,
        /// toggles the pause effect back and, when appropriate, hides the ranked timer. It
        /// completes at once.
        /// </summary>
        protected override GFAsyncTask Leave(uint aActionTask)
        {
            ManagerSingleton<BootManager>.Instance.OnForceContextEnd -= OnForceContextEnd;
            UIScreenFactory.FullSubstitutionsViewInstance.OnUIScreenViewEvent -= OnUICallback;
            
            (Context as FullSubstitutionsContext).PopupUserFeedbackComponent.onTransitionCompleted -= OnPopupFeedback;

            _sessionEnded = false;
            // With the task null, any Run call that still arrives returns before touching input or
            // termination.
            _substitutionTask = null;
            
            PauseComponent.togglePauseStateEffect();

            if(ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Friendly || ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Ranked)
            {
                ManagerSingleton<MultiplayerManager>.Instance.onRankedOpponentTimerOver                        -= OnRankedOpponentTimerOver;
                ManagerSingleton<MultiplayerManager>.Instance.onRankedOpponentTimerUpdate                    -= OnRankedOpponentTimerUpdate;

                if(ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Ranked
                && ContextMgr.NextContextUid == 0)
                {
                    // Hides both the timer and the forfeit message, so a forfeit warning raised
                    // during this screen does not outlive it.
                    StopRankedTimer();
                }
            }

            return AsyncTaskMgr.DoneInstance;
        }

        /// <summary>
        /// Does nothing until Enter has created the task. Input is handled only when the context is
        /// not eUnfocused or eUnfocusing and no info card is open; the forced-end check runs after
        /// that regardless of focus.
        /// </summary>
        protected override void Run(float aDeltaTime)
        {
            if(_substitutionTask == null) return;

            base.Run(aDeltaTime);

            if(Context.FocusStatus != GFContextFocusStatus.eUnfocused && Context.FocusStatus != GFContextFocusStatus.eUnfocusing && _allowInput)
            {
                // Press/release latch. Example: frame 1 reads Left, so the else-if branch stores
                // Left and latches. Frames while held read Left and fall into this branch, doing
                // nothing. The first frame reading None clears the latch and acts on Left once.
                if(_directionalInputPressed)
                {
                    if(InputUtils.GetInputQuadrant((int)Context.UserData, false, false, false, false) == InputUtils.eInputQuadrant.None)
                    {
                        _directionalInputPressed = false;

                        if(_directionalInput != InputUtils.eInputQuadrant.None)
                        {
                            HandleDirectionalInput();
                        }
                    }
                }
                else if(InputUtils.GetInputQuadrant((int)Context.UserData, false, false, false, false) == InputUtils.eInputQuadrant.Left
                     || InputUtils.GetInputQuadrant((int)Context.UserData, false, false, false, false) == InputUtils.eInputQuadrant.Right
                     || InputUtils.GetInputQuadrant((int)Context.UserData, false, false, false, false) == InputUtils.eInputQuadrant.Down
                     || InputUtils.GetInputQuadrant((int)Context.UserData, false, false, false, false) == InputUtils.eInputQuadrant.Up)
                {
                    if(_directionalInputPressed == false)
                    {
                        _directionalInput = InputUtils.GetInputQuadrant((int)Context.UserData, false, false, false, false);
                        _directionalInputPressed = true;
                    }
                    else if(_directionalInput != InputUtils.eInputQuadrant.None)
                    {
                        HandleDirectionalInput();
                    }
                }
            }

            // A forced end consumes the flag and terminates the task with true, finishing Enter so
            // the context can proceed.
            if(_sessionEnded && _substitutionTask != null)
            {
                _sessionEnded = false;
                _substitutionTask.TerminateTask(true);
            }
        }

        /// <summary>
        /// The moves form a two-by-two grid with Lineup and Bench on top and OnTheMound and Bullpen
        /// below. Left/Right move within a row and Up/Down within a column, always only into a
        /// block the view reports as selectable; a move off the grid does nothing.
        /// </summary>
        private void HandleDirectionalInput()
        {
            switch(_directionalInput)
            {
                case InputUtils.eInputQuadrant.Left:
                    if(CurrentNav == FullSubstitutionsView.eNavBlock.Bullpen && UIScreenFactory.FullSubstitutionsViewInstance.IsNavBlockSelectable(FullSubstitutionsView.eNavBlock.OnTheMound))
                    {
                        CurrentNav = FullSubstitutionsView.eNavBlock.OnTheMound;
                    }
                    else if(CurrentNav == FullSubstitutionsView.eNavBlock.Bench && UIScreenFactory.FullSubstitutionsViewInstance.IsNavBlockSelectable(FullSubstitutionsView.eNavBlock.Lineup))
                    {
                        CurrentNav = FullSubstitutionsView.eNavBlock.Lineup;
                    }
                    break;
                case InputUtils.eInputQuadrant.Right:
                    if(CurrentNav == FullSubstitutionsView.eNavBlock.OnTheMound && UIScreenFactory.FullSubstitutionsViewInstance.IsNavBlockSelectable(FullSubstitutionsView.eNavBlock.Bullpen))
                    {
                        CurrentNav = FullSubstitutionsView.eNavBlock.Bullpen;
                    }
                    else if(CurrentNav == FullSubstitutionsView.eNavBlock.Lineup && UIScreenFactory.FullSubstitutionsViewInstance.IsNavBlockSelectable(FullSubstitutionsView.eNavBlock.Bench))
                    {
                        CurrentNav = FullSubstitutionsView.eNavBlock.Bench;
                    }
                    break;
                case InputUtils.eInputQuadrant.Down:
                    // Vertical moves also need SwitchNav on the current block to return true.
                    // Thanks to && short-circuiting, SwitchNav is only called when CurrentNav
                    // already matches that block.
                    if(CurrentNav == FullSubstitutionsView.eNavBlock.Bench && UIScreenFactory.FullSubstitutionsViewInstance.SwitchNav(FullSubstitutionsView.eNavBlock.Bench) && UIScreenFactory.FullSubstitutionsViewInstance.IsNavBlockSelectable(FullSubstitutionsView.eNavBlock.Bullpen))
                    {
                        CurrentNav = FullSubstitutionsView.eNavBlock.Bullpen;
                    }
                    else if(CurrentNav == FullSubstitutionsView.eNavBlock.Lineup && UIScreenFactory.FullSubstitutionsViewInstance.SwitchNav(FullSubstitutionsView.eNavBlock.Lineup) && UIScreenFactory.FullSubstitutionsViewInstance.IsNavBlockSelectable(FullSubstitutionsView.eNavBlock.OnTheMound))
                    {
                        CurrentNav = FullSubstitutionsView.eNavBlock.OnTheMound;
                    }
                    break;
                case InputUtils.eInputQuadrant.Up:
                    if(CurrentNav == FullSubstitutionsView.eNavBlock.Bullpen && UIScreenFactory.FullSubstitutionsViewInstance.SwitchNav(FullSubstitutionsView.eNavBlock.Bullpen) && UIScreenFactory.FullSubstitutionsViewInstance.IsNavBlockSelectable(FullSubstitutionsView.eNavBlock.Bench))
                    {
                        // Moving up additionally requires the target list to hold at least one
                        // entry; with an empty Bench the focus stays on Bullpen.
                        if(UIScreenFactory.FullSubstitutionsViewInstance.GetListSize(FullSubstitutionsView.eNavBlock.Bench) > 0)
                        {
                            CurrentNav = FullSubstitutionsView.eNavBlock.Bench;
                        }
                    }
                    else if(CurrentNav == FullSubstitutionsView.eNavBlock.OnTheMound && UIScreenFactory.FullSubstitutionsViewInstance.SwitchNav(FullSubstitutionsView.eNavBlock.OnTheMound) && UIScreenFactory.FullSubstitutionsViewInstance.IsNavBlockSelectable(FullSubstitutionsView.eNavBlock.Lineup))
                    {
                        if(UIScreenFactory.FullSubstitutionsViewInstance.GetListSize(FullSubstitutionsView.eNavBlock.Lineup) > 0)
                        {
                            CurrentNav = FullSubstitutionsView.eNavBlock.Lineup;
                        }
                    }
                    break;
                default:
                    break;
            }

            // Cleared even when no move happened, so Run's release check cannot fire the same
            // press twice.
            _directionalInput = InputUtils.eInputQuadrant.None;
        }

        /// <summary>
        /// Receives the answer from the double switch and designated hitter popups opened by
        /// OnUICallback. Positive applies the switch and negative backs out of it; other
        /// transitions and button types are ignored.
        /// </summary>
        protected void OnPopupFeedback(PopupTransitionMap.ePopupTransition transitionId, PopupButtonData popupData, GameFramework.Device device)
        {
         	if(transitionId == PopupTransitionMap.ePopupTransition.FullSubstitutionsDoubleSwitch)
            {
                switch(popupData.Type)
                {
                    case PopupButtonData.eButtonType.PositiveAnswer:
                    {
                        UIScreenFactory.FullSubstitutionsViewInstance.DoDoubleSwitch();
                        break;
                    }
                    case PopupButtonData.eButtonType.NegativeAnswer:
                    {
                        UIScreenFactory.FullSubstitutionsViewInstance.ResumeSwitch();
                        break;
                    }
                    default:
                    {
                        break;
                    }
                }
            }
            else if(transitionId == PopupTransitionMap.ePopupTransition.FullSubstitutionsDesignatedHitterSwitch)
            {
                switch(popupData.Type)
                {
                    case PopupButtonData.eButtonType.PositiveAnswer:
                    {
                        UIScreenFactory.FullSubstitutionsViewInstance.DoDesignatedHitterSwitch();
                        break;
                    }
                    case PopupButtonData.eButtonType.NegativeAnswer:
                    {
                        UIScreenFactory.FullSubstitutionsViewInstance.CancelDesignatedHitterSwitch();
                        break;
                    }
                    default:
                    {
                        break;
                    }
                }
            }
        }

        #endregion
        #region Utility

        private void InitScreen()
        {
            // The device comes from Context.UserData and is assigned before the population calls,
            // so the view knows which device opened the screen when it fills itself.
            UIScreenFactory.FullSubstitutionsViewInstance.FromDevice = (GameFramework.Device)Context.UserData;
            UIScreenFactory.FullSubstitutionsViewInstance.SetScreenMode();
            UIScreenFactory.FullSubstitutionsViewInstance.SetUserTeam();
            UIScreenFactory.FullSubstitutionsViewInstance.PopulateScreen(true);

            // Focus group 0, headers and the intro animation follow PopulateScreen(true), so they
            // act on the freshly filled lists.
            UIScreenFactory.FullSubstitutionsViewInstance.SetFocusGroup(0);
            UIScreenFactory.FullSubstitutionsViewInstance.InitListHeaders();
            UIScreenFactory.FullSubstitutionsViewInstance.PlayAnim(FullSubstitutionsVariables.eAnimationList.Intro);
        }

        /// <summary>
        /// Picks the partner block when a swap starts from the current block. Example: from
        /// OnTheMound with no designated hitter, user on offense and Bench selectable, focus goes
        /// to Bench. From Lineup the fallback is Bullpen only when a designated hitter index exists
        /// (not -1) or the selected item is a pitcher, otherwise an empty-bench error. From Bench
        /// or Bullpen with no selectable target, focus stays and no error is raised.
        /// </summary>
        private void SwitchNavBlockForSwap()
        {
            switch(CurrentNav)
            {
                case FullSubstitutionsView.eNavBlock.Lineup:
                {
                    if(UIScreenFactory.FullSubstitutionsViewInstance.IsNavBlockSelectable(FullSubstitutionsView.eNavBlock.Bench))
                    {
                        CurrentNav = FullSubstitutionsView.eNavBlock.Bench;
                    }
                    else if(UIScreenFactory.FullSubstitutionsViewInstance.IsNavBlockSelectable(FullSubstitutionsView.eNavBlock.Bullpen) && (UIScreenFactory.FullSubstitutionsViewInstance.GetDesignatedHitterIndexFromLineup() != -1 ||
                            UIScreenFactory.FullSubstitutionsViewInstance.IsSelectedItemPitcher()))
                    {
                        CurrentNav = FullSubstitutionsView.eNavBlock.Bullpen;
                    }
                    else
                    {
                        UIScreenFactory.FullSubstitutionsViewInstance.SetErrorFromSwitchNavBlockForSwap(UIEventID.eInvalidPitcherSubEmptyBench);
                    }
                    break;
                }
                case FullSubstitutionsView.eNavBlock.Bench:
                {
                    if(UIScreenFactory.FullSubstitutionsViewInstance.IsNavBlockSelectable(FullSubstitutionsView.eNavBlock.Lineup))
                    {
                        CurrentNav = FullSubstitutionsView.eNavBlock.Lineup;
                    }
                    break;
                }
                case FullSubstitutionsView.eNavBlock.OnTheMound:
                {
                    if(UIScreenFactory.FullSubstitutionsViewInstance.UseDesignatedHitter && UIScreenFactory.FullSubstitutionsViewInstance.IsNavBlockSelectable(FullSubstitutionsView.eNavBlock.Bullpen))
                    {
                        CurrentNav = FullSubstitutionsView.eNavBlock.Bullpen;
                    }
                    else if(UIScreenFactory.FullSubstitutionsViewInstance.IsUserOnOffense() && UIScreenFactory.FullSubstitutionsViewInstance.IsNavBlockSelectable(FullSubstitutionsView.eNavBlock.Bench))
                    {
                        CurrentNav = FullSubstitutionsView.eNavBlock.Bench;
                    }
                    else if(UIScreenFactory.FullSubstitutionsViewInstance.IsNavBlockSelectable(FullSubstitutionsView.eNavBlock.Bullpen))
                    {
                        CurrentNav = FullSubstitutionsView.eNavBlock.Bullpen;
                    }
                    else
                    {
                        UIScreenFactory.FullSubstitutionsViewInstance.SetErrorFromSwitchNavBlockForSwap(UIEventID.eInvalidPitcherSubEmptyBullpen);
                    }
                    break;
                }
                case FullSubstitutionsView.eNavBlock.Bullpen:
                {
                    if(UIScreenFactory.FullSubstitutionsViewInstance.IsNavBlockSelectable(FullSubstitutionsView.eNavBlock.OnTheMound))
                    {
                        CurrentNav = FullSubstitutionsView.eNavBlock.OnTheMound;
                    }
                    else if(UIScreenFactory.FullSubstitutionsViewInstance.IsNavBlockSelectable(FullSubstitutionsView.eNavBlock.Lineup))
                    {
                        CurrentNav = FullSubstitutionsView.eNavBlock.Lineup;
                    }
                    break;
                }
                default:
                {
                    break;
                }
            }            
        }
        /************************
        * State changes   *
        ***********************/

        private void OnUICallback(UIEventID eventId, object obj)
        {
            // View events arrive here while Enter's subscription is active. Most cases retarget
            // CurrentNav, toggle input, or open a generic popup; eNavBack is the only case that
            // closes the screen.
            switch (eventId) 
            {
                case UIEventID.eNavBack:
                {
                    // When ValidateCurrTeamRoster returns true, the screen stays open and the
                    // empty-entry roster error popup is shown; otherwise the screen closes.
                    if(UIScreenFactory.FullSubstitutionsViewInstance.ValidateCurrTeamRoster())
                    {
                        PopupTransitionMap.ePopupTransition transitionId = PopupTransitionMap.ePopupTransition.ManageRosterEmptyEntryError;
                        // Popup pattern shared by every error case below: request a generic popup
                        // transition for the context's device, run it through the feedback
                        // component, then reactivate the focus controller. Answers come back
                        // through onTransitionCompleted.
                        GFContextMgr.ContextTransition contextTransition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext, (uint)transitionId, (GameFramework.Device)Context.UserData);
                        (Context as FullSubstitutionsContext).PopupUserFeedbackComponent.RunTransition(contextTransition, transitionId);
                        UIScreenViewMgr.Instance.FocusController.Activate();
                    }
                    else
                    {
                        // Unhooked before requesting the exit, so no further view events reach
                        // this handler during teardown; the later removal in Leave is then a
                        // harmless no-op.
                        UIScreenFactory.FullSubstitutionsViewInstance.OnUIScreenViewEvent -= OnUICallback;

                        // Opened from the pause menu: step back to it. Otherwise restore the HUD
                        // and end the whole pause menu flow.
                        if(_prevContext == PauseMenuFlowContextMgr.ContextUid.ePauseMenuContext)
                        {                    
                            UIScreenFactory.FullSubstitutionsViewInstance.RemovePrompts(true);
                            ContextMgr.RequestContextBackTransition(0, 0, (GameFramework.Device)Context.UserData);
                        }
                        else
                        {
                            UIScreenFactory.HUDMenuViewInstance.uiObject.SetActive(true);

                            // Only the local side that closed the menu notifies its peers; input
                            // from the network device does not send the RPC back.
                            if(MultiplayerManager.IsConnected && (GameFramework.Device)Context.UserData != GameFramework.Device.NetworkDevice)
                            {
                                PauseComponent.SkipPauseEntryBarrier = false;
                                ManagerSingleton<MultiplayerManager>.Instance.SendRPC("RPC_PauseMenuComponent_ClosePauseMenu", RPCMode.Others);
                            }

                            UIScreenFactory.FullSubstitutionsViewInstance.RemovePrompts(false);
                            ContextSystem.GetContextMgr<PauseMenuFlowContextMgr>().RequestContextEnd();
                        }

                        // Completes Enter's task after the transition request, letting the context
                        // manager carry out the requested change.
                        _substitutionTask.TerminateTask(true);
                    }

                    break;
                }
                case UIEventID.eFullSubstitutionsPlayerSwapMade:
                {
                    // After a completed swap, focus returns to Lineup through the setter, so the
                    // pointer moves as well.
                    CurrentNav = FullSubstitutionsView.eNavBlock.Lineup;
                    break;
                }
                case UIEventID.eFullSubstitutionsSwitchToBenchList:
                {
                    CurrentNav = FullSubstitutionsView.eNavBlock.Bench;
                    break;
                }
                case UIEventID.ePlayerInfoCardShow:
                {
                    // Blocks stick navigation while the card is open; ePlayerInfoCardHide below
                    // restores it.
                    _allowInput = false;
                    break;
                }
                case UIEventID.ePlayerInfoCardHide:
                {
                    _allowInput = true;
                    break;
                }
                case UIEventID.eFullSubstitutionsSwitchToLineupList:
                {
                    CurrentNav = FullSubstitutionsView.eNavBlock.Lineup;
                    break;
                }
                case UIEventID.eFullSubstitutionsSwitchToBullpenList:
                {
                    CurrentNav = FullSubstitutionsView.eNavBlock.Bullpen;
                    break;
                }
                case UIEventID.eFullSubstitutionsSwitchNavBlockForSwap:
                {    
                    // The view asks this component to choose the swap target; errors go back to
                    // the view through SetErrorFromSwitchNavBlockForSwap.
                    SwitchNavBlockForSwap();

                    break;
                }
                case UIEventID.eFullSubstitutionsMinFieldersReached:
                {
                    PopupTransitionMap.ePopupTransition transitionId = PopupTransitionMap.ePopupTransition.ManageRosterMinFieldersError;
                    GFContextMgr.ContextTransition contextTransition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext, (uint)transitionId, (GameFramework.Device)Context.UserData);
                    (Context as FullSubstitutionsContext).PopupUserFeedbackComponent.RunTransition(contextTransition, transitionId);
                    UIScreenViewMgr.Instance.FocusController.Activate();
                    break;
                }
                case UIEventID.eFullSubstitutionsShowDoubleSwitch:
                {
                    PopupTransitionMap.ePopupTransition transitionId = PopupTransitionMap.ePopupTransition.FullSubstitutionsDoubleSwitch;
                    GFContextMgr.ContextTransition contextTransition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext, (uint)transitionId, (GameFramework.Device)Context.UserData);
                    (Context as FullSubstitutionsContext).PopupUserFeedbackComponent.RunTransition(contextTransition, transitionId);
                    UIScreenViewMgr.Instance.FocusController.Activate();
                    break;
                }
                case UIEventID.eFullSubstitutionsShowDesignatedHitterSwitch:
                {
                    PopupTransitionMap.ePopupTransition transitionId = PopupTransitionMap.ePopupTransition.FullSubstitutionsDesignatedHitterSwitch;
                    GFContextMgr.ContextTransition contextTransition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext, (uint)transitionId, (GameFramework.Device)Context.UserData);
                    (Context as FullSubstitutionsContext).PopupUserFeedbackComponent.RunTransition(contextTransition, transitionId);
                    UIScreenViewMgr.Instance.FocusController.Activate();
                    break;
                }
                case UIEventID.eInvalidPitcherSubEmptyBullpen:
                {
                    PopupTransitionMap.ePopupTransition transitionId = PopupTransitionMap.ePopupTransition.FullSubstitutionsInvalidSwapBullpenEmpty;
                    GFContextMgr.ContextTransition contextTransition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext, (uint)transitionId, (GameFramework.Device)Context.UserData);
                    (Context as FullSubstitutionsContext).PopupUserFeedbackComponent.RunTransition(contextTransition, transitionId);
                    UIScreenViewMgr.Instance.FocusController.Activate();
                    break;
                }
                case UIEventID.eInvalidPitcherSubEmptyBench:
                {
                    PopupTransitionMap.ePopupTransition transitionId = PopupTransitionMap.ePopupTransition.FullSubstitutionsInvalidSwapBenchEmpty;
                    GFContextMgr.ContextTransition contextTransition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext, (uint)transitionId, (GameFramework.Device)Context.UserData);
                    (Context as FullSubstitutionsContext).PopupUserFeedbackComponent.RunTransition(contextTransition, transitionId);
                    UIScreenViewMgr.Instance.FocusController.Activate();
                    break;
                }
                case UIEventID.eInvalidPitcherSubEmptyMound:
                {
                    PopupTransitionMap.ePopupTransition transitionId = PopupTransitionMap.ePopupTransition.FullSubstitutionsInvalidSwapMoundEmpty;
                    GFContextMgr.ContextTransition contextTransition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext, (uint)transitionId, (GameFramework.Device)Context.UserData);
                    (Context as FullSubstitutionsContext).PopupUserFeedbackComponent.RunTransition(contextTransition, transitionId);
                    UIScreenViewMgr.Instance.FocusController.Activate();
                    break;
                }
                case UIEventID.eInvalidPitcherSubMustFaceBatter:
                {
                    PopupTransitionMap.ePopupTransition transitionId = PopupTransitionMap.ePopupTransition.FullSubstitutionsMustFaceBatter;
                    GFContextMgr.ContextTransition contextTransition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext, (uint)transitionId, (GameFramework.Device)Context.UserData);
                    (Context as FullSubstitutionsContext).PopupUserFeedbackComponent.RunTransition(contextTransition, transitionId);
                    UIScreenViewMgr.Instance.FocusController.Activate();
                    break;
                }
                case UIEventID.eFullSubstitutionsMustChoosePitcher:
                {
                    PopupTransitionMap.ePopupTransition transitionId = PopupTransitionMap.ePopupTransition.FullSubstitutionsMustChoosePitcher;
                    GFContextMgr.ContextTransition contextTransition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext, (uint)transitionId, (GameFramework.Device)Context.UserData);
                    (Context as FullSubstitutionsContext).PopupUserFeedbackComponent.RunTransition(contextTransition, transitionId);
                    UIScreenViewMgr.Instance.FocusController.Activate();
                    break;
                }
                case UIEventID.eFullSubstitutionsSwitchNav:
                {
                    // obj must be a boxed eNavBlock or the cast throws. The setter then moves the
                    // view pointer.
                    CurrentNav = (FullSubstitutionsView.eNavBlock)obj;
                    break;
                }
                case UIEventID.eFullSubstitutionsUpdateNav:
                {
                    // Syncs the field to a block the view has already selected without calling
                    // SetNavPointer; only the prompts are refreshed for the new block.
                    _currentNav = (FullSubstitutionsView.eNavBlock)obj;

                    UIScreenFactory.FullSubstitutionsViewInstance.UpdatePromptsAfterNavChange(_currentNav);

                    break;
                }
            }
        }
        
        #endregion
        #region Callback Handlers

        /// <summary>
        /// Only raises a flag; the termination happens in Run on the next frame with a live task.
        /// </summary>
        private void OnForceContextEnd()
        {
            _sessionEnded = true;
        }

        private void StartRankedTimer()
        {
            // Called from Enter only in Ranked mode when there is no previous context.
            _independentMenuView.SetRankedTimerVisibility(true);
        }

        private void StopRankedTimer()
        {
            _independentMenuView.SetRankedTimerVisibility(false);
            _independentMenuView.SetForfeitMessageVisibility(false);
        }

        /// <summary>
        /// Forwards each remaining-seconds update from the multiplayer manager to the menu view.
        /// </summary>
        private void OnRankedOpponentTimerUpdate(int seconds)
        {
            _independentMenuView.SetRankedTimer(seconds, true);
        }

        /// <summary>
        /// Once the opponent's timer runs out, shows the forfeit-risk message; StopRankedTimer
        /// hides it again.
        /// </summary>
        private void OnRankedOpponentTimerOver()
        {
            _independentMenuView.SetForfeitMessage(UILocalization.kRanked_ForfeitRisk);
            _independentMenuView.SetForfeitMessageVisibility(true);
        }


        #endregion
    }
}
