/*
 * Drives a two-panel substitution menu: each panel shows either a pitcher-of-the-day card or a
 * scrollable player list for one input device, including the computer side. Show resets state and
 * waits on a ShowMenu multiplayer barrier before playing the intro. Input is wired only after both
 * the intro has finished and a creation call (CompleteCreation or SetPitcherOfDayInitialFocus) has
 * run, and then only after another barrier. Hide plays the outro, waits on a HideMenu barrier
 * unless SkipMultiplayerBarriers is set, and then tears down prompts. In Friendly and Ranked
 * modes, focus, selection and close actions are mirrored to the other side by RPC.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GameFramework;
using Game.EventData;

namespace Game
{
	public class PlayerSubstitutionView : UIScreenView
	{
		// Data
		private PlayerSubstitutionVariables _menuVariables;
		/// <summary>
		/// One UIScrollList per device built by SetAISelectionMenu; Reset, AutoSelectFrame and the
		/// friendly-mode lookups all work through this map, and a device with no entry makes the
		/// indexer-based lookups throw KeyNotFoundException.
		/// </summary>
		private Dictionary<Device, UIScrollList<PlayerSubstitutionData>> _substitutionCollection;
		private Dictionary<Device, UIScrollBar> _substitutionScrollBarCollection;

		/// <summary>
		/// Per device, one row per renderer, each row holding a single button, so the focus
		/// controller navigates the list vertically.
		/// </summary>
		private Dictionary<Device, List<List<GameObject>>> _substitutionNavCollection;
		/// <summary>
		/// Its Count picks the panel for the next SetPitcherOfDay call, so the order of those calls
		/// decides which panel each device gets.
		/// </summary>
		private Dictionary<Device, PlayerData> _pitcherOfDayCollection;

		private List<ButtonPrompt> _buttonPrompts = null;

		// Selection AI Variables
		private PlayerSubstitutionData _autoSelectPlayer = null;
		/// <summary>
		/// Position in the AI scroll list that AutoSelectFrame is currently focusing; it advances
		/// one entry per call until it reaches _autoSelectPlayer.
		/// </summary>
		private int _selectedPlayerIndexForAI = 0;

		//panel movement
		private Vector3[] kPanelOffsetWhenCentered = new Vector3[]{new Vector3(-11.9f, 0.0f, 0.0f), new Vector3(224.0f, 0.0f, 0.0f)};
		/// <summary>
		/// Read before a panel is moved; the panel's x is then set to 0 and
		/// kPanelOffsetWhenCentered[panelIndex] is added, giving x = -11.9 for panel 0 and x = 224
		/// for panel 1.
		/// </summary>
		private Vector3 _originalLeftPanelPosition;

		/// <summary>
		/// Lists longer than this show a scrollbar; it also sets the scroll list's visible window
		/// and the scrollbar step math.
		/// </summary>
		private static readonly int _kMaxNumberOfVisibleItems = 4;
		private static readonly int _kScrollbarMinStep = 1;

		/// <summary>
		/// While this is Ai, OnGenericInput and OnSelectInput ignore every input and SetPrompts
		/// shows its prompts as unusable.
		/// </summary>
		private Device _drivingDevice = Device.Ai;
		private PlayerSubtitutionType _substitutionType;
		private Device _substitutionInitiator; //this is used to prevent the user from seeing his substitution menu to overlay the user vs user

		/// <summary>
		/// Tracks whether the speech back handler is subscribed, so SetBackInput only adds or
		/// removes it on a real change.
		/// </summary>
		private bool _backInputActive = false;
		private bool _forfeitInputActive = false;
		/// <summary>
		/// Both flags must be true before ActivateInputs opens the input barrier; Reset clears them
		/// for each Show.
		/// </summary>
		private bool _introAnimFinished = false;
		private bool _menuCreated = false;
		private bool _skipMultiplayerBarriers = false;
		/// <summary>
		/// Show resets this to false, so a caller wanting to bypass the HideMenu barrier must set
		/// it after Show and before the outro ends.
		/// </summary>
		public bool SkipMultiplayerBarriers {
			get {
				return _skipMultiplayerBarriers;
			}
			set {
				_skipMultiplayerBarriers = value;
			}
		}

		public Device DrivingDevice {
			get {
				return _drivingDevice;
			}
			set {
				_drivingDevice = value;
			}
		}

		/// <summary>
		/// True once the defense lineup has lost its last pitcher; back input is then ignored and
		/// no Back prompt is added, so a replacement must be picked.
		/// </summary>
		public bool IsForcedSubstitution {
			get {
				return ManagerSingleton<BallGameModel>.Instance.GetDefenseLineup().LastPitcherRemoved == true;
			}
		}

		public bool IsObserver = false;
		private bool IsMultiplayer {
			get {
				return ManagerSingleton<GlobalData>.Instance.GameSetup.IsMultiplayer;
			}
		}

		//--------------------------------- Initialization -----------------------------
#region Initialization
		public PlayerSubstitutionView(UIScreenID uiScreenId, UnityEngine.Object prefab, GameObject destObj) : base (uiScreenId, prefab, destObj) 
		{
			// Subscribes the speech back handler once at construction; later calls with the same
			// value do nothing.
			SetBackInput(true);
		}

		/// <summary>
		/// Prompts list is recreated here; SetPrompts and SetForfeitPromptEnable rely on it, and
		/// Hide sets it back to null.
		/// </summary>
		public override void Show()
		{
			base.Show();
			_skipMultiplayerBarriers = false;
			_buttonPrompts = new List<ButtonPrompt>();
			Reset();

			MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.ShowMenu, _OnShowBarrier);
		}

		/// <summary>
		/// Runs once every participant reaches the ShowMenu barrier; the intro's finish event then
		/// marks the intro done and tries to enable input.
		/// </summary>
		private void _OnShowBarrier(object unused) {
			PlayScreenAnimation(PlayerSubstitutionVariables.eAnimationControllerType.FrontPanel, PlayerSubstitutionVariables.eAnimationList.Intro);
			OnEntered();
		}

		/// <summary>
		/// Inputs are removed first so nothing can be selected during the outro. An active menu
		/// takes the animated route through OnAnimationFinished(Outro); an inactive one is torn
		/// down at once without waiting on any barrier.
		/// </summary>
		public override void Hide()
		{
			DeactivateInputs();
			
			// In scoreboard camera mode the object is deactivated so the outro is skipped and the
			// immediate teardown branch below runs.
			if( ManagerSingleton<CameraManager>.Instance.CurrentMode == CameraMode.Scoreboard )
			{
				uiObject.SetActive( false );
			}
			
			if( uiObject.activeSelf )
			{
				PlayScreenAnimation(PlayerSubstitutionVariables.eAnimationControllerType.FrontPanel, PlayerSubstitutionVariables.eAnimationList.Outro);
			}
			else
			{
				base.Hide();
				
				OnLeft();
				
				if(_buttonPrompts != null)
				{
					_buttonPrompts.Clear();
				}
				
				_buttonPrompts = null;
				ManagerSingleton<PromptsManager>.Instance.Clear();
			}
		}

		public void DeactivateInputs() {
			RemoveInputSelectListener();
			GlobalSpeechHelper.onBack -= OnSpeechBackEvent;
			RemoveInputGenericListener();
		}

		/// <summary>
		/// When the requested controller is absent or null, the finish callback runs synchronously,
		/// so the intro or outro flow still completes with no animation.
		/// </summary>
		private void PlayScreenAnimation(PlayerSubstitutionVariables.eAnimationControllerType controllerType, PlayerSubstitutionVariables.eAnimationList animationType)
		{
			int animationControllerIndex = (int)controllerType;
			int animationTypeIndex = (int)animationType;
			if(_menuVariables.AnimationController != null && 
			   _menuVariables.AnimationController.Length > animationControllerIndex && 
			   _menuVariables.AnimationController[animationControllerIndex] != null)
			{
				PlayAnimation(_menuVariables.AnimationController[animationControllerIndex], animationTypeIndex);
			}
			else
			{
				OnAnimationFinished(animationType);
			}
		}

		/// <summary>
		/// Only Intro and Outro have follow-up steps; Initial and any other clip finish silently.
		/// </summary>
		private void OnAnimationFinished(PlayerSubstitutionVariables.eAnimationList clip)
		{
			switch(clip)
			{
				case PlayerSubstitutionVariables.eAnimationList.Intro:
					_introAnimFinished = true;
					ActivateInputs();
					break;
				case PlayerSubstitutionVariables.eAnimationList.Outro:
					// Returns the front panel to its starting pose so the next Show begins from
					// it; scroll lists stop reporting events during the hide.
					PlayScreenAnimation(PlayerSubstitutionVariables.eAnimationControllerType.FrontPanel, PlayerSubstitutionVariables.eAnimationList.Initial);
					RemoveAllScrollListListeners();
					// With barriers skipped the teardown runs immediately on this side without
					// waiting for the remote player.
					if (!_skipMultiplayerBarriers) {
						MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.HideMenu, _OnOutroAnimationDoneBarrier);
					}
					else {
						_OnOutroAnimationDoneBarrier(null);
					}
					break;
			}
		}

		/// <summary>
		/// Final step of the animated hide; unlike the immediate branch in Hide, it also hides the
		/// prompts bar.
		/// </summary>
		private void _OnOutroAnimationDoneBarrier(object unused) {
			base.Hide();
			
			OnLeft();
			
			if(_buttonPrompts != null)
			{
				_buttonPrompts.Clear();
			}

			_buttonPrompts = null;
			ManagerSingleton<PromptsManager>.Instance.Clear();
			ManagerSingleton<PromptsManager>.Instance.HidePromptsBar();
		}

		/// <summary>
		/// Called by both the intro finish and the creation calls; whichever arrives second passes
		/// the check, so the two may happen in either order.
		/// </summary>
		private void ActivateInputs() {
			if (_introAnimFinished && _menuCreated) {
				MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.InitializeMenuInput, _OnActivateInputsBarrier);
			}
		}

		/// <summary>
		/// Each device with at least one row gets initial focus before listeners attach and the
		/// focus controller activates.
		/// </summary>
		private void _OnActivateInputsBarrier(object unused) {
			foreach(KeyValuePair<Device, List<List<GameObject>>> i_pair in _substitutionNavCollection) 
			{
				List<List<GameObject>> substitutionNav = i_pair.Value;
				Device deviceInit = i_pair.Key;
				if(substitutionNav.Count > 0)
				{
					// The AI side starts on its cursor row so AutoSelectFrame's first step begins
					// from that position; human devices start at the top row.
					if(deviceInit == Device.Ai)
					{
						UIScreenViewMgr.Instance.FocusController.SetFocus(substitutionNav[_selectedPlayerIndexForAI][0].gameObject, deviceInit, true);
					}
					else
					{
						UIScreenViewMgr.Instance.FocusController.SetFocus(substitutionNav[0][0].gameObject, deviceInit, true);
					}
				}
			}
			
			AddInputSelectListener(OnSelectInput);
			AddInputGenericListener(OnGenericInput);
			
			UIScreenViewMgr.Instance.FocusController.Activate();
		}

		protected override void Init()
		{
			base.Init();
			
			_substitutionCollection = new Dictionary<Device, UIScrollList<PlayerSubstitutionData>>();
			_substitutionScrollBarCollection = new Dictionary<Device, UIScrollBar>();
			_substitutionNavCollection = new Dictionary<Device, List<List<GameObject>>>();
			_pitcherOfDayCollection = new Dictionary<Device, PlayerData>();
		}

		/// <summary>
		/// Relies on _menuVariables from ResolveAssets and the dictionaries from Init. Loops over
		/// exactly two panels, so the panel array must hold at least two entries.
		/// </summary>
		protected override void Reset()
		{
			base.Reset();
			
			for(int panelCount = 0; panelCount < 2; ++panelCount)
			{
				_menuVariables.PlayerSubstitutionPanel[panelCount].Panel.SetActive(false);
				_menuVariables.PlayerSubstitutionPanel[panelCount].PitcherOfTheDayView.SetActive(false);
				_menuVariables.PlayerSubstitutionPanel[panelCount].PlayerSelectView.SetActive(false);
			}
			
			_menuVariables.SelectionButton.SetActive(false);
			
			// Each list is unhooked and reset before the maps are cleared, so no scroll events
			// reach this view after Reset.
			foreach (Device i_device in _substitutionCollection.Keys)
			{
				ResetPlayerSelectionMenu(i_device);
			}
			
			_substitutionCollection.Clear();
			_substitutionScrollBarCollection.Clear();
			_substitutionNavCollection.Clear();
			_pitcherOfDayCollection.Clear();
			
			_introAnimFinished = false;
			_menuCreated = false;
		}


        protected override void ResolveAssets()
        {
            base.ResolveAssets();

            _menuVariables = uiObject.GetComponent<PlayerSubstitutionVariables>();
            Transform selectionPanel = uiObject.transform.FindChild("PlayerSubstitutionFrontPanel");
			_menuVariables.OnAnimationFinished += OnAnimationFinished;
        }

		/// <summary>
		/// Reset runs while the dictionaries still exist; they are nulled only afterward, together
		/// with the animation callback removal.
		/// </summary>
		public override void Destroy()
		{
			Reset();
			_menuVariables.OnAnimationFinished -= OnAnimationFinished;

			_menuVariables = null;
			_substitutionCollection = null;
			_substitutionScrollBarCollection = null;
			_substitutionNavCollection = null;
			_pitcherOfDayCollection = null;

			base.Destroy();
		}
#endregion Initialization
		
		protected override void OnSpeechBackEvent() {
			
		}

		/// <summary>
		/// Back is handled through the base view first, then in Friendly and Ranked the remote side
		/// is told to close its copy of the menu.
		/// </summary>
		private void NavigateBack(Device device)
		{
			//avoid audio double trigger
			SetBackInput(false);
			OnBackSelected(null, true);
			
			//friendly multiplayer
			if(ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Friendly || ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Ranked)
			{
				OnClosePlayerSubstitutionMenuInFriendlyMode(device);
			}
		}



		/// <summary>
		/// Checks run in order and each match returns. Because LeftBumper or Back from
		/// PrimaryDevice returns early, the observer quit below is reached only from another device
		/// or during a forced substitution.
		/// </summary>
		protected void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, Device device)
		{
			if (isDown && _drivingDevice != Device.Ai)
			{
				if((input == UIFocusController.GenericInputs.LeftBumper || input == UIFocusController.GenericInputs.Back) && device == PrimaryDevice && !IsForcedSubstitution)
				{
					if (_backInputActive)
					{
						NavigateBack(device);
					}
					// Returns even when back input is inactive, so a disabled Back never falls
					// through to the quit or forfeit rules.
					return;
				}
				
				// Observer Back quits only while no forfeit prompt is shown; with the forfeit
				// prompt up, Action1 forfeits instead.
				if (input == UIFocusController.GenericInputs.Back && IsObserver && !_forfeitInputActive)
				{
					DispatchEvent(UIEventID.eNavQuit, device);
					return;
				} 
				
				if (_forfeitInputActive && input == UIFocusController.GenericInputs.Action1 && isDown && IsObserver)
				{
					DispatchEvent(UIEventID.eForfeitRankedMatch, device);
					NavigateBack(device);
					return;
				}
				
				if (input == UIFocusController.GenericInputs.Action1 && isDown && !IsObserver)
				{
					DispatchEvent(UIEventID.eGotoFullSubstitutions, device);
					return;
				}
			}
		}
		
		/// <summary>
		/// Continue only comes from the current offense or defense user's device on key down, and
		/// never while the AI drives the menu.
		/// </summary>
		protected void OnSelectInput(bool isDown, Device device)
		{
			GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;
			
			if (isDown)
			{
				if(gameSetup.GetUserDefense().Device == device || gameSetup.GetUserOffense().Device == device)
				{
					if (_drivingDevice != Device.Ai)
					{
						OnContinueSelected(null);
					}
				}
			}
		}

		//--------------------------------- Text Setters -----------------------------
#region Settters
		public void SetBackInput(bool isActive)
		{
			// Guarding on a real change keeps the speech handler from being added twice or removed
			// when not present.
			if(_backInputActive != isActive)
			{
				_backInputActive = isActive;
				if (isActive)
				{
					GlobalSpeechHelper.onBack += OnSpeechBackEvent;
				} else {
					GlobalSpeechHelper.onBack -= OnSpeechBackEvent;
				}
			}
		}

		public void SetScreenTitle(string title)
		{
            _menuVariables.ScreenTitle.text = title;
		}

		public void SetCurrentDateVisibility(bool isVisible)
		{
			_menuVariables.DayContainer.SetActive(isVisible);
		}

		public void SetCurrentDate(string date)
		{
			_menuVariables.Day.text = date;
		}

		/// <summary>
		/// Panel choice comes from how many pitchers are stored, not from the device: the first
		/// call fills panel 0 and stores one entry, the next fills panel 1. Calling again for an
		/// already stored device overwrites its entry without raising Count.
		/// </summary>
		public void SetPitcherOfDay(Device device, eTeam team, PlayerData data, eRosterType rosterType)
		{
			int panelIndex = _pitcherOfDayCollection.Count;
			_menuVariables.PlayerSubstitutionPanel[panelIndex].PitcherOfTheDayView.SetActive(true);
			SetPlayerSelectionPanel(panelIndex, device, team);

			_menuVariables.PlayerSubstitutionPanel[panelIndex].PitcherOfTheDayRenderer.SetData(new PitcherOfDayRenderer.PitcherOfTheDayInfo(data, rosterType));
			_menuVariables.PlayerSubstitutionPanel[panelIndex].PitcherOfTheDayRenderer.SetTeamData(team);

			_pitcherOfDayCollection[device] = data;
		}

		/// <summary>
		/// Marks the menu as created for the pitcher-of-the-day layout, the counterpart of
		/// CompleteCreation for player lists.
		/// </summary>
		public void SetPitcherOfDayInitialFocus()
		{
			_menuCreated = true;
			ActivateInputs();
		}

		/// <summary>
		/// Builds a swipe grid of renderers for playingUser's panel. No entry is added to the
		/// per-device dictionaries, so Reset, focus setup and friendly lookups do not see these
		/// renderers.
		/// </summary>
		public void SetUserSelectionMenu(PlayingUser playingUser, Device device, eTeam team, List<PlayerSubstitutionData> data)
		{
			int panelIndex = (int)playingUser;
			_menuVariables.PlayerSubstitutionPanel[panelIndex].PlayerSelectView.SetActive(true);
			SetPlayerSelectionPanel(panelIndex, device, team);

			UIGrid grid = _menuVariables.PlayerSubstitutionPanel[panelIndex].SwipeMenu.GetComponent<UIGrid>();
			for (int i = 0; i < data.Count; i++) {
				GameObject go = NGUITools.AddChild(grid.gameObject, _menuVariables.RendererPrefab);
				UIPlayerSubstitutionRenderer renderer = go.GetComponent<UIPlayerSubstitutionRenderer>();
				renderer.SetData(data[i]);
			}
			
			// Reposition the grid, so the current active element is centered
			grid.Reposition();
			
			// Get the scroll view component
			UIScrollView scrollView = _menuVariables.PlayerSubstitutionPanel[panelIndex].SwipeMenu.GetComponent<UIScrollView>();

			// Listen to events for hiding/ muting selection when list is moving out of view
			scrollView.onStoppedMoving = () => {
				// After scrolling stops, off-screen renderers lose focus; if the current selection
				// went off-screen it is cleared and the highlight hidden.
				foreach (Transform child in scrollView.transform) {
					UIWidget widget = child.gameObject.GetComponent<UIWidget>();
					
					// If widget is out of scrollview list
					if (widget != null && !widget.isVisible) {
						child.gameObject.GetComponent<UIPlayerSubstitutionRenderer>().ForceUnfocus();
						if (selectedPlayer != null && child.gameObject == selectedPlayer.gameObject) {
							selectedPlayer = null;
							UpdateSelectedHighlight(false);
						}
					}
				}
			};

			// Setup our scrollbar when everything has settled
			_menuVariables.StartCoroutine(InitializeScrollBar(scrollView));

			_menuVariables.SelectionButton.SetActive(true);
			UpdateSelectedHighlight(false);
		}

		/// <summary>
		/// Waits two frames and then the end of a third so the grid's layout has settled before the
		/// scroll view is reset; it is started on the PlayerSubstitutionVariables component.
		/// </summary>
		private IEnumerator InitializeScrollBar(UIScrollView sview) {
			yield return null;
			yield return null;
			yield return new WaitForEndOfFrame();
			sview.ResetPosition();
		}

		/// <summary>
		/// Builds a focusable scroll list for any device. Only for Device.Ai does it record
		/// wantedPlayer, which must then be non-null, and set the AutoSelectFrame starting cursor.
		/// </summary>
		public void SetAISelectionMenu(PlayingUser playingUser, Device device, eTeam team, List<PlayerSubstitutionData> data, PlayerSubstitutionData wantedPlayer = null)
		{
			int panelIndex = (int)playingUser;	
			if(device == Device.Ai )
			{
				_autoSelectPlayer = wantedPlayer;
				int index = 0;
				// The loop does not stop at a match, so with duplicate PlayerIndex values the last
				// match wins; with no match index stays 0.
				for(int i = 0; i < data.Count; ++i)
				{
					if(data[i].PlayerIndex == wantedPlayer.PlayerIndex)
					{
						index = i;
					}
				}
				// When the wanted player sits at list index 0 and the list has more than one
				// entry, the AI cursor starts at 1, otherwise at 0. AutoSelectFrame then steps
				// through the list before pressing, so the computer's pick visibly scrolls.
				_selectedPlayerIndexForAI = (index != 0 || data.Count < 2)? 0 : 1;
			}

			// Clears any list this device already had so its old listener and focus group do not
			// survive the rebuild.
			ResetPlayerSelectionMenu(device);

			_menuVariables.PlayerSubstitutionPanel[panelIndex].PlayerSelectView.SetActive(true);
			SetPlayerSelectionPanel(panelIndex, device, team);

			MenuProperties menuNav = GetMenuproperties(panelIndex);
			UIScrollList<PlayerSubstitutionData> scrollList = new UIScrollList<PlayerSubstitutionData>(_menuVariables.PlayerSubstitutionPanel[panelIndex].MenuContainer, 
			                                                                                           _menuVariables.RendererPrefab, _kMaxNumberOfVisibleItems, 
			                                                                                           menuNav.DeltaBetweenButtons, false);
			_substitutionCollection[device] = scrollList;
			
			scrollList.SetData(data);
			scrollList.OnScrollListEvent += OnScrollListEvent;
			scrollList.SetSelectedIndex(0);
			
			UIScrollBar scrollbar = _menuVariables.PlayerSubstitutionPanel[panelIndex].ScrollBar;
			// Example: 7 entries give numberOfSteps 7 - 4 + 1 = 4 and barSize 0.25; 4 or fewer
			// entries hide the scrollbar.
			if(data.Count > _kMaxNumberOfVisibleItems)
			{
				scrollbar.gameObject.SetActive(true);
				scrollbar.fillDirection = UIProgressBar.FillDirection.TopToBottom;
				scrollbar.numberOfSteps = data.Count - _kMaxNumberOfVisibleItems + _kScrollbarMinStep;
				scrollbar.barSize = scrollbar.numberOfSteps == 0?  1.0f : 1.0f / scrollbar.numberOfSteps;
			}
			else
			{
				scrollbar.gameObject.SetActive(false);
			}
			_substitutionScrollBarCollection[device] = scrollbar;
			
			//focus
			_substitutionNavCollection[device] = new List<List<GameObject>>();
			// Renderers holds only the visible items, so the focus grid covers those rows, not
			// every data entry.
			for(int rendererCount = 0; rendererCount < scrollList.Renderers.Count; ++rendererCount)
			{
				_substitutionNavCollection[device].Add(new List<GameObject>(){scrollList.Renderers[rendererCount].gameObject});
			}
			
			UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_substitutionNavCollection[device], device, UINavigation.eLoopType.None, UISound.SoundEvent.eGeneric, true);
	
			// Panel 0 is always centred; panel 1 is centred only when the substitution is not
			// DoublePitcher and the AI started it, otherwise it is hidden.
			if(panelIndex == 0 || 
			   (_substitutionType != PlayerSubtitutionType.DoublePitcher && _substitutionInitiator == Device.Ai)){
				_originalLeftPanelPosition = _menuVariables.PlayerSubstitutionPanel[panelIndex].Panel.transform.localPosition;
				Vector3 newPos = _originalLeftPanelPosition;
				newPos.x = 0.0f;
				_menuVariables.PlayerSubstitutionPanel[panelIndex].Panel.transform.localPosition = (newPos + kPanelOffsetWhenCentered[panelIndex]);
			}
			else {
				_menuVariables.PlayerSubstitutionPanel[panelIndex].Panel.SetActive(false);
			}
		}

		/// <summary>
		/// Marks the player lists as built; input is activated here if the intro has already
		/// finished.
		/// </summary>
		public void CompleteCreation(){
			_menuCreated = true;
			ActivateInputs();
		}
		
		/// <summary>
		/// Maps a roster PlayerIndex back to its renderer by scanning the data; returns null when
		/// no entry has that index.
		/// </summary>
		private GameObject GetButtonFromIndex( Device device, int playerIndex )
		{
			UIScrollList<PlayerSubstitutionData> scrollList = _substitutionCollection[device];
			for (int player = 0; player < scrollList.Data.Count; ++player) 
			{
				if(scrollList.Data[player].PlayerIndex == playerIndex) {
					return scrollList.Renderers[player].gameObject;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Reverse of GetButtonFromIndex: finds the renderer's position and returns its
		/// PlayerIndex, or -1 if the button is not in this device's list.
		/// </summary>
		public int GetPlayerIdFromButton( Device device, GameObject btn )
		{
			UIScrollList<PlayerSubstitutionData> scrollList = _substitutionCollection[device];
			for (int player = 0; player < scrollList.Data.Count; ++player) 
			{
				if(scrollList.Renderers[player].gameObject == btn) {
					return scrollList.Data[player].PlayerIndex;
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Always takes the InitialSelection entry, index 0, of the panel's MenuProps array.
		/// </summary>
		private MenuProperties GetMenuproperties(int panelId)
		{
			MenuProperties[] menuPropCollection = _menuVariables.PlayerSubstitutionPanel[panelId].MenuProps;
			return (menuPropCollection)[(int)MobileInputLayout.InitialSelection];
		}

		/// <summary>
		/// Adds prompts for the mode: DoublePitcher gets one A prompt, Start Game in Franchise or
		/// Postseason, else Select. Pitcher and Batter give a non-observer X plus Back when not in
		/// scoreboard mode and not forced; an observer gets Quit. Call only between Show and Hide.
		/// </summary>
		public void SetPrompts(PlayerSubtitutionType substitutionType, bool isObserver)
		{
            switch (substitutionType)
            {
                case PlayerSubtitutionType.DoublePitcher:
                    if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Franchise || ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Postseason)
                    {
                        _buttonPrompts.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eA_Button, UILocalization.kPromptStartGame));
                    }
                    else
                    {
                        _buttonPrompts.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eA_Button, UILocalization.kPromptSelect));
                    }
                    break;
                case PlayerSubtitutionType.Pitcher:
                case PlayerSubtitutionType.Batter:
				
			        if (!isObserver) {
				        _buttonPrompts.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eX_Button, UILocalization.kFullSubsLabel));
				        if (ManagerSingleton<CameraManager>.Instance.CurrentMode != CameraMode.Scoreboard && !IsForcedSubstitution) {
					        _buttonPrompts.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eB_Button, UILocalization.kPromptBack));
				        }
			        } else {
				        _buttonPrompts.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eB_Button, UILocalization.kPromptQuit));
			        }

                    break;
            }
			ManagerSingleton<PromptsManager>.Instance.Set(_buttonPrompts);
			
			// When the AI drives, the prompts stay visible but all three buttons are marked
			// unusable.
			if(_drivingDevice == Device.Ai)
			{
				ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eA_Button, false);
				ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eB_Button, false);
				ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eX_Button, false);
			}
		}

		/// <summary>
		/// Replaces every prompt with a single A Forfeit or B Quit prompt; the flag is stored even
		/// when there is no prompt list, and OnGenericInput uses it to choose quit or forfeit.
		/// </summary>
		public void SetForfeitPromptEnable(bool isEnabled)
		{
			if(_buttonPrompts != null)
			{
				_buttonPrompts.Clear();
				if(isEnabled)
				{
					_buttonPrompts.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eA_Button, UILocalization.kPromptForfeitOpponent));
				}else
				{
					_buttonPrompts.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eB_Button, UILocalization.kPromptQuit));
				}
				
				ManagerSingleton<PromptsManager>.Instance.Set(_buttonPrompts);
			}
			_forfeitInputActive = isEnabled;
		}
		
		public void SetSubstitutionType(PlayerSubtitutionType substitutionType, Device user)
		{
			_substitutionType = substitutionType;
			_substitutionInitiator = user;
		}
		
		private void SetPlayerTag(int panelId, Device device)
		{
			string player;
			switch(device)
			{
				case Device.Ai:
					player = UILocalization.kCPUName;
					break;
				case Device.LocalUserCount:
					player = ManagerSingleton<GlobalData>.Instance.GameSetup.OpponentGamerTag;
					break;
				default:
					player = MenuComponent.GetDeviceName(device);
					break;
			}
			
            player = string.Empty;
			_menuVariables.PlayerSubstitutionPanel[panelId].PlayerName.text = player;
		}
		
		/// <summary>
		/// Shows the panel and applies the team's logo, taken from TeamLogoTextures at the team
		/// info Id, and the team colour.
		/// </summary>
		private void SetPlayerSelectionPanel(int panelId, Device device, eTeam team)
		{
			_menuVariables.PlayerSubstitutionPanel[panelId].Panel.SetActive(true);
			SetPlayerTag(panelId, device);
			
			_menuVariables.PlayerSubstitutionPanel[panelId].TeamLogo.mainTexture = ManagerSingleton<UITextureManager>.Instance.TeamLogoTextures[(int)ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team).Id];
			_menuVariables.PlayerSubstitutionPanel[panelId].TeamColor.color = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team).Color;
		}

		/// <summary>
		/// Clears focus for the device and drops its focus group so it can no longer navigate the
		/// list.
		/// </summary>
		public void DisableMenuNavigation(Device device)
		{
			UIScreenViewMgr.Instance.FocusController.SetFocus(null, device, true);
			UIScreenViewMgr.Instance.FocusController.ResetFocusGroup(device);
		}
		
		/// <summary>
		/// Moves the list's selection and then runs the same path as a list ItemSelected event,
		/// including the friendly-mode RPC.
		/// </summary>
		public void SetPlayerSelection(Device device, int playerIndex)
		{
			var scrollList = _substitutionCollection[device];
			scrollList.SetSelectedIndex(playerIndex);

			OnScrollListEvent(eScrollListEvents.ItemSelected, scrollList, device, playerIndex);
		}

		/// <summary>
		/// Here obj is the position in the device's scroll list, used directly as an index into
		/// Renderers.
		/// </summary>
		protected void OnScrollListEvent(eScrollListEvents scrollListEvent, UIScrollList<PlayerSubstitutionData> scrollList, Device device, object obj)
		{
			switch(scrollListEvent)
			{
				case eScrollListEvents.ItemSelected:
					selectedPlayer = (_substitutionCollection[device].Renderers[(int)obj]) as UIPlayerSubstitutionRenderer;
					// The selection is reported with the device whose list it came from, so
					// the event carries that device.
					PlayerSelected(device);
					
					break;

				case eScrollListEvents.ItemFocused:
					if(ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Friendly || ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Ranked)
					{
						OnPlayerHoverInFriendlyMode(device, (int)obj);
					}
					// Maps focus position to scrollbar value: with 7 entries (4 steps), position 6
					// gives (6 - 4 + 1) / (4 - 1) = 1.0 and position 3 gives 0.
					_substitutionScrollBarCollection[device].value = (float)((int)obj - _kMaxNumberOfVisibleItems + 1) /	// We don't adjust quite far enough out
																	 (float)(_substitutionScrollBarCollection[device].numberOfSteps - _kScrollbarMinStep);
					break;
			}
		}

		/// <summary>
		/// Only Available players get the highlight and highlight sound; focusing a different
		/// renderer first forces the old one out of focus.
		/// </summary>
		public void SetFocusedPlayer(UIPlayerSubstitutionRenderer focusedPlayer) {
			if (selectedPlayer != null && selectedPlayer != focusedPlayer) {
				selectedPlayer.ForceUnfocus();
			}

			selectedPlayer = focusedPlayer;
			bool showHighlight = selectedPlayer != null && selectedPlayer.Data.State == PlayerSubstitutionData.ePlayerState.Available;
			UpdateSelectedHighlight(showHighlight);
			if (showHighlight) {
				UISound.Play(UISound.SoundType.eHighlight, UISound.SoundEvent.eGeneric, true);
			}
		}

		/// <summary>
		/// Unavailable or missing selections only play the error sound and dispatch nothing.
		/// </summary>
		public void PlayerSelected(Device device = Device.UnityInputDevice1)
		{
			if(selectedPlayer != null && selectedPlayer.Data.State == PlayerSubstitutionData.ePlayerState.Available)
			{
				selectedPlayer.Selected = true;
				
				if(ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Friendly || ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Ranked)
				{
					OnPlayerSelectionInFriendlyMode(device, selectedPlayer.Data.PlayerIndex);
				}
				
				ItemSelectionData eventData = new ItemSelectionData(device, selectedPlayer.Data);
				DispatchEvent(UIEventID.eItemSelection, eventData);
				// In DoublePitcher only the main user's pick plays the select sound; other
				// substitution types always play it.
				if(_substitutionType != PlayerSubtitutionType.DoublePitcher || device == ManagerSingleton<GlobalData>.Instance.Session.MainUser.Device) {
					PlaySoundEvent(UISound.SoundType.eSelect);
				}
			} else {
				PlaySoundEvent(UISound.SoundType.eError);
			}
		}
		
		/// <summary>
		/// Each call checks the cursor entry: on a match it presses that renderer as Device.Ai and
		/// clears _autoSelectPlayer so later calls do nothing; otherwise it moves focus one step,
		/// wrapping at the end. Example: wanted at position 0 of 5 entries, the cursor starts at 1
		/// and visits 2, 3, 4, 0, pressing on the fifth call.
		/// </summary>
		public void AutoSelectFrame()
		{
			if(_substitutionCollection.ContainsKey(Device.Ai) && _autoSelectPlayer != null && _substitutionCollection[Device.Ai].Data!= null)
			{
				if(_substitutionCollection[Device.Ai].Data[_selectedPlayerIndexForAI].PlayerIndex == _autoSelectPlayer.PlayerIndex)
				{
					UIEventDeviceListener.Get(_substitutionCollection[ Device.Ai ].Renderers[_selectedPlayerIndexForAI].gameObject).onItemPressed(_substitutionCollection[ Device.Ai ].Renderers[_selectedPlayerIndexForAI].gameObject, Device.Ai);
					_autoSelectPlayer = null;
				}
				else{
					++_selectedPlayerIndexForAI;
				    if(_selectedPlayerIndexForAI == _substitutionCollection[ Device.Ai ].Renderers.Count )
				    {
					    _selectedPlayerIndexForAI = 0;
				    }
					UIScreenViewMgr.Instance.FocusController.SetFocus(_substitutionCollection[ Device.Ai ].Renderers[_selectedPlayerIndexForAI].gameObject, Device.Ai, true);
				}
			}
		}

		/// <summary>
		/// Used during the outro so lists cannot raise selection or focus events while the menu
		/// closes.
		/// </summary>
		private void RemoveAllScrollListListeners() {
			foreach (UIScrollList<PlayerSubstitutionData> scrollList in _substitutionCollection.Values){
				scrollList.OnScrollListEvent -= OnScrollListEvent;
			}
		}

		/// <summary>
		/// Resets the list but leaves its dictionary entry; Reset clears the map and
		/// SetAISelectionMenu overwrites the entry.
		/// </summary>
		private void ResetPlayerSelectionMenu(Device device)
		{
			UIScrollList<PlayerSubstitutionData> scrollList;
			if(_substitutionCollection.TryGetValue(device, out scrollList))
			{
				DisableMenuNavigation(device);
				scrollList.OnScrollListEvent -= OnScrollListEvent;
				scrollList.Reset();
				scrollList = null;
			}
		}

		/// <summary>
		/// As with the hover and selection RPCs below, it is sent only in multiplayer with a live
		/// connection and never for the LocalUserCount device.
		/// </summary>
		public void OnClosePlayerSubstitutionMenuInFriendlyMode(Device device){
			if(IsMultiplayer && device != Device.LocalUserCount)
			{
				if(MultiplayerManager.IsConnected)
				{
					ManagerSingleton<MultiplayerManager>.Instance.SendRPC("RPC_PlayerSubstitution_CloseFriendlyOpponentPlayerSubstitutionMenu", RPCMode.Others, new object[]{false});
				}
			}
		}
		
		private void OnPlayerHoverInFriendlyMode(Device device, int buttonId)
		{
			if(IsMultiplayer && device != Device.LocalUserCount)
			{
				if(MultiplayerManager.IsConnected)
				{
					PlayerSubstitutionData data = _substitutionCollection[device].Data[buttonId];
					ManagerSingleton<MultiplayerManager>.Instance.SendRPC("RPC_PlayerSubstitution_SetFriendlyOpponentFocus", RPCMode.Others, new object[]{data.PlayerIndex});
				}
			}
		}
		private void OnPlayerSelectionInFriendlyMode(Device device, int playerId)
		{
			if(IsMultiplayer && device != Device.LocalUserCount )
			{
				if(MultiplayerManager.IsConnected)
				{
					ManagerSingleton<MultiplayerManager>.Instance.SendRPC("RPC_PlayerSubstitution_SetFriendlyOpponentSelection", RPCMode.Others, new object[]{playerId});
				}
			}
		}
		
		/// <summary>
		/// With goToPauseMenu false the menu closes through the normal back handling; otherwise the
		/// pause transition event is dispatched.
		/// </summary>
		public void CloseFriendlyOpponentPlayerSubstitutionMenu(Device device, bool goToPauseMenu)
		{
			if(!goToPauseMenu)
			{
				OnBackSelected(null, true);
			}
			else
			{
				DispatchEvent(UIEventID.eQuickSubsToPause, null);
			}
		}
		
		/// <summary>
		/// playerIndex is a roster PlayerIndex, turned into a renderer through GetButtonFromIndex;
		/// a null result passes null focus.
		/// </summary>
		public void SetFriendlyOpponentFocus(Device device, int playerIndex)
		{
			UIScreenViewMgr.Instance.FocusController.SetFocus(GetButtonFromIndex(device, playerIndex), device, true);
		}
		
		/// <summary>
		/// playerIndex is handed on as the ItemSelected list position, so it indexes Renderers
		/// directly.
		/// </summary>
		public void SetFriendlyOpponentSelection(Device device, int playerIndex)
		{
			OnScrollListEvent(eScrollListEvents.ItemSelected, _substitutionCollection[device], device, playerIndex);
		}

		#endregion Setters

		#region Helpers
		/// <summary>
		/// Indexes the MenuProps array of each panel.
		/// </summary>
		private enum MobileInputLayout
		{
			InitialSelection = 0,
			InGameSelection = 1
		}
		
		/// <summary>
		/// Serialized per-panel references filled in the inspector; panel index 0 and 1 match
		/// PlayingUser values and kPanelOffsetWhenCentered entries.
		/// </summary>
		[System.Serializable]
		public class PlayerSubstitutionPanel
		{
			public GameObject Panel;
			// only in the pitcher of the day
			public GameObject PlayerSelectView;
			public GameObject PitcherOfTheDayView;
			public PitcherOfDayRenderer PitcherOfTheDayRenderer;
			
			// only in the pitcher selection
			public GameObject MenuContainer;
			public GameObject SwipeMenu;
			public UIScrollBar ScrollBar;
			public MenuProperties[] MenuProps;

			public UISprite TeamColor;
			public UITexture TeamLogo;
			public UILabel PlayerName;
		}
		
		[System.Serializable]
		public class MenuProperties
		{
			public int ButtonsNumber;
			public Vector3 StartPosition;
			/// <summary>
			/// Spacing between rows, handed to the scroll list when it is built.
			/// </summary>
			public Vector3 DeltaBetweenButtons;
		}

		/// <summary>
		/// Currently focused or selected renderer, shared by SetFocusedPlayer, OnScrollListEvent,
		/// PlayerSelected and the swipe-menu scroll callback.
		/// </summary>
		UIPlayerSubstitutionRenderer selectedPlayer = null;
		/// <summary>
		/// Shows or hides the shared selection highlight object.
		/// </summary>
		void UpdateSelectedHighlight(bool showHighlight) {
			if (showHighlight) {
				_menuVariables.SelectionButtonHighlight.SetActive(true);
			} else {
				_menuVariables.SelectionButtonHighlight.SetActive(false);
			}
		}
		#endregion Helpers
	}
}
