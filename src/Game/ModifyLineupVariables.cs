/*
 * Runs the modify-lineup screen, which holds two lineup panels and a ranked countdown.
 * ModifyLineupVariables sits on the screen's prefab. It maps each input device to its side panel,
 * sends inputs to that side and runs a one-second repeating countdown from Update.
 * ModifyLineupView finds that component when it resolves assets. It plays the intro and outro and
 * only turns on input once the intro finishes. It listens for the countdown ending and passes a
 * remote opponent's actions to the right-hand panel.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using GameFramework;
using GameFramework.GameStructure;

namespace Game
{
  // Container for ModifyLineupView variables
  //
  // To create a new mod menu variable that can be edited within the Editor:
  //   1. Add a new variable below with the [SerializeField] prefix
  //   2. Save changes
  //   3. Select the "SellariaUIManager" object within a running version of the scene "MainBackEndScene"
  //      - Changes made within Play mode will not be saved
  //   4. Within the Inspector tab, dig down to the new variable and set its value
  //   5. From the top menu bar, go to "GameObject >> Apply Changes to Prefab"
  public class ModifyLineupVariables : MonoBehaviour
  {
    [SerializeField] private UILabel _screenTitle = null;

    [SerializeField] private UILabel _rankedTimerLabel = null;
    [SerializeField] private GameObject _rankedTimer = null;
    /// <summary>
    /// The countdown starts at 30 and loses 1 per one-second tick, so it elapses after about 30
    /// ticks.
    /// </summary>
    private const float kRankedTimerMaxTime = 30.0f;
    private const float kRankedTimerDeltaTime = 1.0f;
    
    [SerializeField] private GameObject _rendererPrefab = null;

    [SerializeField] private ModifyLineupSideVariables _leftVariables = null;
    [SerializeField] private ModifyLineupSideVariables _rightVariables = null;
    /// <summary>
    /// Filled in Start from the two sides' devices. Dictionary.Add throws if both sides report the
    /// same device. Input from a device that is not in the map is ignored by the input handlers.
    /// </summary>
    private Dictionary<Device, ModifyLineupSideVariables> _deviceToSideMap = new Dictionary<Device, ModifyLineupSideVariables>();
    
    [SerializeField] private GameObject _infoCardsPrefabTemplate = null;
    [SerializeField] private GameObject _infoCardOffset = null;

    private Task _timerTask;
    private float _rankedTimerValue;
    
    private InfoCardsOverlay _infoCardsOverlay = null;

    [SerializeField] private Animator _animationController = null;
    public enum eAnimationList
    {
      Idle = 0,
      Intro = 1,
      Outro = 2
    }
    public event Action<eAnimationList> OnAnimationFinished = delegate {};
    public event Action OnTimerElapsed = delegate {};

    public ModifyLineupSideVariables LeftVariables { get { return _leftVariables; } }
    public ModifyLineupSideVariables RightVariables { get { return _rightVariables; } }

    private void Start()
    {
      _deviceToSideMap.Add(_leftVariables.SideDevice, _leftVariables);
      _deviceToSideMap.Add(_rightVariables.SideDevice, _rightVariables);

      // Prompts
      List<ButtonPrompt> buttonPrompts = new List<ButtonPrompt>()
      {
        gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eB_Button, UILocalization.kPromptBack),
        gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eY_Button, UILocalization.kShowPlayerInfoCard),
        gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eX_Button, UILocalization.kPromptSwapPosition),
        gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eA_Button, UILocalization.kPromptSwapPlayer),
        gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eStart_Button, UILocalization.kPromptStartGame),
      };
      ManagerSingleton<PromptsManager>.Instance.Set(buttonPrompts, true, null);

      _screenTitle.text = UILocalization.kModifyLineupScreenTitle;
      _rankedTimerLabel.text = string.Empty;

      // Creates the info-card overlay under the offset object. Its left and right cards are then
      // handed to the matching side's Init.
      GameObject cardsPair = NGUITools.AddChild(_infoCardOffset, _infoCardsPrefabTemplate);
      _infoCardsOverlay = cardsPair.GetComponent<InfoCardsOverlay>();

      _leftVariables.Init(_rendererPrefab, _infoCardsOverlay.LeftInfoCard);
      _infoCardsOverlay.SubscribeSwipes(true, false);
      _rightVariables.Init(_rendererPrefab, _infoCardsOverlay.RightInfoCard);
    }

    public void Destroy()
    {
      _infoCardsOverlay.UnsubscribeSwipes();
      _infoCardsOverlay = null;

      // With the task null, Update stops advancing any countdown.
      _timerTask = null;
    }

    public void SaveLineupsForGame()
    {
      _leftVariables.SaveLineupsForGame();
      _rightVariables.SaveLineupsForGame();
    }

    public void OnGenericInput(UIFocusController.GenericInputs input, Device device)
    {
      ModifyLineupSideVariables sideVariables;
      // Only a device that owns a side gets its input passed on.
      if (_deviceToSideMap.TryGetValue(device, out sideVariables))
      {
        sideVariables.OnGenericInput(input);
      }
    }

    public bool OnBackInput(Device device)
    {
      ModifyLineupSideVariables sideVariables;
      if (_deviceToSideMap.TryGetValue(device, out sideVariables))
      {
        // Returns true only when the device maps to a side and that side reports that it handled
        // the back press. An unmapped device gives false.
        if (sideVariables.OnBackInput())
        {
          return true;
        }
      }

      return false;
    }

    public bool ReadyToAdvance
    {
      get
      {
        // Both teams must be ready. The view checks this before it starts the game on Start or
        // when the countdown ends.
        return _leftVariables.TeamReadyToAdvance && _rightVariables.TeamReadyToAdvance;
      }
    }

    protected void Update()
    {
      if (_timerTask != null)
      {
        // The current task sequence is advanced by the frame's delta time. A null task means no
        // countdown is running.
        _timerTask.Execute(Time.deltaTime);
      }
    }

    public Animator AnimationController
    {
      get { return _animationController; }
    }

    public void OnAnimationCallback(int animationId)
    {
      // The int from the animation event is cast with no range check. The view's switch ignores
      // values other than Intro and Outro.
      OnAnimationFinished((eAnimationList)animationId);
    }

    private void Awake()
    {
    }

    public void SetRankedTimerVisibility(bool isVisible)
    {
      _rankedTimer.SetActive(isVisible);
    }

    public void StartRankedTimer()
    {
      _rankedTimerValue = kRankedTimerMaxTime;
      
      SetRankedTimerValue(Mathf.RoundToInt(_rankedTimerValue));
      SetRankedTimerVisibility(true);
      
      // Starts the tick chain with the full 30 seconds. Offline, UpdateRankedTimer discards the
      // task at once, so the label just shows 30.
      UpdateRankedTimer(Mathf.RoundToInt(_rankedTimerValue));
    }

    public void StopRankedTimer()
    {
      _timerTask = null;
    }

    public void SetRankedTimerValue(int secondsRemaining)
    {
      _rankedTimerLabel.text = secondsRemaining.ToString();
    }

    private void UpdateRankedTimer(int secondsRemaining)
    {
      // Each call replaces any current task with a fresh sequence: wait one second, then tick.
      // Because the tick calls back here, this chain forms the repeating countdown.
      _timerTask = new TaskSequence(
        new TimerTask(kRankedTimerDeltaTime, true),
        new DelegateTask(() =>
        {
          OnRankedTimerTick();
        })
      );

      SetRankedTimerValue(secondsRemaining);

      // Peers are sent every displayed value. When not connected, the sequence just built is
      // dropped, so the countdown does not go on offline.
      if (MultiplayerManager.IsConnected)
      {
        ManagerSingleton<MultiplayerManager>.Instance.SendRPC(
          "RPC_ModifyLineup_UpdateRankedTimer",
          RPCMode.Others,
          secondsRemaining);
      }
      else
      {
        StopRankedTimer();
      }
    }

    private void OnRankedTimerTick()
    {
      // For example, the tick that brings 1 down to 0 takes the finished branch. A value of 2
      // drops to 1 and schedules another second.
      _rankedTimerValue--;

      if (_rankedTimerValue <= 0f)
      {
        // The task is cleared before the listeners run, so no later frame can tick it again.
        _timerTask = null;
        _rankedTimerValue = 0f;
        SetRankedTimerValue(0);
        OnTimerElapsed();

        // Any side still not ready is forced ready, so ReadyToAdvance can become true without
        // player input.
        ForceSideReady();

        if (MultiplayerManager.IsConnected)
        {
          ManagerSingleton<MultiplayerManager>.Instance.SendRPC(
            "RPC_ModifyLineup_UpdateRankedTimer",
            RPCMode.Others,
            0);

          ManagerSingleton<MultiplayerManager>.Instance.SendRPC(
            "RPC_ModifyLineup_RankedTimerFinished",
            RPCMode.Others);
        }
      }
      else
      {
        UpdateRankedTimer(Mathf.RoundToInt(_rankedTimerValue));
      }
    }

    public void ForceSideReady()
    {
      // Only the left side is forced here. The right side follows the opponent calls below.
      if (!_leftVariables.IsSideReady())
      {
        _leftVariables.ForceSideReady();
      }
    }

    public void ScrollBenchForOnlineOpponent(int direction)
    {
      // The right-hand panel is driven by these opponent methods, which are wrappers around its
      // own actions.
      _rightVariables.BenchScrollCount += direction;
    }

    public void FocusItemForOnlineOpponent(int highlightedIndex)
    {
      _rightVariables.SetFocusedItem(highlightedIndex);
    }

    public void SelectItemForOnlineOpponent()
    {
      _rightVariables.DoLineupSwap();
    }

    public void FieldingSwapForOnlineOpponent()
    {
      _rightVariables.DoFieldingSwap();
    }

    public void HandleBackPressForOnlineOpponent()
    {
      _rightVariables.HandleBackPressForOnlineOpponent();
    }

    public void SetSideReadyForOnlineOpponent()
    {
      _rightVariables.SetSideReady();
    }
  }

  // Container and logic for modify lineup/substitution main menu
  public class ModifyLineupView : UIScreenView
  {
    private ModifyLineupVariables _menuVariables = null;
    /// <summary>
    /// Set when Start is pressed with both sides ready, or by Advance. Hide reads it to choose
    /// between a screen wipe and a plain outro.
    /// </summary>
    private bool _goingIntoGame = false;

    public ModifyLineupView(
      UIScreenID uiScreenId,
      UnityEngine.Object prefab,
      GameObject destObj)
      : base(uiScreenId, prefab, destObj)
    {
    }

    protected override void Init()
    {
      base.Init();
    }

    public override void Show()
    {
      base.Show();

      SetCommonBackgroundVisibility(true);

      OnEntered();

      _goingIntoGame = false;

      // Added on each Show and removed when the outro ends, so each subscription is paired.
      _menuVariables.OnAnimationFinished += OnAnimationFinished;
      
      if (MultiplayerManager.IsConnected && MultiplayerManager.IsRankedGame && MultiplayerManager.IsHost)
      {
        // Removing before adding keeps the handler from being subscribed twice when the screen is
        // shown again.
        _menuVariables.OnTimerElapsed -= OnRankedTimerElapsed;
        _menuVariables.OnTimerElapsed += OnRankedTimerElapsed;
        // Only the host of a connected ranked game runs the countdown.
        StartRankedTimer();
      }
    }

    public override void Hide()
    {
      RemoveInputBackListener();
      RemoveInputSelectListener();
      RemoveInputGenericListener();
      UIScreenViewMgr.Instance.FocusController.Deactivate();

      // When going into the game, the prompt bar is hidden and the outro plays only after the wipe
      // closes. Otherwise the prompts are cleared and the outro plays at once. Either way,
      // base.Hide runs when the outro finishes.
      if (_goingIntoGame)
      {
        ManagerSingleton<PromptsManager>.Instance.HidePromptsBar();
        ManagerSingleton<BladeScreenWipe>.Instance.WipeScreenToStateWithDelay(
          0f,
          BladeScreenWipe.eWipeState.Closed,
          () => { PlayAnimation(_menuVariables.AnimationController, (int)ModifyLineupVariables.eAnimationList.Outro); });
      }
      else
      {
        ManagerSingleton<PromptsManager>.Instance.Clear();
        PlayAnimation(_menuVariables.AnimationController, (int)ModifyLineupVariables.eAnimationList.Outro);
      }
    }

    protected override void ResolveAssets()
    {
      _menuVariables = uiObject.GetComponent<ModifyLineupVariables>();
    }

    private void OnBackInput(bool isDown, Device device)
    {
      if (isDown && _menuVariables.OnBackInput(device))
      {
        // Leaves the screen only when the side panel reports that it handled the back press.
        OnBackSelected(null, true);
      }
    }

    private void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, Device device)
    {
      if (isDown)
      {
        _menuVariables.OnGenericInput(input, device);
        // Start is first passed to the side, then advances only if both teams are ready. It is
        // checked for any device, including one with no side.
        if (input == UIFocusController.GenericInputs.Start)
        {
          if (_menuVariables.ReadyToAdvance)
          {
            _goingIntoGame = true;
            OnContinueSelected(null);
          }
        }
      }
    }

    public override void Destroy()
    {
      Reset(); // Removal of our primary input listeners

      _menuVariables.Destroy();
      _menuVariables = null;
      base.Destroy();
    }

    public void SaveLineupsForGame()
    {
      _menuVariables.SaveLineupsForGame();
    }

    private void OnAnimationFinished(ModifyLineupVariables.eAnimationList clip)
    {
      switch (clip)
      {
        case ModifyLineupVariables.eAnimationList.Outro:
          // Unsubscribes before hiding so a later Show can add the handler again cleanly.
          _menuVariables.OnAnimationFinished -= OnAnimationFinished;
          base.Hide();
          OnLeft();
          break;

        case ModifyLineupVariables.eAnimationList.Intro:
          // Focus and input listeners are turned on only after the intro, so input during the
          // intro is not handled.
          UIScreenViewMgr.Instance.FocusController.Activate();
          AddInputBackListener(OnBackInput);
          AddInputGenericListener(OnGenericInput);

          _menuVariables.LeftVariables.EnableScrollLists();
          _menuVariables.RightVariables.EnableScrollLists();
          
          // An AI opponent is marked ready at once, so a human needs only their own side ready.
          if (_menuVariables.RightVariables.SideDevice == Device.Ai)
          {
            _menuVariables.RightVariables.SetSideReady();
          }
          break;

        default:
          break;
      }
    }

    public void StartRankedTimer()
    {
      _menuVariables.StartRankedTimer();
    }

    public void StopRankedTimer()
    {
      _menuVariables.StopRankedTimer();
    }

    public void SetRankedTimerValue(int secondsRemaining)
    {
      // Shows the timer before writing the value, so any value update also reveals it.
      _menuVariables.SetRankedTimerVisibility(true);
      _menuVariables.SetRankedTimerValue(secondsRemaining);
    }

    public void OnRankedTimerElapsed()
    {
      DispatchEvent(UIEventID.eClosePopups, this);
    }

    public void OnRankedTimerFinished()
    {
      GameFramework.debug.Log.Network("ModifyLineupView.OnRankedTimerFinished");

      DispatchEvent(UIEventID.eClosePopups, this);

      // Forces the left side ready before the check, so the only thing that can stop advancing is
      // the right side not being ready.
      _menuVariables.ForceSideReady();

      GameFramework.debug.Log.Network("ModifyLineupView.OnRankedTimerFinished, is ready to advance?: " + _menuVariables.ReadyToAdvance);

      if (_menuVariables.ReadyToAdvance)
      {
        // Tells the other peers to advance, then advances locally.
        ManagerSingleton<MultiplayerManager>.Instance
          .GetComponent<NetworkView>()
          .RPC(
            "RPC_ModifyLineup_Advance",
            RPCMode.Others);

        Advance();
      }
    }

    public void DisplayPopupSessionTerminated(bool terminatedByHost)
    {
      DispatchEvent(UIEventID.eOnlineWarningPopup, this);

      if (MultiplayerManager.IsConnected)
      {
        // Records the disconnection status before the connection teardown starts.
        ManagerSingleton<GlobalData>.Instance.DisconnectionStatus = GlobalData.eDisconnectionStatus.RequestedByHost;
        ManagerSingleton<MultiplayerManager>.Instance.StartDestroyConnection();
      }
    }

    public void Advance()
    {
      _goingIntoGame = true;

      OnContinueSelected(null);
    }

    public void ScrollBenchForOnlineOpponent(int direction)
    {
      _menuVariables.ScrollBenchForOnlineOpponent(direction);
    }

    public void FocusItemForOnlineOpponent(int highlightedIndex)
    {
      _menuVariables.FocusItemForOnlineOpponent(highlightedIndex);
    }

    public void SelectItemForOnlineOpponent()
    {
      _menuVariables.SelectItemForOnlineOpponent();
    }

    public void FieldingSwapForOnlineOpponent()
    {
      _menuVariables.FieldingSwapForOnlineOpponent();
    }

    public void HandleBackPressForOnlineOpponent()
    {
      _menuVariables.HandleBackPressForOnlineOpponent();
    }

    public void SetSideReadyForOnlineOpponent()
    {
      _menuVariables.SetSideReadyForOnlineOpponent();
    }
  }
}
