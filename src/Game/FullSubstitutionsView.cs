/*
 * Runs a substitutions screen where the controlling device rearranges one team's batting lineup,
 * bench, bullpen and current pitcher. The screen commits the result to the game model when the
 * user backs out. UpdateScreen turns the active side's lineup card into four lists of
 * FullSubstitutionsData. PopulateScreen pushes those lists into four scroll lists and rebuilds the
 * per-row navigation arrays, so it must run before anything indexes _currentList or _currentNav.
 * OnScrollListEvent and OnGenericInput record a first pick (the _selected* fields) and a second
 * pick (_currentLineup/_index), then route the pair to a swap method that edits the lists and
 * _fieldPositions. Multi-step double switches and designated-hitter switches are driven by
 * _curSwitchState plus list backups so they can be cancelled. On back, MakeSwaps compares the
 * edited lineup with the lineup card and calls the model's replace methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameFramework;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// A screen view that keeps all of its editing state in its own fields; the four list blocks
	/// are addressed everywhere by eNavBlock index.
	/// </summary>
	public class FullSubstitutionsView : UIScreenView
	{
		/// <summary>
		/// Franchise makes UpdateList merge season statistics with this game's statistics;
		/// SetScreenMode chooses the value.
		/// </summary>
		private eScreenMode _screenMode;
		/// <summary>
		/// Tracks which multi-step switch is pending. Dialog branches set it, DoDoubleSwitch and
		/// DoDesignatedHitterSwitch start or perform the switch, CheckDoubleSwitch advances its
		/// phases, and CancelSwap or ResumeSwitch return it to None.
		/// </summary>
		private eSwitchStates _curSwitchState;
		/// <summary>
		/// SwitchNav reports a list change only on the second consecutive call at a list edge; this
		/// flag remembers the first call.
		/// </summary>
		private bool _readyToSwitch;
		/// <summary>
		/// True while a position swap has its first row chosen; OnScrollListEvent then ignores item
		/// selection, and the A prompt is greyed.
		/// </summary>
		private bool _switchingPosition;
		/// <summary>
		/// True while a player swap has its first row chosen; the Action1 position swap is blocked
		/// and the X prompt is greyed.
		/// </summary>
		private bool _switchingPlayer;
		/// <summary>
		/// While cards are open, swipes and scroll list events are ignored and back input closes
		/// the cards instead of leaving.
		/// </summary>
		private bool _showingInfoCard;
		/// <summary>
		/// Set by RemovePrompts so that Hide does not clear the prompts bar a second time.
		/// </summary>
		private bool _wasRemovePromptsCalled;

		/// <summary>
		/// Stays true until Init has created the scroll lists; until then UpdateScreen and
		/// SetActiveTeamData skip PopulateScreen and SetFocusGroup, which would dereference the
		/// lists.
		/// </summary>
		private bool _firstRun = true;
		protected FullSubstitutionsVariables _menuVariables;
		private PlayerInfoPanelSidePanelVariables _leftPlayerInfoPanelVariables;
		private PlayerInfoPanelSidePanelVariables _rightPlayerInfoPanelVariables;
		private PlayerInfoPanelBadgeVariables _badgeVariables;
		private PlayerInfoPanelColoredLayerVariables _leftPanelColoredLayerVariables;
		private PlayerInfoPanelColoredLayerVariables _rightPanelColoredLayerVariables;
		/// <summary>
		/// eTeam value of the shown side, stored as int; it indexes the team colour table and feeds
		/// the info panels.
		/// </summary>
		private int _curTeamId;
		/// <summary>
		/// Side played by _fromDevice; editing, the A and X prompts, and the commit in MakeSwaps
		/// apply only to this side.
		/// </summary>
		private TeamSide _userTeamSide;
		/// <summary>
		/// Side currently on display; it differs from _userTeamSide while the user is viewing the
		/// opponent's roster.
		/// </summary>
		private TeamSide _activeTeamSide;

		/// <summary>
		/// _selectedList, _selectedLineup, _selectedData and _selectedIndex describe the first pick
		/// of a swap. An index of -1 means nothing is picked.
		/// </summary>
		private UIScrollList<FullSubstitutionsData> _selectedList;
		private int _selectedLineup;
		private FullSubstitutionsData _selectedData;
		private eRBITeamPosition _selectedPosition;
		private int _selectedIndex = -1;
		/// <summary>
		/// Focused row inside the list given by _currentLineup.
		/// </summary>
		private int _index;
		private int _prevIndex;
		/// <summary>
		/// Row that RendererSwooshAnimFinished refocuses once the swap animation ends.
		/// </summary>
		private int _previouslyHighlighted;

		/// <summary>
		/// Shows the right-hand panel with the focused row's player while a first pick is held.
		/// </summary>
		private bool _showingRightPlayerInfo;

		/// <summary>
		/// Set by every edit; the back handler calls MakeSwaps only when this is true.
		/// </summary>
		private bool _lineupDirty;

		private bool _currTeamDirty;

		/// <summary>
		/// Vertical spacing between rendered rows, shared by all four lists.
		/// </summary>
		private static readonly Vector3 _kLineupButtonDelta = new Vector3(0, -34, 0);
		/// <summary>
		/// Capacity of the lineup scroll list; the bench, bullpen and mound lists below get their
		/// own capacities.
		/// </summary>
		private static readonly int _kNumberOfVisibleItems = 9;
		private static readonly int _kNumberOfVisibleBenchItems = 40;
		private static readonly int _kNumberOfVisibleReserves = 40;
		private static readonly int _kNumberOfVisibleOnTheMound = 1;
		/// <summary>
		/// Player id of a row built from a null PlayerData; MakeSwaps ignores a mound row carrying
		/// it.
		/// </summary>
		private static readonly int _kNullPlayerId = -1;
		/// <summary>
		/// Default row tint (225/255 grey); the highlighted, disabled and selected colours below
		/// are set with SetSelected and SetNavColor.
		/// </summary>
		private static readonly Color _unhighlightedColor = new Color(225.0f / 255.0f, 225.0f / 255.0f, 225.0f / 255.0f);
		private static readonly Color _highlightedColor = Color.white;
		private static readonly Color _disabledColor = Color.gray;
		private static readonly Color _selectedColor = Color.white;

		/// <summary>
		/// Working copies of the four blocks. PopulateScreen hands these lists to the scroll lists,
		/// and swap methods add and remove rows in them directly.
		/// </summary>
		private List<FullSubstitutionsData> _lineup;
		private List<FullSubstitutionsData> _bench;
		private List<FullSubstitutionsData> _bullpen;
		private List<FullSubstitutionsData> _onTheMound;
		/// <summary>
		/// Deep clones taken by BackupLists, so that RestoreLists can throw away edits made after
		/// the backup.
		/// </summary>
		private List<FullSubstitutionsData> _lineupBackup;
		private List<FullSubstitutionsData> _benchBackup;
		private List<FullSubstitutionsData> _bullpenBackup;
		private List<FullSubstitutionsData> _onTheMoundBackup;

		/// <summary>
		/// Starts as the user's option at construction; SetScreenMode replaces it with the active
		/// season's roster type for franchise and postseason games.
		/// </summary>
		private eRosterType rosterType = ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.RosterType;

		/// <summary>
		/// Field position for each batting-order slot, parallel to _lineup. UpdateList reads it for
		/// lineup rows, and swaps keep it in step with the model calls.
		/// </summary>
		private List<eRBITeamPosition> _fieldPositions;
		private List<eRBITeamPosition> _fieldPositionsBackup;
		private CYVERATeamInfo _teamInfo;

		/// <summary>
		/// Rebuilt by PopulateScreen and indexed by eNavBlock; Array.IndexOf on it maps a scroll
		/// list event back to its block.
		/// </summary>
		private UIScrollList<FullSubstitutionsData>[] _currentList;
		private UIScrollList<FullSubstitutionsData> _lineupList;
		private UIScrollList<FullSubstitutionsData> _benchList;
		private UIScrollList<FullSubstitutionsData> _bullpenList;
		private UIScrollList<FullSubstitutionsData> _onTheMoundList;
		/// <summary>
		/// eNavBlock index of the focused list, not a batting-order number.
		/// </summary>
		private int _currentLineup;

		/// <summary>
		/// Lineup slot filled in phase one of a three-phase switch, or -1. Phase two disables that
		/// row and the finish re-enables it.
		/// </summary>
		private int _lineupIndeSubbedInDuringDoubleSwap;

		/// <summary>
		/// True between the start and the finish of a two-phase double switch.
		/// </summary>
		private bool _twoPhaseDoubleSwitchStarted;

		/// <summary>
		/// The two mobile team buttons; Count bounds the clearing loop in Hide.
		/// </summary>
		public enum eMobileNav
		{
			Left,
			Right,
			Count
		}

		/// <summary>
		/// The order of these values is the index into _currentList, _currentNav and
		/// _isNavSelectable.
		/// </summary>
		public enum eNavBlock
		{
			Lineup,
			Bench,
			Bullpen,
			OnTheMound,
			Count
		}

		/// <summary>
		/// Per-block flag cleared during a swap to limit which lists the second pick may come from;
		/// ClearSwap sets it back.
		/// </summary>
		private bool[] _isNavSelectable = new bool[(int)eNavBlock.Count];
		/// <summary>
		/// For each block, one inner list per row holding that row's renderer GameObject; only
		/// element [0] is ever focused.
		/// </summary>
		private List<List<UnityEngine.GameObject>>[] _currentNav;
		private List<List<UnityEngine.GameObject>> _lineupNav;
		private List<List<UnityEngine.GameObject>> _benchNav;
		private List<List<UnityEngine.GameObject>> _bullpenNav;
		private List<List<UnityEngine.GameObject>> _onTheMoundNav;

		/// <summary>
		/// Set through SetErrorFromSwitchNavBlockForSwap while SwitchNavBlockForSwap dispatches its
		/// event. When it is true, the caller drops the selection and dispatches the stored error
		/// event.
		/// </summary>
		public bool ErrorFromSwitchNavBlockForSwap;
		private UIEventID _errorFromSwitchNavBlockForSwapEvent;

		public bool LineupDirty
		{
			get { return _lineupDirty; }
		}

		/// <summary>
		/// None means no multi-step switch. The two-phase states start from a lineup fielder and a
		/// bullpen pitcher, the Phase1 and Phase2/3 states form the three-phase switch, and the
		/// last four handle designated-hitter changes.
		/// </summary>
		public enum eSwitchStates
		{
			None,
			FielderToPitcher,
			BullpenPitcherToFielder,
			PitcherToFielderPhase1,
			BenchFielderToPitcherPhase1,
			ThreePhaseSwitchPhase2,
			ThreePhaseSwitchPhase3,
			DesignatedHitterToFielder,
			FielderToDesignatedHitter,
			DesignatedHitterToPitcher,
			AddPitcherToDesignatedHitterTeam,
			Count
		}

		/// <summary>
		/// Only input from this device is acted on; SetUserTeam also compares it with the home
		/// user's device to find the user's side.
		/// </summary>
		private GameFramework.Device _fromDevice;
		public GameFramework.Device FromDevice
		{
			get { return _fromDevice; }
			set { _fromDevice = value; }
		}

		/// <summary>
		/// All generic and list input is ignored until the Intro animation callback sets this.
		/// </summary>
		private bool _isIntroAnimFinished;

		/// <summary>
		/// Blocks input while a row's swap animation plays; RendererSwooshAnimFinished clears it.
		/// </summary>
		private bool _isPlayerSwapAnimPlaying;
		public bool IsPlayerSwapAnimPlaying
		{
			get { return _isPlayerSwapAnimPlaying; }
			set { _isPlayerSwapAnimPlaying = value; }
		}

		public enum eScreenMode
		{
			Regular,
			Franchise,
			Count
		}

		/// <summary>
		/// The trigger prompt icons shrink to this scale while pressed and return to the release
		/// scale on release.
		/// </summary>
		private static readonly float kBumperPressScale = 0.8f;
		private static readonly float kBumperReleaseScale = 1.0f;

		/// <summary>
		/// Copied from the active lineup card. Switches that put the pitcher into the batting order
		/// clear it.
		/// </summary>
		private bool _useDesignatedHitter;

		public bool UseDesignatedHitter
		{
			get { return _useDesignatedHitter; }
		}

		/// <summary>
		/// Lineup slot of the pitcher, found as the first slot whose position IsPitcher;
		/// FinishThreePhaseDoubleSwitch reuses the value found at the start.
		/// </summary>
		private int _pitcherIndex;
		/// <summary>
		/// Rows with this player id show no player info panel.
		/// </summary>
		private static readonly int kEmptyLineupSlotPlayerId = -999;

		private List<ButtonPrompt> _buttonPrompts;


		public FullSubstitutionsView(UIScreenID uiScreenId, UnityEngine.Object prefab, GameObject destObj)
			: base(uiScreenId, prefab, destObj)
		{
		}

		/// <summary>
		/// The swipe handler and input listeners are attached here and detached again in Hide.
		/// </summary>
		public override void Show()
		{


			base.Show();
			_menuVariables.TeamSwipeMonitor.OnSwipeEnded += OnSwipeEnded;
			OnEntered();
			ActivateInputs();
			
		}

		/// <summary>
		/// Both mobile team buttons call MobileChangeTeam, so either one just toggles between the
		/// two sides.
		/// </summary>
		private void ActivateInputs()
		{
			AddInputGenericListener(OnGenericInput);
			AddInputBackListener(OnBackInput);

			EventDelegate.Add(_menuVariables.NavRosterTeamButtons[0].onClick, delegate { MobileChangeTeam(); });
			EventDelegate.Add(_menuVariables.NavRosterTeamButtons[1].onClick, delegate { MobileChangeTeam(); });

			UIScreenViewMgr.Instance.FocusController.Activate();

		}

		/// <summary>
		/// Undoes Show and then plays the Outro. The Outro's finish callback calls base.Hide and
		/// OnLeft, and PlayAnim runs that callback at once when there is no animation controller.
		/// </summary>
		public override void Hide()
		{
			RemoveInputBackListener();
			RemoveInputGenericListener();
			_menuVariables.TeamSwipeMonitor.OnSwipeEnded -= OnSwipeEnded;
			UIScreenViewMgr.Instance.FocusController.Deactivate();
			if (!_wasRemovePromptsCalled)
			{
				ManagerSingleton<PromptsManager>.Instance.Clear();
			}
			_buttonPrompts.Clear();
			_buttonPrompts = null;

			for (int i = 0; i < (int)eMobileNav.Count; i++)
			{
				_menuVariables.NavRosterTeamButtons[i].onClick.Clear();
			}

			PlayAnim(FullSubstitutionsVariables.eAnimationList.Outro);
		}

		/// <summary>
		/// Any completed swipe toggles the shown team unless info cards are open.
		/// </summary>
		public void OnSwipeEnded(UISwipeMonitor mntr, int swipeId, Vector2 swipePos)
		{
			if(_showingInfoCard) 
			{
				return; 
			}

			MobileChangeTeam();
		}

		/// <summary>
		/// Creates the four scroll lists, which share one renderer prefab and spacing;
		/// PopulateScreen fills them later.
		/// </summary>
		protected override void Init()
		{
			base.Init();
			ErrorFromSwitchNavBlockForSwap = false;
			_lineupIndeSubbedInDuringDoubleSwap = -1;

			_lineupList = new UIScrollList<FullSubstitutionsData>(_menuVariables.LineupListContainer, _menuVariables.RendererPrefab, _kNumberOfVisibleItems, _kLineupButtonDelta, false); 
			_lineupList.OnScrollListEvent += OnScrollListEvent;

			_benchList = new UIScrollList<FullSubstitutionsData>(_menuVariables.BenchListContainer, _menuVariables.RendererPrefab, _kNumberOfVisibleBenchItems, _kLineupButtonDelta, false); 
			_benchList.OnScrollListEvent += OnScrollListEvent;

			_bullpenList = new UIScrollList<FullSubstitutionsData>(_menuVariables.BullpenListContainer, _menuVariables.RendererPrefab, _kNumberOfVisibleReserves, _kLineupButtonDelta, false); 
			_bullpenList.OnScrollListEvent += OnScrollListEvent;

			_onTheMoundList = new UIScrollList<FullSubstitutionsData>(_menuVariables.OnTheMoundListContainer, _menuVariables.RendererPrefab, _kNumberOfVisibleOnTheMound, _kLineupButtonDelta, false); 
			_onTheMoundList.OnScrollListEvent += OnScrollListEvent;

			_menuVariables.OnAnimationFinished += OnAnimationFinished;

			// Every block starts selectable; UpdateScreen may then lock the mound when the bullpen
			// is empty.
			for (int i = 0; i < (int)eNavBlock.Count; i++)
			{
				_isNavSelectable[i] = true;
			}


			// Focus starts on the lineup block.
			_currentLineup = 0;

			// Lists now exist, so later UpdateScreen and SetActiveTeamData calls may populate and
			// focus them.
			_firstRun = false;
			_isIntroAnimFinished = false;
			_isPlayerSwapAnimPlaying = false;



		}

		/// <summary>
		/// Reads the prefab's variables component and registers the B, A, X and Y prompts. The list
		/// is kept so that Hide can clear it.
		/// </summary>
		protected override void ResolveAssets()
		{
			_menuVariables = uiObject.GetComponent<FullSubstitutionsVariables>();
			_menuVariables.ScreenTitle.text = UILocalization.kFullSubstitutionsLabel;
			
			ManagerSingleton<PromptsManager>.Instance.Set(this._buttonPrompts = new List<ButtonPrompt> {
				_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eB_Button, UILocalization.kPromptBack),
				_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eA_Button, UILocalization.kPromptSwapPlayer),
				_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eX_Button, UILocalization.kPromptSwapPosition),
				_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eY_Button, UILocalization.kShowPlayerInfoCard)
			}, true, null);

			// Must follow the assignment of _menuVariables because it searches the same uiObject
			// hierarchy.
			InitPlayerInfoPanels();
		}
		
		/// <summary>
		/// With useClear the prompts manager is cleared; otherwise the prompts are removed and the
		/// bar is hidden. Either way Hide will not clear them again.
		/// </summary>
		public void RemovePrompts(bool useClear)
		{
			_wasRemovePromptsCalled = true;

			if (useClear)
			{
				ManagerSingleton<PromptsManager>.Instance.Clear();
			}
			else
			{
				ManagerSingleton<PromptsManager>.Instance.RemoveAllPrompts();
				ManagerSingleton<PromptsManager>.Instance.HidePromptsBar();
			}
		}

		/// <summary>
		/// Finds both side panels, their coloured layers and the badge by child name, so these
		/// names must match the prefab hierarchy or the following GetComponent calls fail on null.
		/// </summary>
		private void InitPlayerInfoPanels()
		{
			Transform FullSubstitutionsFrontPanel = uiObject.transform.FindChild("FullSubstitutionsFrontPanel");
			Transform leftPlayerInfoPanelContainer = FullSubstitutionsFrontPanel.FindChild("LeftSidePlayerInfoPanel");
			Transform rightPlayerInfoPanelContainer = FullSubstitutionsFrontPanel.FindChild("RightSidePlayerInfoPanel");
			Transform leftPlayerInfoPanel = leftPlayerInfoPanelContainer.FindChild("LeftPanel");
			Transform rightPlayerInfoPanel = rightPlayerInfoPanelContainer.FindChild("RightPanel");
			Transform leftPanelColoredLayer = leftPlayerInfoPanelContainer.FindChild("ColoredLayer");
			Transform rightPanelColoredLayer = rightPlayerInfoPanelContainer.FindChild("ColoredLayer");

			_leftPlayerInfoPanelVariables = leftPlayerInfoPanel.gameObject.GetComponent<PlayerInfoPanelSidePanelVariables>();
			_rightPlayerInfoPanelVariables = rightPlayerInfoPanel.gameObject.GetComponent<PlayerInfoPanelSidePanelVariables>();
			_leftPanelColoredLayerVariables = leftPanelColoredLayer.gameObject.GetComponent<PlayerInfoPanelColoredLayerVariables>();
			_rightPanelColoredLayerVariables = rightPanelColoredLayer.gameObject.GetComponent<PlayerInfoPanelColoredLayerVariables>();

			// The left panel shows the focused player; the right one stays hidden until a first
			// pick exists.
			_leftPlayerInfoPanelVariables.PlayerInfo.SetActive(true);
			_rightPlayerInfoPanelVariables.PlayerInfo.SetActive(false);

			Transform teamLogo = FullSubstitutionsFrontPanel.FindChild("BadgeTeamLogo");
			teamLogo.gameObject.SetActive(true);

			_badgeVariables = teamLogo.gameObject.GetComponent<PlayerInfoPanelBadgeVariables>();
		}

		/// <summary>
		/// Acts only on release from the owning device. The order is: open cards are closed;
		/// otherwise a pending pick or switch is cancelled; otherwise edits are committed and the
		/// screen is left.
		/// </summary>
		private void OnBackInput(bool isDown, Device device)
		{
			if (isDown == false && device == _fromDevice)
			{
				if (!_showingInfoCard)
				{
					if (_selectedIndex != -1 || _curSwitchState != eSwitchStates.None)
					{
						CancelSwap();
					}
					else
					{
						// Edits reach the model only here, on the way out of the screen.
						if (_lineupDirty)
						{
							MakeSwaps();
						}

						// When the model reports that the last pitcher was removed and no current
						// pitcher entry exists, the screen stays open and an event asks the user
						// to pick a pitcher.
						LineupCard defLineup = ManagerSingleton<BallGameModel>.Instance.GetDefenseLineup();
						if (defLineup.LastPitcherRemoved && defLineup.GetCurrentPitcherEntry() == null)
						{
							DispatchEvent(UIEventID.eFullSubstitutionsMustChoosePitcher, _fromDevice);
						}
						else
						{
							PauseComponent.SkipPauseEntryBarrier = true;
							OnBackSelected();
						}
					}
				}
				else
				{
					HideInfoCards();
				}

				UISound.Play(UISound.SoundType.eBack, UISound.SoundEvent.eUnready);
			}	
		}

		/// <summary>
		/// Designated-hitter states take no list backup, so for them only the selection is cleared.
		/// Every other state rolls the lists back to the last BackupLists snapshot.
		/// </summary>
		private void CancelSwap()
		{
			if (_curSwitchState != eSwitchStates.None)
			{
				if (_curSwitchState != eSwitchStates.DesignatedHitterToFielder && _curSwitchState != eSwitchStates.FielderToDesignatedHitter)
				{
					// A started two-phase switch already moved positions in the model. This call
					// passes StartingPitcher and the slot's position in the reverse order of the
					// start, and it must read _fieldPositions before RestoreFielderList replaces
					// it.
					if (_twoPhaseDoubleSwitchStarted)
					{
						ManagerSingleton<BallGameModel>.Instance.SwitchPlayerFieldPositions(_activeTeamSide, eRBITeamPosition.StartingPitcher, _fieldPositions[_selectedIndex], _useDesignatedHitter);
						RestoreFielderList();
						_twoPhaseDoubleSwitchStarted = false;
					}
					RestoreLists();
					PopulateScreen();
				}
				_curSwitchState = eSwitchStates.None;
			}

			ClearSwap();
		}

		/// <summary>
		/// Releases the list and animation handlers that Init attached, then defers to the base
		/// class.
		/// </summary>
		public override void Destroy()
		{
			base.Reset();

			_menuVariables.OnAnimationFinished -= OnAnimationFinished;

			_lineupList.OnScrollListEvent -= OnScrollListEvent;
			_benchList.OnScrollListEvent -= OnScrollListEvent;
			_bullpenList.OnScrollListEvent -= OnScrollListEvent;
			_onTheMoundList.OnScrollListEvent -= OnScrollListEvent;
			
			_menuVariables = null;
			base.Destroy();
		}

		/// <summary>
		/// Input is handled only from the owning device, after the intro and outside a swap
		/// animation.
		/// </summary>
		private void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, Device device)
		{
			if(device == _fromDevice && _isPlayerSwapAnimPlaying == false && _isIntroAnimFinished == true)
			{
				if (isDown)
				{
					switch (input)
					{
						case UIFocusController.GenericInputs.RightBumper:
						{
							OnBackInput(isDown, device);
							break;
						}

						// Pressing the trigger hides the right panel and shrinks its prompt;
						// releasing it switches teams. InputsCountEnd below follows the same
						// pattern for LtPrompt.
						case UIFocusController.GenericInputs.RightTrigger:
						{
							if (_showingRightPlayerInfo == true)
							{
								_showingRightPlayerInfo = false;
								PlayAnim(FullSubstitutionsVariables.eAnimationList.HideRightPlayer);
								DisplayPlayerData();
							}

							_menuVariables.RtPrompt.transform.localScale = new Vector3(kBumperPressScale, kBumperPressScale, kBumperPressScale);
							break;
						}						

						case UIFocusController.GenericInputs.InputsCountEnd:
						{
							if (_showingRightPlayerInfo == true)
							{
								_showingRightPlayerInfo = false;
								PlayAnim(FullSubstitutionsVariables.eAnimationList.HideRightPlayer);
								DisplayPlayerData();
							}
							_menuVariables.LtPrompt.transform.localScale = new Vector3(kBumperPressScale, kBumperPressScale, kBumperPressScale);
							break;
						}	

						// A position swap is allowed only on the user's own team, in the lineup
						// block, and when no player swap is in progress. The dirty flags are set
						// whenever this branch runs.
						case UIFocusController.GenericInputs.Action1:
						{
							if( _activeTeamSide == _userTeamSide && _currentLineup == (int)eNavBlock.Lineup && !_switchingPlayer )
							{
								SwitchPosition();
    							_lineupDirty = true;
								_currTeamDirty = true;
								DisplayPlayerData();

								if (_showingRightPlayerInfo == true)
								{
									PlayAnim(FullSubstitutionsVariables.eAnimationList.RevealRightPlayer);
								}
								else
								{
									PlayAnim(FullSubstitutionsVariables.eAnimationList.HideRightPlayer);
								}
							}
							break;
						}						

						// Two cards are shown when a first pick exists and the focus is on a
						// different row or list; otherwise only the focused player's card is
						// shown.
						case UIFocusController.GenericInputs.Action2:
						{
							if (_selectedIndex != -1 && (_selectedIndex != _index || _selectedList != _currentList[_currentLineup]) )
							{
								ShowInfoCards((int)device, true);
							}
							else
							{
								ShowInfoCards((int)device);
							}
							UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eOpen);
							break;
						}						

						// Closes the cards and the right panel in one step.
						case UIFocusController.GenericInputs.Back:
						{
							HideInfoCards();
							if (_showingRightPlayerInfo == true)
							{
								_showingRightPlayerInfo = false;
								PlayAnim(FullSubstitutionsVariables.eAnimationList.HideRightPlayer);
								DisplayPlayerData();
							}
							break;
						}						

						default:
							break;
					}		
				}
				else
				{
					switch (input)
					{
						case UIFocusController.GenericInputs.RightTrigger:
						{
							_menuVariables.RtPrompt.transform.localScale = new Vector3(kBumperReleaseScale, kBumperReleaseScale, kBumperReleaseScale);
							ChangeActiveTeam();
							break;
						}

						case UIFocusController.GenericInputs.InputsCountEnd:
						{
							_menuVariables.LtPrompt.transform.localScale = new Vector3(kBumperReleaseScale, kBumperReleaseScale, kBumperReleaseScale);
							ChangeActiveTeam();
							break;
						}

						default:
							break;
					}
				}
			}
		}

		/// <summary>
		/// Clears any pending pick, hides the right panel and resets the trigger prompt scale
		/// before toggling sides.
		/// </summary>
		private void MobileChangeTeam()
		{
			if (_selectedIndex != -1 || _curSwitchState != eSwitchStates.None)
			{
				CancelSwap();
			}

			if (_showingRightPlayerInfo == true)
			{
				_showingRightPlayerInfo = false;
				PlayAnim(FullSubstitutionsVariables.eAnimationList.HideRightPlayer);
				DisplayPlayerData();
			}

			_menuVariables.RtPrompt.transform.localScale = new Vector3(kBumperReleaseScale, kBumperReleaseScale, kBumperReleaseScale);
			ChangeActiveTeam();
		}

		/// <summary>
		/// Every team switch first cancels a pending selection or double switch, as the triggers
		/// and MobileChangeTeam need, so its backup is not lost.
		/// </summary>
		private void ChangeActiveTeam()
		{
			if (_selectedIndex != -1 || _curSwitchState != eSwitchStates.None)
			{
				CancelSwap();
			}

			// Leaving the user's side saves the working lists and field positions. Coming back
			// restores them before SetActiveTeamData, which reloads field positions only for the
			// opponent, so the restored _fieldPositions remain in use.
			if (_activeTeamSide == _userTeamSide)
			{
				BackupLists();
				BackupFielderList();
			}
			else
			{
				RestoreLists();
				RestoreFielderList();
			}

			_activeTeamSide = _activeTeamSide.OtherSide();
			SetActiveTeamData();
			PopulateScreen();
			SetFocusGroup(0);
			InitListHeaders();
			// Each switch leaves the focus on the lineup block of the newly shown side.
			DispatchEvent(UIEventID.eFullSubstitutionsSwitchToLineupList, _fromDevice);
		}

		/// <summary>
		/// Counts the data rows, including disabled ones, of the given block.
		/// </summary>
		public int GetListSize(eNavBlock nav)
		{
			return _currentList[(int)nav].Data.Count;
		}

		/// <summary>
		/// Builds the four lists from the active side's lineup card. Lineup rows read
		/// _fieldPositions by batting-order index, so GetFieldPositions must have run for the same
		/// side first.
		/// </summary>
		public void UpdateScreen()
		{
			

				_lineup = new List<FullSubstitutionsData>();
				_bench = new List<FullSubstitutionsData>();
				_bullpen = new List<FullSubstitutionsData>();
				_onTheMound = new List<FullSubstitutionsData>();

				LineupCard lineupCard = ManagerSingleton<GlobalData>.Instance.GameSetup.GetLineupCard(_activeTeamSide);
				UpdateList(lineupCard.GetCurrentBattersInBattingOrder(), _lineup, false, false);
				// Available batters go to the bench enabled and already-used batters disabled;
				// PopulateScreen later moves the enabled rows to the top.
				UpdateList(lineupCard.GetAvailableBatters(), _bench, false, true, true);
				UpdateList(lineupCard.GetSubbedBatters(), _bench, false, true, false);

				// Available pitchers arrive as ids, so each one is looked up in the card's roster
				// player list.
				List<PlayerData> bullpenPlayers = new List<PlayerData>();
				List<RBITeam.PitcherInfo> bullpenPitchers = lineupCard.GetAvailablePitchers();
				for (int i = 0; i < bullpenPitchers.Count; i++)
				{
					PlayerData player = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(lineupCard.RosterType).GetPlayer(bullpenPitchers[i].PlayerId);
					bullpenPlayers.Add(player);
				}
				UpdateList(bullpenPlayers, _bullpen, true);
				// Pitchers already used are added disabled; UpdateList sorts them as their own
				// group after the enabled ones.
				UpdateList(lineupCard.GetSubbedPitchers(), _bullpen, true, true, false);

				PlayerData pitcher = lineupCard.GetCurrentPitcherData();

				if (pitcher != null)
				{
					List<PlayerData> dataList = new List<PlayerData>();
					dataList.Add(pitcher);
					bool enable = true;

					// With an empty bullpen the mound row is shown disabled and the mound block is
					// locked, since it has no replacement to swap with.
					if (bullpenPitchers.Count == 0)
					{
						enable = false;
						_isNavSelectable[(int)eNavBlock.OnTheMound] = false;
					}
					UpdateList(dataList, _onTheMound, true, true, enable);
				}

			if(!_firstRun)
			{
				PopulateScreen();
			}
		}

		/// <summary>
		/// Turns each PlayerData into a row and appends it to tgtDataList. A null player keeps id
		/// -1 and the default texts and numbers set below. An existing player has these overwritten
		/// by its own data, apart from any statistic whose source is missing.
		/// </summary>
		private void UpdateList(List<PlayerData> srcPlayers, List<FullSubstitutionsData> tgtDataList, bool isPitcherList, bool useNaturalPosition = true, bool enableListItems = true)
		{
			List<FullSubstitutionsData> pitchersNotInRotation = new List<FullSubstitutionsData>();
			List<FullSubstitutionsData> pitchersDisabledPitchers = new List<FullSubstitutionsData>();
			FullSubstitutionsData closer = null;

			int numPlayers = srcPlayers.Count;
			for (int i = 0; i < numPlayers; ++i)
			{
				FullSubstitutionsData fullSubstitutionsData = new FullSubstitutionsData();

				fullSubstitutionsData.PlayerId = _kNullPlayerId;
				fullSubstitutionsData.Position = eRBITeamPosition.BenchPlayer;
				fullSubstitutionsData.PlayerName = "NO PLAYER DATA";
				fullSubstitutionsData.Handedness = eHandedness.None;
				fullSubstitutionsData.PositionHistory = null;

				fullSubstitutionsData.GamesPlayed = 999;
				fullSubstitutionsData.GamesPlayedPitcher = 99;
				fullSubstitutionsData.InningsPitched = "99";
				fullSubstitutionsData.EarnedRunAverage = "0.05";
				fullSubstitutionsData.StrikeOuts = 99;
				fullSubstitutionsData.WalksHitsInningsPitched = "1.01";
				fullSubstitutionsData.StaminaMin = 40.0f;
				fullSubstitutionsData.StaminaMax = 60.0f;

				fullSubstitutionsData.AtBats = 999;
				fullSubstitutionsData.RunsBattedIn = 10;
				fullSubstitutionsData.Average = "300";
				fullSubstitutionsData.HomeRuns = 160;
				fullSubstitutionsData.StolenBases = 40;

				fullSubstitutionsData.Enabled = enableListItems;
				fullSubstitutionsData.DisplayPitcherStats = isPitcherList;
				fullSubstitutionsData.IsPinchHitter = false;

				PlayerData player = srcPlayers[i];

				if (player != null)
				{
					fullSubstitutionsData.PlayerId = player.Id;
					
					// Lineup rows take the slot's field position by index i, so srcPlayers must be
					// in batting order and no longer than _fieldPositions. A non-pitcher standing
					// in a pitcher slot is flagged as a pinch hitter.
					if (useNaturalPosition)
					{
						fullSubstitutionsData.Position = player.NaturalPosition;
					}
					else
					{
						fullSubstitutionsData.Position = _fieldPositions[i];
						if(_fieldPositions[i].IsPitcher() && !player.NaturalPosition.IsPitcher())
						{
							fullSubstitutionsData.IsPinchHitter = true;
						}
					}
					
					// Builds the short name as first initial plus last name, for example "J.
					// Smith"; an empty first name would throw on the [0] index.
					fullSubstitutionsData.PlayerName = player.FirstName[0] + ". " + player.LastName;
					fullSubstitutionsData.PlayerFirstName = player.FirstName;
					fullSubstitutionsData.PlayerLastName = player.LastName;
					fullSubstitutionsData.Handedness = player.BatSide;
					fullSubstitutionsData.ThrowSide = player.ThrowSide;

					if(player.PitchingStats != null)
					{
						fullSubstitutionsData.InningsPitchedCurrentYear = player.PitchingStats.GetStat(eStats.IP, true);
					}
					
					fullSubstitutionsData.PositionHistory = player.PositionHistoryData;

					GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;

					// A base is looked up only when the shown side is batting; the fielding side's
					// rows carry no base.
					if (gameSetup.GetDefenseTeamSide() != _activeTeamSide)
					{
						fullSubstitutionsData.CurrentBase = GetCurrentBaseForPlayer(fullSubstitutionsData.PlayerId);
					}
					else
					{
						fullSubstitutionsData.CurrentBase = eBaseType.ke_None;
					}

					// Picks the side whose team id matches the shown team, and reads this game's
					// stats, lineup card and roster from it.
					TeamSide statSide = TeamSide.Home;
					if(gameSetup.GetTeam(TeamSide.Home) != _teamInfo.Id)
					{
						statSide = TeamSide.Away;
					}


					PlayerStats displayStats = null;
					float seasonStamina = 0.0f;
					// Franchise rows merge the season record with this game's record into a new
					// PlayerStats. All-Star teams look up season stats under the player's own
					// team.
					if(_screenMode == eScreenMode.Franchise)
					{
						int playerId = player.Id;
						eTeam teamId = _teamInfo.Id;
						if(teamId.IsAllStar())
						{
							teamId = player.Team;
						}

						TeamPlayerStats seasonStats = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason.GetTeamPlayerStatsForTeam(teamId);
						PlayerStats seasonPlayerRecord = seasonStats.GetPlayerStatsRecord(playerId);


						displayStats = new PlayerStats();
						displayStats.InitRecord(playerId, seasonPlayerRecord.MaxStamina);
						displayStats.SetPlayerStats(seasonPlayerRecord);
						displayStats.UpdatePlayerStats(gameSetup.GetTeamPlayerStats(statSide).GetPlayerStatsRecord(playerId), PlayerStats.eStatUpdateMode.eBoth, false);

						seasonStamina = seasonPlayerRecord.SavedStamina;
						
					}


					// Stamina comes from this game's pitcher entry when one exists. Without one,
					// regular mode shows full stamina (min equals max), and franchise mode shows
					// saved season stamina against the maximum.
					if (player.NaturalPosition.IsPitcher())
					{

						LineupCard lineupCard = gameSetup.GetLineupCard(statSide);
						RBITeam.RosterData rosterData = gameSetup.GetTeamRosterData(statSide);

						LineupCard.PitcherEntry pitcherEntry = lineupCard.GetPitcherEntryByPlayerId(player.Id);

						if(pitcherEntry != null)
						{
							fullSubstitutionsData.StaminaMin = pitcherEntry.GameData.Stamina;
							fullSubstitutionsData.StaminaMax = pitcherEntry.GameData.MaxStamina;
						}
						else
						{

							if (_screenMode != eScreenMode.Franchise)
							{
								fullSubstitutionsData.StaminaMin = player.PitchingStats.Stamina;
								fullSubstitutionsData.StaminaMax = player.PitchingStats.Stamina;
							}
							else
							{
								fullSubstitutionsData.StaminaMin = seasonStamina;
								fullSubstitutionsData.StaminaMax = player.PitchingStats.Stamina;
							}
						}	

						// A starter's rotation slot is copied from the roster's pitcher list so
						// that the pitcher groups below can be told apart.
						if (player.NaturalPosition == eRBITeamPosition.StartingPitcher)
						{
							for (int staticRotationIndex = 0; staticRotationIndex < rosterData.Pitchers.Count; staticRotationIndex++)
							{
								if (player.Id == rosterData.Pitchers[staticRotationIndex].PlayerId)
								{
									fullSubstitutionsData.PitcherRotation = rosterData.Pitchers[staticRotationIndex].RotationPosition;
								}
							}
						}
					}

					if(displayStats != null)
					{
						fullSubstitutionsData.GamesPlayedPitcher = displayStats.GetTotalStat(PlayerStats.eStats.PitcherGames);
						fullSubstitutionsData.InningsPitched = displayStats.GetInningsPitchedAsString();
						fullSubstitutionsData.EarnedRunAverage = displayStats.GetERAasString();
						fullSubstitutionsData.StrikeOuts = displayStats.GetTotalStat(PlayerStats.eStats.StrikeOutsThrown);
						fullSubstitutionsData.WalksHitsInningsPitched = displayStats.GetWHIPasString();

						fullSubstitutionsData.Average = displayStats.GetAVGasString();
						fullSubstitutionsData.HomeRuns = displayStats.GetTotalStat(PlayerStats.eStats.HomeRuns);
						fullSubstitutionsData.StolenBases = displayStats.GetTotalStat(PlayerStats.eStats.StolenBases);
						fullSubstitutionsData.GamesPlayed = displayStats.GetTotalStat(PlayerStats.eStats.FirstStat);
						fullSubstitutionsData.RunsBattedIn = displayStats.GetTotalStat(PlayerStats.eStats.RunsBattedIn);
						fullSubstitutionsData.AtBats = displayStats.GetTotalStat(PlayerStats.eStats.AtBats);

					}
					else
					{
						// Without merged stats, season values come straight from the player's stat
						// blocks. WHIP is formatted "0.00" and average "#.000", so 0.3 becomes
						// ".300".
						if(player.PitchingStats != null)
						{
							fullSubstitutionsData.GamesPlayedPitcher = (int)player.PitchingStats.GetStat(eStats.G, true);
							fullSubstitutionsData.InningsPitched = player.PitchingStats.GetStat(eStats.IP, true).ToString();
							fullSubstitutionsData.EarnedRunAverage = player.PitchingStats.GetStat(eStats.ERA, true).ToString();
							fullSubstitutionsData.StrikeOuts = (int)player.PitchingStats.GetStat(eStats.SO, true);
							fullSubstitutionsData.WalksHitsInningsPitched = player.PitchingStats.GetStat(eStats.WHIP, true).ToString("0.00");
						}

						if(player.BattingStats != null)
						{
							fullSubstitutionsData.Average = player.BattingStats.GetStat(eStats.Avg, true).ToString("#.000");
							fullSubstitutionsData.HomeRuns = (int)player.BattingStats.GetStat(eStats.HR, true);
							fullSubstitutionsData.StolenBases = (int)player.BattingStats.GetStat(eStats.SB, true);
							fullSubstitutionsData.GamesPlayed = (int)player.BattingStats.GetStat(eStats.G, true);
							fullSubstitutionsData.RunsBattedIn = (int)player.BattingStats.GetStat(eStats.RBI, true);
							fullSubstitutionsData.AtBats = (int)player.BattingStats.GetStat(eStats.AB, true);
						}
					}
				}

				// Numbered by the target's size when the row is built, so rows held back below
				// receive numbers that may repeat; SetLineupNumbers later renumbers only the
				// lineup.
				fullSubstitutionsData.LineupNumber = tgtDataList.Count + 1;

				// Enabled pitchers are split three ways. Rotation starters (1 to
				// kPitchersInRotation) and the closer are held back, and everyone else is added to
				// the target at once.
				if (isPitcherList && enableListItems == true)
				{
					if (fullSubstitutionsData.PitcherRotation > 0 && fullSubstitutionsData.PitcherRotation <= RBITeam.kPitchersInRotation)
					{
						pitchersNotInRotation.Add(fullSubstitutionsData);
					}
					else if (fullSubstitutionsData.PitcherRotation == RBITeam.kCloserPitcherRotationPosition)
					{
						closer = fullSubstitutionsData;
					}
					else
					{
						tgtDataList.Add(fullSubstitutionsData);
					}
				}
				else if (isPitcherList && enableListItems == false)
				{
					pitchersDisabledPitchers.Add(fullSubstitutionsData);
				}
				else
				{
					tgtDataList.Add(fullSubstitutionsData);
				}
			}

			// Sorts the whole target with FullSubstitutionsData's default comparison, puts the
			// closer first and appends starters in arrival order. Example: relievers R2 and R1,
			// closer C and starter S give C, then R1 and R2 as sorted, then S.
			if (isPitcherList && enableListItems == true)
			{
				tgtDataList.Sort();

				if (closer != null)
				{
					tgtDataList.Insert(0, closer);
				}


				for (int i = 0; i < pitchersNotInRotation.Count; i++)
				{
					tgtDataList.Add(pitchersNotInRotation[i]);
				}
			}
			else if (isPitcherList && enableListItems == false)
			{
				pitchersDisabledPitchers.Sort();

				for (int i = 0; i < pitchersDisabledPitchers.Count; i++)
				{
					tgtDataList.Add(pitchersDisabledPitchers[i]);
				}
			}
		}

		/// <summary>
		/// Returns the start base of the first active runner with this player id, or ke_None when
		/// the player is not on base.
		/// </summary>
		private eBaseType GetCurrentBaseForPlayer(int playerId)
		{
			eBaseType baseType = eBaseType.ke_None;
			List<Runner> runners = ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners.ToList();
			for (int i = 0; i < runners.Count; ++i)
			{
				if (runners[i].PlayerData.Id == playerId)
				{
					baseType = runners[i].StartBase.BaseType;
					break;
				}
			}

			return baseType;
		}

		/// <summary>
		/// Follows a first pick. It locks the picked block plus the blocks a valid partner cannot
		/// come from, then dispatches an event so listeners can move focus to another list.
		/// </summary>
		private void SwitchNavBlockForSwap()
		{
			_index = 0;
			_isNavSelectable[_selectedLineup] = false;
			SetNavColor(_currentList[_selectedLineup], _disabledColor, true);
			// Mound picks lock the lineup, and the bench as well under DH. Lineup picks lock the
			// mound. Bench picks lock the bullpen, and the mound under DH. Bullpen picks lock the
			// bench, and the lineup under DH.
			switch (_selectedLineup)
			{
				case (int)eNavBlock.OnTheMound:
                    _isNavSelectable[(int)eNavBlock.Lineup] = false ;
					SetNavColor(_currentList[(int)eNavBlock.Lineup], _disabledColor, true);

					if(_useDesignatedHitter == true)
					{
						_isNavSelectable[(int)eNavBlock.Bench] = false;
						SetNavColor(_currentList[(int)eNavBlock.Bench], _disabledColor, true);
					}
					break;
                case (int)eNavBlock.Lineup:
                    _isNavSelectable[(int)eNavBlock.OnTheMound] = false;
					SetNavColor(_currentList[(int)eNavBlock.OnTheMound], _disabledColor, true);
                    break;
                case (int)eNavBlock.Bench:
					_isNavSelectable[(int)eNavBlock.Bullpen] = false;
					SetNavColor(_currentList[(int)eNavBlock.Bullpen], _disabledColor, true);

					if (_useDesignatedHitter == true)
					{
						_isNavSelectable[(int)eNavBlock.OnTheMound] = false;
						SetNavColor(_currentList[(int)eNavBlock.OnTheMound], _disabledColor, true);
					}
                    break;
                case (int)eNavBlock.Bullpen:
					_isNavSelectable[(int)eNavBlock.Bench] = false;
					SetNavColor(_currentList[(int)eNavBlock.Bench], _disabledColor, true);

					if (_useDesignatedHitter == true)
					{
						_isNavSelectable[(int)eNavBlock.Lineup] = false;
						SetNavColor(_currentList[(int)eNavBlock.Lineup], _disabledColor, true);
					}
                    break;
                default:
                    break;
			}

			DispatchEvent(UIEventID.eFullSubstitutionsSwitchNavBlockForSwap, _fromDevice);

			// A listener that flagged an error has left no valid list to focus, so focus is set
			// only without an error; the caller then clears the pick.
			if(!ErrorFromSwitchNavBlockForSwap)
			{
				UIScreenViewMgr.Instance.FocusController.SetFocus(_currentNav[_currentLineup][_index][0], _fromDevice);
			}		
		}

		/// <summary>
		/// Locks the picked block and hands focus to the first row of the lineup list through the
		/// switch-to-lineup event.
		/// </summary>
		private void SwitchToLineupForSwap()
		{
			_isNavSelectable[_selectedLineup] = false;
			SetNavColor(_currentList[_selectedLineup], _disabledColor, true);
			_index = 0;
			DispatchEvent(UIEventID.eFullSubstitutionsSwitchToLineupList, _fromDevice);
			UIScreenViewMgr.Instance.FocusController.SetFocus(_currentNav[_currentLineup][_index][0], _fromDevice);
		}

		/// <summary>
		/// A picked pitcher cannot pair with the lineup, so the lineup is locked. Any other pick
		/// moves the focus there.
		/// </summary>
		private void SwitchToLineupIfSwapCompatible()
		{
			bool swapCompatible = _selectedData.Position == eRBITeamPosition.StartingPitcher 
									|| _selectedData.Position == eRBITeamPosition.ReliefPitcher;

            if (!swapCompatible)
            {
                SetNavColor(_currentList[(int)eNavBlock.Lineup], _unhighlightedColor, false);
                SwitchToLineupForSwap();
            }
			else
			{
				_isNavSelectable[(int)eNavBlock.Lineup] = false;
				SetNavColor(_currentList[(int)eNavBlock.Lineup], _disabledColor, true);
			}
		}

		/// <summary>
		/// Ends any pick. It resets the swap flags, makes every block selectable (the mound only
		/// while available pitchers remain), restores row colours and renumbers. It leaves
		/// _curSwitchState alone, so callers reset that themselves.
		/// </summary>
		private void ClearSwap()
		{
			_switchingPlayer = false;
			_switchingPosition = false;
			for (int i = 0; i < (int)eNavBlock.Count; i++)
			{
				_isNavSelectable[i] = true;
			}

			LineupCard lineupCard = ManagerSingleton<GlobalData>.Instance.GameSetup.GetLineupCard(_activeTeamSide);

			if (lineupCard.GetAvailablePitchers().Count <= 0)
			{
				_isNavSelectable[(int)eNavBlock.OnTheMound] = false;
			}

			SetButtonMode(FullSubstitutionsRenderer.eButtonMode.PlayerSwap);

			// The selected row is reset only when a selection exists and is still in range.
			if (_selectedIndex != -1 && _selectedList.Renderers.Count > _selectedIndex)
			{
				((FullSubstitutionsRenderer)_selectedList.Renderers[_selectedIndex]).SetSelected(_unhighlightedColor, false);
			}

			UpdatePromptsAfterNavChange((eNavBlock)_currentLineup);
			
			// The focused index may lie past the end after lists were rebuilt, so it is
			// range-checked before highlighting.
			if (_currentList.Length > _currentLineup && _currentList[_currentLineup].Data.Count > _index)
			{
				((FullSubstitutionsRenderer)_currentList[_currentLineup].Renderers[_index]).SetSelected(_highlightedColor, false);
			}

			for (int i = 0; i < (int)eNavBlock.Count; i++)
			{
				SetNavColor(_currentList[i], _unhighlightedColor, false);
			}

			_selectedIndex = -1;
			SetLineupNumbers();
			SetDisplayFormats();
		}

		/// <summary>
		/// Disables the row that ended up in the bench or bullpen: the source row if the source was
		/// one of those blocks, otherwise the destination row.
		/// </summary>
		private void DisableSwappedPlayer(int sourceList, int sourceIdx, int destList, int destIdx)
		{
			int disableList = sourceList;
			int disableIdx = sourceIdx;

			if ((disableList != (int)eNavBlock.Bench) && (disableList != (int)eNavBlock.Bullpen))
			{
				disableList = destList;
				disableIdx = destIdx;
			}
			
			_currentList[disableList].Data[disableIdx].Enabled = false;
		}

		/// <summary>
		/// Assumes one row is in the lineup and the other on the bench. The lineup row takes its
		/// slot's field position, and the bench row goes back to the player's natural position
		/// looked up by id.
		/// </summary>
		private void SetSwappedPlayerPositions(int sourceList, int sourceIdx, int destList, int destIdx)
		{
			int fielderIdx = sourceIdx;
			int benchIdx = destIdx;

			if (sourceList == (int)eNavBlock.Bench)
			{
				fielderIdx = destIdx;
				benchIdx = sourceIdx;
			}

			eRBITeamPosition newPosition = _fieldPositions[fielderIdx];
			_currentList[(int)eNavBlock.Lineup].Data[fielderIdx].Position = newPosition;

			int benchPlayerId = _currentList[(int)eNavBlock.Bench].Data[benchIdx].PlayerId;
			PlayerData benchPlayer = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(benchPlayerId);
			_currentList[(int)eNavBlock.Bench].Data[benchIdx].Position = benchPlayer.NaturalPosition;
		}

		/// <summary>
		/// Replaces the mound row with a clone of the bullpen pitcher and puts a clone of the old
		/// mound pitcher in the bullpen row. Without DH, the lineup's pitcher slot also takes the
		/// new pitcher's data but keeps its own number and base.
		/// </summary>
		private void DoPitcherSwap(int sourceList, int sourceIdx, int destList, int destIdx)
		{
			int lineupIdx = 0;
			int pitcherIdx = sourceIdx;

			if (destList == (int)eNavBlock.Bullpen)
			{
				pitcherIdx = destIdx;
			}

			int lineupPitcherIndex = 0;

			// Picks the first slot whose position IsPitcher; if none is found, slot 0 is used.
			for (int i = 0; i < _fieldPositions.Count; ++i)
			{
				if (_fieldPositions[i].IsPitcher())
				{
					lineupPitcherIndex = i;
					break;
				}
			}

			FullSubstitutionsData lineupPitcher = _currentList[(int)eNavBlock.OnTheMound].Data[lineupIdx];
			FullSubstitutionsData subLineupPitcher = _currentList[(int)eNavBlock.Lineup].Data[lineupPitcherIndex];
			FullSubstitutionsData bullpenPitcher = _currentList[(int)eNavBlock.Bullpen].Data[pitcherIdx];

			int lineupPitcherNumber = lineupPitcher.LineupNumber;
			int subLineupPitcherNumber = subLineupPitcher.LineupNumber;
			int bullpenPitcherNumber = bullpenPitcher.LineupNumber;

			eBaseType subLineupPitcherBase = subLineupPitcher.CurrentBase;

			FullSubstitutionsData fdSwapPitcher = new FullSubstitutionsData();
			FullSubstitutionsData fdSwapSubLineup = new FullSubstitutionsData();

			fdSwapPitcher.CloneFullSubstitutionsData(bullpenPitcher);
			fdSwapSubLineup.CloneFullSubstitutionsData(lineupPitcher);

			_currentList[(int)eNavBlock.OnTheMound].Data[lineupIdx].LineupNumber = lineupPitcherNumber;
			_currentList[(int)eNavBlock.Bullpen].Data[pitcherIdx].LineupNumber = bullpenPitcherNumber;

			_currentList[(int)eNavBlock.OnTheMound].Data[lineupIdx] = fdSwapPitcher;
			_currentList[(int)eNavBlock.OnTheMound].Renderers[lineupIdx].SetData(_currentList[(int)eNavBlock.OnTheMound].Data[lineupIdx]);
			_currentList[(int)eNavBlock.Bullpen].Data[pitcherIdx] = fdSwapSubLineup;
			_currentList[(int)eNavBlock.Bullpen].Renderers[pitcherIdx].SetData(_currentList[(int)eNavBlock.Bullpen].Data[pitcherIdx]);
			if (_useDesignatedHitter == false)
			{
				_currentList[(int)eNavBlock.Lineup].Data[lineupPitcherIndex].CloneFullSubstitutionsData(bullpenPitcher);
				_currentList[(int)eNavBlock.Lineup].Data[lineupPitcherIndex].LineupNumber = subLineupPitcherNumber;
				_currentList[(int)eNavBlock.Lineup].Data[lineupPitcherIndex].CurrentBase = subLineupPitcherBase;
				_currentList[(int)eNavBlock.Lineup].Data[lineupPitcherIndex].DisplayPitcherStats = false;
				_currentList[(int)eNavBlock.Lineup].Renderers[lineupPitcherIndex].SetData(_currentList[(int)eNavBlock.Lineup].Data[lineupPitcherIndex]);
			}
			
			if(_currentList[(int)eNavBlock.Bullpen].Data[pitcherIdx].IsOutOfPosition 
				|| _currentList[(int)eNavBlock.OnTheMound].Data[lineupIdx].IsOutOfPosition
				|| _currentList[(int)eNavBlock.Lineup].Data[lineupPitcherIndex].IsOutOfPosition)
			{
				UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eWarning);
			}

			((FullSubstitutionsRenderer)_currentList[sourceList].Renderers[sourceIdx]).SetSelected(_unhighlightedColor, false);
			DisableSwappedPlayer(sourceList, sourceIdx, destList, destIdx);
			// The lists are rebuilt before ClearSwap so that ClearSwap colours the new renderers.
			// Input stays blocked until the swoosh on the mound row finishes.
			PopulateScreen(false);
			ClearSwap();	

			_isPlayerSwapAnimPlaying = true;
			// After a pick that started on the mound, the nav event runs before focus is set by
			// the source index in whichever list is current.
			if(sourceList == (int)eNavBlock.OnTheMound)
			{
				DispatchEvent(UIEventID.eFullSubstitutionsSwitchNavBlockForSwap, _fromDevice);
				_previouslyHighlighted = sourceIdx;
				UIScreenViewMgr.Instance.FocusController.SetFocus(_currentNav[_currentLineup][sourceIdx][0], _fromDevice);
			}
			else
			{
				_previouslyHighlighted = destIdx;
				UIScreenViewMgr.Instance.FocusController.SetFocus(_currentNav[_currentLineup][destIdx][0], _fromDevice);
			}

			((FullSubstitutionsRenderer)_currentList[(int)eNavBlock.OnTheMound].Renderers[lineupIdx]).PlaySelectedAnimation(RendererSwooshAnimFinished, PrimaryDevice);
		}

		/// <summary>
		/// Swaps the two row objects between their lists. Each slot keeps its own lineup number,
		/// number visibility and base, so a runner's base stays with the batting slot. Returns true
		/// when either player ends up out of position.
		/// </summary>
		private bool DoFielderSwap(int sourceList, int sourceIdx, int destList, int destIdx)
		{

			bool warning = false;
			FullSubstitutionsData fdSource = _currentList[sourceList].Data[sourceIdx];
			int temp = _currentList[destList].Data[destIdx].LineupNumber;
			bool showNumberTemp = _currentList[destList].Data[destIdx].DisplayLineupNumber;
			eBaseType tempBaseType = _currentList[destList].Data[destIdx].CurrentBase;

			// Example: lineup slot 3, numbered 3 and on second, swapped with bench row 0. The
			// bench player now sits in slot 3 numbered 3 and on second, and the old starter sits
			// in bench row 0 with the bench row's number and no base.
			_currentList[sourceList].Data[sourceIdx] = _currentList[destList].Data[destIdx];
			_currentList[sourceList].Data[sourceIdx].LineupNumber = fdSource.LineupNumber;
			_currentList[sourceList].Data[sourceIdx].DisplayLineupNumber = fdSource.DisplayLineupNumber;
			_currentList[sourceList].Data[sourceIdx].CurrentBase = fdSource.CurrentBase;

			_currentList[destList].Data[destIdx] = fdSource;
			_currentList[destList].Data[destIdx].LineupNumber = temp;
			_currentList[destList].Data[destIdx].DisplayLineupNumber = showNumberTemp;
			_currentList[destList].Data[destIdx].CurrentBase = tempBaseType;

			SetSwappedPlayerPositions(sourceList, sourceIdx, destList, destIdx);

			_currentList[sourceList].Renderers[sourceIdx].SetData(_currentList[sourceList].Data[sourceIdx]);
			_currentList[destList].Renderers[destIdx].SetData(_currentList[destList].Data[destIdx]);

			if (_currentList[sourceList].Data[sourceIdx].IsOutOfPosition || _currentList[destList].Data[destIdx].IsOutOfPosition)
			{
				UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eWarning);
				warning = true;
			}

			((FullSubstitutionsRenderer)_currentList[sourceList].Renderers[sourceIdx]).SetSelected(_unhighlightedColor, false);
			DisableSwappedPlayer(sourceList, sourceIdx, destList, destIdx);
			PopulateScreen(false);
			ClearSwap();

			_isPlayerSwapAnimPlaying = true;

			// Focus and the swoosh go to the row left behind in the list that was picked first
			// from the lineup, or otherwise to the destination row.
			if (sourceList == (int)eNavBlock.Lineup)
			{
				DispatchEvent(UIEventID.eFullSubstitutionsSwitchNavBlockForSwap, _fromDevice);
				_previouslyHighlighted = sourceIdx;
				UIScreenViewMgr.Instance.FocusController.SetFocus(_currentNav[_currentLineup][sourceIdx][0], _fromDevice);
				((FullSubstitutionsRenderer)_currentList[sourceList].Renderers[sourceIdx]).PlaySelectedAnimation(RendererSwooshAnimFinished, PrimaryDevice);
			}
			else
			{
				_previouslyHighlighted = destIdx;
				UIScreenViewMgr.Instance.FocusController.SetFocus(_currentNav[_currentLineup][destIdx][0], _fromDevice);
				((FullSubstitutionsRenderer)_currentList[destList].Renderers[destIdx]).PlaySelectedAnimation(RendererSwooshAnimFinished, PrimaryDevice);
			}

			return warning;
		}

		/// <summary>
		/// Makes the lineup slot holding StartingPitcher the first pick for the next phase. If no
		/// slot holds that position, the index from before the call is used.
		/// </summary>
		private void MarkPitcherAsSelected()
		{
			for (int i = 0; i < _fieldPositions.Count; ++i)
			{
				if (_fieldPositions[i] == eRBITeamPosition.StartingPitcher)
				{
					_selectedIndex = i;
					break;
				}
			}

			_switchingPlayer = true;
			_selectedLineup = (int)eNavBlock.Lineup;
			_selectedData = _currentList[_selectedLineup].Data[_selectedIndex];
			_selectedList = _currentList[_selectedLineup];
		}

		/// <summary>
		/// Leaves exactly one block selectable and greys and locks the other three.
		/// </summary>
		private void EnableSingleNavBlock(eNavBlock blockToEnable)
		{
			_isNavSelectable[(int)eNavBlock.Lineup] = (eNavBlock.Lineup == blockToEnable);
			_isNavSelectable[(int)eNavBlock.Bench] = (eNavBlock.Bench == blockToEnable);
			_isNavSelectable[(int)eNavBlock.Bullpen] = (eNavBlock.Bullpen == blockToEnable);
			_isNavSelectable[(int)eNavBlock.OnTheMound] = (eNavBlock.OnTheMound == blockToEnable);

			int numLists = 4;
			for (int i = 0; i < numLists; ++i)
			{
				if (i == (int)blockToEnable)
				{
					SetNavColor(_currentList[i], _unhighlightedColor, false);
				}
				else
				{
					SetNavColor(_currentList[i], _disabledColor, true);
				}
			}
		}

		/// <summary>
		/// An empty mound list gets the row appended; otherwise row 0 of the mound scroll list's
		/// data is replaced.
		/// </summary>
		private void SetOnTheMoundData(FullSubstitutionsData onTheMoundPitcherData)
		{
			int pitcherCount = _onTheMound.Count;

			if (pitcherCount == 0)
			{
				_onTheMound.Add(onTheMoundPitcherData);
			}
			else
			{
				_currentList[(int)eNavBlock.OnTheMound].Data[0] = onTheMoundPitcherData;
			}
		}

		/// <summary>
		/// Phase one of a two-phase switch: a lineup fielder was picked, then a bullpen pitcher.
		/// The pitcher takes the fielder's batting slot, keeping its number and base, and goes to
		/// the mound. The fielder goes to the bench disabled and the pitcher row leaves the
		/// bullpen.
		/// </summary>
		private void StartDoubleSwitchFielderToPitcher()
		{
			BackupLists();
			BackupFielderList();
			_twoPhaseDoubleSwitchStarted = true;
			FullSubstitutionsData switchInData = _currentList[_selectedLineup].Data[_selectedIndex];
			eRBITeamPosition switchInPosition = switchInData.Position;
			int switchInNumber = switchInData.LineupNumber;
			eBaseType switchInCurrentBase = switchInData.CurrentBase;

			switchInData.Enabled = false;
			switchInData.CurrentBase = eBaseType.ke_None;

			_bench.Add(switchInData);

			FullSubstitutionsData switchOutData = new FullSubstitutionsData();
			FullSubstitutionsData pitcherData = new FullSubstitutionsData();

			switchOutData.CloneFullSubstitutionsData(_currentList[_currentLineup].Data[_index]);
			pitcherData.CloneFullSubstitutionsData(_currentList[_currentLineup].Data[_index]);

			_currentList[_selectedLineup].Data[_selectedIndex] = switchOutData;
			SetOnTheMoundData(pitcherData);

			_currentList[_selectedLineup].Data[_selectedIndex].LineupNumber = switchInNumber;
			_currentList[_selectedLineup].Data[_selectedIndex].CurrentBase = switchInCurrentBase;

			// The fielder slot is saved now because MarkPitcherAsSelected moves _selectedIndex to
			// the old pitcher's slot.
			int fielderPosition = _selectedIndex;

			_bullpen.RemoveAt(_index);

			PopulateScreen(false);
			ClearSwap();
			// Runs before _fieldPositions changes, so it still finds the old pitcher's slot. Only
			// the bench then stays selectable, to pick who replaces that slot in the finish step.
			MarkPitcherAsSelected();
			EnableSingleNavBlock(eNavBlock.Bench);
			((FullSubstitutionsRenderer)_currentList[_selectedLineup].Renderers[_selectedIndex]).SetSelected(_selectedColor, true);

			// The fielder's slot becomes the pitcher's and the old pitcher's slot takes the
			// fielder's position, mirrored in the model at once; CancelSwap reverses this.
			_fieldPositions[fielderPosition] = eRBITeamPosition.StartingPitcher;
			_fieldPositions[_selectedIndex] = switchInPosition;
			ManagerSingleton<BallGameModel>.Instance.SwitchPlayerFieldPositions(_activeTeamSide, switchInPosition, eRBITeamPosition.StartingPitcher, _useDesignatedHitter);

			DispatchEvent(UIEventID.eFullSubstitutionsSwitchToBenchList, _fromDevice);
			UIScreenViewMgr.Instance.FocusController.SetFocus(_currentNav[_currentLineup][_index][0], _fromDevice);
		}

		/// <summary>
		/// Mirror of the fielder-to-pitcher start, for a bullpen pitcher picked first and a lineup
		/// fielder second; here the focused row is the fielder.
		/// </summary>
		private void StartDoubleSwitchBullpenPitcherToFielder()
		{
			BackupLists();
			BackupFielderList();
			_twoPhaseDoubleSwitchStarted = true;
			FullSubstitutionsData switchInData = _currentList[_currentLineup].Data[_index];
			eBaseType switchInCurrentBase = switchInData.CurrentBase;

			switchInData.CurrentBase = eBaseType.ke_None;
			switchInData.Enabled = false;

			_bench.Add(switchInData);

			FullSubstitutionsData switchOutData = new FullSubstitutionsData();
			FullSubstitutionsData pitcherData = new FullSubstitutionsData();

			switchOutData.CloneFullSubstitutionsData(_currentList[_selectedLineup].Data[_selectedIndex]);
			pitcherData.CloneFullSubstitutionsData(_currentList[_selectedLineup].Data[_selectedIndex]);

			switchOutData.DisplayLineupNumber = true;
			switchOutData.DisplayPitcherStats = false;
			switchOutData.CurrentBase = switchInCurrentBase;

			pitcherData.DisplayLineupNumber = false;
			pitcherData.DisplayPitcherStats = true;

			_currentList[_currentLineup].Data[_index] = switchOutData;
			SetOnTheMoundData(pitcherData);

			int fielderPosition = _index;

			_bullpen.RemoveAt(_selectedIndex);

			PopulateScreen(false); 
			ClearSwap(); 
			MarkPitcherAsSelected();
			EnableSingleNavBlock(eNavBlock.Bench);
			((FullSubstitutionsRenderer)_currentList[_selectedLineup].Renderers[_selectedIndex]).SetSelected(_selectedColor, true);

			_fieldPositions[fielderPosition] = eRBITeamPosition.StartingPitcher;
			_fieldPositions[_selectedIndex] = switchInData.Position;
			ManagerSingleton<BallGameModel>.Instance.SwitchPlayerFieldPositions(_activeTeamSide, switchInData.Position, eRBITeamPosition.StartingPitcher, _useDesignatedHitter);
			DispatchEvent(UIEventID.eFullSubstitutionsSwitchToBenchList, _fromDevice);
			UIScreenViewMgr.Instance.FocusController.SetFocus(_currentNav[_currentLineup][_index][0], _fromDevice);
		}

		/// <summary>
		/// Second phase: the first pick is the old pitcher's slot. That player goes to the bullpen
		/// disabled, and the focused bench player takes the slot with the position stored in phase
		/// one and the slot's base.
		/// </summary>
		private void FinishTwoPhaseDoubleSwitch()
		{
			FullSubstitutionsData switchOutData = _currentList[_selectedLineup].Data[_selectedIndex];
			eBaseType switchOutCurrentBase = switchOutData.CurrentBase;

			switchOutData.CurrentBase = eBaseType.ke_None;
			switchOutData.Enabled = false;

			_bullpen.Add(switchOutData);

			_currentList[_selectedLineup].Data[_selectedIndex] = _currentList[_currentLineup].Data[_index];
			_currentList[_selectedLineup].Data[_selectedIndex].Position = _fieldPositions[_selectedIndex];
			_currentList[_selectedLineup].Data[_selectedIndex].CurrentBase = switchOutCurrentBase;
			int fielderPosition = _selectedIndex;
			
			_bench.RemoveAt(_index);
			PopulateScreen();
			ClearSwap();
			_twoPhaseDoubleSwitchStarted = false;

			_curSwitchState = eSwitchStates.None;

			// Focus moves to the changed lineup slot, which then plays its swoosh.
			DispatchEvent(UIEventID.eFullSubstitutionsSwitchNav, eNavBlock.Lineup);
			_index = fielderPosition;
			_isPlayerSwapAnimPlaying = true;
			UIScreenViewMgr.Instance.FocusController.SetFocus(_currentNav[_selectedLineup][_index][0], _fromDevice);
			_previouslyHighlighted = _index;
			((FullSubstitutionsRenderer)_currentList[_selectedLineup].Renderers[_index]).SetSelected(_highlightedColor, false);
			((FullSubstitutionsRenderer)_currentList[_selectedLineup].Renderers[_index]).PlaySelectedAnimation(RendererSwooshAnimFinished, PrimaryDevice);

		}

		/// <summary>
		/// Phase one of a three-phase switch that starts from a pitcher and a bench player. The
		/// bench player takes the pitcher's batting slot with its base, and the pitcher goes to the
		/// bullpen disabled. Only field positions are left unsaved; the lists are backed up.
		/// </summary>
		private void StartThreePhaseDoubleSwitch()
		{
			BackupLists();

			for (int i = 0; i < _fieldPositions.Count; ++i)
			{
				if (_fieldPositions[i].IsPitcher())
				{
					_pitcherIndex = i;
					break;
				}
			}

			FullSubstitutionsData pitcher = _currentList[(int)eNavBlock.Lineup].Data[_pitcherIndex];
			eBaseType pitchersCurrentBase = pitcher.CurrentBase;
			pitcher.Enabled = false;
			pitcher.CurrentBase = eBaseType.ke_None;
			_bullpen.Add(pitcher);
			// In PitcherToFielderPhase1 the bench player is the focused row; otherwise it is the
			// first pick.
			if (_curSwitchState == eSwitchStates.PitcherToFielderPhase1)
			{
				_currentList[(int)eNavBlock.Lineup].Data[_pitcherIndex] = _currentList[_currentLineup].Data[_index];
				_bench.RemoveAt(_index);
			}
			else
			{
				_currentList[(int)eNavBlock.Lineup].Data[_pitcherIndex] = _currentList[_selectedLineup].Data[_selectedIndex];
				_bench.RemoveAt(_selectedIndex);
			}

			_currentList[(int)eNavBlock.Lineup].Data[_pitcherIndex].CurrentBase = pitchersCurrentBase;
			_lineupIndeSubbedInDuringDoubleSwap = _pitcherIndex;

			PopulateScreen(false);
			ClearSwap();
			// Phase two must come from the bullpen, so every other block is locked.
			_isNavSelectable[(int)eNavBlock.Lineup] = false;
			_isNavSelectable[(int)eNavBlock.Bench] = false;
			_isNavSelectable[(int)eNavBlock.Bullpen] = true;
			_isNavSelectable[(int)eNavBlock.OnTheMound] = false;
			SetNavColor(_currentList[(int)eNavBlock.Lineup], _disabledColor, true);
			SetNavColor(_currentList[(int)eNavBlock.Bench], _disabledColor, true);
			SetNavColor(_currentList[(int)eNavBlock.Bullpen], _unhighlightedColor, false);
			SetNavColor(_currentList[(int)eNavBlock.OnTheMound], _disabledColor, true);

			DispatchEvent(UIEventID.eFullSubstitutionsSwitchToBullpenList, _fromDevice);
			UIScreenViewMgr.Instance.FocusController.SetFocus(_currentNav[_currentLineup][_index][0], _fromDevice);

			_curSwitchState = eSwitchStates.ThreePhaseSwitchPhase2;
		}

		/// <summary>
		/// Phase two: the focused bullpen pitcher becomes the first pick, and only the lineup stays
		/// selectable to choose the fielder who makes way. The slot filled in phase one is disabled
		/// so it cannot be that fielder.
		/// </summary>
		private void ContinueThreePhaseDoubleSwitch()
		{
			_switchingPlayer = true;
			_selectedIndex = _index;
			_selectedData = _currentList[_currentLineup].Data[_selectedIndex];
			_selectedList = _currentList[_currentLineup];
			_selectedLineup = _currentLineup;
			_isNavSelectable[(int)eNavBlock.Lineup] = true;
			_isNavSelectable[(int)eNavBlock.Bench] = false;
			_isNavSelectable[(int)eNavBlock.Bullpen] = false;
			_isNavSelectable[(int)eNavBlock.OnTheMound] = false;
			SetNavColor(_currentList[(int)eNavBlock.Lineup], _unhighlightedColor, false);
			SetNavColor(_currentList[(int)eNavBlock.Bench], _disabledColor, true);
			SetNavColor(_currentList[(int)eNavBlock.Bullpen], _disabledColor, true);
			SetNavColor(_currentList[(int)eNavBlock.OnTheMound], _disabledColor, true);
			((FullSubstitutionsRenderer)_currentList[_selectedLineup].Renderers[_selectedIndex]).SetSelected(_selectedColor, true);
			DispatchEvent(UIEventID.eFullSubstitutionsSwitchToLineupList, _fromDevice);
			_index = 0;
			UIScreenViewMgr.Instance.FocusController.SetFocus(_currentNav[_currentLineup][_index][0], _fromDevice);
			if (_lineupIndeSubbedInDuringDoubleSwap != -1)
			{
				eBaseType currentBase = _currentList[(int)eNavBlock.Lineup].Data[_lineupIndeSubbedInDuringDoubleSwap].CurrentBase;
				_currentList[(int)eNavBlock.Lineup].Data[_lineupIndeSubbedInDuringDoubleSwap].Enabled = false;
				_currentList[(int)eNavBlock.Lineup].Renderers[_lineupIndeSubbedInDuringDoubleSwap].SetData(_currentList[(int)eNavBlock.Lineup].Data[_lineupIndeSubbedInDuringDoubleSwap]);
				_currentList[(int)eNavBlock.Lineup].Data[_lineupIndeSubbedInDuringDoubleSwap].CurrentBase = currentBase;
				if (_currentList[(int)eNavBlock.Lineup].Data[_lineupIndeSubbedInDuringDoubleSwap].IsOutOfPosition)
				{
					UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eWarning);
				}
			}
 
			_curSwitchState = eSwitchStates.ThreePhaseSwitchPhase3;
		}

		/// <summary>
		/// Phase three: the focused lineup fielder goes to the bench disabled. A clone of the
		/// picked bullpen pitcher takes that batting slot and the mound, and the phase-one slot
		/// takes the fielder's old position.
		/// </summary>
		private void FinishThreePhaseDoubleSwitch()
		{
			FullSubstitutionsData switchInData = _currentList[_currentLineup].Data[_index];
			switchInData.Enabled = false;
			
			_bench.Add(switchInData);

			eRBITeamPosition switchInPosition = switchInData.Position;
			FullSubstitutionsData switchOutData = new FullSubstitutionsData();
			FullSubstitutionsData pitcherData = new FullSubstitutionsData();

			switchOutData.CloneFullSubstitutionsData(_currentList[_selectedLineup].Data[_selectedIndex]);
			pitcherData.CloneFullSubstitutionsData(_currentList[_selectedLineup].Data[_selectedIndex]);
			switchOutData.DisplayLineupNumber = true;
			switchOutData.DisplayPitcherStats = false;
			pitcherData.DisplayLineupNumber = false;
			pitcherData.DisplayPitcherStats = true;

			_currentList[_currentLineup].Data[_index] = switchOutData;
			SetOnTheMoundData(pitcherData);
			_fieldPositions[_pitcherIndex] = switchInPosition;
			_fieldPositions[_selectedIndex] = eRBITeamPosition.StartingPitcher;
			_currentList[_currentLineup].Data[_pitcherIndex].Position = _fieldPositions[_pitcherIndex];
			_currentList[_currentLineup].Data[_pitcherIndex].DisplayPitcherStats = false;
			
			ManagerSingleton<BallGameModel>.Instance.SwitchPlayerFieldPositions(_activeTeamSide, switchInPosition, eRBITeamPosition.StartingPitcher, _useDesignatedHitter);

			int fielderPosition = _index;

			_bullpen.RemoveAt(_selectedIndex);

			PopulateScreen();
			ClearSwap();

			// The phase-one slot is enabled again and redrawn; its base is read before SetData and
			// written back after it.
			if (_lineupIndeSubbedInDuringDoubleSwap != -1)
			{
				eBaseType currentBase = _currentList[(int)eNavBlock.Lineup].Data[_lineupIndeSubbedInDuringDoubleSwap].CurrentBase;
				_currentList[(int)eNavBlock.Lineup].Data[_lineupIndeSubbedInDuringDoubleSwap].Enabled = true;
				_currentList[(int)eNavBlock.Lineup].Renderers[_lineupIndeSubbedInDuringDoubleSwap].SetData(_currentList[(int)eNavBlock.Lineup].Data[_lineupIndeSubbedInDuringDoubleSwap]);
				_currentList[(int)eNavBlock.Lineup].Data[_lineupIndeSubbedInDuringDoubleSwap].CurrentBase = currentBase;
				if (_currentList[(int)eNavBlock.Lineup].Data[_lineupIndeSubbedInDuringDoubleSwap].IsOutOfPosition)
				{
					UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eWarning);
				}
				_lineupIndeSubbedInDuringDoubleSwap = -1;
			}

			_curSwitchState = eSwitchStates.None;

			DispatchEvent(UIEventID.eFullSubstitutionsSwitchToLineupList, _fromDevice);
			_index = fielderPosition;
			_isPlayerSwapAnimPlaying = true;
			_previouslyHighlighted = _index;
			UIScreenViewMgr.Instance.FocusController.SetFocus(_currentNav[_currentLineup][_index][0], _fromDevice);

			((FullSubstitutionsRenderer)_currentList[_currentLineup].Renderers[_index]).PlaySelectedAnimation(RendererSwooshAnimFinished, PrimaryDevice);
		}

		/// <summary>
		/// Used when the shown side is batting. The first bench player picked or focused replaces
		/// the pitcher's batting slot flagged as a pinch hitter, the pitcher goes to the bullpen
		/// disabled, and the mound list is emptied.
		/// </summary>
		private void DoPinchHitterSwap()
		{
			for (int i = 0; i < _fieldPositions.Count; ++i)
			{
				if (_fieldPositions[i].IsPitcher())
				{
					_pitcherIndex = i;
					break;
				}
			}

			FullSubstitutionsData pitcher = _currentList[(int)eNavBlock.Lineup].Data[_pitcherIndex];
			pitcher.Enabled = false;
			pitcher.CurrentBase = eBaseType.ke_None;
			_bullpen.Add(pitcher);
			FullSubstitutionsData copyOfSwitchData = null;
			if (_currentLineup == (int)eNavBlock.Bench)
			{
				copyOfSwitchData = _currentList[_currentLineup].Data[_index];
				_bench.RemoveAt(_index);
			}
			else
			{ 
				copyOfSwitchData = _currentList[_selectedLineup].Data[_selectedIndex];
				_bench.RemoveAt(_selectedIndex);
			}

			copyOfSwitchData.IsPinchHitter = true;
			eBaseType currentBase = _currentList[(int)eNavBlock.Lineup].Data[_pitcherIndex].CurrentBase;
			_currentList[(int)eNavBlock.Lineup].Data[_pitcherIndex] = copyOfSwitchData;
			_currentList[(int)eNavBlock.Lineup].Data[_pitcherIndex].CurrentBase = currentBase;
			_currentList[(int)eNavBlock.OnTheMound].Data.Clear();

			PopulateScreen();
			ClearSwap();

			DispatchEvent(UIEventID.eFullSubstitutionsSwitchToLineupList, _fromDevice);
			_index = _pitcherIndex;
			_previouslyHighlighted = _index;
			_isPlayerSwapAnimPlaying = true;
			UIScreenViewMgr.Instance.FocusController.SetFocus(_currentNav[_currentLineup][_index][0], _fromDevice);

			((FullSubstitutionsRenderer)_currentList[_currentLineup].Renderers[_index]).PlaySelectedAnimation(RendererSwooshAnimFinished, PrimaryDevice);
		}

		/// <summary>
		/// Replaces a pinch hitter in the pitcher's slot with a bullpen pitcher, who also goes to
		/// the mound; the pinch hitter goes to the bench disabled. Either pick order works.
		/// </summary>
		private void DoPinchHitterPitcherSwap(int sourceList, int sourceIdx, int destList, int destIdx)
		{
			int lineupPitcherIndex = sourceIdx;
			int bullpenPitcherIndex = destIdx;

			if ((sourceList == (int)eNavBlock.Bullpen) && (destList == (int)eNavBlock.Lineup))
			{
				lineupPitcherIndex = destIdx;
				bullpenPitcherIndex = sourceIdx;
			}

			FullSubstitutionsData lineupPitcher = _currentList[(int)eNavBlock.Lineup].Data[lineupPitcherIndex];
			FullSubstitutionsData bullpenPitcher = _currentList[(int)eNavBlock.Bullpen].Data[bullpenPitcherIndex];

			FullSubstitutionsData fdSwapPitcher = new FullSubstitutionsData();
			fdSwapPitcher.CloneFullSubstitutionsData(bullpenPitcher);
			fdSwapPitcher.DisplayLineupNumber = false;

			lineupPitcher.Enabled = false;
			lineupPitcher.CurrentBase = eBaseType.ke_None;
			_bench.Add(lineupPitcher);

			_bullpen.RemoveAt(bullpenPitcherIndex);

			eBaseType currentBase = _currentList[(int)eNavBlock.Lineup].Data[lineupPitcherIndex].CurrentBase;
			_currentList[(int)eNavBlock.Lineup].Data[lineupPitcherIndex] = bullpenPitcher;
			_currentList[(int)eNavBlock.Lineup].Data[lineupPitcherIndex].CurrentBase = currentBase;

			SetOnTheMoundData(fdSwapPitcher);

			PopulateScreen();
			ClearSwap();

			DispatchEvent(UIEventID.eFullSubstitutionsSwitchToLineupList, _fromDevice);
			_index = 0;
			UIScreenViewMgr.Instance.FocusController.SetFocus(_currentNav[_currentLineup][_index][0], _fromDevice);
		}

		/// <summary>
		/// The first pick is a fielder and the focused row the DH. The DH takes over the fielder's
		/// position, the fielder goes to the bench, and a clone of the mound pitcher bats in the
		/// fielder's slot with its base. DH is switched off, and the fielder's slot is returned for
		/// focus.
		/// </summary>
		private int DoFielderToDesignatedHitterSwitch()
		{
			eRBITeamPosition switchInPosition = _currentList[_selectedLineup].Data[_selectedIndex].Position;
			FullSubstitutionsData switchInData = _currentList[_selectedLineup].Data[_selectedIndex];
			eBaseType currentBase = switchInData.CurrentBase;

			_currentList[_currentLineup].Data[_index].Position = switchInPosition;
			_currentList[_currentLineup].Renderers[_index].SetData(_currentList[_currentLineup].Data[_index]);

			switchInData.Enabled = false;
			_bench.Add(switchInData);

			FullSubstitutionsData switchOutData = new FullSubstitutionsData();
			switchOutData.CloneFullSubstitutionsData(_currentList[(int)eNavBlock.OnTheMound].Data[0]);
			switchOutData.DisplayPitcherStats = false;
			_currentList[_selectedLineup].Data[_selectedIndex] = switchOutData;


			_currentList[_selectedLineup].Data[_selectedIndex].CurrentBase = currentBase;
			_currentList[_selectedLineup].Renderers[_selectedIndex].SetData(_currentList[_selectedLineup].Data[_selectedIndex]);

			_fieldPositions[_index] = switchInPosition;
			_fieldPositions[_selectedIndex] = eRBITeamPosition.StartingPitcher;

			if (_currentList[_selectedLineup].Data[_selectedIndex].IsOutOfPosition ||_currentList[_currentLineup].Data[_index].IsOutOfPosition)
			{
				UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eWarning);
			}

			_useDesignatedHitter = false;
			ManagerSingleton<BallGameModel>.Instance.SwitchPlayerFieldPositions(_activeTeamSide, switchInPosition, eRBITeamPosition.StartingPitcher, _useDesignatedHitter);

			return _selectedIndex;
		}

		/// <summary>
		/// The first pick is the DH and the focused row a bullpen pitcher. The DH goes back to the
		/// bench at his natural position, the bullpen pitcher takes his batting slot and the mound,
		/// and the old mound pitcher goes to the bullpen disabled. The lineup card's DH is then
		/// disabled.
		/// </summary>
		private int DoDesignatedHitterToPitcherSubstitution()
		{
			FullSubstitutionsData switchInData = _currentList[_selectedLineup].Data[_selectedIndex];
			FullSubstitutionsData switchOutData = _currentList[_currentLineup].Data[_index];
			eBaseType currentBase = switchInData.CurrentBase;

			ResetToNaturalPosition(switchInData);
			switchOutData.DisplayPitcherStats = false;

			switchInData.Enabled = false;
			switchInData.CurrentBase = eBaseType.ke_None;

			_bench.Add(switchInData);
			_bullpen.Remove(switchOutData);

			_currentList[_selectedLineup].Data[_selectedIndex] = switchOutData;
			_currentList[_selectedLineup].Data[_selectedIndex].CurrentBase = currentBase;
			_currentList[_selectedLineup].Renderers[_selectedIndex].SetData(switchOutData);

			FullSubstitutionsData dhPitcher = _currentList[(int)eNavBlock.OnTheMound].Data[0];
			dhPitcher.Enabled = false;
			_bullpen.Add(dhPitcher);

			FullSubstitutionsData switchInPitcherData = new FullSubstitutionsData();
			switchInPitcherData.CloneFullSubstitutionsData(switchOutData);
			switchInPitcherData.DisplayPitcherStats = true;
			SetOnTheMoundData(switchInPitcherData);
			_currentList[(int)eNavBlock.OnTheMound].Renderers[0].SetData(switchOutData);

			_fieldPositions[_selectedIndex] = eRBITeamPosition.StartingPitcher;
			LineupCard currentLineup = ManagerSingleton<GlobalData>.Instance.GameSetup.GetLineupCard(_activeTeamSide);
			currentLineup.DisableDHPosition();
			_useDesignatedHitter = currentLineup.UseDesignatedHitter;

			if (switchOutData.IsOutOfPosition)
			{
				UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eWarning);
			}

			return _selectedIndex;
		}

		/// <summary>
		/// The first pick is a fielder and the focused row a bullpen pitcher. The DH moves to the
		/// fielder's position, the fielder goes to the bench, and the bullpen pitcher takes the
		/// fielder's batting slot and the mound. A DH must be in the lineup, or the -1 index fails.
		/// </summary>
		private int DoAddPitcherToDesignatedHitterTeam()
		{
			FullSubstitutionsData switchInData = _currentList[_selectedLineup].Data[_selectedIndex];
			eRBITeamPosition switchInPosition = switchInData.Position;
			FullSubstitutionsData switchOutData	= _currentList[_currentLineup].Data[_index];
			int oldDesignatedHitterIndex = GetDesignatedHitterIndexFromLineup();
			FullSubstitutionsData newOnTheMoundFD = _lineupList.Data[oldDesignatedHitterIndex];
			UIRenderer<FullSubstitutionsData> newOnTheMoundRenderer = _lineupList.Renderers[oldDesignatedHitterIndex];

			newOnTheMoundFD.Position = switchInPosition;
			newOnTheMoundRenderer.SetData(newOnTheMoundFD);

			switchOutData.DisplayPitcherStats = false;
			AddPlayerToBench(switchInData);
			_bullpen.Remove(switchOutData);

			eBaseType currentBase = _currentList[_selectedLineup].Data[_selectedIndex].CurrentBase;
			_currentList[_selectedLineup].Data[_selectedIndex] = switchOutData;
			_currentList[_selectedLineup].Data[_selectedIndex].CurrentBase = currentBase;
			_currentList[_selectedLineup].Renderers[_selectedIndex].SetData(switchOutData);

			_fieldPositions[oldDesignatedHitterIndex] = switchInPosition;
			_fieldPositions[_selectedIndex] = eRBITeamPosition.StartingPitcher;

			FullSubstitutionsData dhPitcher = _currentList[(int)eNavBlock.OnTheMound].Data[0];
			dhPitcher.Enabled = false;
			_bullpen.Add(dhPitcher);

			FullSubstitutionsData switchInPitcherData = new FullSubstitutionsData();
			switchInPitcherData.CloneFullSubstitutionsData(switchOutData);
			switchInPitcherData.DisplayPitcherStats = true;
			SetOnTheMoundData(switchInPitcherData);
			_currentList[(int)eNavBlock.OnTheMound].Renderers[0].SetData(switchOutData);
			
			if (newOnTheMoundFD.IsOutOfPosition || switchOutData.IsOutOfPosition)
			{
				UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eWarning);
			}

			_useDesignatedHitter = false;
			ManagerSingleton<BallGameModel>.Instance.SwitchPlayerFieldPositions(_activeTeamSide, switchInPosition, eRBITeamPosition.StartingPitcher, _useDesignatedHitter);
			return _selectedIndex;
		}

		public bool IsSelectedItemPitcher()
		{
			return _selectedData.Position.IsPitcher();
		}

		/// <summary>
		/// Returns the first lineup slot whose position is DesignatedHitter, or -1.
		/// </summary>
		public int GetDesignatedHitterIndexFromLineup()
		{
			List<FullSubstitutionsData> lineupPlayers = _lineupList.Data;

			for (int i = 0; i < lineupPlayers.Count; ++i)
			{
				if (lineupPlayers[i].Position == eRBITeamPosition.DesignatedHitter)
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Copies each displayed lineup row's position back into _fieldPositions, so it must run
		/// after the lineup list's data is set and requires at least as many field positions as
		/// rows.
		/// </summary>
		private void UpdateFieldPositionsFromLineupList()
		{
			List<FullSubstitutionsData> lineupDataList = _lineupList.Data;

			for (int i = 0; i < lineupDataList.Count; ++i)
			{
				_fieldPositions[i] = lineupDataList[i].Position;
			}
		}

		/// <summary>
		/// Returns a row to the bench as a disabled player at his natural position with no base.
		/// </summary>
		private void AddPlayerToBench(FullSubstitutionsData subData)
		{
			RBIPlayerList playerList = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType);
			PlayerData player = playerList.GetPlayer(subData.PlayerId);
			subData.Enabled = false;
			subData.Position = player.NaturalPosition;
			subData.CurrentBase = eBaseType.ke_None;
			_bench.Add(subData);
		}

		private void ResetToNaturalPosition(FullSubstitutionsData subData)
		{
			RBIPlayerList playerList = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType);
			PlayerData player = playerList.GetPlayer(subData.PlayerId);
			subData.Position = player.NaturalPosition;
		}

		/// <summary>
		/// With no switch pending it checks, in order, for an enabled bullpen player, an enabled
		/// bench player, and a mound pitcher unless the last pitcher was removed. It then
		/// classifies the fielder/pitcher pair. A pending state advances to its next phase, and DH
		/// states fall through unchanged.
		/// </summary>
		private void CheckDoubleSwitch(bool isSourcePitcher, bool isTargetPitcher)
		{
			switch (_curSwitchState)
			{
				case (eSwitchStates.None):
					{
						if(GetNumEnabledPlayersInNavBlock(eNavBlock.Bullpen) <= 0)
						{
							ClearSwap();
							DispatchEvent(UIEventID.eInvalidPitcherSubEmptyBullpen, this._fromDevice);
						}
						else if(GetNumEnabledPlayersInNavBlock(eNavBlock.Bench) <= 0)
						{
							ClearSwap();
							DispatchEvent(UIEventID.eInvalidPitcherSubEmptyBench, this._fromDevice);
						}
						else if(_currentList[(int)eNavBlock.OnTheMound].Renderers.Count <= 0 && 
								ManagerSingleton<BallGameModel>.Instance.GetDefenseLineup().LastPitcherRemoved == false)
						{
							ClearSwap();
							DispatchEvent(UIEventID.eInvalidPitcherSubEmptyMound, this._fromDevice);
						}
						else if (_selectedLineup == (int)eNavBlock.Lineup && !isSourcePitcher && isTargetPitcher && _currentLineup == (int)eNavBlock.Bullpen)
						{
							if (!_currentList[_selectedLineup].Data[_selectedIndex].IsPinchHitter)
							{
								_curSwitchState = eSwitchStates.FielderToPitcher;
								DispatchEvent(UIEventID.eFullSubstitutionsShowDoubleSwitch, _fromDevice);
							}
							else
							{
								DoPinchHitterPitcherSwap(_selectedLineup, _selectedIndex, _currentLineup, _index);
								_lineupDirty = true;
							}
						}
						else if (_selectedLineup == (int)eNavBlock.Bullpen && isSourcePitcher && !isTargetPitcher && _currentLineup == (int)eNavBlock.Lineup)
						{
							if (!_currentList[_currentLineup].Data[_index].IsPinchHitter)
							{
								_curSwitchState = eSwitchStates.BullpenPitcherToFielder;
								DispatchEvent(UIEventID.eFullSubstitutionsShowDoubleSwitch, _fromDevice);
							}
							else
							{
								DoPinchHitterPitcherSwap(_selectedLineup, _selectedIndex, _currentLineup, _index);
								_lineupDirty = true;

							}
						}
						else if (_selectedLineup == (int)eNavBlock.Bench && !isSourcePitcher && isTargetPitcher)
						{
							if(IsUserOnOffense())
							{
								DoPinchHitterSwap();
								_lineupDirty = true;
							}
							else
							{
								_curSwitchState = eSwitchStates.BenchFielderToPitcherPhase1;
								DispatchEvent(UIEventID.eFullSubstitutionsShowDoubleSwitch, _fromDevice);
							}
						}
						else if (isSourcePitcher && !isTargetPitcher && _currentLineup == (int)eNavBlock.Bench)
						{
							if (IsUserOnOffense())
							{
								DoPinchHitterSwap();
								_lineupDirty = true;
							}
							else
							{
								_curSwitchState = eSwitchStates.PitcherToFielderPhase1;
								DispatchEvent(UIEventID.eFullSubstitutionsShowDoubleSwitch, _fromDevice);
							}
						}
						else if (!isSourcePitcher && isTargetPitcher && (_currentLineup == (int)eNavBlock.Lineup || _currentLineup == (int)eNavBlock.OnTheMound))
						{
							if (IsUserOnOffense())
							{
								DoPinchHitterSwap();
								_lineupDirty = true;
							}
							else
							{
								_curSwitchState = eSwitchStates.BenchFielderToPitcherPhase1;
								DispatchEvent(UIEventID.eFullSubstitutionsShowDoubleSwitch, _fromDevice);
							}
						}
					}
					break;
				case (eSwitchStates.FielderToPitcher):
					FinishTwoPhaseDoubleSwitch();
					_lineupDirty = true;
					break;
				case (eSwitchStates.BullpenPitcherToFielder):
					FinishTwoPhaseDoubleSwitch();
					_lineupDirty = true;
					break;
				case (eSwitchStates.ThreePhaseSwitchPhase2):
					ContinueThreePhaseDoubleSwitch();
					break;
				case (eSwitchStates.ThreePhaseSwitchPhase3):
					FinishThreePhaseDoubleSwitch();
					_lineupDirty = true;
					break;
			}
		}

		/// <summary>
		/// Starts the switch recorded in _curSwitchState; any other state does nothing.
		/// </summary>
		public void DoDoubleSwitch()
		{
			switch (_curSwitchState)
			{
				case (eSwitchStates.FielderToPitcher):
					StartDoubleSwitchFielderToPitcher();
					break;
				case (eSwitchStates.BullpenPitcherToFielder):
					StartDoubleSwitchBullpenPitcherToFielder();
					break;
				case (eSwitchStates.PitcherToFielderPhase1):
					StartThreePhaseDoubleSwitch();
					break;
				case (eSwitchStates.BenchFielderToPitcherPhase1):
					StartThreePhaseDoubleSwitch();
					break;
			}
		}

		/// <summary>
		/// DesignatedHitterToFielder is performed by SwitchPosition, so it is excluded here. Each
		/// remaining state returns the lineup slot to focus, and any other state focuses slot 0
		/// after the same cleanup.
		/// </summary>
		public void DoDesignatedHitterSwitch()
		{
			if (_curSwitchState != eSwitchStates.DesignatedHitterToFielder)
			{
				int regularIndex = 0;

				switch (_curSwitchState)
				{
					case eSwitchStates.FielderToDesignatedHitter:
						regularIndex = DoFielderToDesignatedHitterSwitch();
						break;
					case eSwitchStates.DesignatedHitterToPitcher:
						regularIndex = DoDesignatedHitterToPitcherSubstitution();
						break;
					case eSwitchStates.AddPitcherToDesignatedHitterTeam:
						regularIndex = DoAddPitcherToDesignatedHitterTeam();
						break;
				}

				// Field positions are refreshed from the lineup data before the lists are rebuilt,
				// covering the moved DH row as well.
				UpdateFieldPositionsFromLineupList();
				PopulateScreen(false);
				ClearSwap();
				_curSwitchState = eSwitchStates.None;

				DispatchEvent(UIEventID.eFullSubstitutionsSwitchToLineupList, _fromDevice);
				_index = regularIndex;
				_previouslyHighlighted = _index;
				UIScreenViewMgr.Instance.FocusController.SetFocus(_currentNav[_currentLineup][_index][0], _fromDevice);
				_isPlayerSwapAnimPlaying = false;
				((FullSubstitutionsRenderer)_currentList[_currentLineup].Renderers[_index]).PlaySelectedAnimation(RendererSwooshAnimFinished, PrimaryDevice);
				_lineupDirty = true;
				_currTeamDirty = true;
			}
		}

		/// <summary>
		/// Handles list events from the owning device only, after the intro and outside swap
		/// animations. The event's list becomes the current block.
		/// </summary>
		protected void OnScrollListEvent(eScrollListEvents scrollListEvent, UIScrollList<FullSubstitutionsData> scrollList, GameFramework.Device device, object obj)
		{
			if (_showingInfoCard)
			{
				return;
			}

			if (device == _fromDevice && _isPlayerSwapAnimPlaying == false && _isIntroAnimFinished == true)
            {
                _currentLineup = Array.IndexOf(_currentList, scrollList);
				DispatchEvent(UIEventID.eFullSubstitutionsUpdateNav, (eNavBlock)_currentLineup);

                switch (scrollListEvent)
                {
                    case (eScrollListEvents.ItemSelected):
                        {
                            if (_activeTeamSide == _userTeamSide)
                            {
                                _index = (int)obj;

                                // A current pitcher who has not faced a batter cannot be swapped
                                // while the user's side fields and the last pitcher is still in
                                // play.
                                if (_currentList[_currentLineup].Data[_index].Position.IsPitcher() && ManagerSingleton<BallGameModel>.Instance.CurrentPitcherHasFacedOneBatter == false
									&& ManagerSingleton<BallGameModel>.Instance.GetDefenseSide() == _userTeamSide && ManagerSingleton<BallGameModel>.Instance.GetDefenseLineup().LastPitcherRemoved == false)
                                {
                                    DispatchEvent(UIEventID.eInvalidPitcherSubMustFaceBatter, _fromDevice);
                                }
								else
								{
									// While a position swap is in progress, player selection is
									// ignored.
									if (!_switchingPosition)
									{ 
										bool enablePositionSwap = false;
										FullSubstitutionsData currentListDatum = _currentList[_currentLineup].Data[_index];

                                        // With a multi-step switch pending, the pick feeds the
                                        // next phase.
                                        if (_curSwitchState != eSwitchStates.None)
										{
											bool isSourcePitcher = (_selectedData.Position.IsPitcher());
                                            FullSubstitutionsData indexedData = _currentList[_currentLineup].Data[_index];
                                            bool isTargetPitcher = indexedData.Position.IsPitcher();
											CheckDoubleSwitch(isSourcePitcher, isTargetPitcher);
                                        }
										else if (_selectedIndex == -1)
										{
											_switchingPlayer = true;
											_selectedIndex = _index;
											_selectedData = _currentList[_currentLineup].Data[_selectedIndex];
											_selectedList = _currentList[_currentLineup];
											_selectedLineup = _currentLineup;
											SwitchNavBlockForSwap();
											if(!ErrorFromSwitchNavBlockForSwap)
											{
												((FullSubstitutionsRenderer)_currentList[_selectedLineup].Renderers[_selectedIndex]).SetSelected(_selectedColor, true);
											}
											else
											{
												ErrorFromSwitchNavBlockForSwap = false;
												ClearSwap();
												DispatchEvent(_errorFromSwitchNavBlockForSwapEvent, _fromDevice);
											}

											_showingRightPlayerInfo = true;
										}
										else
										{
											// Second pick: a pinch hitter in a pitcher slot counts
											// as a non-pitcher for pairing.
											bool isSourcePitcher = (_selectedData.Position.IsPitcher());
                                             
                                             bool isSourcePitcherPinchHitter = _selectedData.IsPinchHitter;
                                             if (isSourcePitcherPinchHitter)
                                             {
                                                 isSourcePitcher = false;
                                             }

                                             FullSubstitutionsData indexedData = _currentList[_currentLineup].Data[_index];
                                             bool isTargetPitcher = (indexedData.Position.IsPitcher());
                                            
                                             bool isTargetPitcherPinchHitter = indexedData.IsPinchHitter;
                                             if (isTargetPitcherPinchHitter)
                                             {
                                                 isTargetPitcher = false;
                                             }

											// True when both rows are of the same kind, both
											// pitchers or both non-pitchers. Example: a fielder
											// with a pitcher gives false and goes to
											// CheckDoubleSwitch.
											bool bothFielders = !(isSourcePitcher ^ isTargetPitcher);

											// Under DH, a pitcher target with a DH or fielder pick
											// sets a DH state and shows its dialog. The mixed pair
											// then reaches CheckDoubleSwitch, which has no case
											// for DH states.
											if(_useDesignatedHitter == true)
											{
												if (isTargetPitcher == true)
												{
													if(_selectedData.Position == eRBITeamPosition.DesignatedHitter)
													{
														_curSwitchState = eSwitchStates.DesignatedHitterToPitcher;
														DispatchEvent(UIEventID.eFullSubstitutionsShowDesignatedHitterSwitch, _fromDevice);
													}
													else if(_selectedData.Position.IsFielder() == true)
													{
														_curSwitchState = eSwitchStates.AddPitcherToDesignatedHitterTeam;
														DispatchEvent(UIEventID.eFullSubstitutionsShowDesignatedHitterSwitch, _fromDevice);
													}
												}
											}

											if (bothFielders)
											{
												// Two pitchers swap on the mound; two non-pitchers
												// swap rows.
												if (isSourcePitcher || isTargetPitcher)
												{
													DoPitcherSwap(_selectedLineup, _selectedIndex, _currentLineup, _index);
													_lineupDirty = true;
													_currTeamDirty = true;
												}
												else
												{
													enablePositionSwap = DoFielderSwap(_selectedLineup, _selectedIndex, _currentLineup, _index);
													_lineupDirty = true;
													_currTeamDirty = true;
												}
											}
											else
											{
												CheckDoubleSwitch(isSourcePitcher, isTargetPitcher);
											}

											// A completed swap has cleared the pick, so the right
											// panel closes.
											if (_selectedIndex == -1)
											{
												_showingRightPlayerInfo = false;
											}
										}

										DisplayPlayerData();

										if (_showingRightPlayerInfo == true)
										{
											PlayAnim(FullSubstitutionsVariables.eAnimationList.RevealRightPlayer);
										}
										else
										{
											PlayAnim(FullSubstitutionsVariables.eAnimationList.HideRightPlayer);
										}
										PlaySoundEvent(UISound.SoundType.eSelect);
									}
								}
							}
                        }
                        break;
                    // Focus moves only update the focused index, the list header and the info
                    // panel.
                    case (eScrollListEvents.ItemFocused):
                        {
                            _index = (int)obj;
                            SetCurrentListHeader();
                            DisplayPlayerData();
                        }
                        break;
                }
            }
        }

		/// <summary>
		/// Shows the focused row's player, or hides the panel when the index is out of range or the
		/// row is the pitcher-batter entry or an empty slot.
		/// </summary>
		private void DisplayPlayerDataInPanel(PlayerInfoPanelSidePanelVariables curSidePanelVariables, eListSide side)
		{
			FullSubstitutionsData fsData = null;

			if(_currentList.Length > _currentLineup && _currentList[_currentLineup].Data.Count > _index)
			{
				fsData = _currentList[_currentLineup].Data[_index];    
			}
            
			if (fsData != null && fsData.PlayerId != RBITeam.kPitcherBatterEntryId && fsData.PlayerId != kEmptyLineupSlotPlayerId)
			{
				curSidePanelVariables.PlayerInfo.SetActive(true);
				PlayerData player = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(fsData.PlayerId);
				curSidePanelVariables.UpdateAndRedraw(player, rosterType, side, eStatType.Natural, (eTeam)_curTeamId, fsData.Position);
			}
			else
			{
				curSidePanelVariables.PlayerInfo.SetActive(false);
			}
		}

		/// <summary>
		/// Without a pick the left panel follows focus; with a pick the right panel follows it, and
		/// the left keeps its last content.
		/// </summary>
		private void DisplayPlayerData()
		{
            if (_selectedIndex == -1)
            {
                _rightPlayerInfoPanelVariables.PlayerInfo.SetActive(false);
                DisplayPlayerDataInPanel(_leftPlayerInfoPanelVariables, eListSide.Left);
            }
            else
            {
                _rightPlayerInfoPanelVariables.PlayerInfo.SetActive(true);
                DisplayPlayerDataInPanel(_rightPlayerInfoPanelVariables, eListSide.Right);
            }
        }

		/// <summary>
		/// Rebinds the four scroll lists to the working lists, then rebuilds the navigation arrays
		/// and _currentList, so earlier references to renderers or nav rows are stale afterwards.
		/// Pass false when the caller sets focus itself.
		/// </summary>
		public void PopulateScreen(bool setFocus = true)
		{
			_lineupList.ReleaseData();
			_benchList.ReleaseData();
			_bullpenList.ReleaseData();
			_onTheMoundList.ReleaseData();

			// Enabled rows move to the top and ties keep their order, because OrderByDescending is
			// a stable sort; for example off A, on B, off C, on D becomes B, D, A, C. The lists
			// are new objects after this.
			_bench = _bench.OrderByDescending(fielder => fielder.Enabled).ToList();
			_bullpen = _bullpen.OrderByDescending(pitcher => pitcher.Enabled).ToList();

			SetLineupNumbers();
			SetDisplayFormats();

			_lineupList.SetData(_lineup);
			_benchList.SetData(_bench);
			_bullpenList.SetData(_bullpen);
			_onTheMoundList.SetData(_onTheMound);

			_lineupNav = new List<List<UnityEngine.GameObject>>();
			for (int i = 0; i < _lineupList.Data.Count; ++i)
			{
				_lineupNav.Add(new List<UnityEngine.GameObject>() { _lineupList.Renderers[i].gameObject });
			}

			_benchNav = new List<List<UnityEngine.GameObject>>();
			for (int i = 0; i < _benchList.Data.Count; ++i)
			{
				_benchNav.Add(new List<UnityEngine.GameObject>() { _benchList.Renderers[i].gameObject });
			}

			_bullpenNav = new List<List<UnityEngine.GameObject>>();
			for (int i = 0; i < _bullpenList.Data.Count; ++i)
			{
				_bullpenNav.Add(new List<UnityEngine.GameObject>() { _bullpenList.Renderers[i].gameObject });
			}

			_onTheMoundNav = new List<List<UnityEngine.GameObject>>();
			for (int i = 0; i < _onTheMoundList.Data.Count; ++i)
			{
				_onTheMoundNav.Add(new List<UnityEngine.GameObject>() { _onTheMoundList.Renderers[i].gameObject });
			}

			_currentNav = new List<List<UnityEngine.GameObject>>[(int)eNavBlock.Count];
			_currentNav[(int)eNavBlock.Lineup] = _lineupNav;
			_currentNav[(int)eNavBlock.Bench] = _benchNav;
			_currentNav[(int)eNavBlock.Bullpen] = _bullpenNav;
			_currentNav[(int)eNavBlock.OnTheMound] = _onTheMoundNav;

			_currentList = new UIScrollList<FullSubstitutionsData>[(int)eNavBlock.Count];
			_currentList[(int)eNavBlock.Lineup] = _lineupList;
			_currentList[(int)eNavBlock.Bench] = _benchList;
			_currentList[(int)eNavBlock.Bullpen] = _bullpenList;
			_currentList[(int)eNavBlock.OnTheMound] = _onTheMoundList;

			ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eB_Button, true);
			ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eY_Button, true);
			
			// The A and X prompts are usable only on the user's own side, each greyed while the
			// other kind of swap is in progress.
			if (_activeTeamSide == _userTeamSide)
			{
				if(_switchingPosition == false)
				{
					ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eA_Button, true);
				}
				else
				{
					ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eA_Button, false);
				}

				if(_switchingPlayer == false)
				{
					ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eX_Button, true);
				}
				else
				{
					ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eX_Button, false);
				}
			}
			else
			{
				ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eA_Button, false);
				ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eX_Button, false);
			}


			if (_activeTeamSide == _userTeamSide)
			{
				SetButtonMode(FullSubstitutionsRenderer.eButtonMode.PlayerSwap);
			}
			else
			{
				SetButtonMode(FullSubstitutionsRenderer.eButtonMode.PlayerInfo);
			}

			for (int i = 0; i < (int)eNavBlock.Count; i++)
			{
				SetNavColor(_currentList[i], _unhighlightedColor, false);
			}

			// The bullpen never takes focus here. Other blocks clamp the index to their last row,
			// so index 7 in a 5-row list becomes 4.
			if (_currentLineup != (int)eNavBlock.Bullpen && setFocus)
			{
				int size = _currentList[_currentLineup].Renderers.Count;
				if (size > 0)
				{
					if (_index >= size)
					{
						_index = size - 1;
					}
					UIScreenViewMgr.Instance.FocusController.SetFocus(_currentNav[_currentLineup][_index][0], _fromDevice);
				}
			}

			DisplayPlayerData();
		}

		/// <summary>
		/// Loops by data count, so each list needs a renderer for every data row.
		/// </summary>
		private void SetButtonMode(FullSubstitutionsRenderer.eButtonMode buttonMode)
		{
			int lineupSize = _lineupList.Data.Count;
			for (int i = 0; i < lineupSize; i++)
			{
				((FullSubstitutionsRenderer)_lineupList.Renderers[i]).SetButtonState(buttonMode);
			}

			int benchSize = _benchList.Data.Count;
			for (int i = 0; i < benchSize; i++)
			{
				((FullSubstitutionsRenderer)_benchList.Renderers[i]).SetButtonState(buttonMode);
			}

			int bullpenSize = _bullpenList.Data.Count;
			for (int i = 0; i < bullpenSize; i++)
			{
				((FullSubstitutionsRenderer)_bullpenList.Renderers[i]).SetButtonState(buttonMode);
			}

			int onTheMoundSize = _onTheMoundList.Data.Count;
			for (int i = 0; i < onTheMoundSize; i++)
			{
				((FullSubstitutionsRenderer)_onTheMoundList.Renderers[i]).SetButtonState(buttonMode);
			}
		}

		/// <summary>
		/// Points the focus controller at the current block and selects the given row; an empty
		/// block is left unfocused.
		/// </summary>
		public void SetFocusGroup(int curIndex = 0)
		{
			if (_currentList[_currentLineup].Data.Count > 0)
			{ 
				UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_currentNav[_currentLineup], _fromDevice, UINavigation.eLoopType.None, UISound.SoundEvent.eGeneric);
				SetFullSubstitutionsFocus(_currentList[_currentLineup], _currentNav[_currentLineup], curIndex);
			}
		}

		public void SetFullSubstitutionsFocus(UIScrollList<FullSubstitutionsData> list, List<List<UnityEngine.GameObject>> nav, int btnId)
		{
			//==== The next line needs to come before the SetFocus call. ====
			list.SetSelectedIndex(btnId);
			UIScreenViewMgr.Instance.FocusController.SetFocus(nav[btnId][0], _fromDevice);
		}

		/// <summary>
		/// Shows the pitching columns or the batting columns of a header, never a mix.
		/// </summary>
		private void SetListHeaders(FullSubstitutionsStats header, bool isPitcherLineup)
		{
			header.AtBats.gameObject.SetActive(!isPitcherLineup);
			header.BattingAverage.gameObject.SetActive(!isPitcherLineup);
			header.HomeRuns.gameObject.SetActive(!isPitcherLineup);
			header.RunsBattedIn.gameObject.SetActive(!isPitcherLineup);
			header.StolenBases.gameObject.SetActive(!isPitcherLineup);
			header.GamesPlayed.gameObject.SetActive(!isPitcherLineup);
			header.Stamina.gameObject.SetActive(isPitcherLineup);
			header.InningsPitched.gameObject.SetActive(isPitcherLineup);
			header.EarnedRunAverage.gameObject.SetActive(isPitcherLineup);
			header.StrikeOuts.gameObject.SetActive(isPitcherLineup);
			header.WalksHitsInningsPitched.gameObject.SetActive(isPitcherLineup);
			header.GamesPlayedPitcher.gameObject.SetActive(isPitcherLineup);
		}

		public void InitListHeaders()
		{	
			SetListHeaders(_menuVariables.LineupHeader, false);
			SetListHeaders(_menuVariables.BenchHeader, false);
			SetListHeaders(_menuVariables.BullpenHeader, true);
			SetListHeaders(_menuVariables.OnTheMoundHeader, true);
		}

		/// <summary>
		/// The lineup and bench headers follow the focused row's DisplayPitcherStats; the bullpen
		/// and mound headers always show pitching columns.
		/// </summary>
		private void SetCurrentListHeader()
		{
			int listSize = _currentList[_currentLineup].Data.Count;
			if (listSize > 0)
			{
				FullSubstitutionsData data = _currentList[_currentLineup].Data[_index];
				bool isPitcher = data.DisplayPitcherStats;
				switch (_currentLineup)
				{
					case ((int)eNavBlock.Lineup):
					{
						SetListHeaders(_menuVariables.LineupHeader, isPitcher);
						break;
					}
					case ((int)eNavBlock.Bench):
					{
						SetListHeaders(_menuVariables.BenchHeader, isPitcher);
						break;
					}
					case ((int)eNavBlock.Bullpen):
					{
						SetListHeaders(_menuVariables.BullpenHeader, true);
						break;
					}
					case ((int)eNavBlock.OnTheMound):
					{
						SetListHeaders(_menuVariables.OnTheMoundHeader, true);
						break;
					}
				}
			}
		}
	
		/// <summary>
		/// The user is the home side unless the home user plays on another device. Field positions
		/// load before SetActiveTeamData because UpdateScreen needs them.
		/// </summary>
		public void SetUserTeam()
		{
			_currTeamDirty = false;

			_userTeamSide = TeamSide.Home;
			User homeUser = ManagerSingleton<GlobalData>.Instance.GameSetup.GetUser(TeamSide.Home);

			if(homeUser.Device != _fromDevice)
			{
				_userTeamSide = TeamSide.Away;
			}
			
			_activeTeamSide = _userTeamSide;

			GetFieldPositions();

			SetActiveTeamData();
		}

		/// <summary>
		/// Loads the shown side's team info, DH flag, and (for the opponent) field positions, then
		/// rebuilds the lists.
		/// </summary>
		public void SetActiveTeamData()
		{
			_curTeamId = (int)ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeam(_activeTeamSide);
			_teamInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo((eTeam)_curTeamId);
			_menuVariables.CurrentTeamTitle.text = _teamInfo.Name.ToUpper();

			LineupCard lineup = ManagerSingleton<GlobalData>.Instance.GameSetup.GetLineupCard(_activeTeamSide);
			_useDesignatedHitter = lineup.UseDesignatedHitter;

			if (_activeTeamSide != _userTeamSide)
			{
				GetFieldPositions();
			}

			UpdateScreen();

			if(!_firstRun)
			{
				SetFocusGroup(0);
			}

			DisplayTeamLogo();
		}

		/// <summary>
		/// Loads the badge texture from Resources under "HighResTeamLogos/" plus the upper-case
		/// abbreviation; Resources.Load returns null when no asset matches. Panels and badge share
		/// the team's tint.
		/// </summary>
		private void DisplayTeamLogo()
		{
			string teamAbbreviation = _teamInfo.Abbreviation.ToUpper();

			_leftPlayerInfoPanelVariables.DisplayTeamLogo(teamAbbreviation);

			_rightPlayerInfoPanelVariables.DisplayTeamLogo(teamAbbreviation);

			string teamPicturePath = "HighResTeamLogos/";
			teamPicturePath += _teamInfo.Abbreviation.ToUpper();
			_badgeVariables.BadgeTeamPicture.mainTexture = Resources.Load<Texture2D>(teamPicturePath);

			Color teamTintColor = ManagerSingleton<SimulationDataManager>.Instance.TeamColors.TeamColors[_curTeamId].Tint3Color;
			_badgeVariables.BadgeTintedBottom.color = teamTintColor;
			_leftPanelColoredLayerVariables.ColorSquare.color = teamTintColor;
			_rightPanelColoredLayerVariables.ColorSquare.color = teamTintColor;
		}

		/// <summary>
		/// Sets the focus group and entry row for a block. From the mound into the lineup focus
		/// goes to the last row, from the bullpen into the bench to the last row, from the lineup
		/// into the bench to row 0, and the bullpen and mound always start at row 0.
		/// </summary>
		public void SetNavPointer(eNavBlock nav)
		{
			switch (nav)
			{
				case eNavBlock.Lineup:
				{
					UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_lineupNav, _fromDevice, UINavigation.eLoopType.None, UISound.SoundEvent.eGeneric);
					if (_currentLineup == ((int)eNavBlock.OnTheMound))
					{
						_index = _lineupNav.Count - 1;
					}
					// The lineup index is clamped to its last renderer; the bench entry index is
					// not clamped.
					int lineupSize = _lineupList.Renderers.Count;
					if (_index >= lineupSize)
					{
						_index = lineupSize - 1;
					}
					_currentLineup = (int)nav;
					SetFullSubstitutionsFocus(_lineupList, _lineupNav, _index);
					break;
				}
				case eNavBlock.Bench:
				{
					UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_benchNav, _fromDevice, UINavigation.eLoopType.None, UISound.SoundEvent.eGeneric);
					if (_currentLineup == ((int)eNavBlock.Bullpen))
					{
						_index = _benchNav.Count - 1;
					}
					if (_currentLineup == ((int)eNavBlock.Lineup))
					{
						_index = 0;
					}
					_currentLineup = (int)nav;
					SetFullSubstitutionsFocus(_benchList, _benchNav, _index);
					break;
				}
				case eNavBlock.Bullpen:
				{
					UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_bullpenNav, _fromDevice, UINavigation.eLoopType.None, UISound.SoundEvent.eGeneric);
					_index = 0;
					_currentLineup = (int)nav;
					SetFullSubstitutionsFocus(_bullpenList, _bullpenNav, _index);
					break;
				}
				case eNavBlock.OnTheMound:
				{
					UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_onTheMoundNav, _fromDevice, UINavigation.eLoopType.None, UISound.SoundEvent.eGeneric);
					_index = 0;
					_currentLineup = (int)nav;
					SetFullSubstitutionsFocus(_onTheMoundList, _onTheMoundNav, _index);
					break;
				}
			}

			UpdatePromptsAfterNavChange(nav);
			DisplayPlayerData();
		}

		/// <summary>
		/// B and Y stay usable everywhere; X is usable only on the lineup block, and A only on the
		/// user's own side.
		/// </summary>
		public void UpdatePromptsAfterNavChange(eNavBlock nav)
		{
			switch (nav)
			{
				case eNavBlock.Lineup:
				{
					ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eB_Button, true);
					ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eY_Button, true);
					
					//This if-else block determine whether or not a given prompt is enabled on the nav block.
					if(_activeTeamSide == _userTeamSide)
					{
						if(_switchingPosition == false)
						{
							ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eA_Button, true);
						}
						else
						{
							ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eA_Button, false);
						}

						if(_switchingPlayer == false)
						{
							ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eX_Button, true);
						}
						else
						{
							ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eX_Button, false);
						}
					}
					else
					{
						ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eA_Button, false);
						ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eX_Button, false);
					}
					break;
				}
				case eNavBlock.Bench:
				{
					ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eB_Button, true);
					ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eY_Button, true);	
					ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eX_Button, false);
					
					if(_activeTeamSide == _userTeamSide)
					{
						ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eA_Button, true);	
					}
					else
					{
						ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eA_Button, false);	
					}			
					break;
				}
				case eNavBlock.Bullpen:
				{
					ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eB_Button, true);
					ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eY_Button, true);	
					ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eX_Button, false);
					
					if(_activeTeamSide == _userTeamSide)
					{
						ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eA_Button, true);	
					}
					else
					{
						ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eA_Button, false);	
					}
					break;
				}
				case eNavBlock.OnTheMound:
				{
					ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eB_Button, true);
					ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eY_Button, true);	
					ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eX_Button, false);
					
					if(_activeTeamSide == _userTeamSide)
					{
						ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eA_Button, true);	
					}
					else
					{
						ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eA_Button, false);	
					}
					break;
				}
				default:
                {
                    ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eB_Button, true);
                    ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eY_Button, true);
                    ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eX_Button, false);

                    if (_activeTeamSide == _userTeamSide)
                    {
                        ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eA_Button, true);
                    }
                    else
                    {
                        ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eA_Button, false);
                    }
                    break;
                }
			}
		}

		/// <summary>
		/// Commits edits for the user's side by comparing the lineup card's batting order with
		/// _lineup slot by slot. When the opponent is shown, the saved working lists are restored
		/// first so the comparison uses the user's edits. _lineup must have at least as many rows
		/// as the card.
		/// </summary>
		private void MakeSwaps()
		{
			LineupCard lineupCard = ManagerSingleton<GlobalData>.Instance.GameSetup.GetLineupCard(_userTeamSide);
			if (_activeTeamSide != _userTeamSide)
			{
				RestoreLists();
				RestoreFielderList();
			}

			var lineup = lineupCard.GetCurrentBattersInBattingOrder();
			PlayerData currentBatter = ManagerSingleton<BallGameModel>.Instance.GetCurrentBatter();
			TeamSide teamOnDefense = ManagerSingleton<BallGameModel>.Instance.GetDefenseSide();
			bool needsBatterReplacementFromPitcher = false;
			for (int i = 0; i < lineup.Count; ++i)
			{
				if (lineup[i].Id != _lineup[i].PlayerId)
				{
					// A changed non-pitcher slot is replaced as a fielder when the user fields, as
					// the batter when that slot is up, as a runner when on base, and otherwise as
					// a plain batting-order entry.
					if (!_lineup[i].Position.IsPitcher())
					{
						PlayerData newPlayer = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(_lineup[i].PlayerId);

						if (teamOnDefense == _userTeamSide)
						{
							ManagerSingleton<BallGameModel>.Instance.ReplaceFielder(i, newPlayer);
						}
						else if (currentBatter.Id == lineup[i].Id)
						{
							ManagerSingleton<BallGameModel>.Instance.ReplaceBatter(newPlayer);
						}
						else if (_lineup[i].CurrentBase != eBaseType.ke_None)
						{
							ManagerSingleton<BallGameModel>.Instance.ReplaceRunner(_lineup[i].CurrentBase, i, newPlayer);
						}
						else
						{
							ManagerSingleton<BallGameModel>.Instance.ReplaceBattingLineupEntry(i, newPlayer);
						}
					}
					else if (ManagerSingleton<BallGameModel>.Instance.GetOffenseSide() == _userTeamSide && currentBatter.Id == lineup[i].Id)
					{
						needsBatterReplacementFromPitcher = true;
					}
				}
			}

			PlayerData onTheMound = lineupCard.GetCurrentPitcherData();
			// A mound row different from the card's current pitcher (or no current pitcher) is
			// committed: as a pitcher change while fielding, as the batter when flagged above, or
			// otherwise as a pitcher change while batting.
			if (_onTheMound.Count > 0 && _onTheMound[0].PlayerId != _kNullPlayerId)
			{
				if (onTheMound == null || onTheMound.Id != _onTheMound[0].PlayerId)
				{
					PlayerData newPlayer = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(_onTheMound[0].PlayerId);
					if (teamOnDefense == _userTeamSide)
					{
						ManagerSingleton<BallGameModel>.Instance.ReplacePitcher(newPlayer);
					}
					else if (needsBatterReplacementFromPitcher)
					{
						ManagerSingleton<BallGameModel>.Instance.ReplaceBatterWithPitcher(newPlayer);
					}
					else
					{
						ManagerSingleton<BallGameModel>.Instance.ReplacePitcherWhileOnOffense(newPlayer);
					}
				}
			}
		}

		/// <summary>
		/// Returns true only on the second consecutive call at the exit edge: the last row for
		/// bench and lineup, row 0 for bullpen and mound. Example: in a 5-row bench at index 4 the
		/// first call arms the flag and the second returns true.
		/// </summary>
		public bool SwitchNav(eNavBlock currentNav)
		{
			bool switchNav = false;

			switch (currentNav)
			{
				case eNavBlock.Bench:
				{
					if (_index + 1 == _benchNav.Count && _readyToSwitch == true)
					{
						switchNav = true;
					}
					else if (_index + 1 >= _benchNav.Count)
					{
						_readyToSwitch = true;
					}
					else if (_benchNav.Count == 1)
					{
						switchNav = true;
					}
					else
					{
						_readyToSwitch = false;
					}
					break;
				}
				case eNavBlock.Lineup:
				{
					if (_index + 1 == _lineupNav.Count && _readyToSwitch == true)
					{
						switchNav = true;
					}
					else if (_index + 1 >= _lineupNav.Count)
					{
						_readyToSwitch = true;
					}
					else if (_lineupNav.Count == 1)
					{
						switchNav = true;
					}
					else
					{
						_readyToSwitch = false;
					}
					break;
				}
				case eNavBlock.Bullpen:
				{
					if (_index == 0 && _readyToSwitch == true)
					{
						switchNav = true;
					}
					else if (_index == 0)
					{
						_readyToSwitch = true;
					}
					else
					{
						_readyToSwitch = false;
					}
					break;
				}
				case eNavBlock.OnTheMound:
				{
					if (_index == 0 && _readyToSwitch == true)
					{
						switchNav = true;
					}
					else if (_index == 0)
					{
						_readyToSwitch = true;
					}
					else
					{
						_readyToSwitch = false;
					}
					break;
				}
				default:
				{
					_readyToSwitch = false;
					break;
				}
			}

			return switchNav;
		}

		/// <summary>
		/// Swaps the position values of the picked and focused lineup rows, updates _fieldPositions
		/// and the model, and plays the warning sound when either player is now out of position.
		/// </summary>
		private void FinishSwitchPosition()
		{
			eRBITeamPosition temp = _currentList[_currentLineup].Data[_index].Position;
			FullSubstitutionsData newData = _currentList[_currentLineup].Data[_index];
			newData.Position = _selectedPosition;
			_selectedData.Position = temp;
			_currentList[_currentLineup].Renderers[_index].SetData(newData);
			_currentList[_selectedLineup].Renderers[_selectedIndex].SetData(_selectedData);
			_fieldPositions[_index] = _selectedPosition;
			_fieldPositions[_selectedIndex] = temp;

			if(newData.IsOutOfPosition || _selectedData.IsOutOfPosition)
			{
				UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eWarning);
			}
			else
			{
				UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eGeneric);
			}
			ManagerSingleton<BallGameModel>.Instance.SwitchPlayerFieldPositions(_activeTeamSide, _selectedPosition, temp, _useDesignatedHitter);
			ClearSwap();
			_showingRightPlayerInfo = false;
		}

		/// <summary>
		/// The first pick is the DH and the focused row a fielder. The DH takes the fielder's
		/// position, the fielder goes to the bench, and a clone of the mound pitcher bats in the
		/// fielder's slot with its base; DH is then switched off. Returns whether anyone is out of
		/// position.
		/// </summary>
		private bool DoDesignatedHitterToFielderSwitch()
		{
			bool warning = false;
			eRBITeamPosition switchInPosition = _currentList[_currentLineup].Data[_index].Position;
			FullSubstitutionsData switchInData = _currentList[_currentLineup].Data[_index];
			
			_selectedData.Position = switchInPosition;
			_currentList[_selectedLineup].Renderers[_selectedIndex].SetData(_selectedData);

			switchInData.Enabled = false;
			_bench.Add(switchInData);

			FullSubstitutionsData switchOutData = new FullSubstitutionsData();
			switchOutData.CloneFullSubstitutionsData(_currentList[(int)eNavBlock.OnTheMound].Data[0]);
			switchOutData.DisplayPitcherStats = false;
			
			eBaseType switchInCurrentBase = _currentList[_currentLineup].Data[_index].CurrentBase;
			_currentList[_currentLineup].Data[_index] = switchOutData;
			_currentList[_currentLineup].Data[_index].CurrentBase = switchInCurrentBase;
			_currentList[_currentLineup].Renderers[_index].SetData(_currentList[_currentLineup].Data[_index]);

			_fieldPositions[_index] = eRBITeamPosition.StartingPitcher;
			_fieldPositions[_selectedIndex] = switchInPosition;

			_useDesignatedHitter = false;

			if (_selectedData.IsOutOfPosition || _currentList[_currentLineup].Data[_index].IsOutOfPosition)
			{
				UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eWarning);
				warning = true;
			}

			ManagerSingleton<BallGameModel>.Instance.SwitchPlayerFieldPositions(_activeTeamSide, switchInPosition, eRBITeamPosition.StartingPitcher, _useDesignatedHitter);

			_showingRightPlayerInfo = false;

			PopulateScreen(false);
			ClearSwap();
			_curSwitchState = eSwitchStates.None;

			DispatchEvent(UIEventID.eFullSubstitutionsSwitchToLineupList, _fromDevice);
			_previouslyHighlighted = _index;
			UIScreenViewMgr.Instance.FocusController.SetFocus(_currentNav[_currentLineup][_index][0], _fromDevice);
			_isPlayerSwapAnimPlaying = false;
			((FullSubstitutionsRenderer)_currentList[_currentLineup].Renderers[_index]).PlaySelectedAnimation(RendererSwooshAnimFinished, PrimaryDevice);
			return warning;
		}

		/// <summary>
		/// The first call picks a non-pitcher lineup row and moves focus to the next row, or to the
		/// previous one when it is last; picking the DH opens the DH dialog at once. A second call
		/// on another row runs the DH switch, opens the fielder-to-DH dialog, or swaps positions.
		/// </summary>
		public void SwitchPosition()
		{
			eRBITeamPosition targetPosition = _currentList[_currentLineup].Data[_index].Position;
			FullSubstitutionsData targetData = _currentList[_currentLineup].Data[_index];

			if (_selectedIndex == -1)
			{
				if (!targetPosition.IsPitcher())
				{
					UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eSwapHome);
					SetButtonMode(FullSubstitutionsRenderer.eButtonMode.PositionSwap);
					_showingRightPlayerInfo = true;
					_switchingPosition = true;
					// Picking position-swap mode makes only the lineup selectable, since positions
					// are exchanged within the batting order.
					_selectedIndex = _index;
					_selectedData = targetData;
					_selectedPosition = targetPosition;
					_selectedList = _currentList[_currentLineup];
					_selectedLineup = _currentLineup;
					EnableSingleNavBlock(eNavBlock.Lineup);
					((FullSubstitutionsRenderer)_currentList[_selectedLineup].Renderers[_selectedIndex]).SetSelected(_selectedColor, true);
					if (_index + 1 >= _currentList[_currentLineup].Renderers.Count)
					{
						UIScreenViewMgr.Instance.FocusController.SetFocus(_currentNav[_currentLineup][_index - 1][0], _fromDevice);
					}
					else
					{
						UIScreenViewMgr.Instance.FocusController.SetFocus(_currentNav[_currentLineup][_index + 1][0], _fromDevice);
					}

					ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eA_Button, false);

					if (_selectedData.Position == eRBITeamPosition.DesignatedHitter)
					{
						_curSwitchState = eSwitchStates.DesignatedHitterToFielder;
						DispatchEvent(UIEventID.eFullSubstitutionsShowDesignatedHitterSwitch, _fromDevice);
					}
				}
			}
			else if (_selectedIndex != _index)
			{
				if (_curSwitchState == eSwitchStates.DesignatedHitterToFielder)
				{
					bool warning = DoDesignatedHitterToFielderSwitch();
					
					if(warning == false)
					{
						UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eGeneric);
					}
				}
				else if(targetPosition == eRBITeamPosition.DesignatedHitter)
				{
					UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eGeneric);
					_curSwitchState = eSwitchStates.FielderToDesignatedHitter;
					DispatchEvent(UIEventID.eFullSubstitutionsShowDesignatedHitterSwitch, _fromDevice);
				}
				else if (!targetPosition.IsPitcher())
				{
					FinishSwitchPosition();
				}
			}
		}

		public bool IsSwitchingPosition()
		{
			return _switchingPosition;
		}

		/// <summary>
		/// Recolours every row of a list and sets its locked state to match.
		/// </summary>
		public void SetNavColor(UIScrollList<FullSubstitutionsData> nav, Color newColor, bool setLocked = false)
		{
			for (int i = 0; i < nav.Renderers.Count; i++)
			{
				((FullSubstitutionsRenderer)nav.Renderers[i]).SetSelected(newColor, false);
				((FullSubstitutionsRenderer)nav.Renderers[i]).SetLocked(setLocked);
			}
		}

		/// <summary>
		/// A block is selectable when its flag is set and it has rows. The bench and bullpen also
		/// need at least one enabled row; the local flag turns true on the first enabled row found.
		/// </summary>
		public bool IsNavBlockSelectable(eNavBlock blockToCheck)
		{
			bool isSelectable = _isNavSelectable[(int)blockToCheck];
			int size = _currentList[(int)blockToCheck].Data.Count;
			if (size == 0)
			{
				isSelectable = false;
			}

            if (isSelectable && (blockToCheck != eNavBlock.Lineup) && (blockToCheck != eNavBlock.OnTheMound))
            {
                bool allDisabled = false;

                for (int i = 0; i < size; ++i)
                {
                    if (_currentList[(int)blockToCheck].Data[i].Enabled)
                    {
                        allDisabled = true;
                        break;
                    }
                }

                if (!allDisabled)
                {
                    isSelectable = false;
                }
            }

			return isSelectable;
		}

		/// <summary>
		/// Loops over renderer count and reads data at the same index, so the two counts must
		/// agree.
		/// </summary>
		public int GetNumEnabledPlayersInNavBlock(eNavBlock blockToCheck)
		{
			int count = 0;
			int renderers = _currentList[(int)blockToCheck].Renderers.Count;

			for(int i = 0; i < renderers; ++i)
			{
				if(_currentList[(int)blockToCheck].Data[i].Enabled == true)
				{
					count++;
				}
			}

			return count;
		}

		/// <summary>
		/// Franchise and postseason games use franchise mode and the active season's roster type;
		/// other modes keep the roster type chosen at construction.
		/// </summary>
		public void SetScreenMode()
		{
			_screenMode = eScreenMode.Regular;

			eGameMode gameMode = ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode;

			if(gameMode == eGameMode.Franchise || gameMode == eGameMode.Postseason)
            {
				_screenMode = eScreenMode.Franchise;
				rosterType = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason.RosterType;
			}
		}


		public bool ValidateCurrTeamRoster()
		{
			if(!_currTeamDirty)
			{
				return false;
			}

			bool warnLineupInvalid = false;
			
			return warnLineupInvalid;
		}

        /// <summary>
        /// Shows the focused player's card, plus the first pick's card on the right when showRight
        /// is set. An All-Star team id is replaced by the focused player's own team. Generic input
        /// is removed until HideInfoCards restores it.
        /// </summary>
        public void ShowInfoCards(int deviceNumber, bool showRight = false)
        {
            ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eY_Button, false);

            if (_activeTeamSide == _userTeamSide)
            {
                ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eA_Button, false);
                ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eX_Button, false);
            }
			
            _showingInfoCard = true;
            FullSubstitutionsData focusedListDatum = _currentList[_currentLineup].Data[_index];

            PlayerData focusedPlayerData = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(focusedListDatum.PlayerId);
            
			eTeam teamId = (eTeam)_curTeamId;
			if(teamId.IsAllStar())
			{
				teamId = focusedPlayerData.Team;
			}

            if (showRight)
            {
                PlayerData selectedPlayerData = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(_selectedData.PlayerId);

                _menuVariables.InfoCardsOverlay.ShowInfoCards(
                    deviceNumber,
                    selectedPlayerData,				// Selected (right card)
                    eStatType.Natural,
					_selectedData.Position,
                    teamId,
                    focusedPlayerData,				// Focused (left card)
					(eTeam)_curTeamId,
					focusedListDatum.Position);
            }
            else
            {
				_menuVariables.InfoCardsOverlay.ShowInfoCards(deviceNumber, focusedPlayerData, eStatType.Natural, focusedListDatum.Position, teamId, null, eTeam.None, eRBITeamPosition.Count);
			}

            RemoveInputGenericListener();
            UIScreenViewMgr.Instance.FocusController.ResetFocusGroup(GameFramework.Device.UnityInputDevice1);

            DispatchEvent(UIEventID.ePlayerInfoCardShow, _fromDevice);
        }

		/// <summary>
		/// Everything waits for the overlay's hide callback, which re-enables input, refocuses the
		/// current row and restores the prompts.
		/// </summary>
		public void HideInfoCards()
		{
			_menuVariables.InfoCardsOverlay.HideInfoCards(() =>
			{
				_showingInfoCard = false;
				AddInputGenericListener(OnGenericInput);
				SetFocusGroup(_index);
				ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eY_Button, true);

                if (_activeTeamSide == _userTeamSide)
                {
                    ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eA_Button, true);
                    ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eX_Button, true);
                }

				DispatchEvent(UIEventID.ePlayerInfoCardHide, _fromDevice);
			});
		}

		/// <summary>
		/// Copies the shown side's field positions into a new list so edits never touch the lineup
		/// card's own list.
		/// </summary>
		private void GetFieldPositions()
		{
			_fieldPositions = new List<eRBITeamPosition>();
			LineupCard lineup = ManagerSingleton<GlobalData>.Instance.GameSetup.GetLineupCard(_activeTeamSide);
			int oppCount = lineup.FieldPositions.Count;

			for (int i = 0; i < oppCount; ++i)
			{
				eRBITeamPosition position = lineup.FieldPositions[i];
				_fieldPositions.Add(position);
			}
		}

		/// <summary>
		/// Clones each row so later edits to the working rows leave the backup unchanged.
		/// </summary>
		private void BackupLists()
		{
			_lineupBackup = new List<FullSubstitutionsData>();
			_benchBackup = new List<FullSubstitutionsData>();
			_bullpenBackup = new List<FullSubstitutionsData>();
			_onTheMoundBackup = new List<FullSubstitutionsData>();

			int lineupSize = _lineup.Count;
			for (int i = 0; i < lineupSize; ++i)
			{
				FullSubstitutionsData data = new FullSubstitutionsData();
				data.CloneFullSubstitutionsData(_lineup[i]);
				_lineupBackup.Add(data);
			}

			int benchSize = _bench.Count;
			for (int i = 0; i < benchSize; ++i)
			{
				FullSubstitutionsData data = new FullSubstitutionsData();
				data.CloneFullSubstitutionsData(_bench[i]);
				_benchBackup.Add(data);
			}

			int pitchersSize = _bullpen.Count;
			for (int i = 0; i < pitchersSize; ++i)
			{
				FullSubstitutionsData data = new FullSubstitutionsData();
				data.CloneFullSubstitutionsData(_bullpen[i]);
				_bullpenBackup.Add(data);
			}

			int onTheMoundSize = _onTheMound.Count;
			for (int i = 0; i < onTheMoundSize; ++i)
			{
				FullSubstitutionsData data = new FullSubstitutionsData();
				data.CloneFullSubstitutionsData(_onTheMound[i]);
				_onTheMoundBackup.Add(data);
			}
		}

		/// <summary>
		/// Clones the backups again so the same snapshot can be restored more than once.
		/// </summary>
		private void RestoreLists()
		{
			_lineup = new List<FullSubstitutionsData>();
			_bench = new List<FullSubstitutionsData>();
			_bullpen = new List<FullSubstitutionsData>();
			_onTheMound = new List<FullSubstitutionsData>();

			int lineupSize = _lineupBackup.Count;
			for (int i = 0; i < lineupSize; ++i)
			{
				FullSubstitutionsData data = new FullSubstitutionsData();
				data.CloneFullSubstitutionsData(_lineupBackup[i]);
				_lineup.Add(data);
			}

			int benchSize = _benchBackup.Count;
			for (int i = 0; i < benchSize; ++i)
			{
				FullSubstitutionsData data = new FullSubstitutionsData();
				data.CloneFullSubstitutionsData(_benchBackup[i]);
				_bench.Add(data);
			}

			int pitchersSize = _bullpenBackup.Count;
			for (int i = 0; i < pitchersSize; ++i)
			{
				FullSubstitutionsData data = new FullSubstitutionsData();
				data.CloneFullSubstitutionsData(_bullpenBackup[i]);
				_bullpen.Add(data);
			}

			int onTheMoundSize = _onTheMoundBackup.Count;
			for (int i = 0; i < onTheMoundSize; ++i)
			{
				FullSubstitutionsData data = new FullSubstitutionsData();
				data.CloneFullSubstitutionsData(_onTheMoundBackup[i]);
				_onTheMound.Add(data);
			}
		}

		private void BackupFielderList()
		{
			_fieldPositionsBackup = new List<eRBITeamPosition>();
			int numFielders = _fieldPositions.Count;

			for (int i = 0; i < numFielders; ++i)
			{
				_fieldPositionsBackup.Add(_fieldPositions[i]);
			}
			
		}

		private void RestoreFielderList()
		{
			_fieldPositions = new List<eRBITeamPosition>();
			int numFielders = _fieldPositionsBackup.Count;

			for (int i = 0; i < numFielders; ++i)
			{
				_fieldPositions.Add(_fieldPositionsBackup[i]);
			}
		}

		/// <summary>
		/// Only lineup rows show numbers, renumbered 1 to n by row order.
		/// </summary>
		private void SetLineupNumbers()
		{
			int benchSize = _bench.Count;
			for (int i = 0; i < benchSize; ++i)
			{
				_bench[i].DisplayLineupNumber = false;
			}

			int pitchersSize = _bullpen.Count;
			for (int i = 0; i < pitchersSize; ++i)
			{
				_bullpen[i].DisplayLineupNumber = false;
			}

			int onTheMoundSize = _onTheMound.Count;
			for (int i = 0; i < onTheMoundSize; ++i)
			{
				_onTheMound[i].DisplayLineupNumber = false;
			}

			int lineupSize = _lineup.Count;
			for (int i = 0; i < lineupSize; ++i)
			{
				_lineup[i].DisplayLineupNumber = true;
				_lineup[i].LineupNumber = i + 1;
			}
		}

		/// <summary>
		/// Bullpen and mound rows show pitching statistics; lineup and bench rows show batting
		/// statistics.
		/// </summary>
		private void SetDisplayFormats()
		{
			int lineupSize = _lineup.Count;
			for (int i = 0; i < lineupSize; ++i)
			{
				_lineup[i].DisplayPitcherStats = false;
			}

			int benchSize = _bench.Count;
			for (int i = 0; i < benchSize; ++i)
			{
				_bench[i].DisplayPitcherStats = false;
			}

			int pitchersSize = _bullpen.Count;
			for (int i = 0; i < pitchersSize; ++i)
			{
				_bullpen[i].DisplayPitcherStats =  true;
			}

			int onTheMoundSize = _onTheMound.Count;
			for (int i = 0; i < onTheMoundSize; ++i)
			{
				_onTheMound[i].DisplayPitcherStats = true;
			}
		}

		/// <summary>
		/// True when the shown side is the one batting, whichever side the user plays.
		/// </summary>
		public bool IsUserOnOffense()
		{
			bool isUserOnOffense = true;

			TeamSide teamSideOnOffense = ManagerSingleton<BallGameModel>.Instance.GetOffenseSide();

			if(teamSideOnOffense != _activeTeamSide)
			{
				isUserOnOffense = false;
			}

			return isUserOnOffense;
		}

		/// <summary>
		/// Drops the pending switch state without touching the lists or the current pick.
		/// </summary>
		public void ResumeSwitch()
		{
			_curSwitchState = eSwitchStates.None;
		}

		/// <summary>
		/// Clears the pick only for DesignatedHitterToFielder, the one DH state that holds a pick
		/// before its dialog; the state is reset in every case.
		/// </summary>
		public void CancelDesignatedHitterSwitch()
		{
			if(_curSwitchState == eSwitchStates.DesignatedHitterToFielder)
			{
				ClearSwap();
			}

			_curSwitchState = eSwitchStates.None;
		}

		/// <summary>
		/// Lets an event listener report that no list can take the second pick;
		/// SwitchNavBlockForSwap's caller then dispatches errorEvent.
		/// </summary>
		public void SetErrorFromSwitchNavBlockForSwap(UIEventID errorEvent)
		{
			ErrorFromSwitchNavBlockForSwap = true;
			_errorFromSwitchNavBlockForSwapEvent = errorEvent;
		}

		/// <summary>
		/// Without an animation controller the finish handler runs at once, so Intro and Outro side
		/// effects still happen.
		/// </summary>
		public void PlayAnim(FullSubstitutionsVariables.eAnimationList animationType)
		{
			if (_menuVariables.AnimationController != null)
			{
				_menuVariables.AnimationController.SetInteger("Transition", (int)animationType);
			}
			else
			{
				OnAnimationFinished(animationType);
			}
		}

		/// <summary>
		/// Intro completion dispatches the entered event, activates input and unblocks it; Outro
		/// completion performs the real hide.
		/// </summary>
		private void OnAnimationFinished(FullSubstitutionsVariables.eAnimationList clip)
		{
			switch (clip)
			{
				case FullSubstitutionsVariables.eAnimationList.Intro:
				{
					DispatchEvent(UIEventID.eScreenEntered, this);
					ActivateInputs();
					_isIntroAnimFinished = true;
					break;
				}
				case FullSubstitutionsVariables.eAnimationList.Outro:
				{
					base.Hide();
					OnLeft();
					break;
				}
			}
		}

		/// <summary>
		/// Ends the swap animation block and refocuses the row recorded by the swap.
		/// </summary>
		public void RendererSwooshAnimFinished()
		{
			_isPlayerSwapAnimPlaying = false;
			SetFocusGroup(_previouslyHighlighted);
		}
	}
}
