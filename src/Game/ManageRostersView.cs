/*
 * Runs a roster-editing screen for every team: the user views batting lineups, the pitching
 * rotation, the bench or bullpen and the reserves, swaps players between them, and writes the
 * edits back. Initialize loads each team's complete roster data into _completeRosterDatas.
 * UpdateScreen and UpdateReserves turn the current team's data into display rows, and
 * PopulateScreen and PopulateReserves bind those rows to three scroll lists indexed by eNavBlock.
 * Selections arrive through OnScrollListEvent and OnGenericInput, which call the swap helpers;
 * each helper edits the display rows and the matching complete roster data together.
 * SaveRosterChanges then pushes every team's data to the simulation teams and, in some modes, to
 * the save game.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using GFContextLib;

namespace Game
{
    public class ManageRostersView : UIScreenView
    {
        /// <summary>
        /// Vertical step between rows. All three scroll lists are built with this same offset in
        /// Initialize.
        /// </summary>
        private static readonly Vector3 _kLineupButtonDelta = new Vector3(0f, -34f, 0f);
        /// <summary>
        /// Visible row count for the lineup list. It matches the nine starting entries that
        /// UpdateScreen places in _lineup for a batting lineup.
        /// </summary>
        private static readonly int _kNumberOfVisibleItems = 9;
        private static readonly int _kNumberOfVisibleBenchItems = 40;
        private static readonly int _kNumberOfVisibleReserves = 40;
        /// <summary>
        /// Scale written back onto the LT or RT prompt object when a mobile team button is pressed,
        /// so the prompt returns to its released size.
        /// </summary>
        private static readonly float kBumperReleaseScale = 1f;
        /// <summary>
        /// Player id stored in a starting lineup entry whose fielder was sent to the reserves by
        /// DoFielderPitcherBenchReservesSwap. Throughout the class it is checked alongside
        /// RBITeam.kPitcherBatterEntryId as a row with no real player: no stats lookup, no info
        /// card, no swap prompt.
        /// </summary>
        private static readonly int kEmptyLineupSlotPlayerId = -999;

        /// <summary>
        /// Defines which screen we are looking at.
        /// Regular is the base version, with the option of customizing a player's natural position.
        /// Franchise takes into account true player stats.
        /// </summary>
        public enum eScreenMode
        {
            /// <summary>
            /// Only Regular and Franchise are ever assigned by SetScreenMode; Count is not used as
            /// a mode.
            /// </summary>
            Regular = 0,
            Franchise = 1,
            Count = 2,
        }

        public ManageRostersView.eScreenMode ScreenMode
        {
            get
            {
                // SetScreenMode overwrites this value in Initialize, so a mode assigned before
                // Initialize runs does not survive it.
                return _screenMode;
            }
            set
            {
                _screenMode = value;
            }
        }
        private ManageRostersView.eScreenMode _screenMode;

        // The user can scroll left or right on the team selection panel to cycle through different team rosters.
        // These 2 variables will cache the X-axis input for calculating the number of team teamSwitchs.
        private float _teamSwipeCache = 0f;
        /// <summary>
        /// Each cache holds the x position recorded by OnSwipeStarted for its monitor. OnSwipeEnded
        /// compares the end x against it and then resets it to zero.
        /// </summary>
        private float _lineupSwipeCache = 0f;

        /// <summary>
        /// Which team is currently being viewed?
        /// </summary>
        public eTeam CurrentTeam
        {
            get
            {
                // _currentTeamIdx is a position in teamInfos, which Initialize sorts by team name,
                // so it is not an eTeam value; this getter converts it.
                return teamInfos[_currentTeamIdx].Id;
            }
        }

        /// <summary>
        /// Has the roster been changed for this session?
        /// </summary>
        public bool LineupDirty
        {
            get
            {
                // Set by every completed swap and by a position swap; only SaveRosterChanges
                // clears it.
                return _lineupDirty;
            }
        }

        public int RosterSize
        {
            get
            {
                // 25 for the main menu and Exhibition, otherwise the active season's size. Two
                // values change behaviour elsewhere: 16 drops the reserves list and the Rotation
                // view from lineup cycling, and 25 shows the full roster panel and uses the full
                // rotation size when mapping bullpen rows.
                return _rosterSize;
            }
        }

        public ManageRostersView.eLineupType CurLineupType
        {
            get
            {
                // The type whose rows are on screen. SetLineupFilterType writes it after checking
                // the previous value, so during that call it briefly still holds the old type.
                return _curLineupType;
            }
        }

        public bool IsDataLoaded
        {
            get
            {
                // Stays false for the whole of Initialize and turns true only once every team's
                // rows, the default team and the default lineup are in place.
                return _isDataLoaded;
            }
        }

        public eTeam GetTeamIdFromIndex(int index)
        {
            // index is a sorted position in teamInfos; anything outside 0..Count-1 returns
            // eTeam.None instead of throwing.
            if (index >= 0 && index < teamInfos.Count)
            {
                return teamInfos[index].Id;
            }
            return eTeam.None;
        }

        // Flips bumpers over to allow player to quickly ping through rosters of all 30 CYVERA teams
        // This flag also allows for Loading & Deleting Rosters to be enabled/disabled on this screen
        public bool IsGlobalRosterEditionEnable
        {
            get
            {
                // In this class the flag controls two things only: Display adds the RB prompt when
                // it is set, and the RightBumper input dispatches the load/delete event only when
                // it is set.
                return _isGlobalRosterEditionEnable;
            }
            set
            {
                _isGlobalRosterEditionEnable = value;
            }
        }

        /// <summary>
        /// The navigation block that currently holds the cursor. Setting it moves the cursor there.
        /// </summary>
        private ManageRostersView.eNavBlock CurrentNavBlock
        {
            get
            {
                return _currentNavBlock;
            }
            set
            {
                // The setter always calls SetNavPointer, even when the block does not change, so
                // assigning the property also reapplies the focus group, clamps _index and
                // refreshes the X and Y prompts.
                _currentNavBlock = value;
                SetNavPointer(_currentNavBlock);
            }
        }

        //==============================================
        // Constructor
        //==============================================
        public ManageRostersView(UIScreenID uiScreenId, UnityEngine.Object prefab, GameObject destObj)
            : base(uiScreenId, prefab, destObj) { }

        public override void Show()
        {
            base.Show();
            // Both swipe monitors share the same two handlers; the handlers tell them apart by
            // instance id.
            SetCommonBackgroundVisibility(true);

            //-----------------------------------------------------------------
            // Hook up event listeners held in the unity scene class variables
            //-----------------------------------------------------------------
            _menuVariables.TeamSwipeMonitor.OnSwipeStarted += OnSwipeStarted;
            _menuVariables.TeamSwipeMonitor.OnSwipeEnded += OnSwipeEnded;
            _menuVariables.LineupSwipeMonitor.OnSwipeStarted += OnSwipeStarted;
            _menuVariables.LineupSwipeMonitor.OnSwipeEnded += OnSwipeEnded;
            // Starts empty; Display replaces it with the real prompt list. Hide clears and nulls
            // it, so Hide expects Show to have run first.
            _buttonPrompts = new List<ButtonPrompt>();

            OnEntered();
        }

        public override void Hide()
        {
            //-----------------------------------------------------------------
            // Remove the event listeners held in the unity scene class variables
            //-----------------------------------------------------------------
            RemoveInputBackListener();
            // Every listener added by Show and by ActivateInputs is removed here, so a later Show
            // and Intro do not register duplicate handlers.
            RemoveInputGenericListener();
            _menuVariables.TeamSwipeMonitor.OnSwipeStarted -= OnSwipeStarted;
            _menuVariables.TeamSwipeMonitor.OnSwipeEnded -= OnSwipeEnded;
            _menuVariables.LineupSwipeMonitor.OnSwipeStarted -= OnSwipeStarted;
            _menuVariables.LineupSwipeMonitor.OnSwipeEnded -= OnSwipeEnded;

            // Keyboard and d-pad focus stays off until ActivateInputs turns it back on after the
            // next Intro.
            UIScreenViewMgr.Instance.FocusController.Deactivate();

            ManagerSingleton<PromptsManager>.Instance.Clear();
            _buttonPrompts.Clear();
            _buttonPrompts = null;

            for (int iter = 0; iter < (int)ManageRostersView.eMobileNav.Count; ++iter)
            {
                // Both mobile button pairs lose their delegates; ActivateInputs adds fresh ones.
                _menuVariables.NavRosterTypeButtons[iter].onClick.Clear();
                _menuVariables.NavRosterTeamButtons[iter].onClick.Clear();
            }

            // The screen is not hidden yet. When the Outro clip finishes, OnAnimationFinished
            // calls base.Hide and OnLeft; with no animator that happens at once.
            PlayAnim(ManageRostersVariables.eAnimationList.Outro);
        }

        //==============================================
        // Class Methods
        //==============================================

        /// <summary>
        /// Function is called when the user touches a touch gesture monitor area for a variable-number of frames.
        /// </summary>
        public void OnSwipeStarted(UISwipeMonitor mntr, int swipeId, Vector2 swipePos)
        {
            // Instance ids are compared because the team and lineup monitors send events to this
            // one handler. A monitor that matches neither leaves both caches untouched.
            if (mntr.GetInstanceID() == _menuVariables.TeamSwipeMonitor.GetInstanceID())
            {
                _teamSwipeCache = swipePos.x;
            }
            else if (mntr.GetInstanceID() == _menuVariables.LineupSwipeMonitor.GetInstanceID())
            {
                _lineupSwipeCache = swipePos.x;
            }
        }

        /// <summary>
        /// Function is called when the user finishes a touch gesture in a touch gesture monitor area.
        /// </summary>
        public void OnSwipeEnded(UISwipeMonitor mntr, int swipeId, Vector2 swipePos)
        {
            // Swipes are ignored while a card is up. The caches are not reset on this path, but
            // OnSwipeStarted overwrites them on the next touch.
            if (_showingInfoCard)
            {
                // if an info card is showing don't let them swipe between rosters.
                return;
            }

            if (mntr.GetInstanceID() == _menuVariables.TeamSwipeMonitor.GetInstanceID())
            {
                // The user can swipe the team panel to the right, indicating that they want to advance to the next team.
                // Conversely, they can swipe the team panel to the left, indicating that they want the preceding team
                if (swipePos.x > _teamSwipeCache)
                {
                    // A rightward team swipe only counts while the info-card scrim is hidden and
                    // the RT prompt is active. SetCityChangingPrompts deactivates both prompts in
                    // Franchise mode, so team swiping does nothing there. The event carries the
                    // current sorted index; changing team is left to its listener.
                    if (!_menuVariables.InfoCardsOverlay.InforCardScrim.activeInHierarchy && _menuVariables.RtPrompt.activeInHierarchy)
                    {
                        DispatchEvent(UIEventID.eManageRostersTeamIncreased, _currentTeamIdx);
                    }
                }
                else if (swipePos.x < _teamSwipeCache)
                {
                    if (!_menuVariables.InfoCardsOverlay.InforCardScrim.activeInHierarchy && _menuVariables.LtPrompt.activeInHierarchy)
                    {
                        DispatchEvent(UIEventID.eManageRostersTeamDecreased, _currentTeamIdx); 
                    }
                }

                // Reset after every team swipe, whether or not an event was sent.
                _teamSwipeCache = 0f;
            }
            else if (mntr.GetInstanceID() == _menuVariables.LineupSwipeMonitor.GetInstanceID())
            {
                // Steps the lineup type forward. On a 25-player roster RHwDH (3) + 1 gives
                // Rotation (4), and Rotation wraps to LHnoDH (0). On a 16-player roster RHwDH
                // wraps straight to LHnoDH, so Rotation cannot be reached by swiping. The + 1
                // relies on the eLineupType values being consecutive from LHnoDH.
                if (swipePos.x > _lineupSwipeCache)
                {
                    SetRosters();
                    if (_rosterSize == 16)
                    {
                        // 16-player rosters cycle through the four batting lineups only
                        SetLineupFilterType((ManageRostersView.eLineupType)((this._lineupFilterType == ManageRostersView.eLineupType.RHwDH ? ManageRostersView.eLineupType.LHnoDH : this._lineupFilterType + 1)));
                    }
                    else
                    {
                        // Other rosters use LHnoDH, LHDH, RHnoDH, RHDH, and the pitching rotation
                        SetLineupFilterType((ManageRostersView.eLineupType)((this._lineupFilterType == ManageRostersView.eLineupType.Rotation ? ManageRostersView.eLineupType.LHnoDH : this._lineupFilterType + 1)));
                    }
                }
                else if (swipePos.x < _lineupSwipeCache)
                {
                    // Steps the type backward. LHnoDH wraps to RHwDH on 16-player rosters and to
                    // Rotation otherwise; any other type drops by one, so RHnoDH (2) becomes LHwDH
                    // (1).
                    SetRosters();
                    if (_rosterSize == 16)
                    {
                        // 16-player rosters cycle through the four batting lineups only
                        SetLineupFilterType((ManageRostersView.eLineupType)((this._lineupFilterType == ManageRostersView.eLineupType.LHnoDH ? ManageRostersView.eLineupType.RHwDH : this._lineupFilterType - 1)));
                    }
                    else
                    {
                        // Other rosters use LHnoDH, LHDH, RHnoDH, RHDH, and the pitching rotation
                        SetLineupFilterType((ManageRostersView.eLineupType)((this._lineupFilterType == ManageRostersView.eLineupType.LHnoDH ? ManageRostersView.eLineupType.Rotation : this._lineupFilterType - 1)));
                    }
                }

                _lineupSwipeCache = 0f;
            }
        }

        /// <summary>
        /// This function is called after asset loading is complete.
        /// </summary>
        public void Initialize()
        {
            // IsDataLoaded reports false until the last step below, so readers never see
            // half-built rows.
            _isDataLoaded = false;

            //------------------
            // Rebind variables 
            //------------------
            _lineupList = new UIScrollList<RostersPlayerData>(_menuVariables.LineupListContainer, _menuVariables.RendererPrefab, ManageRostersView._kNumberOfVisibleItems, _kLineupButtonDelta);
            // All three lists report to one handler; OnScrollListEvent finds which list fired from
            // its position in _currentList.
            _lineupList.OnScrollListEvent += OnScrollListEvent;

            _benchList = new UIScrollList<RostersPlayerData>(_menuVariables.BenchListContainer, _menuVariables.RendererPrefab, _kNumberOfVisibleBenchItems, _kLineupButtonDelta);
            _benchList.OnScrollListEvent += OnScrollListEvent;

            _reservesList = new UIScrollList<RostersPlayerData>(_menuVariables.ReservesListContainer, _menuVariables.RendererPrefab, _kNumberOfVisibleReserves, _kLineupButtonDelta);
            _reservesList.OnScrollListEvent += OnScrollListEvent;

            // Animation completion drives the screen's lifecycle: the Intro clip enables input and
            // the Outro clip finishes hiding.
            _menuVariables.OnAnimationFinished += OnAnimationFinished;

            // Sorted team indexes whose closer slot was emptied by a pitcher swap;
            // SaveRosterChanges picks a new closer for each one.
            _newClosersRequired = new List<int>();

            //----------------------
            // Populate UI data set
            //----------------------
            // Load team info and sort it so it's displayed in alphabetical order
            teamInfos = new List<CYVERATeamInfo>();
            // Team ids 0 to 29 are loaded and then sorted by name. From then on every per-team
            // array (_teamNames, _bench, _bullpen, _reserves, _completeRosterDatas) is indexed by
            // sorted position, not by eTeam value.
            for (int i = 0; i < 30; i++)
            {
                teamInfos.Add(ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo((eTeam)i));
            }
            teamInfos = teamInfos.OrderBy(team => team.Name).ToList();

            // Get current roster size
            //  - Main menu and Exhibition mode always use the standard 25 roster size
            //  - Other modes use the roster size of the active season
            if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.None || ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Exhibition)
            {
                // 25 is the standard size used when there is no active season to read one from.
                _rosterSize = 25;
            }
            else
            {
                ISeason season = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason;
                _rosterSize = season.RosterSize;
            }

            // Set screen mode
            SetScreenMode();

            // Grab copies of the lineups and place them in the UI roster data transfer objects
            for (int i = 0; i < teamInfos.Count; i++)
            {
                // Roster data is appended in sorted order, so _completeRosterDatas[i] always
                // belongs to teamInfos[i]. The swap helpers edit these entries; nothing reaches
                // the simulation teams until SaveRosterChanges.
                RBITeam rbiTeam = ManagerSingleton<SimulationDataManager>.Instance.GetRBITeam(teamInfos[i].Id, rosterType);
                _completeRosterDatas.Add(rbiTeam.GetCompleteRosterData(_rosterSize));
                _teamNames[i] = teamInfos[i].Name.ToUpper();
            }

            if (_rosterSize != 25)
            {
                // Only 25-player rosters show the full roster panel; every other size hides it and
                // uses the shorter bench backing.
                _menuVariables.FullRosterListPanel.SetActive(false);
                _menuVariables.BenchListBacking.height = 145;
            }
            else
            {
                _menuVariables.FullRosterListPanel.SetActive(true);
                _menuVariables.BenchListBacking.height = 246;
            }

            // Starts on the lineup block. SetDefaultCity must pick _currentTeamIdx before
            // SetTeamFilterType builds that team's rows.
            _currentLineup = 0;

            // Show correct city
            SetDefaultCity();

            // Runs while _firstRun is still true, so UpdateScreen builds rows without binding them
            // and no focus group is set; Display does the binding later.
            SetTeamFilterType(_currentTeamIdx);

            // Set default lineup based off team
            ManageRostersView.eLineupType type = ManageRostersView.eLineupType.RHnoDH;
            // Teams that use a DH open on RHwDH, all others on RHnoDH; both defaults are the
            // right-handed variants.
            if (teamInfos[_currentTeamIdx].UsesDH)
            {
                type = ManageRostersView.eLineupType.RHwDH;
            }
            SetLineupFilterType(type);

            SetCityChangingPrompts();

            // From here on UpdateScreen, SetLineupFilterType and SetTeamFilterType rebind the
            // lists and reset focus as soon as they run.
            _firstRun = false;

            // Populate variables related to animations for swapping players / positions
            _isIntroAnimFinished = false;
            // Generic and scroll-list input stays blocked until OnAnimationFinished sees the Intro
            // clip.
            _isPlayerSwapAnimPlaying = false;

            _isDataLoaded = true;
        }

        /// <summary>
        /// This function is called after the Unity scene finishes its animations.
        /// </summary>
        public void Display()
        {
            // Order matters. PopulateScreen binds the lineup and bench rows, the renderer array
            // below is taken from those bound rows for UpdatePositionSwapCallouts, and
            // SetFocusGroup needs the nav lists that PopulateScreen and PopulateReserves build.
            PopulateScreen();

            _lineupListRenderers = _menuVariables.LineupList.GetComponentsInChildren<ManageRostersRenderer>();

            PopulateReserves();

            SetFocusGroup();

            // Back, swap-player and info-card prompts are always present. RB for load/delete is
            // added only with global roster editing enabled, and X for position swaps only outside
            // the Rotation view.
            _buttonPrompts = new List<ButtonPrompt>
            {
                _menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eB_Button, UILocalization.kPromptBack),
                _menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eA_Button, UILocalization.kPromptSwapPlayer),
                _menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eY_Button, UILocalization.kShowPlayerInfoCard),
            };
            if (IsGlobalRosterEditionEnable)
            {
                _buttonPrompts.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eRB_Button, UILocalization.kManageRosterListLoadDeleteTitle));
            }
            if (_curLineupType != ManageRostersView.eLineupType.Rotation)
            {
                // do not show for pitching rotation mode
                _buttonPrompts.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eX_Button, UILocalization.kPromptSwapPosition)); 
            }

            List<PromptType> customCalloutButtons = new List<PromptType>();
            // The Y button is passed in this extra list only while the info-card callout is
            // disabled for the focused row; PromptsManager.Set receives it together with the
            // prompt list.
            if(!_shouldEnableInfoCardCallout)
            {
                customCalloutButtons.Add(PromptType.eY_Button);
            }
            
            ManagerSingleton<PromptsManager>.Instance.Set(_buttonPrompts, true, customCalloutButtons);

            // Kick off intro animation
            PlayAnim(ManageRostersVariables.eAnimationList.Intro);
        }

        private void ActivateInputs()
        {
            // Generic input listener
            AddInputGenericListener(OnGenericInput);
            for (int iter = 0; iter < (int)ManageRostersView.eMobileNav.Count; ++iter)
            {
                _menuVariables.NavRosterTypeButtons[iter].onClick.Clear();
                _menuVariables.NavRosterTeamButtons[iter].onClick.Clear();
            }

            // Override mobile callbacks since swipe monitor for roster type list is disabled
            EventDelegate.Add(_menuVariables.NavRosterTypeButtons[(int)ManageRostersView.eMobileNav.Left].onClick, delegate()
            {
                // Mobile left arrow on the lineup-type header: the same backward step as a
                // leftward lineup swipe, plus a decrease sound.
                SetRosters();
                UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eDecrease);
                if (_rosterSize == 16)
                {
                    // 16-player rosters cycle through the four batting lineups only
                    SetLineupFilterType((ManageRostersView.eLineupType)((this._lineupFilterType == ManageRostersView.eLineupType.LHnoDH ? ManageRostersView.eLineupType.RHwDH : this._lineupFilterType - 1)));
                }
                else
                {
                    // Other rosters use LHnoDH, LHDH, RHnoDH, RHDH, and the pitching rotation
                    SetLineupFilterType((ManageRostersView.eLineupType)((this._lineupFilterType == ManageRostersView.eLineupType.LHnoDH ? ManageRostersView.eLineupType.Rotation : this._lineupFilterType - 1)));
                }
            }, false);

            EventDelegate.Add(_menuVariables.NavRosterTypeButtons[(int)ManageRostersView.eMobileNav.Right].onClick, delegate()
            {
                // Mobile right arrow: the same forward step as a rightward lineup swipe, so
                // 16-player rosters never reach Rotation this way either.
                SetRosters();
                UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eIncrease);
                if (_rosterSize == 16)
                {
                    // 16-player rosters cycle through the four batting lineups only
                    SetLineupFilterType((ManageRostersView.eLineupType)((this._lineupFilterType == ManageRostersView.eLineupType.RHwDH ? ManageRostersView.eLineupType.LHnoDH : this._lineupFilterType + 1)));
                }
                else
                {
                    // Other rosters use LHnoDH, LHDH, RHnoDH, RHDH, and the pitching rotation
                    SetLineupFilterType((ManageRostersView.eLineupType)((this._lineupFilterType == ManageRostersView.eLineupType.Rotation ? ManageRostersView.eLineupType.LHnoDH : this._lineupFilterType + 1)));
                }
            }, false);

            EventDelegate.Add(_menuVariables.NavRosterTeamButtons[(int)ManageRostersView.eMobileNav.Left].onClick, delegate()
            {
                // In case you're trying to remember why this is here, it's because the LHS callouts are technically
                // part of the View's gameobject, and adding a conditional call to SetCityChangingCalloutsAlpha causes a dependency loop.
                if (_screenMode == ManageRostersView.eScreenMode.Regular)
                {
                    if (_showingRightPlayerInfo)
                    {
                        _showingRightPlayerInfo = false;
                        PlayAnim(ManageRostersVariables.eAnimationList.HideRightPlayer);
                        DisplayPlayerData();
                    }
                    _menuVariables.LtPrompt.transform.localScale = new Vector3(kBumperReleaseScale, kBumperReleaseScale, kBumperReleaseScale);
                    SetRosters();
                    DispatchEvent(UIEventID.eManageRostersTeamDecreased, _currentTeamIdx);
                }
            }, false);

            EventDelegate.Add(_menuVariables.NavRosterTeamButtons[(int)ManageRostersView.eMobileNav.Right].onClick, delegate()
            {
                // In case you're trying to remember why this is here, it's because the RHS callouts are technically
                // part of the View's gameobject, and adding a conditional call to SetCityChangingCalloutsAlpha causes a dependency loop.
                if (_screenMode == ManageRostersView.eScreenMode.Regular)
                {
                    if (_showingRightPlayerInfo)
                    {
                        _showingRightPlayerInfo = false;
                        PlayAnim(ManageRostersVariables.eAnimationList.HideRightPlayer);
                        DisplayPlayerData();
                    }
                    _menuVariables.RtPrompt.transform.localScale = new Vector3(kBumperReleaseScale, kBumperReleaseScale, kBumperReleaseScale);
                    SetRosters();
                    DispatchEvent(UIEventID.eManageRostersTeamIncreased, _currentTeamIdx);
                }
            }, false);

            // Back input has its own listener, so it keeps working while ShowInfoCards has removed
            // the generic listener; OnBackInput is what closes a card in that state.
            AddInputBackListener(OnBackInput);

            // Activate focus controller for keyboard/dPad
            UIScreenViewMgr.Instance.FocusController.Activate();
        }

        //-------------------------------------------
        // Initialization methods
        //-------------------------------------------
        protected override void ResolveAssets()
        {
            //-----------------------------------------------------------------
            // Hook up event listeners held in the unity scene class variables
            //-----------------------------------------------------------------
            _menuVariables = uiObject.GetComponent<ManageRostersVariables>();
            // The five filter labels stored next sit at indexes equal to the eLineupType values
            // LHnoDH through Rotation, because SetLineupFilterType reads this array with the
            // current type as index.
            _menuVariables.ScreenTitle.text = UILocalization.kManageRostersLabel;

            // Create filter lists
            _lineupFilter[0] = UILocalization.kLineupFilterType1;
            _lineupFilter[1] = UILocalization.kLineupFilterType2;
            _lineupFilter[2] = UILocalization.kLineupFilterType3;
            _lineupFilter[3] = UILocalization.kLineupFilterType4;
            _lineupFilter[4] = UILocalization.kLineupFilterType5;

            // Needs _menuVariables, so it runs after the component lookup above.
            InitPlayerInfoPanels();
        }

        private void InitPlayerInfoPanels()
        {
            // Set the CYVERA team icon
            Transform frontPanel = uiObject.transform.FindChild("ManageRostersFrontPanel");
            // Caches the component sets for the left and right player panels, their colour layers
            // and the team badge. Needs child objects named "ManageRostersFrontPanel" and
            // "BadgeTeamLogo" under the screen object.
            Transform leftPanelTransform = _menuVariables.LeftPanel.transform;
            Transform rightPanelTransform = _menuVariables.RightPanel.transform;
            Transform leftColorLayerTransform = _menuVariables.LeftColorLayer.transform;
            Transform rightColorLayerTransform = _menuVariables.RightColorLayer.transform;

            _leftPlayerInfoPanelVariables = leftPanelTransform.gameObject.GetComponent<PlayerInfoPanelSidePanelVariables>();
            _rightPlayerInfoPanelVariables = rightPanelTransform.gameObject.GetComponent<PlayerInfoPanelSidePanelVariables>();
            _leftPanelColoredLayerVariables = leftColorLayerTransform.gameObject.GetComponent<PlayerInfoPanelColoredLayerVariables>();
            _rightPanelColoredLayerVariables = rightColorLayerTransform.gameObject.GetComponent<PlayerInfoPanelColoredLayerVariables>();

            // The left panel shows the focused player from the start; the right panel stays hidden
            // until DisplayPlayerDataInPanel fills it during a swap.
            _leftPlayerInfoPanelVariables.PlayerInfo.SetActive(true);
            _rightPlayerInfoPanelVariables.PlayerInfo.SetActive(false);

            Transform badgeTransform = frontPanel.FindChild("BadgeTeamLogo");
            badgeTransform.gameObject.SetActive(true);
            _badgeVariables = badgeTransform.gameObject.GetComponent<PlayerInfoPanelBadgeVariables>();
        }

        /// <summary>
        /// Cancel button is pressed.
        /// </summary>
        /// <param name="isDown">If set to <c>true</c> is down.</param>
        /// <param name="device">Input device object.</param>
        private void OnBackInput(bool isDown, GameFramework.Device device)
        {
            // Only presses (not releases) from the primary device count. With a card open, Back
            // only closes it. With a row selected for a player or position swap, Back cancels the
            // swap. With nothing selected it leaves the screen, unless a swap animation is still
            // playing.
            if (isDown && (device == PrimaryDevice))
            {
                if (!_showingInfoCard)
                {
                    if (_selectedIndex != -1)
                    {
                        // Cancelling undoes everything a first selection set up: callouts off,
                        // lineup and bench un-grayed (reserves too, except on 16-player rosters),
                        // locks cleared, the selected renderer unselected and A made usable again.
                        UpdatePositionSwapCallouts(false);
                        _switchingPlayer = false;
                        _switchingPosition = false;
                        GrayOutNav(_currentList[1], false);
                        GrayOutNav(_currentList[0], false);
                        if (_rosterSize != 16)
                        {
                            GrayOutNav(_currentList[2], false);
                        }
                        _unnavigable.Clear();
                        (_selectedList.Renderers[_selectedIndex] as ManageRostersRenderer).SetUnselected();
                        _selectedIndex = -1;
                        ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eA_Button, true);

                        // Y usability is recomputed for the focused row, and X as well when the
                        // cursor is in the lineup block, before that row is highlighted again.
                        int playerId = _currentList[_currentLineup].Data[_index].PlayerId;
                        _shouldEnableInfoCardCallout = (playerId != RBITeam.kPitcherBatterEntryId && playerId != kEmptyLineupSlotPlayerId);
                        ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eY_Button, _shouldEnableInfoCardCallout);
                        if (_currentLineup == 0)
                        {
                            ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eX_Button, _shouldEnableInfoCardCallout);
                        }
                        (_currentList[_currentLineup].Renderers[_index] as ManageRostersRenderer).SetHighlighted();
                    }
                    else
                    {
                        if (!_isPlayerSwapAnimPlaying)
                        {
                            SetRosters();
                            // SetRosters runs before OnBackSelected, in the same order as on the
                            // team and lineup change paths.
                            OnBackSelected(null, true);
                        }
                    }
                }
                else
                {
                    HideInfoCards();
                }
            }
        }

        public override void Destroy()
        {
            // Reset runs first; then the handlers added in Initialize are removed before the
            // variables reference is dropped and the base class tears down.
            Reset();

            _lineupList.OnScrollListEvent -= OnScrollListEvent;
            _benchList.OnScrollListEvent -= OnScrollListEvent;
            _reservesList.OnScrollListEvent -= OnScrollListEvent;

            _menuVariables.OnAnimationFinished -= OnAnimationFinished;

            _menuVariables = null;

            base.Destroy();
        }

        private void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, GameFramework.Device device)
        {
            // Ignored for other devices, on button release, before the Intro has finished and
            // while a swap animation plays.
            if ((device == PrimaryDevice) && !_isPlayerSwapAnimPlaying && _isIntroAnimFinished && isDown)
            {
                switch (input)
                {
                    case UIFocusController.GenericInputs.Action1:
                        {
                            // Check player that currently has focus
                            int playerId = _currentList[_currentLineup].Data[_index].PlayerId;
                            bool canPerformSwap = (playerId != RBITeam.kPitcherBatterEntryId && playerId != kEmptyLineupSlotPlayerId);

                            // Valid when nothing is selected, or when the selected entry is a real player
                            bool areSelectedValidPlayers = (_selectedIndex == -1);
                            if (!areSelectedValidPlayers)
                            {
                                int selectedPlayerId = _currentList[_selectedLineup].Data[_selectedIndex].PlayerId;
                                areSelectedValidPlayers = (selectedPlayerId != RBITeam.kPitcherBatterEntryId && selectedPlayerId != kEmptyLineupSlotPlayerId);
                            }

                            // Only swap positions in the current lineup
                            if ((_currentLineup == 0) && !_switchingPlayer && (_curLineupType != ManageRostersView.eLineupType.Rotation) && canPerformSwap && areSelectedValidPlayers)
                            {
                                ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eA_Button, false);
                                SwitchPosition();
                                DisplayPlayerData();
                                if (_showingRightPlayerInfo)
                                {
                                    PlayAnim(ManageRostersVariables.eAnimationList.RevealRightPlayer);
                                }
                                else
                                {
                                    PlayAnim(ManageRostersVariables.eAnimationList.HideRightPlayer);
                                }
                            }
                        }
                        break;
                    case UIFocusController.GenericInputs.Action2:
                        {
                            // Check player that currently has focus
                            int playerId = _currentList[_currentLineup].Data[_index].PlayerId;
                            bool canPerformSwap = (playerId != RBITeam.kPitcherBatterEntryId && playerId != kEmptyLineupSlotPlayerId);
                            
                            // Valid when nothing is selected, or when the selected entry is a real player
                            bool areSelectedValidPlayers = (_selectedIndex == -1);
                            if (!areSelectedValidPlayers)
                            {
                                int selectedPlayerId = _currentList[_selectedLineup].Data[_selectedIndex].PlayerId;
                                areSelectedValidPlayers = (selectedPlayerId != RBITeam.kPitcherBatterEntryId && selectedPlayerId != kEmptyLineupSlotPlayerId);
                            }

                            if (canPerformSwap && areSelectedValidPlayers)
                            {
                                if (_selectedIndex != -1)
                                {
                                    if (_selectedIndex != _index || _selectedList != _currentList[_currentLineup])
                                    {
                                        ShowInfoCards((int)device, true);
                                    }
                                    else
                                    {
                                        ShowInfoCards((int)device);
                                    }
                                }
                                else
                                {
                                    ShowInfoCards((int)device);
                                }
                                UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eOpen);
                            }
                        }
                        break;
                    case UIFocusController.GenericInputs.Back:
                        // Closes any card and a visible second-player panel; unlike Back handled
                        // in OnBackInput, it does not cancel a selection.
                        UISound.Play(UISound.SoundType.eBack, UISound.SoundEvent.eUnready);
                        HideInfoCards();
                        if (_showingRightPlayerInfo)
                        {
                            _showingRightPlayerInfo = false;
                            PlayAnim(ManageRostersVariables.eAnimationList.HideRightPlayer);
                            DisplayPlayerData();
                        }
                        break;
                    case UIFocusController.GenericInputs.RightBumper:
                        // Load/delete is only reachable with global roster editing enabled; the
                        // card is closed before the event is sent with the device.
                        if (IsGlobalRosterEditionEnable)
                        {
                            HideInfoCards();
                            DispatchEvent(UIEventID.eManageRostersOpenLoadDeleteScreen, device);
                            UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eOpen);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        public int GetListSize(ManageRostersView.eNavBlock nav)
        {
            // nav indexes _currentList, so this only works after PopulateScreen or
            // PopulateReserves has built that array.
            return _currentList[(int)nav].Data.Count;
        }

        public void UpdateScreen(RBITeam.CompleteRosterData rosterData)
        {
            // Rebuilds the current team's rows for the active lineup type. The lists for the
            // current team index are recreated each call, so rows from an earlier call are
            // discarded and the complete roster data stays the only source.
            _lineup = new List<RostersPlayerData>();
            _bench[_currentTeamIdx] = new List<RostersPlayerData>();
            _bullpen[_currentTeamIdx] = new List<RostersPlayerData>();

            int lineupIndex = GetLineupOrderFromLineupType();
            TeamPlayerStats TeamPlayerStats = null;
            // Season stats are only fetched in Franchise mode; in Regular mode this stays null and
            // FillPlayerData falls back to the player's own stats.
            if (_screenMode == ManageRostersView.eScreenMode.Franchise)
            {
                TeamPlayerStats = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason.GetTeamPlayerStatsForTeam(teamInfos[_currentTeamIdx].Id);
            }

            // Index 4 is the Rotation view (see GetLineupOrderFromLineupType); 0 to 3 are the four
            // batting lineups.
            if (lineupIndex == 4)
            {
                // Pitching Rotation
                for (int i = 0; i < rosterData.Pitchers.Count; i++)
                {
                    int playerId = rosterData.Pitchers[i].PlayerId;

                    RostersPlayerData player = new RostersPlayerData();
                    player.Position = eRBITeamPosition.StartingPitcher;
                    player.NaturalPosition = eRBITeamPosition.StartingPitcher;
                    FillPlayerData(player, playerId, rosterData.Pitchers[i].RotationPosition, TeamPlayerStats);
                    // Pitchers whose rotation position is -1 or the closer marker go to the
                    // bullpen. Their LineupNumber first counts them in Pitchers order, so the
                    // first such pitcher gets 1 and the next 2.
                    if (rosterData.Pitchers[i].RotationPosition != -1 && rosterData.Pitchers[i].RotationPosition != RBITeam.kCloserPitcherRotationPosition)
                    {
                        player.LineupNumber = rosterData.Pitchers[i].RotationPosition;
                        _lineup.Add(player);
                    }
                    else
                    {
                        player.LineupNumber = _bullpen[_currentTeamIdx].Count + 1;
                        player.InningsPitchedCurrentYear = 0;
                        _bullpen[_currentTeamIdx].Add(player);
                    }
                }
                // After sorting, each bullpen row keeps its original count in DataIndex and is
                // renumbered 1..n for display. Example: a pitcher counted 3 that sorts to the top
                // shows as 1 with DataIndex 3. DoPitcherSwap turns DataIndex back into a Pitchers
                // index.
                _bullpen[_currentTeamIdx].Sort();

                // Set the flag that shows the DataIndex
                for (int i = 0; i < _bullpen[_currentTeamIdx].Count; i++ )
                {
                    _bullpen[_currentTeamIdx][i].DataIndex = _bullpen[_currentTeamIdx][i].LineupNumber;
                    _bullpen[_currentTeamIdx][i].LineupNumber = i + 1;
                }
            }
            else
            {
                for (int i = 0; i < rosterData.Lineups[lineupIndex].Count; i++)
                {
                    int playerId = rosterData.Lineups[lineupIndex][i].PlayerId;

                    RostersPlayerData player = new RostersPlayerData();
                    player.Position = rosterData.Lineups[lineupIndex][i].RbiPosition;
                    // The pitcher-batter entry has no player record, so its lineup position
                    // doubles as its natural position and ShowPForPitcher marks the row.
                    if (playerId == RBITeam.kPitcherBatterEntryId)
                    {
                        player.NaturalPosition = rosterData.Lineups[lineupIndex][i].RbiPosition;
                        player.ShowPForPitcher = true;
                    }
                    else
                    {
                        PlayerData playerData = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(playerId);
                        player.NaturalPosition = playerData.NaturalPosition;
                        player.ShowPForPitcher = false;
                    }

                    FillPlayerData(player, playerId, -1, TeamPlayerStats);

                    // Entries 0-8 are the batting order, numbered 1-9; entries from 9 on are the
                    // bench with LineupNumber 0. The swap helpers rely on this split and add 9 to
                    // a bench row to reach its complete-data entry.
                    if (i < 9)
                    {
                        player.LineupNumber = i + 1;
                        _lineup.Add(player);
                    }
                    else
                    {
                        player.LineupNumber = 0;
                        _bench[_currentTeamIdx].Add(player);
                    }
                }
            }

            if (!_firstRun)
            {
                // Skipped on the first run because Display binds the rows itself. The renderer
                // array is taken again after each rebind so UpdatePositionSwapCallouts reaches the
                // rows now shown.
                PopulateScreen();
                _lineupListRenderers = _menuVariables.LineupList.GetComponentsInChildren<ManageRostersRenderer>();
            }
        }

        private void FillPlayerData(RostersPlayerData player, int playerId, int pitcherRotation, TeamPlayerStats teamPlayerStats)
        {
            // Fills one row's id, name, handedness and stats. Pitcher-batter and empty rows get a
            // label, no lookup and EmptyStatsEntry = true.
            PlayerData playerData = null;

            // Attach the player ID and rotation value to the roster data class
            player.PlayerId = playerId;
            player.PitcherRotation = pitcherRotation;

            if (playerId == RBITeam.kPitcherBatterEntryId)
            {
                player.PlayerName = UILocalization.kPitcherLineupLabel;
            }
            else if (playerId == kEmptyLineupSlotPlayerId)
            {
                player.PlayerName = UILocalization.kEmptyLineupLabel;
            }
            else
            {
                playerData = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(playerId);
                // The display name is the first letter of the first name, a period, a space and
                // the last name; an empty first name would fail on the [0] index.
                player.PlayerName = playerData.FirstName[0] + ". " + playerData.LastName;
                player.PlayerFirstName = playerData.FirstName;
                player.PlayerLastName = playerData.LastName;

                player.Handedness = playerData.BatSide;
                player.PositionHistory = playerData.PositionHistoryData;
                player.ThrowSide = playerData.ThrowSide;
            }
            if (playerId != RBITeam.kPitcherBatterEntryId && playerId != kEmptyLineupSlotPlayerId)
            {
                player.EmptyStatsEntry = false;
                // Franchise mode reads season stats from teamPlayerStats, which UpdateScreen and
                // UpdateReserves fetch in that mode, so it is not null here.
                if (_screenMode == ManageRostersView.eScreenMode.Franchise)
                {
                    PlayerStats playerStats = teamPlayerStats.GetPlayerStatsRecord(playerId);
                    player.StaminaMin = playerStats.SavedStamina;
                    player.StaminaMax = playerStats.MaxStamina;
                    player.GamesPlayedPitcher = playerStats.GetTotalStat(PlayerStats.eStats.PitcherGames);
                    player.InningsPitched = playerStats.GetInningsPitchedAsString();
                    player.EarnedRunAverage = playerStats.GetERAasString();
                    player.StrikeOuts = playerStats.GetTotalStat(PlayerStats.eStats.StrikeOutsThrown);
                    player.WalksHitsInningsPitched = playerStats.GetWHIPasString();
                    player.Average = playerStats.GetAVGasString();
                    player.HomeRuns = playerStats.GetTotalStat(PlayerStats.eStats.HomeRuns);
                    player.StolenBases = playerStats.GetTotalStat(PlayerStats.eStats.StolenBases);
                    player.RunsBattedIn = playerStats.GetTotalStat(PlayerStats.eStats.RunsBattedIn);
                    player.GamesPlayed = playerStats.GetTotalStat(PlayerStats.eStats.FirstStat);
                    player.AtBats = playerStats.GetTotalStat(PlayerStats.eStats.AtBats);
                }
                else
                {
                    // Outside Franchise mode stats come from the player record; a missing pitching
                    // or batting block leaves those fields at their previous values.
                    if (playerData.PitchingStats != null)
                    {
                        player.StaminaMin = playerData.PitchingStats.Stamina;
                        player.StaminaMax = playerData.PitchingStats.Stamina;
                        player.GamesPlayedPitcher = (int)playerData.PitchingStats.GetStat(eStats.G, true);
                        // Format examples: "0.0" turns 45.33 into "45.3", "0.00" turns 3.456 into
                        // "3.46", and "#.000" below drops the leading zero, so 0.275 shows as
                        // ".275".
                        player.InningsPitched = playerData.PitchingStats.GetStat(eStats.IP, true).ToString("0.0");
                        player.EarnedRunAverage = playerData.PitchingStats.GetStat(eStats.ERA, true).ToString("0.00");
                        player.StrikeOuts = (int)playerData.PitchingStats.GetStat(eStats.SO, true);
                        player.WalksHitsInningsPitched = playerData.PitchingStats.GetStat(eStats.WHIP, true).ToString("0.00");
                    }
                    if (playerData.BattingStats != null)
                    {
                        player.Average = playerData.BattingStats.GetStat(eStats.Avg, true).ToString("#.000");
                        player.HomeRuns = (int)playerData.BattingStats.GetStat(eStats.HR, true);
                        player.StolenBases = (int)playerData.BattingStats.GetStat(eStats.SB, true);
                        player.RunsBattedIn = (int)playerData.BattingStats.GetStat(eStats.RBI, true);
                        player.GamesPlayed = (int)playerData.BattingStats.GetStat(eStats.G, true);
                        player.AtBats = (int)playerData.BattingStats.GetStat(eStats.AB, true);
                    }
                }
            }
            else
            {
                player.EmptyStatsEntry = true;
            }
        }

        public void UpdateReserves(RBITeam.CompleteRosterData rosterData)
        {
            // We don't have designated reserves if roster size is 16-player
            if (_rosterSize == 16)
            {
                return;
            }

            // Rebuilt from the ids in the complete Reserves list; each reserve's displayed
            // position is its natural position.
            _reserves[_currentTeamIdx] = new List<RostersPlayerData>();

            TeamPlayerStats TeamPlayerStats = null;
            if (_screenMode == ManageRostersView.eScreenMode.Franchise)
            {
                TeamPlayerStats = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason.GetTeamPlayerStatsForTeam(teamInfos[_currentTeamIdx].Id);
            }

            for (int i = 0; i < rosterData.Reserves.Count; i++)
            {
                int playerId = rosterData.Reserves[i];

                RostersPlayerData player = new RostersPlayerData();
                player.Position = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(playerId).NaturalPosition;
                player.NaturalPosition = player.Position;
                FillPlayerData(player, playerId, -1, TeamPlayerStats);

                _reserves[_currentTeamIdx].Add(player);
            }
            // By default, fielders are grouped first
            SortReserves(true);

            if (_reserves[_currentTeamIdx] == null || _reserves[_currentTeamIdx].Count <= 1)
            {
                PopulateReserves();
            }
        }

        private void SortReserves(bool shouldOrderFieldersFirst)
        {
            // We don't have designated reserves if roster size is 16-player
            if (_rosterSize == 16)
            {
                // 16-player rosters have no reserves list to sort.
                return;
            }
            // Logic to group fielders and pitchers together in the reserves list
            if (_reserves[_currentTeamIdx] != null && _reserves[_currentTeamIdx].Count > 1)
            {
                // Fielders sort ahead of pitchers when the flag is true; negating the result puts
                // pitchers first when it is false. The list is rebound only when a sort happened.
                _reserves[_currentTeamIdx].Sort(delegate (RostersPlayerData x, RostersPlayerData y)
                {
                    int compareVal;
                    // Decide if position follows pitcher or fielder flag
                    if (x.Position.IsPitcher())
                    {
                        compareVal = 1;
                    }
                    else if (y.Position.IsPitcher())
                    {
                        compareVal = -1;
                    }
                    else
                    {
                        compareVal = 0;
                    }

                    if(!shouldOrderFieldersFirst)
                    {
                        compareVal = -compareVal;
                    }
                    return compareVal;
                });

                PopulateReserves();
            }
        }

        private void SwitchToForSwap(ManageRostersView.eNavBlock navBlock)
        {
            // Locks the list the selection came from, then moves the cursor to the target block.
            // _index is reset to 0 before the block change so SetNavPointer focuses the first row,
            // except when moving from Reserves to Bench, where it picks the last bench row.
            SetUnnavigable((ManageRostersView.eNavBlock)_selectedLineup);
            _index = 0;
            CurrentNavBlock = navBlock;
            UIScreenViewMgr.Instance.FocusController.SetFocus(_currentNav[_currentLineup][_index][0], PrimaryDevice);
        }

        private void SwitchToLineupIfSwapCompatible()
        {
            // Here a pitcher means StartingPitcher or ReliefPitcher exactly. Called when a reserve
            // is selected and when the lineup type changes during a reserves swap.
            bool isSelectedPlayerPitcher = ((_selectedData.Position == eRBITeamPosition.StartingPitcher) || (_selectedData.Position == eRBITeamPosition.ReliefPitcher));
            // Like meets like: pitcher with Rotation, or fielder with a batting lineup, so the
            // cursor goes to the lineup.
            if ((isSelectedPlayerPitcher && (_curLineupType == ManageRostersView.eLineupType.Rotation)) ||
                (!isSelectedPlayerPitcher && (_curLineupType != ManageRostersView.eLineupType.Rotation)))
            {
                // Allow pitchers to be switched with pitchers, fielders with fielders in the lineup
                SwitchToForSwap(ManageRostersView.eNavBlock.Lineup);
            }
            else if (isSelectedPlayerPitcher && (_curLineupType != ManageRostersView.eLineupType.Rotation))
            {
                // Allow pitchers to be switched into a non-pitcher lineup
                SetUnnavigable(ManageRostersView.eNavBlock.Lineup);
                CurrentNavBlock = ManageRostersView.eNavBlock.Bench;
            }
            else
            {
                // Do not allow fielders to be switched into the pitcher rotation lineup.
                // Unhighlight the bench and reserves. Only the lineup should be navigable
                SetUnnavigable(ManageRostersView.eNavBlock.Lineup);
            }
        }

        /// <summary>
        /// Given the provded navigation block, mark it as unnavigable, which means unselectable, and gray it out.
        /// </summary>
        private void SetUnnavigable(ManageRostersView.eNavBlock navBlock)
        {
            // Locks are recorded in _unnavigable and grayed out; every swap helper and a cancel
            // clear the list again.
            _unnavigable.Add((ManageRostersView.eNavBlock)navBlock);
            GrayOutNav(_currentList[(int)navBlock], true);
        }

        // Pitchers Only; source list is either Lineup or Bench
        private void DoPitcherSwap(int sourceList, int sourceIdx, int destList, int destIdx)
        {
            // Retrieve roster info so we can make sure pitchers remain together in column
            RostersPlayerData sourceRosterData = _currentList[sourceList].Data[sourceIdx];
            RostersPlayerData destRosterData = _currentList[destList].Data[destIdx];
            int sourcePlayerId = sourceRosterData.PlayerId;
            int destPlayerId = destRosterData.PlayerId;
            int newLineupNumber = _currentList[destList].Data[destIdx].LineupNumber;

            // Filtered list renderer sees this as swapping between lineup (presumably the pitching rotation) and bench (presumably new pitcher)
            _currentList[sourceList].Data[sourceIdx] = _currentList[destList].Data[destIdx];
            _currentList[sourceList].Data[sourceIdx].LineupNumber = sourceRosterData.LineupNumber;
            _currentList[destList].Data[destIdx] = sourceRosterData;
            _currentList[destList].Data[destIdx].LineupNumber = newLineupNumber;

            // Pull directly from complete roster data
            if (sourceList == 2 || destList == 2)
            {
                // Reserves is involved. Find position in roster list
                bool resDest = (sourceList == 2);
                int reservesCount = _completeRosterDatas[_currentTeamIdx].Reserves.Count;
                int pitcherCount = _completeRosterDatas[_currentTeamIdx].Pitchers.Count;
                int index1 = 0;
                int index2 = 0;

                if (resDest)
                {
                    index1 = _completeRosterDatas[_currentTeamIdx].Reserves.FindIndex(0, reservesCount, (int x) => { return x == sourcePlayerId; });
                    index2 = _completeRosterDatas[_currentTeamIdx].Pitchers.FindIndex(0, pitcherCount, (RBITeam.PitcherInfo x) => { return x.PlayerId == destPlayerId; });
                    _completeRosterDatas[_currentTeamIdx].Reserves[index1] = destPlayerId;
                    _completeRosterDatas[_currentTeamIdx].Pitchers[index2].PlayerId = sourcePlayerId;
                }
                else
                {
                    index2 = _completeRosterDatas[_currentTeamIdx].Reserves.FindIndex(0, reservesCount, (int x) => { return x == destPlayerId; });
                    index1 = _completeRosterDatas[_currentTeamIdx].Pitchers.FindIndex(0, pitcherCount, (RBITeam.PitcherInfo x) => { return x.PlayerId == sourcePlayerId; });
                    _completeRosterDatas[_currentTeamIdx].Reserves[index2] = sourcePlayerId;
                    _completeRosterDatas[_currentTeamIdx].Pitchers[index1].PlayerId = destPlayerId;
                }

                int reliefPitcherIndex = index1;
                if(resDest)
                {
                    reliefPitcherIndex = index2;
                }

                // A Pitchers slot that held the closer marker loses it to -1 once a reserve takes
                // it, and the team is queued for SetNewCloser at save time.
                if(_completeRosterDatas[_currentTeamIdx].Pitchers[reliefPitcherIndex].RotationPosition == RBITeam.kCloserPitcherRotationPosition)
                {
                    _completeRosterDatas[_currentTeamIdx].Pitchers[reliefPitcherIndex].RotationPosition = -1;
                    _newClosersRequired.Add(_currentTeamIdx);
                }
            }
            else
            {
                // Rotation rows are used directly as Pitchers indexes, so rotation row r is
                // Pitchers[r]; bullpen rows go through DataIndex below.
                int sourceIndex = sourceIdx;
                int destIndex = destIdx;

                // If Bullpen is involved, adjust for DataIndex
                if (sourceList == (int)eNavBlock.Bench)
                {
                    // This turns the bullpen row back into a Pitchers index. DataIndex counts from
                    // 1 among pitchers listed after the rotation (full for 25-player rosters,
                    // classic otherwise). Example: DataIndex 1 maps to the first Pitchers entry
                    // after the rotation, and DataIndex 2 to the next entry.
                    sourceIndex = sourceRosterData.DataIndex - 1; // Bullpen players start at index 1
                    // Example: DataIndex 3 gives 2 plus the rotation size (full for 25-player
                    // rosters, classic otherwise), so with a rotation of R pitchers it is
                    // Pitchers[R + 2].
                    sourceIndex += (_rosterSize == 25) ? GameSetup._kNumPitchersInFullRotation : GameSetup._kNumPitchersInClassicRotation;
                    // The display swap put the other pitcher's row in this slot; restoring the
                    // slot's original DataIndex keeps it tied to the Pitchers entry whose PlayerId
                    // just changed.
                    _currentList[sourceList].Data[sourceIdx].DataIndex = sourceRosterData.DataIndex;
                }
                if (destList == (int)eNavBlock.Bench)
                {
                    destIndex = destRosterData.DataIndex - 1; // Bullpen players start at index 1
                    destIndex += (_rosterSize == 25) ? GameSetup._kNumPitchersInFullRotation : GameSetup._kNumPitchersInClassicRotation;
                    _currentList[destList].Data[destIdx].DataIndex = destRosterData.DataIndex;
                }

                // Swap pitcher complete data
                int tmp = _completeRosterDatas[_currentTeamIdx].Pitchers[sourceIndex].PlayerId;
                _completeRosterDatas[_currentTeamIdx].Pitchers[sourceIndex].PlayerId = _completeRosterDatas[_currentTeamIdx].Pitchers[destIndex].PlayerId;
                _completeRosterDatas[_currentTeamIdx].Pitchers[destIndex].PlayerId = tmp;

                // Either pitcher slot may have held the closer; each is cleared separately and may
                // queue the same team twice, which SaveRosterChanges handles through Contains.
                if(_completeRosterDatas[_currentTeamIdx].Pitchers[sourceIndex].RotationPosition == RBITeam.kCloserPitcherRotationPosition)
                {
                    _completeRosterDatas[_currentTeamIdx].Pitchers[sourceIndex].RotationPosition = -1;
                    _newClosersRequired.Add(_currentTeamIdx);
                }
                if(_completeRosterDatas[_currentTeamIdx].Pitchers[destIndex].RotationPosition == RBITeam.kCloserPitcherRotationPosition)
                {
                    _completeRosterDatas[_currentTeamIdx].Pitchers[destIndex].RotationPosition = -1;
                    _newClosersRequired.Add(_currentTeamIdx);
                }
            }

            // Also switch rotation position
            // Filtered list renderer sees this as swapping between lineup (presumably the pitching rotation) and bench (presumably pitcher bullpen)
            // So need to pull from complete roster data during the swap
            int rotTmp = _currentList[sourceList].Data[sourceIdx].PitcherRotation;
            _currentList[sourceList].Data[sourceIdx].PitcherRotation = _currentList[destList].Data[destIdx].PitcherRotation;
            _currentList[destList].Data[destIdx].PitcherRotation = rotTmp;

            _currentList[sourceList].Renderers[sourceIdx].SetData(_currentList[sourceList].Data[sourceIdx]);
            _currentList[destList].Renderers[destIdx].SetData(_currentList[destList].Data[destIdx]);
            (_currentList[sourceList].Renderers[sourceIdx] as ManageRostersRenderer).SetUnselected();
            // Until RendererSwooshAnimFinished runs, this flag blocks generic input, list events
            // and leaving via Back.
            _isPlayerSwapAnimPlaying = true;
            (_currentList[destList].Renderers[destIdx] as ManageRostersRenderer).PlaySelectedAnimation(RendererSwooshAnimFinished, PrimaryDevice);

            _selectedIndex = -1;
            _switchingPlayer = false;
            _unnavigable.Clear();
            GrayOutNav(_currentList[sourceList], false);
        }

        // Returns true if the moved player ends up out of position
        private bool DoEmptySlotSwap(int emptyEntryList, int emptyEntryIndex, int otherList, int otherIdx)
        {
            // Handles swaps where one side is an empty lineup slot. Returns true only when a bench
            // player moved into the slot plays out of position there.
            bool warn = false;
            if(emptyEntryList == otherList)
            {
                // Do a swap in the lineup
                RostersPlayerData playerSwap = _currentList[emptyEntryList].Data[emptyEntryIndex];
                // Both rows are in the same list: rows and complete-data entries are exchanged,
                // and each slot keeps its LineupNumber and LineupPosition so the batting order
                // numbers do not move.
                int swapLineupNumber = _currentList[otherList].Data[otherIdx].LineupNumber;
                _currentList[emptyEntryList].Data[emptyEntryIndex] = _currentList[otherList].Data[otherIdx];
                _currentList[emptyEntryList].Data[emptyEntryIndex].LineupNumber = playerSwap.LineupNumber;
                _currentList[otherList].Data[otherIdx] = playerSwap;
                _currentList[otherList].Data[otherIdx].LineupNumber = swapLineupNumber;

                // Also swap complete roster data
                int lineupIndex = GetLineupOrderFromLineupType();
                RBITeam.LineupEntry tmpLine = _completeRosterDatas[_currentTeamIdx].Lineups[lineupIndex][emptyEntryIndex];
                _completeRosterDatas[_currentTeamIdx].Lineups[lineupIndex][emptyEntryIndex] = _completeRosterDatas[_currentTeamIdx].Lineups[lineupIndex][otherIdx];
                _completeRosterDatas[_currentTeamIdx].Lineups[lineupIndex][emptyEntryIndex].LineupPosition = tmpLine.LineupPosition;
                _completeRosterDatas[_currentTeamIdx].Lineups[lineupIndex][otherIdx] = tmpLine;
                _completeRosterDatas[_currentTeamIdx].Lineups[lineupIndex][otherIdx].LineupPosition = swapLineupNumber;

                // Offset from the uis
                _currentList[emptyEntryList].Renderers[emptyEntryIndex].SetData(_currentList[emptyEntryList].Data[emptyEntryIndex]);
                _currentList[otherList].Renderers[otherIdx].SetData(_currentList[otherList].Data[otherIdx]);
                (_currentList[emptyEntryList].Renderers[emptyEntryIndex] as ManageRostersRenderer).SetUnselected();
            }
            else
            {
                // Moving player from bench to position
                RostersPlayerData emptyWithPosition = _currentList[emptyEntryList].Data[emptyEntryIndex];
                // A bench player fills the empty slot and takes the slot's LineupNumber and
                // Position, so it plays the position the departed starter held.
                _currentList[emptyEntryList].Data[emptyEntryIndex] = _currentList[otherList].Data[otherIdx];
                _currentList[emptyEntryList].Data[emptyEntryIndex].LineupNumber = emptyWithPosition.LineupNumber;
                _currentList[emptyEntryList].Data[emptyEntryIndex].Position = emptyWithPosition.Position;
                _bench[_currentTeamIdx].RemoveAt(otherIdx);
                _currentList[emptyEntryList].Renderers[emptyEntryIndex].SetData(_currentList[emptyEntryList].Data[emptyEntryIndex]);
                
                // Swap in complete roster data
                int lineupIndex = GetLineupOrderFromLineupType();
                // Bench row k is complete-data entry k + 9. Example: the third bench row (index 2)
                // is lineup entry 11.
                int benchEntryIndex = otherIdx + 9;
                _completeRosterDatas[_currentTeamIdx].Lineups[lineupIndex][emptyEntryIndex].PlayerId = _completeRosterDatas[_currentTeamIdx].Lineups[lineupIndex][benchEntryIndex].PlayerId;

                // Shift up all lineup entries in the lineup position
                int outgoingLineupPosition = _completeRosterDatas[_currentTeamIdx].Lineups[lineupIndex][benchEntryIndex].LineupPosition;
                _completeRosterDatas[_currentTeamIdx].Lineups[lineupIndex].RemoveAt(benchEntryIndex);
                for (int i = benchEntryIndex; i < _completeRosterDatas[_currentTeamIdx].Lineups[lineupIndex].Count; i++)
                {
                    _completeRosterDatas[_currentTeamIdx].Lineups[lineupIndex][i].LineupPosition = outgoingLineupPosition++;
                }
                
                if (_currentList[emptyEntryList].Data[emptyEntryIndex].IsOutOfPosition)
                {
                    UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eWarning);
                    warn = true;
                }

                // PopulateScreen is needed because the bench list lost a row and the nav lists
                // must shrink with it.
                PopulateScreen();
            }
            

            _selectedIndex = -1;
            _switchingPlayer = false;
            _unnavigable.Clear();
            GrayOutNav(_currentList[emptyEntryList], false);

            return warn;
        }

        /// <summary>
        /// Does the fielder swap.
        /// </summary>
        /// <param name="sourceList">Source list 0 = Lineup, 1 = Bench, 2 = Reserves.</param>
        /// <param name="sourceIdx">Source index.</param>
        /// <param name="destList">Destination list 0 = Lineup, 1 = Bench, 2 = Reserves.</param>
        /// <param name="destIdx">Destination index.</param>
        private bool DoFielderSwap(int sourceList, int sourceIdx, int destList, int destIdx)
        {
            // Swaps two non-pitcher rows among lineup, bench and reserves. Returns true when
            // either player ends up out of position, after playing a warning sound.
            bool warn = false;
            if (sourceList == 2 || destList == 2)
            {
                // list1 and idx1 always end up on the reserves side, and list2 and idx2 on the
                // lineup or bench side, whichever of source or destination the reserve was.
                bool resDest = (sourceList == 2);

                int idx1, idx2, list1, list2;
                if (resDest)
                {
                    list2 = destList;
                    idx2 = destIdx;
                    list1 = sourceList;
                    idx1 = sourceIdx;
                }
                else
                {
                    list2 = sourceList;
                    idx2 = sourceIdx;
                    list1 = destList;
                    idx1 = destIdx;
                }
                RostersPlayerData playerSwapStats = _currentList[list1].Data[idx1];
                RostersPlayerData playerToBench = _currentList[list2].Data[idx2];
                RostersPlayerData playerSwapStatsCopy = new RostersPlayerData(_currentList[list1].Data[idx1]);
                RostersPlayerData playerToBenchCopy = new RostersPlayerData(_currentList[list2].Data[idx2]);
                PlayerData playerData1 = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(playerSwapStats.PlayerId);

                // Swap the player IDs in the complete roster data
                for (int i = 0; i < 4; i++)
                {
                    List<RBITeam.LineupEntry> lineup = _completeRosterDatas[_currentTeamIdx].Lineups[i];
                    for (int j = 0; j < lineup.Count; j++)
                    {
                        if (lineup[j].PlayerId == playerToBench.PlayerId)
                        {
                            lineup[j].PlayerId = playerSwapStats.PlayerId;
                            // Bench players show season position. Adjust accordingly
                            if(j >= 9)
                            {
                                lineup[j].RbiPosition = playerData1.NaturalPosition;
                            }
                            break;
                        }
                    }
                }
                int count = _completeRosterDatas[_currentTeamIdx].Reserves.Count;
                // The reserve's id in the complete Reserves list becomes the outgoing player's id.
                for (int i = 0; i < count; i++)
                {
                    if (_completeRosterDatas[_currentTeamIdx].Reserves[i] == playerSwapStats.PlayerId)
                    {
                        _completeRosterDatas[_currentTeamIdx].Reserves[i] = playerToBench.PlayerId;
                    }
                }

                // Do the swap in the lists and in the complete roster data
                _currentList[list1].Data[idx1] = _currentList[list2].Data[idx2];
                _currentList[list1].Data[idx1].LineupNumber = playerSwapStatsCopy.LineupNumber;
                _currentList[list2].Data[idx2] = playerSwapStats;
                _currentList[list2].Data[idx2].LineupNumber = playerToBenchCopy.LineupNumber;

                // Set outgoing player position to bench position (if outgoing player was a fielder)
                if (list2 == 0)
                {
                    PlayerData playerData2 = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(playerToBench.PlayerId);
                    _currentList[list1].Data[idx1].Position = playerData2.NaturalPosition;
                    _currentList[list2].Data[idx2].Position = playerToBenchCopy.Position;
                }

                if (_currentList[list1].Data[idx1].IsOutOfPosition || _currentList[list2].Data[idx2].IsOutOfPosition)
                {
                    UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eWarning);
                    warn = true;
                }
            }
            else
            {
                int sourceIndex = sourceIdx;
                int destIndex = destIdx;
                // Bench rows map to complete-data entries 9 and up.
                if(sourceList == 1)
                {
                    sourceIndex += 9;
                }
                if(destList == 1)
                {
                    destIndex += 9;
                }

                // Swap complete roster data for lineup fielders 
                int lineupIndex = GetLineupOrderFromLineupType();
                // Same list on both sides: only the order changes. Rows and whole entries are
                // exchanged while each slot keeps its LineupNumber and LineupPosition.
                if((sourceList == 0 && destList == 0) || (sourceList == 1 && destList == 1))
                {
                    // Soft swap, switch lineup number only
                    RostersPlayerData rosterData = _currentList[sourceList].Data[sourceIdx];
                    int lineupNumber = _currentList[destList].Data[destIdx].LineupNumber;
                    _currentList[sourceList].Data[sourceIdx] = _currentList[destList].Data[destIdx];
                    _currentList[sourceList].Data[sourceIdx].LineupNumber = rosterData.LineupNumber;
                    _currentList[destList].Data[destIdx] = rosterData;
                    _currentList[destList].Data[destIdx].LineupNumber = lineupNumber;

                    RBITeam.LineupEntry tmpLineup = _completeRosterDatas[_currentTeamIdx].Lineups[lineupIndex][sourceIndex];
                    int lineupPosition = _completeRosterDatas[_currentTeamIdx].Lineups[lineupIndex][destIndex].LineupPosition;
                    _completeRosterDatas[_currentTeamIdx].Lineups[lineupIndex][sourceIndex] = _completeRosterDatas[_currentTeamIdx].Lineups[lineupIndex][destIndex];
                    _completeRosterDatas[_currentTeamIdx].Lineups[lineupIndex][sourceIndex].LineupPosition = tmpLineup.LineupPosition;
                    _completeRosterDatas[_currentTeamIdx].Lineups[lineupIndex][destIndex] = tmpLineup;
                    _completeRosterDatas[_currentTeamIdx].Lineups[lineupIndex][destIndex].LineupPosition = lineupPosition;
                }
                else
                {
                    RostersPlayerData rosterData = _currentList[sourceList].Data[sourceIdx];
                    int lineupNumber = _currentList[destList].Data[destIdx].LineupNumber;
                    _currentList[sourceList].Data[sourceIdx] = _currentList[destList].Data[destIdx];
                    _currentList[sourceList].Data[sourceIdx].LineupNumber = rosterData.LineupNumber;
                    _currentList[destList].Data[destIdx] = rosterData;
                    _currentList[destList].Data[destIdx].LineupNumber = lineupNumber;
                    // Lineup-bench swap: idx1 is always the lineup entry and idx2 the bench entry.
                    // Only PlayerIds are exchanged, so the lineup entry keeps its RbiPosition and
                    // the new starter inherits that position.
                    int idx1 = sourceIndex;
                    int idx2 = destIndex;
                    if (sourceIndex >= 9)
                    {
                        idx1 = destIndex;
                        idx2 = sourceIndex;
                    }
                    int player1 = _completeRosterDatas[_currentTeamIdx].Lineups[lineupIndex][idx1].PlayerId;
                    _completeRosterDatas[_currentTeamIdx].Lineups[lineupIndex][idx1].PlayerId = _completeRosterDatas[_currentTeamIdx].Lineups[lineupIndex][idx2].PlayerId;
                    _completeRosterDatas[_currentTeamIdx].Lineups[lineupIndex][idx2].PlayerId = player1;

                    // Set incoming player position to natural position
                    PlayerData playerData = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(player1);
                    // The player leaving the lineup goes onto the bench at their natural position,
                    // in the complete data and, below, in the display row.
                    _completeRosterDatas[_currentTeamIdx].Lineups[lineupIndex][idx2].RbiPosition = playerData.NaturalPosition;

                    if (sourceList == (int)eNavBlock.Bench)
                    {
                        _currentList[sourceList].Data[sourceIdx].Position = playerData.NaturalPosition;
                        _currentList[destList].Data[destIdx].Position = _completeRosterDatas[_currentTeamIdx].Lineups[lineupIndex][idx1].RbiPosition;
                    }
                    else
                    {
                        _currentList[destList].Data[destIdx].Position = playerData.NaturalPosition;
                        _currentList[sourceList].Data[sourceIdx].Position = _completeRosterDatas[_currentTeamIdx].Lineups[lineupIndex][idx1].RbiPosition;
                    }

                    if (_currentList[destList].Data[destIdx].IsOutOfPosition || _currentList[sourceList].Data[sourceIdx].IsOutOfPosition)
                    {
                        UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eWarning);
                        warn = true;
                    }
                }
            }

            // Both renderers are refreshed; the destination then plays its selected animation, and
            // RendererSwooshAnimFinished clears the animation flag and restores focus.
            _currentList[sourceList].Renderers[sourceIdx].SetData(_currentList[sourceList].Data[sourceIdx]);
            _currentList[destList].Renderers[destIdx].SetData(_currentList[destList].Data[destIdx]);
            (_currentList[sourceList].Renderers[sourceIdx] as ManageRostersRenderer).SetUnselected();
            _isPlayerSwapAnimPlaying = true;
            (_currentList[destList].Renderers[destIdx] as ManageRostersRenderer).PlaySelectedAnimation(RendererSwooshAnimFinished, PrimaryDevice);

            _selectedIndex = -1;
            _switchingPlayer = false;
            _unnavigable.Clear();
            GrayOutNav(_currentList[sourceList], false);

            return warn;
        }

        private void DoPitcherBattingEntrySwap(int sourceIdx, int destIdx)
        {
            // Simple swap between the pitcher and whatever batter they select, keeping the batting order intact.

            // Retrieve roster info 
            RostersPlayerData pitcher = _currentList[0].Data[sourceIdx];
            // Both rows are in the lineup. The caller passes the focused row as sourceIdx and the
            // selected row as destIdx, so focus ends on the row that was selected first.
            int newLineupNumber = _currentList[0].Data[destIdx].LineupNumber;

            _currentList[0].Data[sourceIdx] = _currentList[0].Data[destIdx];
            _currentList[0].Data[sourceIdx].LineupNumber = pitcher.LineupNumber;
            _currentList[0].Data[destIdx] = pitcher;
            _currentList[0].Data[destIdx].LineupNumber = newLineupNumber;

            // Pull directly from complete roster data
            int lineupIndex = GetLineupOrderFromLineupType();
            // Whole LineupEntry objects are exchanged here, with no LineupPosition fix-up as in
            // the other swap helpers.
            RBITeam.LineupEntry tmp = _completeRosterDatas[_currentTeamIdx].Lineups[lineupIndex][sourceIdx];
            _completeRosterDatas[_currentTeamIdx].Lineups[lineupIndex][sourceIdx] = _completeRosterDatas[_currentTeamIdx].Lineups[lineupIndex][destIdx];
            _completeRosterDatas[_currentTeamIdx].Lineups[lineupIndex][destIdx] = tmp;

            _currentList[0].Renderers[sourceIdx].SetData(_currentList[0].Data[sourceIdx]);
            _currentList[0].Renderers[destIdx].SetData(_currentList[0].Data[destIdx]);
            _currentLineup = 0;
            UIScreenViewMgr.Instance.FocusController.SetFocus(_currentNav[0][destIdx][0], PrimaryDevice);
            CurrentNavBlock = ManageRostersView.eNavBlock.Lineup;

            _selectedIndex = -1;
            _switchingPlayer = false;
            _unnavigable.Clear();
            GrayOutNav(_currentList[_selectedLineup], false);
        }

        private void DoFielderPitcherBenchReservesSwap(int benchList, int benchIndex, int reservesIndex)
        {
            // Exchanges a pitcher and a fielder between the bench or bullpen and the reserves.
            // Both rows leave their display lists; the bench player joins the reserves display
            // with LineupNumber 0, and the reserve's id in the complete Reserves list is replaced
            // by the bench player's id.
            RostersPlayerData playerFromReservesList = _reserves[_currentTeamIdx][reservesIndex];
            RostersPlayerData playerFromBenchList = _currentList[benchList].Data[benchIndex];
            _reserves[_currentTeamIdx].RemoveAt(reservesIndex);
            _currentList[benchList].Data.RemoveAt(benchIndex);
            _reserves[_currentTeamIdx].Add(playerFromBenchList);
            int newReserveIndex = _reserves[_currentTeamIdx].Count - 1;
            _reserves[_currentTeamIdx][newReserveIndex].LineupNumber = 0;

            int reservesComplete = _completeRosterDatas[_currentTeamIdx].Reserves.Count;
            for (int i = 0; i < reservesComplete; i++)
            {
                if(_completeRosterDatas[_currentTeamIdx].Reserves[i] == playerFromReservesList.PlayerId)
                {
                    _completeRosterDatas[_currentTeamIdx].Reserves[i] = playerFromBenchList.PlayerId;
                    break;
                }
            }

            // A pitcher leaving the roster is taken out of Pitchers entirely.
            if (playerFromBenchList.Position.IsPitcher())
            {
                int pitcherCount = _completeRosterDatas[_currentTeamIdx].Pitchers.Count;
                int pitchersIndex = _completeRosterDatas[_currentTeamIdx].Pitchers.FindIndex(0, pitcherCount, (RBITeam.PitcherInfo x) => { return x.PlayerId == playerFromBenchList.PlayerId; });
                _completeRosterDatas[_currentTeamIdx].Pitchers.RemoveAt(pitchersIndex);
            }
            else
            {
                // Remove from the lineup
                for(int i = 0; i < 4; ++i)
                {
                    List<RBITeam.LineupEntry> lineup = _completeRosterDatas[_currentTeamIdx].Lineups[i];
                    for (int j = 0; j < lineup.Count; j++)
                    {
                        if (lineup[j].PlayerId == playerFromBenchList.PlayerId)
                        {
                            // A fielder leaving the roster is removed from each of the four
                            // lineups: a starting entry (first nine) becomes the empty-slot
                            // marker, which ValidateCurrTeamRoster later detects, and a bench
                            // entry is removed.
                            if (j < 9)
                            {
                                lineup[j].PlayerId = kEmptyLineupSlotPlayerId;
                            }
                            else
                            {
                                lineup.RemoveAt(j);
                            }
                            break;
                        }
                    }
                }
            }

            // Fix the non-visible data roster
            if(playerFromReservesList.Position.IsPitcher())
            {
                // The incoming pitcher joins Pitchers with rotation -1 and the view switches to
                // Rotation. SetLineupFilterType calls UpdateScreen, which rebuilds the bullpen
                // from the complete data.
                _completeRosterDatas[_currentTeamIdx].Pitchers.Add(new RBITeam.PitcherInfo(playerFromReservesList.PlayerId, -1));
                _bullpen[_currentTeamIdx].Add(playerFromReservesList);
                ManageRostersView.eLineupType type = ManageRostersView.eLineupType.Rotation;
                SetLineupFilterType(type);
            }
            else
            {
                for (int i = 0; i < 4; ++i)
                {
                    List<RBITeam.LineupEntry> lineup = _completeRosterDatas[_currentTeamIdx].Lineups[i];
                    // The incoming fielder is appended to all four lineups at position Count + 1
                    // with their natural position, then the view switches to LHnoDH so the bench
                    // is rebuilt from the complete data.
                    lineup.Add(new RBITeam.LineupEntry(playerFromReservesList.PlayerId, lineup.Count + 1, playerFromReservesList.NaturalPosition));
                }
                _bench[_currentTeamIdx].Add(playerFromReservesList);
                ManageRostersView.eLineupType type = ManageRostersView.eLineupType.LHnoDH;
                SetLineupFilterType(type);
            }

            PopulateReserves();


            // PopulateReserves just reset _currentLineup to Lineup and _selectedIndex to -1, so
            // the bench is selected again here and focus goes to its last row.
            _currentLineup = 1; // Bench
            int newIndex = _currentList[benchList].Data.Count - 1;
            UIScreenViewMgr.Instance.FocusController.SetFocus(_currentNav[benchList][newIndex][0], PrimaryDevice);
            CurrentNavBlock = ManageRostersView.eNavBlock.Bench;

            _selectedIndex = -1;
            _switchingPlayer = false;
            _unnavigable.Clear();
            GrayOutNav(_currentList[_selectedLineup], false);
        }

        protected void OnScrollListEvent(eScrollListEvents scrollListEvent, UIScrollList<RostersPlayerData> scrollList, GameFramework.Device device, object obj)
        {
            // List input is dropped while an info card is up.
            if (_showingInfoCard)
            {
                return;
            }
            if ((device == PrimaryDevice) && !_isPlayerSwapAnimPlaying && _isIntroAnimFinished)
            {
                //  0 = Lineup list
                //  1 = Bench list
                //  2 = Reserves list
                _currentLineup = Array.IndexOf(_currentList, scrollList);

                switch (scrollListEvent)
                {
                    case eScrollListEvents.ItemSelected:
                        bool isSwitchFinalized = false;
                        _index = (int)obj;

                        // While a position swap is pending, selecting a row does nothing; position
                        // swaps are finished through the generic input path.
                        if (!_switchingPosition)
                        {
                            RostersPlayerData playerData = _currentList[_currentLineup].Data[_index];
                            // Selectable list
                            bool isWarning = false;
                            // First selection: remember the row and lock lists depending on where
                            // it came from. A bench pick restricts the cursor to the lineup; a
                            // reserves pick locks the reserves and picks a compatible block.
                            if (_selectedIndex == -1)
                            {
                                //First selection
                                ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eX_Button, false);
                                _switchingPlayer = true;
                                _selectedIndex = _index;
                                _selectedData = _currentList[_currentLineup].Data[_selectedIndex];
                                _selectedList = _currentList[_currentLineup];
                                _selectedLineup = _currentLineup;
                                if (_currentLineup == (int)eNavBlock.Bench)
                                {
                                    // Restrict movement to just fielder lineup position
                                    SwitchToForSwap(ManageRostersView.eNavBlock.Lineup);
                                    (_currentList[_selectedLineup].Renderers[_selectedIndex] as ManageRostersRenderer).SetSelected();
                                }
                                else if (_currentLineup == (int)eNavBlock.Reserves)
                                {
                                    // Since reserves are not altered by lineup type,
                                    // lock down the reserves list and 
                                    // swap to the fielder or pitcher lineup
                                    SetUnnavigable(ManageRostersView.eNavBlock.Reserves);
                                    SwitchToLineupIfSwapCompatible();
                                    (_currentList[_selectedLineup].Renderers[_selectedIndex] as ManageRostersRenderer).SetSelected();
                                }
                                else
                                {
                                    // Workaround for being able to swap players while a card is up.
                                    // Sets focus on next available neighbor of the selected data, since
                                    // focus indexes are tied to card availability.
                                    if (_index + 1 >= _currentList[_currentLineup].Renderers.Count)
                                    {
                                        UIScreenViewMgr.Instance.FocusController.SetFocus(_currentNav[_currentLineup][_index - 1][0], PrimaryDevice);
                                    }
                                    else
                                    {
                                        UIScreenViewMgr.Instance.FocusController.SetFocus(_currentNav[_currentLineup][_index + 1][0], PrimaryDevice);
                                    }
                                    (_currentList[_selectedLineup].Renderers[_selectedIndex] as ManageRostersRenderer).SetSelected();
                                }
                                _showingRightPlayerInfo = true;
                            }
                            else
                            {
                                //Second selection
                                if (_currentLineup == (int)eNavBlock.Lineup && _curLineupType != ManageRostersView.eLineupType.Rotation)
                                {
                                    ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eX_Button, true);
                                }
                                else
                                {
                                    ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eX_Button, false);
                                }

                                // Pitcher batting entries get their own swap
                                bool shouldDoFielderSwap = true;
                                // In batting lineups a pitcher-batter entry in the lineup on
                                // either side takes the dedicated swap; in Rotation this check is
                                // skipped.
                                if (_curLineupType != ManageRostersView.eLineupType.Rotation)
                                {
                                    if((_currentLineup == (int)eNavBlock.Lineup || _selectedLineup == (int)eNavBlock.Lineup))
                                    {
                                        if (_currentList[_currentLineup].Data[_index].PlayerId == RBITeam.kPitcherBatterEntryId || _currentList[_selectedLineup].Data[_selectedIndex].PlayerId == RBITeam.kPitcherBatterEntryId)
                                        {
                                            shouldDoFielderSwap = false;
                                        }
                                    }
                                }

                                if (shouldDoFielderSwap)
                                {
                                    bool AreSelectedAndCurrentPitchers = _selectedData.Position.IsPitcher();

                                    RostersPlayerData playerData2 = _currentList[_currentLineup].Data[_index];
                                    bool Pitcher2 = playerData2.Position.IsPitcher();

                                    // Compatible means both or neither of the two rows are
                                    // pitchers by IsPitcher. Two pitchers go to DoPitcherSwap, two
                                    // fielders to the fielder or empty-slot swaps.
                                    bool isSwitchCompatible = !(AreSelectedAndCurrentPitchers != Pitcher2);

                                    if (isSwitchCompatible)
                                    {
                                        if (AreSelectedAndCurrentPitchers || Pitcher2)
                                        {
                                            DoPitcherSwap(_selectedLineup, _selectedIndex, _currentLineup, _index);
                                            _lineupDirty = true;
                                            _currTeamDirty = true;
                                        }
                                        else
                                        {
                                            // Specific logic for when moving players into empty lineup slots
                                            bool isEmptySlotSwap = false;
                                            if (_currentList[_currentLineup].Data[_index].PlayerId == kEmptyLineupSlotPlayerId || _currentList[_selectedLineup].Data[_selectedIndex].PlayerId == kEmptyLineupSlotPlayerId)
                                            {
                                                isEmptySlotSwap = true;
                                            }
                                            if (!isEmptySlotSwap)
                                            {
                                                isSwitchFinalized = DoFielderSwap(_selectedLineup, _selectedIndex, _currentLineup, _index);
                                                _lineupDirty = true;
                                                _currTeamDirty = true;
                                            }
                                            else if(isEmptySlotSwap)
                                            {
                                                // Empty slot swaps only happen between the lineup and the bench
                                                if (_selectedLineup != (int)eNavBlock.Reserves && _currentLineup != (int)eNavBlock.Reserves)
                                                {
                                                    if (_currentList[_currentLineup].Data[_index].PlayerId == kEmptyLineupSlotPlayerId)
                                                    {
                                                        isSwitchFinalized = DoEmptySlotSwap(_currentLineup, _index, _selectedLineup, _selectedIndex);
                                                    }
                                                    else
                                                    {
                                                        isSwitchFinalized = DoEmptySlotSwap(_selectedLineup, _selectedIndex, _currentLineup, _index);
                                                    }
                                                    _lineupDirty = true;
                                                    _currTeamDirty = true;
                                                } 
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Mixed swap: the pitcher count rises by one when the
                                        // pitcher comes from the reserves and falls by one
                                        // otherwise.
                                        int dir = 0;
                                        if ((AreSelectedAndCurrentPitchers && _selectedLineup == (int)eNavBlock.Reserves) || (Pitcher2 && _currentLineup == (int)eNavBlock.Reserves))
                                        {
                                            dir = 1;     // Increasing pitcher count
                                        }
                                        else
                                        {
                                            dir = -1;    // Decreasing pitcher count
                                        }
                                        // The new pitcher count must leave room for the required
                                        // fielders. With 25 players and F required fielders,
                                        // taking a reserve pitcher for a bench fielder is allowed
                                        // only while the current count plus one is at most 25 - F.
                                        if (_completeRosterDatas[_currentTeamIdx].Pitchers.Count + dir <= _rosterSize - RBITeam.kRequiredFielders)
                                        {
                                            // This swap will not trigger a bullpen minimum issue, we're good to go
                                            if (_selectedLineup == (int)eNavBlock.Reserves && _currentLineup == (int)eNavBlock.Bench)
                                            {
                                                DoFielderPitcherBenchReservesSwap(_currentLineup, _index, _selectedIndex);
                                                _lineupDirty = true;
                                                _currTeamDirty = true;
                                            }
                                            else if (_currentLineup == (int)eNavBlock.Reserves && _selectedLineup == (int)eNavBlock.Bench)
                                            {
                                                DoFielderPitcherBenchReservesSwap(_selectedLineup, _selectedIndex, _index);
                                                _lineupDirty = true;
                                                _currTeamDirty = true;
                                            }
                                            else
                                            {
                                                // Mixed swaps that do not pair the bench with the
                                                // reserves, such as lineup with reserves, make no
                                                // change and only raise the warning flag.
                                                isWarning = true;
                                            }
                                        }
                                        else
                                        {
                                            // Over the limit, the event is sent with the device
                                            // and nothing is swapped.
                                            DispatchEvent(UIEventID.eManageRostersMinFieldersReached, device);
                                            isWarning = true;
                                        }
                                    }
                                }
                                else
                                {
                                    // Otherwise we're doing a pitcher to batting entry switch
                                    if (_currentLineup == (int)eNavBlock.Lineup && _selectedLineup == (int)eNavBlock.Lineup)
                                    {
                                        DoPitcherBattingEntrySwap(_index, _selectedIndex);
                                        _lineupDirty = true;
                                        _currTeamDirty = true;
                                    }
                                }
                            }
                            // Every completed swap reset _selectedIndex to -1, so the
                            // second-player panel is hidden after a swap and kept after a first
                            // selection.
                            if (_selectedIndex == -1)
                            {
                                //don't display the card
                                _showingRightPlayerInfo = false;
                            }

                            DisplayPlayerData();

                            // Show or hide the right info card, depending if it's displayed or not
                            if (_showingRightPlayerInfo)
                            {
                                PlayAnim(ManageRostersVariables.eAnimationList.RevealRightPlayer);
                            }
                            else
                            {
                                PlayAnim(ManageRostersVariables.eAnimationList.HideRightPlayer);
                            }
                            // Each swap helper's return value is stored in isSwitchFinalized, and
                            // its negation is what reaches OnItemSelected along with the warning
                            // flag.
                            OnItemSelected(playerData, device, isWarning, true, !isSwitchFinalized);
                        }

                        break;
                    case eScrollListEvents.ItemFocused:
                        _index = (int)obj;
                        // While a selection is held in this list, focus should not rest on the
                        // selected row. It skips to a neighbour in the direction of travel, judged
                        // from _prevIndex. Example: with row 3 selected, moving down from 2 lands
                        // on 3 and is pushed to 4; moving up from 4 is pushed to 2.
                        if (_currentList[_currentLineup] == _selectedList)
                        {
                            if (_index == _selectedIndex)
                            {
                                if (_prevIndex < _index)
                                {
                                    if (_index + 1 >= _currentList[_currentLineup].Renderers.Count)
                                    {
                                        // At the last row, focus falls back to _prevIndex, or to
                                        // the last nav entry when _prevIndex lies beyond the list.
                                        if (_prevIndex > _currentNav[_currentLineup].Count)
                                        {
                                            UIScreenViewMgr.Instance.FocusController.SetFocus(_currentNav[_currentLineup][_currentNav[_currentLineup].Count - 1][0], PrimaryDevice);
                                        }
                                        else
                                        {
                                            UIScreenViewMgr.Instance.FocusController.SetFocus(_currentNav[_currentLineup][_prevIndex][0], PrimaryDevice);
                                        }
                                    }
                                    else
                                    {
                                        // Workaround for being able to update focus while a card is up
                                        UIScreenViewMgr.Instance.FocusController.SetFocus(_currentNav[_currentLineup][_index + 1][0], PrimaryDevice);
                                        _prevIndex = _index + 1;
                                    }
                                }
                                else
                                {
                                    // Workaround for scrolling up (left) while a card is up
                                    if (_index - 1 < 0)
                                    {
                                        // At row 0 the same fallback applies when moving up.
                                        if (_prevIndex > _currentNav[_currentLineup].Count)
                                        {
                                            UIScreenViewMgr.Instance.FocusController.SetFocus(_currentNav[_currentLineup][_currentNav[_currentLineup].Count - 1][0], PrimaryDevice);
                                        }
                                        else
                                        {
                                            UIScreenViewMgr.Instance.FocusController.SetFocus(_currentNav[_currentLineup][_prevIndex][0], PrimaryDevice);
                                        }
                                    }
                                    else
                                    {
                                        UIScreenViewMgr.Instance.FocusController.SetFocus(_currentNav[_currentLineup][_index - 1][0], PrimaryDevice);
                                        _prevIndex = _index - 1;
                                    }
                                }
                            }
                            else
                            {
                                _prevIndex = _index;
                            }
                        }
                        // Despite its name, isSelectedDataNull ends up true when nothing is
                        // selected or when the selected row holds a real player; Y needs that and
                        // a real focused row.
                        int playerId = _currentList[_currentLineup].Data[_index].PlayerId;
                        bool isCurrentPlayerValid = (playerId != RBITeam.kPitcherBatterEntryId && playerId != kEmptyLineupSlotPlayerId);
                        bool isSelectedDataNull = _selectedIndex == -1;
                        if (!isSelectedDataNull)
                        {
                            int selectedPlayerId = _currentList[_selectedLineup].Data[_selectedIndex].PlayerId;
                            isSelectedDataNull = selectedPlayerId != RBITeam.kPitcherBatterEntryId && selectedPlayerId != kEmptyLineupSlotPlayerId;
                        }
                        _shouldEnableInfoCardCallout = isCurrentPlayerValid && isSelectedDataNull;
                        ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eY_Button, _shouldEnableInfoCardCallout);
                        // X stays available only in the lineup outside Rotation and not during a
                        // player swap.
                        if (_currentLineup == 0 && _curLineupType != ManageRostersView.eLineupType.Rotation)
                        {
                            ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eX_Button, _shouldEnableInfoCardCallout && !_switchingPlayer);
                        }
                        else
                        {
                            ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eX_Button, false);
                        }

                        UISound.Play(UISound.SoundType.eHighlight, UISound.SoundEvent.eGeneric);
                        SetCurrentListHeader();
                        DisplayPlayerData();
                        break;
                }
            }
        }

        private void DisplayPlayerDataInPanel(PlayerInfoPanelSidePanelVariables curSidePanelVariables, eListSide side)
        {
            // Reads the focused row. Pitcher-batter and empty rows hide the panel's player info
            // instead of looking up a record.
            RostersPlayerData playerData = _currentList[_currentLineup].Data[_index];
            if (playerData.PlayerId != RBITeam.kPitcherBatterEntryId && playerData.PlayerId != kEmptyLineupSlotPlayerId)
            {
                curSidePanelVariables.PlayerInfo.SetActive(true);
                PlayerData playerBaseballData = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(playerData.PlayerId);
                curSidePanelVariables.UpdateAndRedraw(playerBaseballData, rosterType, side, eStatType.Natural, CurrentTeam, playerData.Position);
            }
            else
            {
                curSidePanelVariables.PlayerInfo.SetActive(false);
            }
        }

        private void DisplayPlayerData()
        {
            // With nothing selected the focused player goes to the left panel; during a selection
            // the focused row fills the right panel, which is how a candidate is compared with the
            // selected player.
            if(_selectedIndex == -1)
            {
                DisplayPlayerDataInPanel(_leftPlayerInfoPanelVariables, eListSide.Left);
            }
            else
            {
                DisplayPlayerDataInPanel(_rightPlayerInfoPanelVariables, eListSide.Right);
            }
        }

        private void PopulateScreen()
        {
            // Rebinds lineup and bench. The bench list shows the bullpen in Rotation and the
            // batting bench otherwise.
            _lineupList.ReleaseData();
            _benchList.ReleaseData();

            _lineupList.SetData(_lineup);
            if (_curLineupType == ManageRostersView.eLineupType.Rotation)
            {
                //Show Pitching Bullpen
                _benchList.SetData(_bullpen[_currentTeamIdx]);
            }
            else
            {
                //Show Batting Bench
                _benchList.SetData(_bench[_currentTeamIdx]);
            }

            // One nav entry per bound row, holding that row's GameObject, so nav index i always
            // matches row i.
            _lineupNav = new List<List<GameObject>>();
            for (int i = 0; i < _lineupList.Data.Count; i++)
            {
                _lineupNav.Add(new List<GameObject> { _lineupList.Renderers[i].gameObject });
            }
            _benchNav = new List<List<GameObject>>();

            for (int i = 0; i < _benchList.Data.Count; i++)
            {
                _benchNav.Add(new List<GameObject> { _benchList.Renderers[i].gameObject });
            }

            // Both arrays are indexed by eNavBlock. _reservesNav is reused as PopulateReserves
            // last built it.
            _currentNav = new List<List<GameObject>>[]
            {
                _lineupNav,
                _benchNav,
                _reservesNav
            };

            _currentList = new UIScrollList<RostersPlayerData>[]
            {
                _lineupList,
                _benchList,
                _reservesList
            };

            // A block that is out of range or empty falls back to the lineup.
            if (_currentLineup == (int)eNavBlock.Count || _currentList[_currentLineup].Data.Count == 0)
            {
                _currentLineup = (int)eNavBlock.Lineup;
            }

            // Focus is set only outside the reserves; _index is clamped to the last row, so 12
            // with 9 rows becomes 8.
            if (_currentLineup != (int)eNavBlock.Reserves)
            {
                int count = _currentList[_currentLineup].Renderers.Count;
                if (count > 0)
                {
                    if (_index >= count)
                    {
                        _index = count - 1;
                    }
                    UIScreenViewMgr.Instance.FocusController.SetFocus(_currentNav[_currentLineup][_index][0], PrimaryDevice);
                }
            }

            DisplayPlayerData();
        }

        private void PopulateReserves()
        {
            // Rebinding the reserves cancels any pending selection; callers in a swap reset the
            // rest of their state themselves.
            _selectedIndex = -1;
            _reservesList.ReleaseData();
            // Null or empty reserves are left unbound, and the nav list then stays empty.
            if (_reserves[_currentTeamIdx] != null && _reserves[_currentTeamIdx].Count > 0)
            {
                _reservesList.SetData(_reserves[_currentTeamIdx]);
            }

            _reservesNav = new List<List<GameObject>>();
            if (_reservesList.Data != null)
            {
                for (int i = 0; i < _reservesList.Data.Count; i++)
                {
                    _reservesNav.Add(new List<GameObject> { _reservesList.Renderers[i].gameObject });
                }
            }

            // Rebuilt with the current lineup and bench nav, which is why PopulateScreen's nav
            // must exist before this runs.
            _currentNav = new List<List<GameObject>>[]
            {
                _lineupNav,
                _benchNav,
                _reservesNav
            };

            _currentList = new UIScrollList<RostersPlayerData>[]
            {
                _lineupList,
                _benchList,
                _reservesList
            };

            // Always returns the cursor block to the lineup.
            _currentLineup = (int)eNavBlock.Lineup;

            if (_reservesList.Data != null)
            {
                for (int i = 0; i < _reservesList.Data.Count; i++)
                {
                    (_reservesList.Renderers[i] as ManageRostersRenderer).SetPlatformAtlas(ManagerSingleton<PromptsManager>.Instance.PromptAtlas);
                }
            }
        }

        private void SetFocusGroup(int curIndex = 0)
        {
            // Nothing happens while the lineup is empty. curIndex must be a valid row of the
            // current block, since it indexes that block's nav list directly.
            if (_lineupList.Data.Count > 0)
            {
                if (_currentLineup == (int)eNavBlock.Lineup)
                {
                    // Lineup is first list, we require a circular focus group
                    UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_currentNav[_currentLineup], PrimaryDevice, UINavigation.eLoopType.Vertical);
                }
                else
                {
                    // Other lists are secondary, no looping
                    UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_currentNav[_currentLineup], PrimaryDevice, UINavigation.eLoopType.None);
                }
                SetManageRostersFocus(_currentList[_currentLineup], _currentNav[_currentLineup], curIndex);
            }
        }

        public void SetManageRostersFocus(UIScrollList<RostersPlayerData> list, List<List<GameObject>> nav, int btnId)
        {
            // btnId must be a valid row index for both the list and the nav.
            list.SetSelectedIndex(btnId);
            UIScreenViewMgr.Instance.FocusController.SetFocus(nav[btnId][0], PrimaryDevice);
        }

        /// <summary>
        /// Set the header in each column to replace column name with other name
        /// </summary>
        /// <param name="header">The ManageRosterStats object designed to handle rollovers</param>
        /// <param name="isPitcherLineup">If set to <c>true</c> is pitcher lineup.</param>
        private void SetListHeaders(ManageRosterStats header, bool isPitcherLineup)
        {
            // Headers switch between pitcher and batter columns.
            header.SetPitcherOrBatterMode(isPitcherLineup);
        }

        private void SetCurrentListHeader()
        {
            // Headers follow the focused row: a pitcher row switches that list's header to pitcher
            // columns.
            int playerCount = _currentList[_currentLineup].Data.Count;
            if (playerCount > 0)
            {
                RostersPlayerData selectedData = _currentList[_currentLineup].Data[_index];
                bool isPitcher = selectedData.Position.IsPitcher();
                switch (_currentLineup)
                {
                    case (int)eNavBlock.Lineup:
                        SetListHeaders(_menuVariables.LineupHeader, isPitcher);
                        break;
                    case (int)eNavBlock.Bench:
                        SetListHeaders(_menuVariables.BenchHeader, isPitcher);
                        break;
                    case (int)eNavBlock.Reserves:
                        SetListHeaders(_menuVariables.ReservesHeader, isPitcher);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Sets the type of the filter.
        /// </summary>
        /// <param name="type">Type.</param>
        public void SetLineupFilterType(ManageRostersView.eLineupType type)
        {
            // Both fields take the new type, but _curLineupType is written only after the check
            // below, so the check sees the type being left.
            _lineupFilterType = type;
            if(_curLineupType == ManageRostersView.eLineupType.Rotation)
            {
                // We're swapping out to a non-bullpen lineup
                // de-emphasize the reserves that the pitchers on the bullpen can't use
                SortReserves(true);
            }
            _curLineupType = type;
            if (_curLineupType == ManageRostersView.eLineupType.Rotation)
            {
                // Reserves in bullpen mode include fielders last, and have greyed out pitchers on the bullpen
                SortReserves(false);
            }

            // The title is the label stored at this type's index by ResolveAssets.
            _menuVariables.LineupListTitle.text = _lineupFilter[(int)_curLineupType];

            _menuVariables.ReservesListTitle.text = UILocalization.kManageRostersReservesListTitle;
            bool isPitcher = false;
            _menuVariables.BenchListTitle.text = UILocalization.kManageRostersBenchListTitle;
            // Only Rotation shows the bullpen title and pitcher headers; every batting type uses
            // the bench title and batter headers.
            if (_curLineupType == ManageRostersView.eLineupType.Rotation)
            {
                isPitcher = true;
                _menuVariables.BenchListTitle.text = UILocalization.kManageRostersBullpenListTitle;
            }

            if (_selectedIndex != -1)
            { 
                // Bail of on any swap-switching that's in progress
                if (_selectedLineup == (int)eNavBlock.Reserves)
                {
                    SwitchToLineupIfSwapCompatible();
                    (_currentList[_selectedLineup].Renderers[_selectedIndex] as ManageRostersRenderer).SetSelected();
                }
                else
                {
                    _selectedIndex = -1;
                    _switchingPlayer = false;
                    _unnavigable.Clear();
                }
            }

            SetListHeaders(_menuVariables.LineupHeader, isPitcher);
            SetListHeaders(_menuVariables.BenchHeader, isPitcher);
            SetListHeaders(_menuVariables.ReservesHeader, isPitcher);
            // Rows are rebuilt for the new type.
            UpdateScreen(_completeRosterDatas[_currentTeamIdx]);

            // First team switch has to reset the UI lineup.
            if (!_firstRun && _currentLineup != (int)eNavBlock.Reserves)
            {
                SetFocusGroup(_index);
            }
        }

        /// <summary>
        /// Sets the type of the filter by team.
        /// </summary>
        /// <param name="filterTeam">Team index sorted into alphabetical order.</param>
        public void SetTeamFilterType(int filterTeam)
        {
            // The dirty flag covers only the team now shown, so ValidateCurrTeamRoster checks only
            // the team active since the last switch.
            _currTeamDirty = false;
            _currentTeamIdx = filterTeam;
            _menuVariables.CurrentTeamTitle.text = _teamNames[filterTeam];
            // Both the lineup/bench rows and the reserves are rebuilt for the new sorted index;
            // the new team's title comes from _teamNames.
            UpdateScreen(_completeRosterDatas[filterTeam]);
            UpdateReserves(_completeRosterDatas[filterTeam]);

            // First team switch has to reset the UI lineup.
            if (!_firstRun)
            {
                SetFocusGroup();
            }

            DisplayTeamLogo();
        }

        private void DisplayTeamLogo()
        {
            // Logo textures and team colours are indexed by eTeam value, not by sorted index, so
            // the id is read from teamInfos first.
            string teamAbbrev = teamInfos[_currentTeamIdx].Abbreviation.ToUpper();
            _leftPlayerInfoPanelVariables.DisplayTeamLogo(teamAbbrev);
            _rightPlayerInfoPanelVariables.DisplayTeamLogo(teamAbbrev);
            _badgeVariables.BadgeTeamPicture.mainTexture = ManagerSingleton<UITextureManager>.Instance.TeamLogoTextures[(int)teamInfos[_currentTeamIdx].Id];
            Color tintColor = ManagerSingleton<SimulationDataManager>.Instance.TeamColors.TeamColors[(int)teamInfos[_currentTeamIdx].Id].Tint3Color;
            _badgeVariables.BadgeTintedBottom.color = tintColor;
            _leftPanelColoredLayerVariables.ColorSquare.color = tintColor;
            _rightPanelColoredLayerVariables.ColorSquare.color = tintColor;
        }

        /// <summary>
        /// Allows you to programatically move the cursor to a different navigation block.
        /// </summary>
        /// <param name="nav">Block you are moving toward.</param>
        public void SetNavPointer(ManageRostersView.eNavBlock nav)
        {
            // prevLineup lets the Bench case tell that the cursor came up from the reserves.
            int prevLineup = this._currentLineup;
            this._currentLineup = (int)nav;
            switch (nav)
            {
                case ManageRostersView.eNavBlock.Lineup:
                    UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_lineupNav, PrimaryDevice, UINavigation.eLoopType.Vertical);
                    int count = _lineupList.Renderers.Count;
                    // _index is clamped to the lineup's last row; X is usable here unless a player
                    // swap is in progress.
                    if (_index >= count)
                    {
                        _index = count - 1;
                    }
                    this.SetManageRostersFocus(_lineupList, _lineupNav, _index);
                    ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eY_Button, _shouldEnableInfoCardCallout);
                    ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eX_Button, !_switchingPlayer);
                    break;
                case ManageRostersView.eNavBlock.Bench:
                    UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_benchNav, PrimaryDevice, UINavigation.eLoopType.None);
                    // Coming from the reserves the cursor lands on the last bench row. Clamping
                    // here also arms _readyToSwitch, so SwitchNav lets the next press leave the
                    // block.
                    if (prevLineup == (int)eNavBlock.Reserves)
                    {
                        _index = _benchNav.Count - 1;
                    }
                    count = _benchList.Renderers.Count;
                    if (_index >= count)
                    {
                        _index = count - 1;
                        _readyToSwitch = true;
                    }
                    this.SetManageRostersFocus(_benchList, _benchNav, _index);
                    ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eY_Button, _shouldEnableInfoCardCallout);
                    ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eX_Button, false);
                    break;
                case ManageRostersView.eNavBlock.Reserves:
                    UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_reservesNav, PrimaryDevice, UINavigation.eLoopType.None);
                    // The reserves always start at their first row.
                    _index = 0;
                    this.SetManageRostersFocus(_reservesList, _reservesNav, _index);
                    ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eY_Button, _shouldEnableInfoCardCallout);
                    ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eX_Button, false);
                    break;
                default:
                    break;
            }
            DisplayPlayerData();
        }

        /// <summary>
        /// Collects the player ids and positions of the current lineup.
        /// </summary>
        public void SetRosters()
        {
            // Reads the PlayerId and Position of each lineup row.
            List<int> ids = new List<int>();
            List<eRBITeamPosition> positions = new List<eRBITeamPosition>();
            int countLineup = _currentList[0].Data.Count;
            for (int i = 0; i < countLineup; i++)
            {
                ids.Add(_currentList[0].Data[i].PlayerId);
                positions.Add(_currentList[0].Data[i].Position);
            }
        }

        /// <summary>
        /// Switchs the nav.
        /// </summary>
        /// <returns><c>true</c>, if nav was switched, <c>false</c> otherwise.</returns>
        /// <param name="currentNav">Nav.</param>
        public bool SwitchNav(ManageRostersView.eNavBlock currentNav)
        {
            bool result = false;
            // Leaving a block takes two presses at its edge. Example: on a bench with 5 rows at
            // _index 4, the first call only sets _readyToSwitch and the second returns true; any
            // call away from the edge disarms it.
            if (currentNav == ManageRostersView.eNavBlock.Bench)
            {
                if ((_index + 1 == _benchNav.Count) && _readyToSwitch)
                {
                    result = true;
                }
                else if (_index + 1 >= _benchNav.Count)
                {
                    _readyToSwitch = true;
                }
                else if (_benchNav.Count == 1)
                {
                    result = true;
                }
                else
                {
                    _readyToSwitch = false;
                }
            }
            else if (currentNav == ManageRostersView.eNavBlock.Reserves)
            {
                // Same two-press rule at the top of the reserves: row 0 arms the flag, and a
                // second call at row 0 returns true.
                if (_index == 0 && _readyToSwitch)
                {
                    result = true;
                }
                else if (_index == 0)
                {
                    _readyToSwitch = true;
                }
                else
                {
                    _readyToSwitch = false;
                }
            }
            else
            {
                _readyToSwitch = false;
            }
            return result;
        }

        /// <summary>
        /// Switch to switching positions or cancel it.
        /// </summary>
        public void SwitchPosition()
        {
            // Both the position and the row are read before any state changes, so the second press
            // can swap them.
            eRBITeamPosition posTmp = _currentList[_currentLineup].Data[_index].Position;
            RostersPlayerData tmp = _currentList[_currentLineup].Data[_index];
            if (_selectedIndex == -1)
            {
                // First press: selects a real fielder row, disables A, grays the bench (and the
                // reserves unless the roster has 16 players) and moves focus off the selected row,
                // to the previous row when it is the last one.
                if (_currentList[_currentLineup].Data[_index].PlayerId != RBITeam.kPitcherBatterEntryId)
                {
                    UpdatePositionSwapCallouts(true);
                    ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eA_Button, false);
                    _switchingPosition = true;
                    _selectedIndex = _index;
                    _selectedData = tmp;
                    _selectedPosition = posTmp;
                    _selectedList = _currentList[_currentLineup];
                    _selectedLineup = _currentLineup;
                    (_currentList[_selectedLineup].Renderers[_selectedIndex] as ManageRostersRenderer).SetSelected();
                    if (_index + 1 >= _currentList[_currentLineup].Renderers.Count)
                    {
                        UIScreenViewMgr.Instance.FocusController.SetFocus(_currentNav[_currentLineup][_index - 1][0], PrimaryDevice);
                    }
                    else
                    {
                        UIScreenViewMgr.Instance.FocusController.SetFocus(_currentNav[_currentLineup][_index + 1][0], PrimaryDevice);
                    }
                    GrayOutNav(_currentList[1], true);
                    if (_rosterSize != 16)
                    {
                        GrayOutNav(_currentList[2], true);
                    }

                    _showingRightPlayerInfo = true;
                    UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eSwapHome);
                }
            }
            else
            {
                // Second press: the two rows exchange Position values, and the same two lineup
                // indexes exchange RbiPosition in the complete data. The caller only allows this
                // in the lineup, so _index and _selectedIndex are lineup rows.
                if (_currentList[_currentLineup].Data[_index].PlayerId != RBITeam.kPitcherBatterEntryId)
                {
                    UpdatePositionSwapCallouts(false);
                    ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eA_Button, true);
                    _switchingPosition = false;
                    tmp.Position = _selectedPosition;
                    _selectedData.Position = posTmp;
                    _lineupDirty = true;
                    _currTeamDirty = true;
                    _currentList[_currentLineup].Renderers[_index].SetData(tmp);
                    _currentList[_selectedLineup].Renderers[_selectedIndex].SetData(_selectedData);

                    // Also swap complete roster data
                    int lineupIndex = GetLineupOrderFromLineupType();
                    eRBITeamPosition incomingPos = _completeRosterDatas[_currentTeamIdx].Lineups[lineupIndex][_selectedIndex].RbiPosition;
                    _completeRosterDatas[_currentTeamIdx].Lineups[lineupIndex][_selectedIndex].RbiPosition = _completeRosterDatas[_currentTeamIdx].Lineups[lineupIndex][_index].RbiPosition;
                    _completeRosterDatas[_currentTeamIdx].Lineups[lineupIndex][_index].RbiPosition = incomingPos;

                    // A warning sound plays when either player now stands out of their natural
                    // position.
                    if (tmp.IsOutOfPosition || _selectedData.IsOutOfPosition)
                    {
                        UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eWarning);
                    }
                    else
                    {
                        UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eGeneric);
                    }
                    (_currentList[_selectedLineup].Renderers[_selectedIndex] as ManageRostersRenderer).SetUnselected();
                    (_currentList[_selectedLineup].Renderers[_index] as ManageRostersRenderer).SetHighlighted();
                    // Clears the selection and restores the grayed lists; _switchingPosition was
                    // already cleared above.
                    _selectedIndex = -1;
                    GrayOutNav(_currentList[1], false);
                    if (_rosterSize != 16)
                    {
                        GrayOutNav(_currentList[2], false);
                    }

                    _showingRightPlayerInfo = false;
                }
            }
        }

        /// <summary>
        /// This function returns if the nav area is switching positions.
        /// </summary>
        /// <returns><c>true</c>if this instance is switching positions; otherwise, <c>false</c>.</returns>
        public bool IsSwitchingPosition()
        {
            return _switchingPosition;
        }

        /// <summary>
        /// This function grays out the inputted nav.
        /// </summary>
        /// <param name="nav">Nav.</param>
        public void GrayOutNav(UIScrollList<RostersPlayerData> nav, bool locked)
        {
            // Every renderer of the list is cast to ManageRostersRenderer for locking.
            foreach (UIRenderer<RostersPlayerData> renderer in nav.Renderers)
            {
                (renderer as ManageRostersRenderer).SetLocked(locked);
            }
        }

        public int GetNumPlayersInNavBlock(ManageRostersView.eNavBlock blockToCheck)
        {
            // Counts renderers rather than data rows.
            return _currentList[(int)blockToCheck].Renderers.Count;
        }

        /// <summary>
        /// Determines what functionality we expect this Manage Rosters Screen to have
        /// </summary>
        private void SetScreenMode()
        {
            // Franchise and Postseason both use Franchise mode and take the roster type from the
            // active season. Every other mode stays Regular and keeps the roster type read from
            // the user's options when the view was created.
            _screenMode = ManageRostersView.eScreenMode.Regular;
            eGameMode gameMode = ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode;
            if (gameMode == eGameMode.Franchise || gameMode == eGameMode.Postseason)
            {
                _screenMode = ManageRostersView.eScreenMode.Franchise;
                rosterType = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason.RosterType;
            }
        }

        /// <summary>
        /// If we are in a special mode (such as Franchise), we do not display the side prompts
        /// that allow the player to swap between teams.
        /// </summary>
        public void SetCityChangingPrompts()
        {
            // Franchise mode hides both team-change prompts and their backgrounds; the mobile team
            // buttons and team swipes check the mode and the prompts before acting.
            switch (_screenMode)
            {
                case ManageRostersView.eScreenMode.Regular:
                    _menuVariables.LtPrompt.SetActive(true);
                    _menuVariables.RtPrompt.SetActive(true);
                    _menuVariables.LtBGImage.SetActive(true);
                    _menuVariables.RtBGImage.SetActive(true);
                    break;
                case ManageRostersView.eScreenMode.Franchise:
                    _menuVariables.LtPrompt.SetActive(false);
                    _menuVariables.RtPrompt.SetActive(false);
                    _menuVariables.LtBGImage.SetActive(false);
                    _menuVariables.RtBGImage.SetActive(false);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// This function either applies the plyaer's city selection or sets the city to the current user city.
        /// </summary>
        public void SetDefaultCity()
        {
            switch (_screenMode)
            {
                // Regular mode opens on the user's favourite team, converted to a sorted index.
                case ManageRostersView.eScreenMode.Regular:
                    User user = ManagerSingleton<GlobalData>.Instance.Session.MainUser;
                    _currentTeamIdx = eTeamExtension.GetSortIndexFromTeam(ManagerSingleton<GlobalData>.Instance.Session.FindUser(user.Device).Options.FavoriteTeam);
                    break;
                case ManageRostersView.eScreenMode.Franchise:
                    ISeason season = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason;
                    // Franchise mode opens on the season's chosen team; if no sorted entry
                    // matches, _currentTeamIdx keeps its previous value.
                    for (int iter = 0; iter < teamInfos.Count; ++iter)
                    {
                        if (teamInfos[iter].Id == season.ChosenUserTeam)
                        {
                            _currentTeamIdx = iter;
                            break;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        public int GetLineupOrderFromLineupType()
        {
            // Maps the view type to an index into the complete roster data, whose lineups are
            // ordered differently from eLineupType: RHnoDH 0, LHnoDH 1, RHwDH 2, LHwDH 3. Rotation
            // (and Count) fall to 4, which UpdateScreen treats as the pitching rotation.
            int lineupIndex = 0;
            switch (_curLineupType)
            {
                case ManageRostersView.eLineupType.LHnoDH:
                    lineupIndex = 1;
                    break;
                case ManageRostersView.eLineupType.LHwDH:
                    lineupIndex = 3;
                    break;
                case ManageRostersView.eLineupType.RHnoDH:
                    lineupIndex = 0;
                    break;
                case ManageRostersView.eLineupType.RHwDH:
                    lineupIndex = 2;
                    break;
                default:
                    lineupIndex = 4;
                    break;
            }

            return lineupIndex;
        }

        /// <summary>
        /// Check the roster to see if there's one or more empty unfilled lineup slots
        /// </summary>
        /// <returns><c>true</c>, if curr team roster empty lineup slots, <c>false</c> otherwise.</returns>
        public bool ValidateCurrTeamRoster()
        {
            // Returns false when the current team is unchanged. Otherwise it returns true as soon
            // as any of the four lineups contains the empty-slot marker, in the starting nine or
            // elsewhere.
            if (!_currTeamDirty)
            {
                return false;
            }
            bool isRosterValid = false;
            RBITeam.CompleteRosterData crd = _completeRosterDatas[_currentTeamIdx];
            for(int i = 0; i < 4; ++i)
            {
                List<RBITeam.LineupEntry> le = crd.Lineups[i];
                for(int j = 0; j < le.Count; ++j)
                {
                    if(le[j].PlayerId == kEmptyLineupSlotPlayerId)
                    {
                        isRosterValid = true;
                        break;
                    }
                }
                if(isRosterValid)
                {
                    break;
                }
            }

            return isRosterValid;
        }

        /// <summary>
        /// Save all roster changes to gamesave data and the UGC data for the UI.
        /// </summary>
        public void SaveRosterChanges()
        {
            // Nothing is written unless some swap has happened since the last save.
            if (!_lineupDirty && !_currTeamDirty)
            {
                return;
            }

            for (int i = 0; i < teamInfos.Count; i++)
            {
                // Teams queued by DoPitcherSwap get a new closer first. Then every team, changed
                // or not, is written to its simulation team through UpdateRosterData.
                if (_newClosersRequired.Contains(i))
                {
                    // Closer was turned into reliever by dragging pitcher to reserves or the bench
                    SetNewCloser(_completeRosterDatas[i]);
                }
                RBITeam rbiTeam = ManagerSingleton<SimulationDataManager>.Instance.GetRBITeam(teamInfos[i].Id, rosterType);
                rbiTeam.UpdateRosterData(_rosterSize, _completeRosterDatas[i]);
            }
            _newClosersRequired.Clear();
            _lineupDirty = false;
            _currTeamDirty = false;

            // Exhibition mode view is not associated with any save slot. This means that whenever
            // the Exhibition mode view is opened, a new roster is created. If the user wants to 
            // use a different roster, they need to explicitly set it on a per team basis, or they
            // can manage rosters from the Edit Rosters screen in the Extras menu.
            //
            // We can save progress for Franchise and Postseason, since we can save progress as these
            // modes progress. Other modes require the user to resolve them in one session, so there is no
            //meaningful progress to be made on the roster (and thus no meaningful game save to write to).
            eGameMode gameMode = ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode;
            // Only Exhibition, Franchise and Postseason have a save roster here. It takes the team
            // list that matches rosterType before the user's progress is saved.
            if (gameMode == eGameMode.Exhibition || gameMode == eGameMode.Franchise || gameMode == eGameMode.Postseason)
            {
                Game.SaveGame.RBIRoster roster = null;
                if (gameMode == eGameMode.Exhibition)
                {
                    roster = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Exhibition.ActiveRoster;
                }
                else if (gameMode == eGameMode.Franchise)
                {
                    roster = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.ActiveRoster;
                }
                else if (gameMode == eGameMode.Postseason)
                {
                    roster = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActivePostseason.ActiveRoster;
                }
                if (rosterType == eRosterType.Original)
                {
                    roster.TeamList = ManagerSingleton<SimulationDataManager>.Instance.RBITeamList.RBITeams;
                }
                else
                {
                    roster.TeamList = ManagerSingleton<SimulationDataManager>.Instance.RBITeamListUpdated.RBITeams;
                }
                ManagerSingleton<GlobalData>.Instance.Session.MainUser.SaveGameProgressData();
            }
        }

        // Updates all statlines to show incorrect position swap callouts if the player's position is not a natural position
        private void UpdatePositionSwapCallouts(bool isPositionSwap)
        {
            // Sets the fielding-swap flag on every lineup row captured in Display or UpdateScreen.
            for (int i = 0; i < _lineupListRenderers.Length; ++i)
            {
                _lineupListRenderers[i].IsFieldingSwap = isPositionSwap;
            }
        }

        public void ShowInfoCards(int deviceNumber, bool showRight = false)
        {
            // Cards need a real focused player; pitcher-batter and empty rows return before any
            // prompt or state changes.
            RostersPlayerData leftData = _currentList[_currentLineup].Data[_index];
            int leftID = leftData.PlayerId;
            if (leftID == RBITeam.kPitcherBatterEntryId || leftID == kEmptyLineupSlotPlayerId)
            {
                return;
            }

            // A, X, Y and RB prompts are disabled while a card is up; HideInfoCards restores them
            // from the selection state.
            ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eA_Button, false);
            ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eX_Button, false);
            ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eY_Button, false);
            ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eRB_Button, false);

            _showingInfoCard = true;

            PlayerData player = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(leftID);

            // With showRight, the selected player fills the first card and the focused player the
            // second, both for the current team.
            if (showRight)
            {
                PlayerData currentPlayer = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(_selectedData.PlayerId);
                _menuVariables.InfoCardsOverlay.ShowInfoCards(deviceNumber, currentPlayer, eStatType.Natural, _selectedData.Position, CurrentTeam, player, CurrentTeam, eRBITeamPosition.Count);
            }
            else
            {
                _menuVariables.InfoCardsOverlay.ShowInfoCards(deviceNumber, player, eStatType.Natural, leftData.Position, CurrentTeam, null, eTeam.None, eRBITeamPosition.Count);
            }
            // The generic listener is removed so gameplay input stops while the card is shown.
            // Back still reaches OnBackInput, which closes the card.
            RemoveInputGenericListener();
            UIScreenViewMgr.Instance.FocusController.ResetFocusGroup(GameFramework.Device.UnityInputDevice1);
        }

        /// <summary>
        /// Hides display info on the player if it's being shown in a pop up.
        /// </summary>
        public void HideInfoCards()
        {
            // State is restored only in the overlay's completion callback, so _showingInfoCard
            // stays true and list input stays blocked until the hide finishes.
            _menuVariables.InfoCardsOverlay.HideInfoCards(delegate ()
            {
                ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eRB_Button, true);

                // Update prompts so that they reflect the state we left off on
                if (_selectedIndex == -1)
                {
                    ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eA_Button, true);
                    if(_currentLineup == (int)eNavBlock.Lineup)
                    {
                        ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eX_Button, true);
                    }
                }
                else
                {
                    // Has to be either switching player or position
                    if (_switchingPlayer)
                    {
                        ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eA_Button, true);
                    }
                    else if(_switchingPosition)
                    {
                        ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eX_Button, true);
                    }
                }
                ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eY_Button, true);

                _showingInfoCard = false;

                // Generic input and the focus group for _index return last.
                AddInputGenericListener(OnGenericInput);
                SetFocusGroup(_index);
            });
        }

        private void SetNewCloser(RBITeam.CompleteRosterData rosterData)
        {
            // Presumed this is called after drag&drop swap in the lineup view

            // Find relief pitcher with best pitcher stats
            // This user-controlled version of finding the new closer does not take handedness, 
            // opponent lineup handedness, save percentage, or chosen bullpen roles into consideration,
            // just a simple check of key pitching stats
            int firstRelievingIndex;
            // Relievers start right after the rotation: the full rotation size for 25-player
            // rosters, the classic size otherwise.
            if (_rosterSize == 25)
            {
                firstRelievingIndex = GameSetup._kNumPitchersInFullRotation;
            }
            else
            {
                firstRelievingIndex = GameSetup._kNumPitchersInClassicRotation;
            }

            List<RBITeam.PitcherInfo> pitchers = rosterData.Pitchers;
            int selectedIndex = -1;
            int selectedBestStat = 0;
            // Each reliever scores the truncated mean of SpeedDiff, Curve, Sink and fast-pitch
            // average speed. Example: 60, 50, 40 and 90 give 240 / 4 = 60. Only a strictly higher
            // score replaces the pick, so ties keep the earlier pitcher.
            for (int i = firstRelievingIndex; i < pitchers.Count; ++i)
            {
                // Check each relief pitcher in the bullpen
                PlayerData player = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(pitchers[i].PlayerId);
                if(selectedIndex == -1)
                {
                    // Store the first value
                    // No need to do these checks every pitcher iteration,
                    // if we have a good pitcher, we don't care about the rest,
                    // unless they are better, as per the logic below...
                    // If all bullpen pitchers are terrible, it doesn't matter who the closer is.
                    selectedIndex = i;
                    selectedBestStat = (int)((player.PitchingStats.SpeedDiff +
                        player.PitchingStats.Curve +
                        player.PitchingStats.Sink +
                        player.PitchingStats.GetPitchAverageSpeed(PitchSpeedType.Fast)) / 4f);
                }
                else
                {
                    int tmp = (int)((player.PitchingStats.SpeedDiff +
                        player.PitchingStats.Curve +
                        player.PitchingStats.Sink +
                        player.PitchingStats.GetPitchAverageSpeed(PitchSpeedType.Fast)) / 4f);
                    if (tmp > selectedBestStat)
                    {
                        selectedBestStat = tmp;
                        selectedIndex = i;
                    }
                }
            }
            // With no pitchers after the rotation, no closer is set.
            if (selectedIndex == -1)
            {
                return;
            }

            // Swap selection with the rotation position reserved for the team's closer
            if(selectedIndex != firstRelievingIndex)
            {
                RBITeam.PitcherInfo tmp = pitchers[firstRelievingIndex];
                pitchers[firstRelievingIndex] = pitchers[selectedIndex];
                pitchers[selectedIndex] = tmp;
                pitchers[selectedIndex].RotationPosition = -1;
            }

            // The player or AI will randomize the bullpen later, if this pitcher is still the closer.
            // Here we just need to set the flag of our new closer
            pitchers[firstRelievingIndex].RotationPosition = RBITeam.kCloserPitcherRotationPosition;
        }

        private void PlayAnim(ManageRostersVariables.eAnimationList animationType)
        {
            // The animator's integer "Transition" selects the clip. Without an animator the finish
            // handler runs at once, so the Intro and Outro lifecycle still completes.
            if (_menuVariables.ManageRostersAnimator != null)
            {
                _menuVariables.ManageRostersAnimator.SetInteger("Transition", (int)animationType);
            }
            else
            {
                // set a default finish state
                OnAnimationFinished(animationType);
            }
        }

        private void OnAnimationFinished(ManageRostersVariables.eAnimationList clip)
        {
            switch (clip)
            {
                // The Intro finish announces the screen, attaches input and opens the gate that
                // generic and list input check.
                case ManageRostersVariables.eAnimationList.Intro:
                    DispatchEvent(UIEventID.eScreenEntered, this);
                    ActivateInputs();
                    _isIntroAnimFinished = true;
                    break;
                case ManageRostersVariables.eAnimationList.Outro:
                    // turn ready pips off and go back to previous screen
                    base.Hide();
                    OnLeft();
                    break;
            }
        }

        public void RendererSwooshAnimFinished()
        {
            // Ends the swap animation gate set by the swap helpers and restores the focus group at
            // _index.
            _isPlayerSwapAnimPlaying = false;
            SetFocusGroup(_index);
        }

        #region --- Update ---

        public void Update()
        {
        }

        #endregion --- Update ---

        //==============================================
        // Class properties
        //==============================================
        
        /// <summary>
        /// UI navigation block.
        /// </summary>
        public enum eNavBlock : int
        {
            /// <summary>
            /// Values index _currentList and _currentNav, and are matched against the list position
            /// found in OnScrollListEvent.
            /// </summary>
            Lineup = 0,
            Bench = 1,
            Reserves = 2,
            Count = 3
        }

        /// <summary>
        /// Mobile navigation button index.
        /// </summary>
        public enum eMobileNav : int
        {
            /// <summary>
            /// Indexes into the NavRosterTypeButtons and NavRosterTeamButtons arrays; Count is the
            /// loop bound in Hide and ActivateInputs.
            /// </summary>
            Left = 0,
            Right = 1,
            Count = 2
        }

        /// <summary>
        /// This is the order you expect the buttons to appear in the lineup filter.
        /// </summary>
        public enum eLineupType
        {
            /// <summary>
            /// Values index _lineupFilter and drive swipe and button cycling by +1 and -1;
            /// GetLineupOrderFromLineupType maps them to the differently ordered roster data
            /// lineups.
            /// </summary>
            LHnoDH = 0,
            LHwDH = 1,
            RHnoDH = 2,
            RHwDH = 3,
            Rotation = 4,
            Count = 5,
        }

        //==============================================
        // Class variables
        //==============================================

        public GFContext Context;

        /// <summary>
        /// True until the end of Initialize; while set, UpdateScreen does not bind rows and the
        /// filter setters skip focus changes.
        /// </summary>
        private bool _firstRun = true;
        /// <summary>
        /// -1 means no row is selected; any other value is a row of _selectedLineup, set by a first
        /// pick or a position-swap start.
        /// </summary>
        private int _selectedIndex = -1;
        private int _selectedLineup;
        private string[] _lineupFilter = new string[(int)ManageRostersView.eLineupType.Count];
        /// <summary>
        /// Upper-case team names indexed by sorted team position.
        /// </summary>
        private string[] _teamNames = new string[30];

        // Team rosters
        private eRosterType rosterType = ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.RosterType;
        /// <summary>
        /// Editable roster data per team, indexed by sorted position; the swap helpers change it
        /// and SaveRosterChanges writes it out.
        /// </summary>
        private List<RBITeam.CompleteRosterData> _completeRosterDatas = new List<RBITeam.CompleteRosterData>();
        private List<RostersPlayerData>[] _bench = new List<RostersPlayerData>[30];
        private List<RostersPlayerData>[] _bullpen = new List<RostersPlayerData>[30];
        private List<RostersPlayerData>[] _reserves = new List<RostersPlayerData>[30];

        private RostersPlayerData _selectedData;
        private eRBITeamPosition _selectedPosition;
        private int _index;
        private int _prevIndex;
        /// <summary>
        /// Whether the right player panel should be revealed; set on a first selection and cleared
        /// when a swap completes or is dismissed.
        /// </summary>
        private bool _showingRightPlayerInfo = false;
        private bool _lineupDirty = false;
        /// <summary>
        /// Dirty for the team on screen only; reset by SetTeamFilterType and by SaveRosterChanges.
        /// </summary>
        private bool _currTeamDirty = false;
        private List<int> _newClosersRequired;

        //Swaps
        private UIScrollList<RostersPlayerData> _selectedList;

        // Navigation blocks locked during a swap
        private List<ManageRostersView.eNavBlock> _unnavigable = new List<ManageRostersView.eNavBlock>();

        // Used to make sure player cannot swap uncompatible positions
        private int _rosterSize;
        /// <summary>
        /// Rows for the lineup list: the nine starters of a batting lineup, or the starting
        /// pitchers in Rotation.
        /// </summary>
        private List<RostersPlayerData> _lineup;
        private List<CYVERATeamInfo> teamInfos;
        /// <summary>
        /// The type that lineup swipes and mobile arrows step from; SetLineupFilterType keeps it
        /// equal to _curLineupType.
        /// </summary>
        private ManageRostersView.eLineupType _lineupFilterType;
        private ManageRostersView.eLineupType _curLineupType;

        // used to prevent ui from updating before data population is complete.
        private bool _isDataLoaded;

        // Manage roster card callouts
        private UIScrollList<RostersPlayerData>[] _currentList;
        /// <summary>
        /// The three lists are built in Initialize and reused for every team and lineup type; only
        /// their data is rebound.
        /// </summary>
        private UIScrollList<RostersPlayerData> _lineupList;
        private UIScrollList<RostersPlayerData> _benchList;
        private UIScrollList<RostersPlayerData> _reservesList;
        private int _currentLineup;
        private bool _isGlobalRosterEditionEnable;

        /// <summary>
        /// Per-block nav lists of row GameObjects, indexed by eNavBlock and rebuilt alongside
        /// _currentList.
        /// </summary>
        private List<List<GameObject>>[] _currentNav;
        private List<List<GameObject>> _lineupNav;
        private List<List<GameObject>> _benchNav;
        private List<List<GameObject>> _reservesNav;

        /// <summary>
        /// Sorted position of the team on screen; indexes every per-team array.
        /// </summary>
        private int _currentTeamIdx;

        /// <summary>
        /// Backing field for CurrentNavBlock; writing the field directly skips SetNavPointer.
        /// </summary>
        private ManageRostersView.eNavBlock _currentNavBlock;
        /// <summary>
        /// Input gates: the intro flag opens once, and the swap animation flag is set by each
        /// animated swap and cleared by RendererSwooshAnimFinished.
        /// </summary>
        private bool _isIntroAnimFinished;
        private bool _isPlayerSwapAnimPlaying;
        /// <summary>
        /// Armed by SetNavPointer or by a first edge press in SwitchNav, so a second press at the
        /// same edge leaves the block.
        /// </summary>
        private bool _readyToSwitch;
        /// <summary>
        /// Exactly one of these is set while a selection is pending; both are false with nothing
        /// selected.
        /// </summary>
        private bool _switchingPosition;
        private bool _switchingPlayer;
        private bool _showingInfoCard;
        /// <summary>
        /// Whether Y (and X in the lineup) can be used for the focused row; recomputed on focus
        /// changes and on cancel.
        /// </summary>
        private bool _shouldEnableInfoCardCallout = true;

        /// <summary>
        /// Prompt components added to the screen object in Display; Hide clears and nulls this
        /// list.
        /// </summary>
        private List<ButtonPrompt> _buttonPrompts;

        /// <summary>
        /// An array of the roster lineup list renderers of the roster screen
        /// </summary>
        private ManageRostersRenderer[] _lineupListRenderers;

        /// <summary>
        /// Variable containing all of the relevant variables in the attached unity scene.
        /// </summary>
        protected ManageRostersVariables _menuVariables;

        /// <summary>
        /// The values for the panel that gets filled out to allow the player to look at their current player's fielding and stats
        /// for the left-hand-side panel (ex: not selecting anything).
        /// </summary>
        private PlayerInfoPanelSidePanelVariables _leftPlayerInfoPanelVariables;
        /// <summary>
        /// The values for the panel that gets filled out to allow the player to look at their current player's fielding and stats
        /// for the right-hand-side panel (ex: you're selecting a second player to swap with).
        /// </summary>
        private PlayerInfoPanelSidePanelVariables _rightPlayerInfoPanelVariables;
        /// <summary>
        /// The values for the panel that gets filled out to allow the player to see the team logo in the middle of the screen.
        /// </summary>
        private PlayerInfoPanelBadgeVariables _badgeVariables;
        /// <summary>
        /// The values for the panel that gets filled out to match the team colors of the selected team.
        /// </summary>
        private PlayerInfoPanelColoredLayerVariables _leftPanelColoredLayerVariables;
        /// <summary>
        /// The values for the panel that gets filled out to match the team colors of the selected team.
        /// </summary>
        private PlayerInfoPanelColoredLayerVariables _rightPanelColoredLayerVariables;
    }
}
