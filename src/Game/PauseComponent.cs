/*
 * Runs during a match and turns player input, speech commands, focus loss and game model events
 * into the pause menu or a pitcher or batter substitution menu. In multiplayer, only the side that
 * is not a network observer opens menus itself. The other side forwards its attempt by RPC, and
 * the deciding side mirrors each menu it opens to the peer by RPC. Enter and Leave attach and
 * detach the input, speech and model handlers. Unfocus, which happens while a pause menu sits on
 * top, adds connection and opponent-quit handlers, and Focus removes them again. The constructor
 * stores the instance in a static field so the static entry points can reach it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameFramework;
using UnityEngine;
using GFContextLib;
using GFAsyncLib;

namespace Game
{
  public class PauseComponent : GFContextComponent
  {
    private const string kIsTutorialInGameHasBeenSeenKey = "TutorialPagesInGameKey";

    private bool IsMultiplayer
    {
      get { return ManagerSingleton<GlobalData>.Instance.GameSetup.IsMultiplayer; }
    }

    /// <summary>
    /// True whenever this side is not a network observer, which includes single-player games; the
    /// local paths test IsMultiplayer == false || IsServer for that reason.
    /// </summary>
    public bool IsServer
    {
      get { return !ManagerSingleton<BallGameModel>.Instance.IsNetworkObserver; }
    }

    public PauseComponent()
      : base(new GFContextComponent.ActionTaskCount(0, 0, 1, 1, 1, 1))
    {
      // Each construction replaces the static instance; the static pause entry points do nothing
      // while it is still null.
      _instance = this;
    }

    private static PauseComponent _instance = null;

    protected override GFAsyncTask Enter(uint aActionTask)
    {
      UIScreenViewMgr.Instance.FocusController.Activate();

      // Opponent events arrive through UIScreenViewMgr only in Friendly and Ranked games, so only
      // those modes listen for them.
      if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Friendly ||
          ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Ranked)
      {
        UIScreenViewMgr.Instance.OnUIEvent += OnUIEventFromOpponent;
      }

      if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Demo)
      {
        GlobalSpeechHelper.onPause += OnSpeechPause;
        GlobalSpeechHelper.onMenu += OnSpeechPause;
      }

      UIScreenViewMgr.Instance.FocusController.OnInputGenericReceived += OnGenericInput;
      UIScreenViewMgr.Instance.FocusController.OnPause += OnApplicationPaused;

      ManagerSingleton<BallGameModel>.Instance.OnNeedToForcePitcherSelect += OnNeedToForcePitcherSelect;
      ManagerSingleton<BallGameModel>.Instance.OnAiPitcherSelect += OnAiPitcherSelect;
      ManagerSingleton<BallGameModel>.Instance.OnAiBatterSelect += OnAiBatterSelect;
      ManagerSingleton<BallGameModel>.Instance.OnPlayReset += OnPlayReset;
      ManagerSingleton<BallGameModel>.Instance.OnRestoreInProgressGame += OnRestoreInProgressGame;

      ((MenuContext)Context).PopupUserFeedbackComponent.onTransitionCompleted += OnPopupFeedback;

      // Each new Enter allows one AI pitcher selection again.
      _ignoreAIPitcherSelect = false;

      // The view is looked up by tag on every Enter so the ranked timer restarts whenever this
      // component starts.
      IndependantMenuView independantMenuView = GameObject.FindGameObjectWithTag("UIIndependantMenu").GetComponentInChildren<IndependantMenuView>();
      independantMenuView.ResetRankedTimer();

      return base.Enter(aActionTask);
    }

    /// <summary>
    /// A play reset or a restored game lets the next AI pitcher selection through again.
    /// </summary>
    private void OnPlayReset(bool newHalfInning, bool newBatter)
    {
      _ignoreAIPitcherSelect = false;
    }

    private void OnRestoreInProgressGame()
    {
      OnPlayReset(false, false);
    }

    /// <summary>
    /// A human defense is sent to the pitcher selection menu as a local, defensive substitution. An
    /// AI defense is left to the model's own forced AI selection.
    /// </summary>
    private void OnNeedToForcePitcherSelect()
    {
      if (ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserDefense().Device != Device.Ai)
      {
        OpenSubstitutionMenu(ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserDefense().Device, true, true);
      }
      else
      {
        ManagerSingleton<BallGameModel>.Instance.DispatchOnForceAIPitcherSelect();
      }
    }

    private void OnAiBatterSelect(PlayerData playerToUse)
    {
      // A null player is ignored; the AI device and the chosen player are passed to the batter
      // select context as its argument array.
      if(playerToUse != null)
        ContextSystem.GetContextMgr<PauseMenuFlowContextMgr>().RequestContextTransition((uint)PauseMenuFlowContextMgr.ContextUid.eBatterSelectContext, 0u, new object[] { GameFramework.Device.Ai, playerToUse });
    }
    
    private void OnAiPitcherSelect(PlayerData playerToUse)
    {
      // The flag lets only the first AI pitcher selection open a context until OnPlayReset or
      // OnRestoreInProgressGame clears it.
      if (playerToUse != null && _ignoreAIPitcherSelect == false)
      {
        _ignoreAIPitcherSelect = true;
        ContextSystem.GetContextMgr<PauseMenuFlowContextMgr>().RequestContextTransition((uint)PauseMenuFlowContextMgr.ContextUid.ePitcherSelectContext, 0u, new object[] { GameFramework.Device.Ai, playerToUse });
      }
    }
    
    protected override GFAsyncTask Leave(uint aActionTask)
    {
      if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Friendly ||
          ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Ranked)
      {
        UIScreenViewMgr.Instance.OnUIEvent -= OnUIEventFromOpponent;
      }

      // The speech and opponent handlers are removed whatever the game mode; removing a handler
      // that was never added has no effect.
      GlobalSpeechHelper.onPause -= OnSpeechPause;
      GlobalSpeechHelper.onMenu -= OnSpeechPause;

      UIScreenViewMgr.Instance.FocusController.OnInputGenericReceived -= OnGenericInput;
      UIScreenViewMgr.Instance.FocusController.OnPause -= OnApplicationPaused;

      ManagerSingleton<BallGameModel>.Instance.OnNeedToForcePitcherSelect -= OnNeedToForcePitcherSelect;
      ManagerSingleton<BallGameModel>.Instance.OnAiPitcherSelect -= OnAiPitcherSelect;
      ManagerSingleton<BallGameModel>.Instance.OnAiBatterSelect -= OnAiBatterSelect;
      ManagerSingleton<BallGameModel>.Instance.OnPlayReset -= OnPlayReset;
      ManagerSingleton<BallGameModel>.Instance.OnRestoreInProgressGame -= OnRestoreInProgressGame;
      ((MenuContext)Context).PopupUserFeedbackComponent.onTransitionCompleted -= OnPopupFeedback;

      UIScreenViewMgr.Instance.FocusController.Deactivate();


      return base.Leave(aActionTask);
    }

    protected override GFAsyncTask Focus(uint aActionTask)
    {
      // Focus returns when the menu on top closes. This undoes what Unfocus did: speech handlers
      // come back, the simulation leaves its pause-menu state, and the connection and quit
      // listeners are dropped.
      base.Focus(aActionTask);

      if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Demo)
      {
        GlobalSpeechHelper.onPause += OnSpeechPause;
        GlobalSpeechHelper.onMenu += OnSpeechPause;
      }

      ManagerSingleton<SimulationManager>.Instance.SetPauseMenu(false);

      ManagerSingleton<MultiplayerManager>.Instance.onConnectedToServer -= OnConnected;
      ManagerSingleton<MultiplayerManager>.Instance.onPlayerConnected -= OnConnected;

      ManagerSingleton<MultiplayerManager>.Instance.onOpponentQuitGame -= OnOpponentQuitGame;

      UIScreenViewMgr.Instance.FocusController.Activate();

      return AsyncTaskMgr.DoneInstance;
    }

    protected override GFAsyncTask Unfocus(uint aActionTask)
    {
      base.Unfocus(aActionTask);

      GlobalSpeechHelper.onPause -= OnSpeechPause;
      GlobalSpeechHelper.onMenu -= OnSpeechPause;

      // The simulation enters its pause-menu state unless a home run sequence is playing; the true
      // && part does not change the result.
      ManagerSingleton<SimulationManager>.Instance.SetPauseMenu(true && !ManagerSingleton<BallGameModel>.Instance.IsHomeRunSequencePlaying);

      // These listeners exist only while another context covers this one, so a reconnect or a
      // quitting opponent during a pause is handled here.
      ManagerSingleton<MultiplayerManager>.Instance.onConnectedToServer += OnConnected;
      ManagerSingleton<MultiplayerManager>.Instance.onPlayerConnected += OnConnected;

      ManagerSingleton<MultiplayerManager>.Instance.onOpponentQuitGame += OnOpponentQuitGame;
      
      return AsyncTaskMgr.DoneInstance;
    }

    private void OnConnected()
    {
      EndPause();
    }

    /// <summary>
    /// PreviousContextUid is cleared before the pause menu context ends. Then the popup context and
    /// the boot manager's context are ended too, closing every overlay at once.
    /// </summary>
    private void EndPause()
    {
      ContextSystem.GetContextMgr<PauseMenuFlowContextMgr>().PreviousContextUid = 0u;
      ContextSystem.GetContextMgr<PauseMenuFlowContextMgr>().RequestContextEnd();
      ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextEnd();
      ManagerSingleton<BootManager>.Instance.ForceContextEnd();
    }

    private void OnOpponentQuitGame()
    {
      // A quitting guest in Friendly only records the status and shows a popup. The pause is ended
      // later when OnPopupFeedback sees that popup finish.
      if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Friendly)
      {
        ManagerSingleton<GlobalData>.Instance.DisconnectionStatus = GlobalData.eDisconnectionStatus.RequestedByUserInFriendly;
        DisplayPopup(PopupTransitionMap.ePopupTransition.FriendlySessionQuittedByGuest);
      }
      else if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Ranked)
      {
        // In Ranked the opponent's quit counts as a disconnection forfeit before the status is
        // recorded.
        ManagerSingleton<BallGameModel>.Instance.ForceForfeit(BallGameModel.eForfeitType.Disconnected, false);
        ManagerSingleton<GlobalData>.Instance.DisconnectionStatus = GlobalData.eDisconnectionStatus.RequestedByUserInRanked;

        if (MultiplayerManager.IsConnected)
          ManagerSingleton<GlobalData>.Instance.StartCoroutine(DelayDisconnection());

        DisplayPopup(PopupTransitionMap.ePopupTransition.RankedSessionQuittedByOpponent);
      }
    }

    IEnumerator DelayDisconnection()
    {
      // delay in case the client is disconnecting as well.
      yield return 0;

      // The coroutine runs on GlobalData, so it does not depend on this component's lifetime.
      ManagerSingleton<MultiplayerManager>.Instance.StopRankedMatch();
    }

    /// <summary>
    /// The popup is requested for the main user's device, and the returned transition is handed to
    /// the feedback component. That component later reports completion to OnPopupFeedback.
    /// </summary>
    protected void DisplayPopup(PopupTransitionMap.ePopupTransition popupType)
    {
      GFContextMgr.ContextTransition transition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition(
        (uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext,
        (uint)popupType,
        ManagerSingleton<GlobalData>.Instance.Session.MainUser.Device);
      ((MenuContext)Context).PopupUserFeedbackComponent.RunTransition(transition, popupType);
    }

    private void OnApplicationPaused(bool pause, Device device)
    {
      // Only the resume edge (pause false) triggers a pause attempt, and not while a new half
      // inning is being set up.
      if (!pause && !ManagerSingleton<BallGameModel>.Instance.SetupNewHalfInning)
      {
        OnLocalPauseAttempt(device);
      }
    }

    private void OnSpeechPause()
    {
      if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Demo)
      {
        OnPauseAttempt(ManagerSingleton<GlobalData>.Instance.Session.MainUser.Device, true);
      }
    }

    private void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, Device device)
    {
      GameSetup setup = ManagerSingleton<GlobalData>.Instance.GameSetup;
      // Input from any device other than the current offense and defense users is ignored, as are
      // releases.
      Device offenseDevice = setup.GetUserOffense().Device;
      Device defenseDevice = setup.GetUserDefense().Device;
      
      if (device == offenseDevice || device == defenseDevice)
      {
        if (isDown)
        {
          switch (input)
          {
            case UIFocusController.GenericInputs.Start:
              OnLocalPauseAttempt(device);
              break;
            case UIFocusController.GenericInputs.LeftBumper:
              OnLocalSubstitutionAttempt(device);
              break;
          }

          // The Escape check runs for any pressed input from these devices, independently of the
          // switch above.
          if (Input.GetKey(KeyCode.Escape))
          {
            OnLocalPauseAttempt(device);
          }
        }
      }
    }

    #region Pause
    /// <summary>
    /// Blocks repeated AI pitcher selections; set by OnAiPitcherSelect and cleared by Enter and
    /// play resets.
    /// </summary>
    private bool _ignoreAIPitcherSelect = false;

    /// <summary>
    /// Lose focus pause attempt.
    /// Key: LoseFocus
    /// </summary>
    public static void OnFocusPauseAttempt()
    {
      // A focus-loss pause acts only in a connected game, and not while a
      // PlayerSubstitutionVariables object exists in the scene. It always reports the pause as
      // coming from UnityInputDevice1.
      if (MultiplayerManager.IsConnected && _instance != null)
      {
        if (UnityEngine.Object.FindObjectOfType<PlayerSubstitutionVariables>() == null)
        {
          _instance.OnLocalForcePauseAttempt(Device.UnityInputDevice1);
        }
      }
    }

    /// <summary>
    /// Uses the main user's device. Before any PauseComponent has been constructed it only logs.
    /// </summary>
    public static void OnConstrainedPause()
    {
      GameFramework.debug.Log.MB("On Constrain Pause");
      if(_instance != null)
        _instance.OnLocalForcePauseAttempt(ManagerSingleton<GlobalData>.Instance.Session.MainUser.Device);
    }

    private void OnLocalPauseAttempt(Device device)
    {
      // The deciding side handles the attempt itself; the other side sends the device as an int to
      // its peer.
      if (IsMultiplayer == false || IsServer == true)
      {
        OnPauseAttempt(device, true);
      }
      else
      {
        ManagerSingleton<MultiplayerManager>.Instance.SendRPC("RPC_OnPauseAttempt", RPCMode.Others, new object[] { (int)device });
      }
    }

    private void OnLocalForcePauseAttempt(Device device)
    {
      if (IsMultiplayer == false || IsServer == true)
      {
        OnForcePause(device, true);
      }
      else
      {
        ManagerSingleton<MultiplayerManager>.Instance.SendRPC("RPC_OnForcePause", RPCMode.Others, new object[] { (int)device });
      }
    }

    public void OnPauseAttempt(Device device, bool isLocalPause)
    {
      // An unfocused or unfocusing context means another menu already covers the game, so the
      // attempt is dropped silently.
      if (Context.FocusStatus == GFContextFocusStatus.eUnfocused ||
          Context.FocusStatus == GFContextFocusStatus.eUnfocusing)
      {
        return;
      }

      // In Ranked, an attempt outside the valid substitution timing only plays an error sound.
      // Otherwise the pause needs both the press-allowed flag and valid pause timing.
      if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Ranked &&
          !ManagerSingleton<BallGameModel>.Instance.IsValidSubstitutionTiming)
      {
        UISound.Play(UISound.SoundType.eError, UISound.SoundEvent.eGeneric, false);
      }
      else if (ManagerSingleton<BallGameModel>.Instance.IsPauseButtonPressAllowed && ManagerSingleton<BallGameModel>.Instance.IsValidPauseTiming)
      {
        // Clearing the flag before opening the menu makes further attempts fail the check above
        // until the model sets it again.
        ManagerSingleton<BallGameModel>.Instance.IsPauseButtonPressAllowed = false;
        OpenPauseMenu(device, isLocalPause);
      }
    }

    public static void togglePauseStateEffect()
    {

    }

    public void OnForcePause(Device device, bool isLocalPause)
    {
      GameFramework.debug.Log.MB("On Force Pause: " + device + " is local?: " + isLocalPause);
      if (Context.FocusStatus == GFContextFocusStatus.eUnfocused ||
          Context.FocusStatus == GFContextFocusStatus.eUnfocusing)
      {
        return;
      }

      // Unlike OnPauseAttempt, there is no ranked timing check and no error sound. When the pause
      // cannot open now, the request is recorded in the static flag instead.
      if (ManagerSingleton<BallGameModel>.Instance.IsPauseButtonPressAllowed && ManagerSingleton<BallGameModel>.Instance.IsValidPauseTiming)
      {
        GameFramework.debug.Log.MB("On Force Pause: Valid pause.");
        ManagerSingleton<BallGameModel>.Instance.IsPauseButtonPressAllowed = false;
        OpenPauseMenu(device, isLocalPause);
      }
      else
      {
        GameFramework.debug.Log.MB("On Force Pause: Unpauseable, will pause on next play reset.");
        WasConstrainedWhenUnpauseable = true;
      }
    }

    public static bool WasConstrainedWhenUnpauseable
    {
      get { return _wasConstrainedWhenUnpauseable; }
      set { _wasConstrainedWhenUnpauseable = value; }
    }
    protected static bool _pauseState = false;
    protected static bool _wasConstrainedWhenUnpauseable = false;

    public static bool SkipPauseEntryBarrier
    {
      get { return _skipPauseEntryBarrier; }
      set { _skipPauseEntryBarrier = value; }
    }
    protected static bool _skipPauseEntryBarrier = false;
    #endregion

    #region Substitution
    private void OnLocalSubstitutionAttempt(Device device)
    {
      // Same routing as OnLocalPauseAttempt, for the substitution button.
      if (IsMultiplayer == false || IsServer == true)
      {
        OnSubstitutionAttempt(device, true);
      }
      else
      {
        ManagerSingleton<MultiplayerManager>.Instance.SendRPC("RPC_OnSubstitutionAttempt", RPCMode.Others, new object[] { (int)device });
      }
    }

    public void OnSubstitutionAttempt(Device device, bool isLocalSubstitution)
    {
      // If we are not unfocused and the current device hasn't pressed substitution this play
      if (Context.FocusStatus != GFContextFocusStatus.eUnfocused &&
          Context.FocusStatus != GFContextFocusStatus.eUnfocusing &&
          ManagerSingleton<BallGameModel>.Instance.IsSubstitutionButtonPressAllowed)
      {
        bool hasFailed = false;

        if (ManagerSingleton<BallGameModel>.Instance.IsValidSubstitutionTiming)
        {
          GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;

          // Remote attempts keep isDefense true and so are always treated as pitcher
          // substitutions. Only local attempts check whether the device is the defense user.
          bool isPitcherSubAvailable = true;
          bool isDefense = true;
          if (isLocalSubstitution)
          {
            isDefense = (device == gameSetup.GetUserDefense().Device);
          }

          if (isDefense)
          {
            // True only in Ranked with no available pitchers left in the defense lineup; when true
            // it blocks the substitution.
            bool canReplacePitcher =
              gameSetup.GameMode == eGameMode.Ranked && ManagerSingleton<BallGameModel>.Instance.GetDefenseLineup().GetAvailablePitchers().Count == 0;

            // The defense may substitute only after the current pitcher has faced one batter.
            isPitcherSubAvailable = ManagerSingleton<BallGameModel>.Instance.CurrentPitcherHasFacedOneBatter && !canReplacePitcher;
          }
          else
          {
            LineupCard offenseLineup = ManagerSingleton<BallGameModel>.Instance.GetOffenseLineup();
            Runner batter = ManagerSingleton<BallGameModel>.Instance.CurrentBatter;
            bool isCurrentBatterAPitcher = RBITeamPositionExt.IsPitcher(batter.GamePlayerData.PlayerData.NaturalPosition);
            bool hasPitchRelieversAvailable = offenseLineup.GetAvailablePitchers().Count > 0;
            bool canReplaceBatter =
              gameSetup.GameMode == eGameMode.Ranked && offenseLineup.GetAvailableBatters().Count == 0;

            // The offense may substitute unless the batter is a pitcher with no relievers
            // available, or Ranked has no available batters left. For example, a pitcher batting
            // with zero available pitchers gives false here.
            isPitcherSubAvailable = (!isCurrentBatterAPitcher || hasPitchRelieversAvailable) && !canReplaceBatter;
          }
          
          if (isPitcherSubAvailable)
          {
            ManagerSingleton<BallGameModel>.Instance.IsSubstitutionButtonPressAllowed = false;
            OpenSubstitutionMenu(device, isDefense, isLocalSubstitution);
          }
          else
          {
            hasFailed = true;
          }
        }

        // hasFailed stays false when the timing is invalid, so the error sound only marks a
        // rejected local attempt at a valid time.
        if (hasFailed && isLocalSubstitution)
        {
          UISound.Play(UISound.SoundType.eError, UISound.SoundEvent.eGeneric, false);
        }
      }
    }
    #endregion

    protected void OnPopupFeedback(PopupTransitionMap.ePopupTransition transitionId, PopupButtonData popupData, Device device)
    {
      switch (transitionId)
      {
        // These popups are the ones shown by OnOpponentQuitGame; the pause ends only once the
        // popup reports completion.
        case PopupTransitionMap.ePopupTransition.RankedSessionQuittedByOpponent:
          EndPause();
          break;
        case PopupTransitionMap.ePopupTransition.FriendlySessionQuittedByGuest:
          EndPause();

          // After the Friendly popup, the screen wipe closes and its callback moves the game flow
          // to the start menu.
          ManagerSingleton<BladeScreenWipe>.Instance.WipeScreenToStateWithDelay(0.0f, BladeScreenWipe.eWipeState.Closed, delegate()
          {
            ContextSystem.GetContextMgr<GameFlowContextMgr>().RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eStartMenuContext, 0u, ManagerSingleton<GlobalData>.Instance.Session.MainUser.Device);
          });
          break;
      }
    }

    private void OpenPauseMenu(Device device, bool isLocalPause, bool fireRPC = true)
    {
      GameFramework.debug.Log.Network("OpenPauseMenu");

      UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.ePause, false);
      // isLocalPause reaches PauseMenuView as IsPauser, so each side knows whether its own player
      // paused.
      PauseMenuView.IsPauser = isLocalPause;

      // The HUD is hidden only if its view exists.
      if (UIScreenFactory.HUDMenuViewInstance != null)
      {
        UIScreenFactory.HUDMenuViewInstance.SetHudVisibility(false);
        UIScreenFactory.HUDMenuViewInstance.PlayScreenAnimation(HUDVariables.eAnimationControllerType.ScorePanel, HUDVariables.eAnimationList.Hidden);
        UIScreenFactory.HUDMenuViewInstance.PlayScreenAnimation(HUDVariables.eAnimationControllerType.CurrentBatterPanel, HUDVariables.eAnimationList.Hidden);
        UIScreenFactory.HUDMenuViewInstance.PlayScreenAnimation(HUDVariables.eAnimationControllerType.CurrentPitcherPanel, HUDVariables.eAnimationList.Hidden);
        UIScreenFactory.HUDMenuViewInstance.HideAllPlayerAttributeCallouts();
        UIScreenFactory.HUDMenuViewInstance.HideFocusedHudElements();
      }

      // A remote-triggered menu gets Device.LocalUserCount instead of the pausing device.
      Device inputDevice = (isLocalPause ? device : Device.LocalUserCount);
      ContextSystem.GetContextMgr<PauseMenuFlowContextMgr>().RequestContextTransition((uint)PauseMenuFlowContextMgr.ContextUid.ePauseMenuContext, 0u, inputDevice);

      // Only the deciding side mirrors the menu, and with the local flag inverted: a pause that
      // was local here arrives as non-local at the peer. fireRPC false prevents a mirrored open
      // from being re-sent.
      if (fireRPC && IsMultiplayer && IsServer)
      {
        ManagerSingleton<MultiplayerManager>.Instance.SendRPC("RPC_PauseComponent_OpenPauseMenu", RPCMode.Others, new object[] { (int) device, !isLocalPause });
      }
    }

    private void OpenSubstitutionMenu(Device device, bool isPitcherSubstitution, bool isLocalSubstitution)
    {
      // The simulation enters its pause-menu state straight away here; the pause menu path leaves
      // this to Unfocus.
      ManagerSingleton<SimulationManager>.Instance.SetPauseMenu(true);

      UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.ePause, false);

      PauseMenuFlowContextMgr.ContextUid contextUid = (isPitcherSubstitution ?
                                                       PauseMenuFlowContextMgr.ContextUid.ePitcherSelectContext :
                                                       PauseMenuFlowContextMgr.ContextUid.eBatterSelectContext);

      Device inputDevice = (isLocalSubstitution ? device : Device.LocalUserCount);
      // The second argument-array slot is null, unlike the AI handlers, which pass the chosen
      // player there.
      ContextSystem.GetContextMgr<PauseMenuFlowContextMgr>().RequestContextTransition((uint)contextUid, 0u, new object[] { inputDevice , null});

      if (IsMultiplayer && IsServer)
      {
        // As with the pause menu, the local flag is inverted for the peer.
        ManagerSingleton<MultiplayerManager>.Instance.SendRPC("RPC_PauseComponent_OpenPlayerSubstitutionMenu", RPCMode.Others, new object[] { (int) device, isPitcherSubstitution, !isLocalSubstitution });
      }
    }

    private void OnUIEventFromOpponent(UIEventID eventId, object obj)
    {
      switch(eventId)
      {
        case UIEventID.ePauseAttempt:
          // Single attempts carry the device boxed as an int, so it is unboxed to int before
          // converting to Device.
          OnPauseAttempt((Device)(int)obj, false);
          return;
        case UIEventID.eForcePause:
          OnForcePause((Device)(int)obj, false);
          return;
        case UIEventID.eSubstitutionAttempt:
          OnSubstitutionAttempt((Device)(int)obj, false);
          return;
        case UIEventID.eOpenPauseMenu:
          {
            // The array layouts read here have the same order as the arrays OpenPauseMenu and
            // OpenSubstitutionMenu pass to SendRPC.
            Device device = (Device) (int) ((object[])obj)[0];
            bool isLocalPause = (bool) ((object[])obj)[1];
            OpenPauseMenu(device, isLocalPause);
          }
          return;
        case UIEventID.eOpenLocalPauseMenu:
          {
            Device device = (Device) (int) ((object[])obj)[0];
            bool isLocalPause = (bool) ((object[])obj)[1];
            // A local pause menu opens with fireRPC false, so it is not mirrored again.
            OpenPauseMenu(device, isLocalPause, false);
          }
          return;
        case UIEventID.eOpenPlayerSubstitution:
          {
            Device device = (Device) (int) ((object[])obj)[0];
            bool isPitcherSubstitution = (bool)((object[])obj)[1];
            bool isLocalSubstitution = (bool) ((object[])obj)[2];
            OpenSubstitutionMenu(device, isPitcherSubstitution, isLocalSubstitution);
          }
          return;
      }
    }
  }
}
