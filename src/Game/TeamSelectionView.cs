/*
 * Runs the team selection screen. One or two vertical team scroll lists are built, with the left
 * list for Player1 and the right for Player2. Users center a team, open a uniform carousel,
 * randomize, swap home and away, and open game options, and the results reach the base view as
 * dispatched UI events. ResolveAssets must bind the scene variables before Setup runs, and the
 * Intro animation callback registers the input handlers. In friendly and ranked modes, the
 * underscore-prefixed methods take incoming network calls and outgoing RPCs send changes, keeping
 * team, uniform, side, ready state and options in step on both machines.
 */
namespace Game
{
    using BehaviorDesigner.Runtime;
    using GameFramework;
    using Game.EventData;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    public class TeamSelectionView : UIScreenView
    {
        /// <summary>
        /// Roster size that makes UpdateRosterSizeLabel show the full label instead of the classic
        /// one. The inning count next to it replaces the configured inning count in franchise and
        /// postseason game modes.
        /// </summary>
        private const int kDefaultTeamSize = 25;
        private const int kDefaultInningCount = 9;
        #region Variables
        /// <summary>
        /// Bound from the screen object in ResolveAssets. Nearly every method reads it, including
        /// Hide and SetScreenState, so it must be resolved before Setup or any input handler runs.
        /// </summary>
        private TeamSelectionVariables _menuVariables = null;

        /// <summary>
        /// Per-side maps from a spawned uniform renderer GameObject to its uniform data. Setup
        /// recreates them, EnableUniformSelect fills them on open and clears them on close. Looking
        /// up the carousel's centered object here yields the uniform Id that gets stored as the
        /// selected index.
        /// </summary>
        private Dictionary<GameObject, UniformSelectionData> _leftUniformInfos = null;
        private Dictionary<GameObject, UniformSelectionData> _rightUniformInfos = null;

        /// <summary>
        /// One single-element inner list per spawned uniform renderer, kept in spawn order.
        /// ChangeUniform finds the centered renderer by comparing each inner list's first element,
        /// so the order here is the navigation order.
        /// </summary>
        private List<List<GameObject>> _leftUniformNav = new List<List<GameObject>>();
        private List<List<GameObject>> _rightUniformNav = new List<List<GameObject>>();

        /// <summary>
        /// Indexed by the eTeamSelectSide value. Each entry maps a team renderer GameObject to its
        /// TeamData and is built only by SetTeamMenuSideDB. A null entry is what isSideEnabled
        /// reads as a disabled side, and ResetSide sets it back to null.
        /// </summary>
        private Dictionary<GameObject, TeamData>[] _teamInfos = new Dictionary<GameObject, TeamData>[2];
        private List<List<GameObject>>[] _teamNavs = new List<List<GameObject>>[2];

        /// <summary>
        /// Indexed by the PlayingUser value in most places, but by the side value when a uniform is
        /// committed or labelled. Left and Player1 therefore share slot 0, and Right and Player2
        /// share slot 1.
        /// </summary>
        private TeamSelectionData[] _teams = new TeamSelectionData[2];

        /// <summary>
        /// Two entries, both set to eInactive by Reset. GetPlayingUserFromDevice, the Unfocus
        /// animation handler, FriendSyncing and the left-bumper rule read the ready state from
        /// these slots.
        /// </summary>
        private PlayerState[] _playerState;

        /// <summary>
        /// Which user plays the away and home side. Player1 starts away. ToggleTeamSides,
        /// ToggleTeamSideMobile and _SetFriendOpponentTeamSideChange swap the two values, so they
        /// never hold the same user unless set that way through SetTeamSidePlayingUser.
        /// </summary>
        protected PlayingUser _awayTeam = PlayingUser.Player1;
        protected PlayingUser _homeTeam = PlayingUser.Player2;
        public bool BothPlayersReady = false;

        private bool _canUserSelectRandom;
        public bool NeedToQuit = false;

        private bool _introAnimFinished = false;
        private bool _outroAnimFinished = false;
        private bool _isOutroAnimPlaying = false;

        private List<ButtonPrompt> _prevPrompts;
        private List<PromptType> _prevPromptStates;

        /// <summary>
        /// Per-side scroll lists created in SetTeamMenuSideDB. The order of Renderers is the order
        /// ChangeTeam steps through, and RandomizeTeam uses it as a fallback pool.
        /// </summary>
        private UIScrollList<TeamData>[] _scrollLists = new UIScrollList<TeamData>[2];

        private bool _multiplayerInputLock = false;
        /// <summary>
        /// Set by Randomize for the side being randomized and cleared when RandomizeTeam finishes.
        /// While set, OnGenericInput drops every press coming from that user's device.
        /// </summary>
        private bool _blockP1Input = false;
        private bool _blockP2Input = false;
        private bool _uniformSelectionAllowed = true;
        private bool _isGameOptionsOpen = false;
        /// <summary>
        /// Action2 opens both carousels together and sets both flags. OnBackInput and the
        /// right-bumper path check only the P1 flag before closing both sides.
        /// </summary>
        private bool _isUniformSelectOpenP1 = false;
        private bool _isUniformSelectOpenP2 = false;
        private bool _isGameOptionsEnabled = true;
        private GameFlowContextMgr.ContextUid _screenState = GameFlowContextMgr.ContextUid.eNoContext;

        /// <summary>
        /// Start y of the current swipe for each side, recorded in OnSwipeStarted and compared in
        /// OnSwipeEnded. It is set back to 0 after each swipe ends.
        /// </summary>
        private float[] _sideSwipeCache = new float[2];

        /// <summary>
        /// Set in the new-franchise, postseason, display and ranked contexts. When set,
        /// ToggleTeamSides returns at once, so home and away cannot be swapped through it.
        /// </summary>
        private bool _sideSelectionIsLockedIn = false;

        private bool _playersAreSynced = false;
        private bool _setupFinished = false;

        private bool _showFriendlySessionTerminatedPopup = false;

        private bool _terminatedByHost = false;

        /// <summary>
        /// Layer names indexed by side. SetTeamMenuSideDB resolves them with LayerMask.NameToLayer
        /// and assigns the result to that side's scroll view.
        /// </summary>
        private string[] _sideLayerData = new string[] { "UITeamSelectLeftLogo", "UITeamSelectRightLogo" };

        /// <summary>
        /// Offset between consecutive team renderers, handed to UIScrollList when a side's list is
        /// built.
        /// </summary>
        protected readonly Vector3 kButtonDelta = new Vector3(0f, -600f, 0f);

        protected readonly Color kPCColorCode = new Color(40f / 256f, 156f / 256f, 255f / 256f, 1f);
        protected readonly Color kCPUColorCode = new Color(131f / 256f, 131f / 256f, 131f / 256f, 1f);

        protected readonly int kFullInningSize = 25;
        protected readonly int kClassicInningSize = 16;

        /// <summary>
        /// Lower and upper bounds that GetRollTimeStep clamps its result to.
        /// </summary>
        protected readonly float kMinTimeToRoll = 0.02f;
        protected readonly float kMaxTimeToRoll = 0.1f;

        /// <summary>
        /// Compared with the popup flow context uid in the session-terminated coroutine. A match
        /// means a popup is already showing, so the new popup is not dispatched yet.
        /// </summary>
        protected readonly int kPopupOpen = 1;
        /// <summary>
        /// Animator controller resource names. Setup loads one of them with Resources.Load into the
        /// first animation controller, depending on whether one or both sides are enabled.
        /// </summary>
        protected readonly string kMultiPlayerController = "M_UITSLeftPanelController";
        protected readonly string kSinglePlayerController = "UITSSinglePanelController";
        #endregion Variables
        /// <summary>
        /// Static, so it is shared by every instance of this view. Only the exhibition branch of
        /// SetScreenState reads it, and only when ShouldUse is set: it supplies both teams, both
        /// uniform indices and whether the left side starts at home.
        /// </summary>
        public static TeamSelectBlackboardData BlackboardData = new TeamSelectBlackboardData();
        public TeamSelectionVariables MenuVariables
        {
            get { return _menuVariables; }
        }
        public bool OutroAnimFinished
        {
            get { return _outroAnimFinished; }
        }
        public bool IntroAnimFinished
        {
            get { return _introAnimFinished; }
        }
        public GameFlowContextMgr.ContextUid ScreenState
        {
            get { return _screenState; }
        }
        public bool ArePlayerSynced
        {
            get { return _playersAreSynced; }
        }
        public bool SetupFinished
        {
            get { return _setupFinished; }
        }
        public bool ShowFriendlySessionTerminatedPopup
        {
            get { return _showFriendlySessionTerminatedPopup; }
            set { _showFriendlySessionTerminatedPopup = value; }
        }
        public bool TerminatedByHost
        {
            get { return _terminatedByHost; }
            set { _terminatedByHost = value; }
        }
        public TeamSelectionView(UIScreenID uiScreenId, Object prefab, GameObject destObj)
            : base(uiScreenId, prefab, destObj)
        {
        }
        #region Public Methods
        /// <summary>
        /// The common background is made visible after the base view shows and before OnEntered
        /// runs.
        /// </summary>
        public override void Show()
        {
            base.Show();
            SetCommonBackgroundVisibility(true);
            OnEntered();
        }
        /// <summary>
        /// Unregisters the handlers that ActivateInputs added and the swipe handlers that
        /// SetScreenState added in exhibition mode. Removing a C# event handler that was never
        /// added does nothing, so this also works for the other contexts. The prompts are cleared
        /// before the base view hides and OnLeft runs.
        /// </summary>
        public override void Hide()
        {
            RemoveInputGenericListener();
            RemoveInputBackListener();
            RemoveInputSelectListener();

            for (int i = 0; i < 2; ++i)
            {
                _menuVariables.SideSwipeMonitors[i].OnSwipeStarted -= OnSwipeStarted;
                _menuVariables.SideSwipeMonitors[i].OnSwipeEnded -= OnSwipeEnded;
            }

            ManagerSingleton<PromptsManager>.Instance.Clear();

            base.Hide();
            OnLeft();
        }
        private void CleanUpResourcesForSide(eTeamSelectSide side, UIScrollList<TeamData>.ScrollListEvent scrollListEventHandler)
        {
            if (!isSideEnabled(side))
                return;
        }

        private void SetMultiplayerInputLock(bool value)
        {
            _multiplayerInputLock = !value;
            ManagerSingleton<PromptsManager>.Instance.SetUsableAllPrompts(_multiplayerInputLock, new List<PromptType>() { PromptType.eB_Button});

        }

        /// <summary>
        /// Registers the generic and back input handlers and activates the focus controller. It
        /// runs when the Intro clip finishes and again whenever UpdateGameSetupLabels closes game
        /// options.
        /// </summary>
        private void ActivateInputs()
        {
            AddInputGenericListener(OnGenericInput);
            AddInputBackListener(OnBackInput);
            UIScreenViewMgr.Instance.FocusController.Activate();
        }

        /// <summary>
        /// Init defers to Reset after the base initialization, so a freshly built view starts with
        /// empty team slots and both sides disabled.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            Reset();
        }

        /// <summary>
        /// The team slots must be rebuilt before anything reads a device or uniform index.
        /// SetPlayingUserDevice writes into these slots, so Setup would fail on a missing slot
        /// otherwise. _setupFinished is cleared last, and it becomes true again only when
        /// InitializePlayers runs after the next Intro.
        /// </summary>
        protected override void Reset()
        {
            for (int i = 0; i < 2; i++)
            {
                _teams[i] = new TeamSelectionData((PlayingUser)i);
            }

            InputManagerAbstractionLayer.isTwoPlayerLayout = false;

            _playerState = new PlayerState[] { PlayerState.eInactive, PlayerState.eInactive };

            // Reset both sides to default state
            ResetSide(eTeamSelectSide.Left);
            ResetSide(eTeamSelectSide.Right);

            base.Reset();

            _setupFinished = false;
        }

        /// <summary>
        /// Nulling the team map disables the side until SetTeamMenuSideDB builds it again. The nav
        /// list is emptied before the reference is dropped.
        /// </summary>
        private void ResetSide(eTeamSelectSide side)
        {
            int iSide = (int)side;

            _teamInfos[iSide] = null;

            if (_teamNavs[iSide] != null)
                _teamNavs[iSide].Clear();

            _teamNavs[iSide] = null;
        }

        // This is the main Setup function.
        // Upon Setup (upon creation of the UIScreen), the UI is populated with available data.
        public void Setup(string screenTitle, GameFlowContextMgr.ContextUid screenState, List<TeamData> player1TeamDB, GameFramework.Device player1Device, string player1Name, List<TeamData> player2TeamDB, GameFramework.Device player2Device, string player2Name)
        {
            // The devices set here are replaced by SetTeamMenuSideDB for each side that has teams:
            // Left gets UnityInputDevice1 and Right gets Ai. SetScreenState must run before the
            // lists are built, because SetTeamMenuSideDB reads _screenState to set up press zones.
            // InitTeamPanel later centers on the teams that SetScreenState wrote into GameSetup.
            SetPlayingUserDevice(PlayingUser.Player1, player1Device);
            SetPlayingUserDevice(PlayingUser.Player2, player2Device);

            MenuVariables.LeftGlyphContext.TeamSide = TeamSide.Away;
            MenuVariables.RightGlyphContext.TeamSide = TeamSide.Home;

            MenuVariables.LeftUniformSelect.GetComponent<UIPanel>().alpha = 0;
            MenuVariables.RightUniformSelect.GetComponent<UIPanel>().alpha = 0;

            SetScreenState(screenState);

            if (player1TeamDB.Count > 0)
            {
                SetTeamMenuSideDB(eTeamSelectSide.Left, player1TeamDB, _menuVariables.LeftTeamPanel.gameObject);
            }
            else
            {
                // An empty team list hides this side's panel root and never creates its team map,
                // so isSideEnabled stays false for it.
                _menuVariables.TeamPanelVariables[eTeamSelectSide.Left].RootOfThisTeamPanel.SetActive(false);
            }

            if (player2TeamDB.Count > 0)
            {
                SetTeamMenuSideDB(eTeamSelectSide.Right, player2TeamDB, _menuVariables.RightTeamPanel.gameObject);
            }
            else
            {
                _menuVariables.TeamPanelVariables[eTeamSelectSide.Right].RootOfThisTeamPanel.SetActive(false);
            }

            // With no Player2 teams, only the center logo light is active. PlayLogoLightAnimations
            // uses the same test, one side disabled, to play the center light alone.
            if (player2TeamDB.Count == 0)
            {
                MenuVariables.LogoLightAnimations[(int)eTeamSelectLogoLights.LeftLight].gameObject.SetActive(false);
                MenuVariables.LogoLightAnimations[(int)eTeamSelectLogoLights.RightLight].gameObject.SetActive(false);
                MenuVariables.LogoLightAnimations[(int)eTeamSelectLogoLights.CenterLight].gameObject.SetActive(true);
            }
            else
            {
                MenuVariables.LogoLightAnimations[(int)eTeamSelectLogoLights.LeftLight].gameObject.SetActive(true);
                MenuVariables.LogoLightAnimations[(int)eTeamSelectLogoLights.RightLight].gameObject.SetActive(true);
                MenuVariables.LogoLightAnimations[(int)eTeamSelectLogoLights.CenterLight].gameObject.SetActive(false);
            }

            // Keeps OnGenericInput ignoring presses until OnAnimationFinished handles the Intro
            // clip.
            _introAnimFinished = false;

            if (isSideEnabled(eTeamSelectSide.Left))
            {
                MenuVariables.LeftGlyphContext.SetTeamSelectGlyphsActive(true);
                MenuVariables.Player1GamerTag.text = UILabelExtensions.ToUpperAndBold(UILocalization.kP1);
            }

            if (isSideEnabled(eTeamSelectSide.Right))
            {
                MenuVariables.RightGlyphContext.SetTeamSelectGlyphsActive(true);

                // Online modes label the right side as the second player. Every other context
                // labels it with the CPU name.
                if (_screenState == GameFlowContextMgr.ContextUid.eRankedModeContext || _screenState == GameFlowContextMgr.ContextUid.eFriendlyModeContext)
                {
                    MenuVariables.Player2GamerTag.text = UILabelExtensions.ToUpperAndBold(UILocalization.kP2);
                }
                else
                {
                    MenuVariables.Player2GamerTag.text = UILabelExtensions.ToUpperAndBold(UILocalization.kCPUName);
                }
                _menuVariables.RightPlayerIndicator.SetPlayerJoined(false);
            }

            UpdateRosterSizeLabel();
            UpdateInningsLabel();

            // Routes clip ends into OnAnimationFinished. The Intro clip there starts player
            // initialization and input, Outro marks the exit, and Unfocus can trigger the outro.
            MenuVariables.OnAnimationFinished += OnAnimationFinished;

            // Each enabled side is centered on the team that GameSetup holds for it and tinted in
            // that team's colors. A team with no renderer in that side's list is skipped silently.
            InitTeamPanel(eTeamSelectSide.Left);
            InitTeamPanel(eTeamSelectSide.Right);

            // The single-panel controller is loaded when either side is disabled, and the
            // two-panel controller when both are present. Only the first animation controller is
            // swapped.
            if (!isSideEnabled(eTeamSelectSide.Left) || !isSideEnabled(eTeamSelectSide.Right))
            {
                _menuVariables.VsLogoWithLensFlare.SetActive(false);
                _menuVariables.AnimationControllers[0].runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(kSinglePlayerController);
            }
            else
            {
                _menuVariables.AnimationControllers[0].runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(kMultiPlayerController);
            }
            

            // Fresh uniform maps on every Setup. EnableUniformSelect clears and fills these same
            // dictionaries, so they must exist before the first Action2 press.
            _leftUniformInfos = new Dictionary<GameObject, UniformSelectionData>();
            _rightUniformInfos = new Dictionary<GameObject, UniformSelectionData>();

            _isOutroAnimPlaying = false;
        }

        // Bridge from a UIScreen to a UIScreenView
        protected override void ResolveAssets()
        {
            // Binds the scene's TeamSelectionVariables component. Every later reference to
            // _menuVariables or MenuVariables depends on this having run.
            _menuVariables = uiObject.GetComponent<TeamSelectionVariables>();
        }

        /// <summary>
        /// Ignored while game options are open. On a press, an open uniform carousel is closed for
        /// both sides, which commits the centered uniform. Otherwise the screen backs out and the
        /// outro animation starts.
        /// </summary>
        private void OnBackInput(bool isDown, GameFramework.Device device)
        {
            if (_isGameOptionsOpen)
                return;

            if (isDown)
            {
                if (_isUniformSelectOpenP1)
                {
                    EnableUniformSelect(false, _teams[0].TeamData, eTeamSelectSide.Left, device);
                    EnableUniformSelect(false, _teams[1].TeamData, eTeamSelectSide.Right, device);
                    UISound.Play(UISound.SoundType.eBack, UISound.SoundEvent.eUnready, true);
                }
                else
                {
                    OnBackSelected(null, true);
                    PlayOutroAnimations();
                }
            }
        }

        /// <summary>
        /// Puts back the prompts saved when Action1 opened game options, then drops the saved
        /// copies so a second call has nothing left to restore.
        /// </summary>
        public void RestorePrompts()
        {
            ManagerSingleton<PromptsManager>.Instance.Set(_prevPrompts, true, _prevPromptStates);
            _prevPrompts = null;
            _prevPromptStates = null;
        }

        /// <summary>
        /// Presses are handled only on key down, after the Intro clip, while no multiplayer lock is
        /// set and while the pressing user is not mid-randomize. The device must also belong to one
        /// of the two players; any other device is ignored.
        /// </summary>
        private void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, GameFramework.Device device)
        {
            bool hasTeamSelection = (GetPlayingUserFromDevice(device) == PlayingUser.Player1 && _blockP1Input) ||
                          (GetPlayingUserFromDevice(device) == PlayingUser.Player2 && _blockP2Input);

            if (isDown && _introAnimFinished && !hasTeamSelection && !_multiplayerInputLock)
            {
                GameFramework.Device p1Device = GetPlayingUserDevice(PlayingUser.Player1);
                GameFramework.Device p2Device = GetPlayingUserDevice(PlayingUser.Player2);
                PlayerState curP1State = _playerState[(int)PlayingUser.Player1];

                bool isOwnerOfInput = (p1Device == device || p2Device == device);
                if (!isOwnerOfInput) return;

                switch (input)
                {
                    // Saves the current prompts for RestorePrompts and marks options open. That
                    // flag keeps OnBackInput silent until UpdateGameSetupLabels clears it.
                    case (UIFocusController.GenericInputs.Action1):
                        if (_isGameOptionsEnabled)
                        {
                            _prevPrompts = ManagerSingleton<PromptsManager>.Instance.GetCurrentScreenPrompts();
                            _isGameOptionsOpen = true;
                            DispatchEvent(UIEventID.eOpenGameOptions, device);
                        }
                        break;
                    case (UIFocusController.GenericInputs.Action2):
                        // Toggles the uniform carousels. If the P1 flag is clear, both sides open;
                        // otherwise both close, and closing stores each centered uniform as that
                        // team's selection.
                        if (_uniformSelectionAllowed)
                        {
                            if (!_isUniformSelectOpenP1)
                            {
                                _isUniformSelectOpenP1 = true;
                                EnableUniformSelect(_isUniformSelectOpenP1, _teams[0].TeamData, eTeamSelectSide.Left, device);

                                _isUniformSelectOpenP2 = true;
                                EnableUniformSelect(_isUniformSelectOpenP2, _teams[1].TeamData, eTeamSelectSide.Right, device);
                            }
                            else
                            {
                                EnableUniformSelect(false, _teams[0].TeamData, eTeamSelectSide.Left, device);
                                EnableUniformSelect(false, _teams[1].TeamData, eTeamSelectSide.Right, device);
                            }
                        }
                        break;
                    // Any open carousel is closed first so the centered uniform is committed. The
                    // next-step event is then dispatched with the primary device, whichever device
                    // pressed the button.
                    case (UIFocusController.GenericInputs.RightBumper):
                        if (_isUniformSelectOpenP1)
                        {
                            EnableUniformSelect(false, _teams[0].TeamData, eTeamSelectSide.Left, device);
                            EnableUniformSelect(false, _teams[1].TeamData, eTeamSelectSide.Right, device);
                        }
                        DispatchEvent(UIEventID.eMobileTeamSelectNextPressed, PrimaryDevice);
                        break;
                    case (UIFocusController.GenericInputs.LeftBumper):
                        // In friendly mode only the lobby creator may swap sides, while other
                        // modes always allow it. The left side is toggled when Player1 presses,
                        // Player2 is CPU, unassigned or the friendly remote device, and Player1 is
                        // not ready. Every other case toggles the right side.
                        if ((ManagerSingleton<GlobalData>.Instance.GameSetup.IsFriendlyLobbyCreator && _screenState == GameFlowContextMgr.ContextUid.eFriendlyModeContext) || _screenState != GameFlowContextMgr.ContextUid.eFriendlyModeContext)
                        {
                            if (GetPlayingUserFromDevice(device) == PlayingUser.Player1 && (p2Device == GameFramework.Device.Ai
                                                                                            || p2Device == GameFramework.Device.Invalid
                                                                                            || (p2Device == GameFramework.Device.LocalUserCount && _screenState == GameFlowContextMgr.ContextUid.eFriendlyModeContext))
                                                                                        && curP1State != PlayerState.eReady)
                            {
                                // Swap away and home on key down ONLY if the pad pressing the button belongs to player 1.
                                ToggleTeamSides(device, eTeamSelectSide.Left);
                            }
                            else
                            {
                                ToggleTeamSides(device, eTeamSelectSide.Right);
                            }
                        }
                        break;
                }
            }
        }

        public void Execute()
        {
        }

        /// <summary>
        /// Moves the uniform carousel by dir entries with wrap-around. With 4 entries, the centered
        /// one at index 3 and dir +1, the result is 4, which wraps to 0. If the centered object is
        /// not found, FindIndex gives -1, so +1 lands on 0 and -1 wraps to the last entry.
        /// </summary>
        public void ChangeUniform(eTeamSelectSide side, int dir)
        {
            List<List<GameObject>> navList;

            if (side == eTeamSelectSide.Left)
            {
                navList = _leftUniformNav;
            }
            else
            {
                navList = _rightUniformNav;
            }

            UICenterOnChild scrollView = _menuVariables.SideUniScrollViews[(int)side].gameObject.GetComponent<UICenterOnChild>();
            GameObject currentFocus = scrollView.centeredObject;
            int index = navList.FindIndex(
            delegate (List<GameObject> x)
            {
                return x[0] == currentFocus;
            }
            );

            int newIndex = index + dir;
            if (newIndex >= navList.Count)
            {
                newIndex = 0;
            }
            else if (newIndex < 0)
            {
                newIndex = navList.Count - 1;
            }

            GameObject newFocus = (GameObject)navList[newIndex][0];

            scrollView.CenterOn(newFocus.transform);
        }

        /// <summary>
        /// The current team's renderer is found from the team stored in the side's slot, and its
        /// position in Renderers is the starting index. With 30 renderers, index 0 and dir -1, the
        /// result is -1, which wraps to 29. Centering the new renderer is what changes the
        /// selection.
        /// </summary>
        public void ChangeTeam(eTeamSelectSide side, int dir) // Changes teams on a certain side by a particular dir.
        {
            // Find what the current focus is (what team is currently centered).
            GameObject currentFocus = GetRendererFromTeam(_teams[(int)side].TeamData.Team, side);
            int teamCount = _scrollLists[(int)side].Renderers.IndexOf(
                     _scrollLists[(int)side].Renderers.Find(
                     delegate (UIRenderer<Game.TeamData> x)
                     {
                         return x.gameObject == currentFocus;
                     })
                 );

            int newTeam = teamCount + dir;

            if (newTeam >= _scrollLists[(int)side].Renderers.Count)
            {
                newTeam = 0;
            }
            else if (newTeam < 0)
            {
                newTeam = _scrollLists[(int)side].Renderers.Count - 1;
            }

            GameObject newFocus = (GameObject)_scrollLists[(int)side].Renderers[newTeam].gameObject;
            MenuVariables.SideScrollViews[(int)side].gameObject.GetComponent<UICenterOnChild>().CenterOn(newFocus.transform);
        }

        private IEnumerator RandomizeTeam(PlayingUser playingUser, GameFramework.Device device, eTeamSelectSide side)
        {
            // Random.Range with int arguments excludes the upper bound, so the cast team value
            // lies in 0 to maxRange minus one.
            int maxRange = _screenState == GameFlowContextMgr.ContextUid.eExhibitionModeContext ? 32 : 30;

            // Now grab a random team.
            eTeam randomTeam = (eTeam) Random.Range(0, maxRange);
            // A drawn team with no renderer on this side falls back to a uniformly random renderer
            // from the list. If the list is empty, nothing is centered.
            GameObject newFocus = GetRendererFromTeam(randomTeam, side);
            if (newFocus == null && _scrollLists[(int)side].Renderers.Count > 0)
            {
                newFocus = _scrollLists[(int)side].Renderers[Random.Range(0, _scrollLists[(int)side].Renderers.Count)].gameObject;
            }

            // Set the new team to focus.
            if (newFocus != null)
            {
                MenuVariables.SideScrollViews[(int)side].GetComponent<UICenterOnChild>().CenterOn(newFocus.transform);
            }

            // Unblocks input for both players once the new team is centered. The coroutine ends on
            // its first step without yielding a frame.
            _blockP1Input = false;
            _blockP2Input = false;

            yield break;
        }

        /// <summary>
        /// Fits a parabola with its minimum at the middle of maxDiff. slope is (kMax − kMin) /
        /// mid², so the result is kMax at both ends and kMin at mid. For maxDiff 10, mid is 5 and
        /// slope is 0.08/25 = 0.0032. curDiff 0 gives 0.1, curDiff 2 gives 0.0032·9 + 0.02 =
        /// 0.0488, and curDiff 5 gives 0.02. Values outside 0..maxDiff are clamped to kMax.
        /// </summary>
        private float GetRollTimeStep(float maxDiff, float curDiff)
        {
            float rangeMid = maxDiff / 2;
            float slope = (kMaxTimeToRoll - kMinTimeToRoll) / (-1.0f * rangeMid * (-1.0f * rangeMid));
            float datPoint = slope * (curDiff - rangeMid) * (curDiff - rangeMid) + kMinTimeToRoll;

            if (datPoint >= kMaxTimeToRoll)
            {
                datPoint = kMaxTimeToRoll;
            }
            else if (datPoint <= kMinTimeToRoll)
            {
                datPoint = kMinTimeToRoll;
            }

            return datPoint;
        }

        /// <summary>
        /// Only Home and Away are handled; any other TeamSide value leaves both assignments
        /// unchanged.
        /// </summary>
        public void SetTeamSidePlayingUser(TeamSide teamSide, PlayingUser playingUser)
        {
            switch (teamSide)
            {
                case TeamSide.Home:
                    _homeTeam = playingUser;
                    break;
                case TeamSide.Away:
                    _awayTeam = playingUser;
                    break;
            }
        }

        /// <summary>
        /// Returns PlayingUser.Invalid for any TeamSide other than Home or Away.
        /// </summary>
        public PlayingUser GetPlayingUserForTeamSide(TeamSide teamSide)
        {
            switch (teamSide)
            {
                case TeamSide.Home:
                    return _homeTeam;
                case TeamSide.Away:
                    return _awayTeam;
                default:
                    return PlayingUser.Invalid;
            }
        }

        /// <summary>
        /// When the context forbids random picks, the error sound plays instead. Otherwise a side
        /// already randomizing is ignored. The coroutine is started on the SimulationDataManager
        /// singleton because this view is not itself a MonoBehaviour.
        /// </summary>
        public void Randomize(GameFramework.Device device, eTeamSelectSide side)
        {
            if (_canUserSelectRandom)
            {
                if (side == eTeamSelectSide.Left)
                {
                    if (!_blockP1Input)
                    {
                        _blockP1Input = true;
                        ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(RandomizeTeam(PlayingUser.Player1, device, eTeamSelectSide.Left));
                    }
                }
                else if (side == eTeamSelectSide.Right)
                {
                    if (!_blockP2Input)
                    {
                        _blockP2Input = true;
                        ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(RandomizeTeam(PlayingUser.Player2, device, eTeamSelectSide.Right));
                    }
                }
            }
            else
            {
                UISound.Play(UISound.SoundType.eError, UISound.SoundEvent.eGeneric, true);
            }
        }

        /// <summary>
        /// Swaps home and away only. Unlike ToggleTeamSides, it skips the lock check, glyph
        /// animation, sound, network message and uniform correction.
        /// </summary>
        public void ToggleTeamSideMobile()
        {
            Utilities.Swap<PlayingUser>(ref _awayTeam, ref _homeTeam);
        }

        /// <summary>
        /// Does nothing when the context has locked the sides. Otherwise it swaps the users, flips
        /// both glyph contexts and waits for their animation. It then tells the other machine
        /// whether Player1 is now home and adjusts default uniforms to match the new sides.
        /// </summary>
        public void ToggleTeamSides(GameFramework.Device device, eTeamSelectSide side)
        {
            if (_sideSelectionIsLockedIn)
                return;

            bool isLeftUser = side == eTeamSelectSide.Left;

            UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eSwapHome, true);

            // This actually does the SWAP for the TeamSide
            Utilities.Swap<PlayingUser>(ref _awayTeam, ref _homeTeam);

            MenuVariables.LeftGlyphContext.ToggleSide(isLeftUser);
            MenuVariables.RightGlyphContext.ToggleSide(!isLeftUser);
            ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(WaitForToggle(device));

            // The pair of values matches the parameters of _SetFriendOpponentTeamSideChange.
            // Passing false for the second value marks this as a change rather than the initial
            // call, so the receiver does not reset its uniform.
            ManagerSingleton<MultiplayerManager>.Instance.SendRPC("RPC_TeamSelection_SetFriendOpponentTeamSideChange", RPCMode.Others, new object[] { _homeTeam == PlayingUser.Player1, false });
            
            // A non-All-Star team still wearing the uniform for its old side is moved to the
            // uniform for its new side. All-Star teams and custom picks such as alternates are
            // left alone. The TeamSide value doubles as the uniform index here.
            if (_teams[(int)_homeTeam].TeamData != null && !_teams[(int)_homeTeam].TeamData.IsAllStar && _teams[(int)_homeTeam].UniformSelectedIndex == (int)TeamSide.Away)
                _teams[(int)_homeTeam].UniformSelectedIndex = (int)TeamSide.Home;
            if (_teams[(int)_awayTeam].TeamData != null && !_teams[(int)_awayTeam].TeamData.IsAllStar && _teams[(int)_awayTeam].UniformSelectedIndex == (int)TeamSide.Home)
                _teams[(int)_awayTeam].UniformSelectedIndex = (int)TeamSide.Away;
        }

        public void ToggleSearch_RankedOpponent()
        {
            _menuVariables.MPStatusDisplay.SearchingFor_RankedOpponent();
        }

        public void EndSearch_RankedOpponent()
        {
            _menuVariables.MPStatusDisplay.StopSearchingFor_Opponent();
        }

        // Coroutines

        private IEnumerator WaitForToggle(GameFramework.Device device)
        {
            // Polls once per frame until neither glyph context is animating, then hands the device
            // to FinishProcessingDeviceInput.
            while (_menuVariables.LeftGlyphContext.IsAnimating || _menuVariables.RightGlyphContext.IsAnimating)
            {
                yield return null;
            }
            FinishProcessingDeviceInput(device);
        }

        public override void Destroy()
        {
            base.Destroy();
        }

        #endregion Public Methods

        #region UI Helpers

        /// <summary>
        /// Configures the screen for a game flow context. Each branch adds ButtonPrompt components
        /// to the variables object and sets the permission flags that input handlers read later.
        /// The branches also pick the left and right teams that InitTeamPanel will center on. The
        /// GameSetup team selection data is reset first, and the prompts are published once at the
        /// end.
        /// </summary>
        private void SetScreenState(GameFlowContextMgr.ContextUid state)
        {
            _screenState = state;
            string screenTitle = UILocalization.kSelectTeamLabel;
            ManagerSingleton<GlobalData>.Instance.GameSetup.ResetTeamSelectionData();

            List<ButtonPrompt> prompts = new List<ButtonPrompt>();
            switch (state)
            {
                case GameFlowContextMgr.ContextUid.eExhibitionModeContext:
                    prompts.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eB_Button, UILocalization.kPromptBack));
                    prompts.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eX_Button, UILocalization.kPromptGameOptions));
                    prompts.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eY_Button, UILocalization.kPromptUniform));
                    _canUserSelectRandom = true;
                    prompts.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eRB_Button, UILocalization.kTeamSelectionNext));
                    _menuVariables.LeftGlyphContext.HideHomeAndAwayArrows();
                    _menuVariables.RightGlyphContext.HideHomeAndAwayArrows();

                    // Swipe handlers are attached only in exhibition mode. Hide detaches them
                    // unconditionally, which is harmless for the other contexts.
                    for (int i = 0; i < 2; i++)
                    {
                        _menuVariables.SideSwipeMonitors[i].OnSwipeStarted += OnSwipeStarted;
                        _menuVariables.SideSwipeMonitors[i].OnSwipeEnded += OnSwipeEnded;
                    }

                    // Exihibition2.0 Blackboard
                    if (BlackboardData.ShouldUse)
                    {
                        // Blackboard data supplies both teams and both uniform indices. If the
                        // left side should start at home, the swap goes through ToggleTeamSides,
                        // so it also plays the swap sound and sends the side-change message.
                        // Without blackboard data, only the left team is set from the user's
                        // favorite.
                        ManagerSingleton<GlobalData>.Instance.GameSetup.TeamSelectLeftTeam = BlackboardData.Teams[0];
                        ManagerSingleton<GlobalData>.Instance.GameSetup.TeamSelectRightTeam = BlackboardData.Teams[1];

                        _teams[0].UniformSelectedIndex = BlackboardData.UniformIndices[0];
                        _teams[1].UniformSelectedIndex = BlackboardData.UniformIndices[1];

                        if (BlackboardData.IsLeftSideHome)
                            ToggleTeamSides(GetPlayingUserDevice(PlayingUser.Player1), eTeamSelectSide.Left);
                    }
                    else
                    {
                        ManagerSingleton<GlobalData>.Instance.GameSetup.TeamSelectLeftTeam = ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.FavoriteTeam;
                        _teams[0].UniformSelectedIndex = (int)TeamSide.Away;
                        _teams[1].UniformSelectedIndex = (int)TeamSide.Home;
                    }
                    break;
                // New franchise and standalone postseason lock the sides, forbid uniform changes
                // and game options, and still allow random picks.
                case GameFlowContextMgr.ContextUid.eNewFranchiseContext:
                case GameFlowContextMgr.ContextUid.eStandAlonePostSeasonModeContext:
                    prompts.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eB_Button, UILocalization.kPromptBack));
                    prompts.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eRB_Button, UILocalization.kTeamSelectionNext));

                    _menuVariables.LeftGlyphContext.HideHomeAndAwayBox();
                    _menuVariables.LeftGlyphContext.HideHomeAndAwayArrows();
                    _menuVariables.RightGlyphContext.HideHomeAndAwayBox();
                    _menuVariables.RightGlyphContext.HideHomeAndAwayArrows();
                    _menuVariables.RightGlyphContext.HideTeamSelectArrows();
                    _sideSelectionIsLockedIn = true;
                    _uniformSelectionAllowed = false;
                    _canUserSelectRandom = true;
                    _isGameOptionsEnabled = false;
                    break;
                // Display contexts fix both teams from the active season and hide every navigation
                // arrow. The sides cannot be swapped and random picks are disabled, but uniform
                // selection stays allowed for the left side.
                case GameFlowContextMgr.ContextUid.eFranchiseTeamSelectDisplayContext:
                case GameFlowContextMgr.ContextUid.eStandAlonePostSeasonSelectDisplayContext:
                    prompts.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eB_Button, UILocalization.kPromptBack));
                    prompts.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eX_Button, UILocalization.kPromptGameOptions));
                    prompts.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eY_Button, UILocalization.kPromptUniform));
                    prompts.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eRB_Button, UILocalization.kTeamSelectionNext));
                    
                    _menuVariables.LeftGlyphContext.DisableHomeAwayButton();
                    _menuVariables.LeftGlyphContext.HideRandomizeButton();
                    _menuVariables.RightGlyphContext.DisableHomeAwayButton();
                    _menuVariables.RightGlyphContext.HideRandomizeButton();
                    screenTitle = UILocalization.kSetupGameLabel;
                    _menuVariables.LeftGlyphContext.HideHomeAndAwayArrows();
                    _menuVariables.LeftGlyphContext.HideTeamSelectArrows();
                    _menuVariables.RightGlyphContext.HideHomeAndAwayArrows();
                    _menuVariables.RightGlyphContext.HideTeamSelectArrows();

                    ISeason season = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason;
                    
                    // The user's side and the computer team's side are derived by comparing each
                    // team with the season's home team. The right team is placed at home only when
                    // it is the season's home team.
                    TeamSide userSide = (season.CurrentUserTeam == season.HomeTeam ? TeamSide.Home : TeamSide.Away);
                    MenuVariables.LeftGlyphContext.TeamSide = userSide;
                    MenuVariables.RightGlyphContext.TeamSide = season.CompTeam == season.HomeTeam ? TeamSide.Home : TeamSide.Away;

                    _sideSelectionIsLockedIn = true;
                    _canUserSelectRandom = false;

                    ManagerSingleton<GlobalData>.Instance.GameSetup.TeamSelectLeftTeam = season.CurrentUserTeam;
                    ManagerSingleton<GlobalData>.Instance.GameSetup.TeamSelectRightTeam = season.CompTeam;

                    // pick the default depending on if user is AllStar or not
                    _teams[(int)eTeamSelectSide.Left].UniformSelectedIndex = (int)(eTeamExtension.IsAllStar(season.CurrentUserTeam) ? TeamSide.Home : userSide);
                    break;
                // Ranked mode locks the sides and disables uniform changes and game options. The
                // left team starts as the user's favorite, and the right side is filled later when
                // an opponent is found.
                case GameFlowContextMgr.ContextUid.eRankedModeContext:
                    prompts.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eB_Button, UILocalization.kPromptBack));
                    prompts.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eA_Button, UILocalization.kPromptReady));
                    prompts.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eRB_Button, UILocalization.kTeamSelectionNext));

                    _menuVariables.LeftGlyphContext.HideHomeAndAwayBox();
                    _menuVariables.LeftGlyphContext.HideHomeAndAwayArrows();
                    _menuVariables.RightGlyphContext.HideHomeAndAwayBox();
                    _menuVariables.RightGlyphContext.HideHomeAndAwayArrows();
                    _menuVariables.RightGlyphContext.HideTeamSelectArrows();
                
                    _sideSelectionIsLockedIn = true;
                    _uniformSelectionAllowed = false;
                    _canUserSelectRandom = true;
                    _isGameOptionsEnabled = false;
                    
                    ManagerSingleton<GlobalData>.Instance.GameSetup.TeamSelectLeftTeam = ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.FavoriteTeam;
                    
                    _menuVariables.LeftGlyphContext.SetMultiplayerGlyphsActive(GetPlayingUserDevice(PlayingUser.Player1));

                    break;
                // Friendly mode gives game options only to the lobby creator. The creator starts
                // in the away uniform on the left and home on the right; a joining player starts
                // the other way round. The opponent search display starts here.
                case GameFlowContextMgr.ContextUid.eFriendlyModeContext:
                    prompts.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eA_Button, UILocalization.kPromptReady));
                    prompts.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eB_Button, UILocalization.kPromptBack));
                    

                    if (ManagerSingleton<GlobalData>.Instance.GameSetup.IsFriendlyLobbyCreator)
                    {
                        prompts.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eX_Button, UILocalization.kPromptGameOptions));
                    }

                    prompts.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eY_Button, UILocalization.kPromptUniform));
                    prompts.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eRB_Button, UILocalization.kTeamSelectionNext));

                    _menuVariables.LeftGlyphContext.HideHomeAndAwayArrows();
                    _menuVariables.RightGlyphContext.HideHomeAndAwayArrows();
                    
                    if (!ManagerSingleton<GlobalData>.Instance.GameSetup.IsFriendlyLobbyCreator)
                    {
                        _menuVariables.LeftGlyphContext.HideHomeAndAwayArrows();
                        _teams[0].UniformSelectedIndex = (int)TeamSide.Home;
                        _teams[1].UniformSelectedIndex = (int)TeamSide.Away;
                    }
                    else
                    {
                        _teams[0].UniformSelectedIndex = (int)TeamSide.Away;
                        _teams[1].UniformSelectedIndex = (int)TeamSide.Home;
                    }

                    _menuVariables.RightGlyphContext.HideHomeAndAwayArrows();
                    _menuVariables.RightGlyphContext.HideTeamSelectArrows();

                    _uniformSelectionAllowed = true;
                    _canUserSelectRandom = true;
                    _isGameOptionsEnabled = ManagerSingleton<GlobalData>.Instance.GameSetup.IsFriendlyLobbyCreator;
                    
                    ManagerSingleton<GlobalData>.Instance.GameSetup.TeamSelectLeftTeam = ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.FavoriteTeam;
                    
                    _menuVariables.LeftGlyphContext.SetMultiplayerGlyphsActive(GetPlayingUserDevice(PlayingUser.Player1));
                    
                    _menuVariables.MPStatusDisplay.SearchingFor_FriendlyOpponent();
                    break;
                // Unlisted contexts get only select and back prompts and keep every flag at its
                // current value.
                default:
                    prompts.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eA_Button, UILocalization.kPromptSelect));
                    prompts.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eB_Button, UILocalization.kPromptBack));
                    break;
            }

            _menuVariables.title.text = screenTitle;

            ManagerSingleton<PromptsManager>.Instance.Set(prompts, true, null);
        }

        /// <summary>
        /// The full label is used only when the roster size equals kDefaultTeamSize, and the size
        /// itself is appended. A roster of 25 shows the full label followed by 25, and 16 shows the
        /// classic label followed by 16.
        /// </summary>
        private void UpdateRosterSizeLabel()
        {
            string rosterLabel = UILocalization.kClassicLabel;

            if (ManagerSingleton<GlobalData>.Instance.RosterSize == kDefaultTeamSize)
            {
                rosterLabel = UILocalization.kFullLabel;
            }

            MenuVariables.RosterSize.text = string.Format("{0} {1}", rosterLabel, ManagerSingleton<GlobalData>.Instance.RosterSize);
        }

        /// <summary>
        /// Franchise and postseason games always show kDefaultInningCount, whatever NbInnings
        /// holds. The singular inning label is used only for exactly one inning; every other count,
        /// including 0, takes the plural.
        /// </summary>
        private void UpdateInningsLabel()
        {
            int inningCount = ManagerSingleton<GlobalData>.Instance.GameSetup.NbInnings;

            switch (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode)
            {
                case eGameMode.Franchise:
                case eGameMode.Postseason:
                    inningCount = kDefaultInningCount;
                    break;
                default:
                    inningCount = ManagerSingleton<GlobalData>.Instance.GameSetup.NbInnings;
                    break;
            }

            string inningLabel = (inningCount == 1 ? UILocalization.kInning : UILocalization.kInnings);

            MenuVariables.GameLength.text = string.Format("{0} {1}", inningCount, inningLabel);
        }

        /// <summary>
        /// Refreshes both labels after game options change, clears the open flag that Action1 set,
        /// and registers input again.
        /// </summary>
        public void UpdateGameSetupLabels()
        {
            UpdateRosterSizeLabel();
            UpdateInningsLabel();
            _isGameOptionsOpen = false;
            ActivateInputs();
        }

        /// <summary>
        /// Builds one side's team list and its lookups. The side's device is fixed here, Left as
        /// UnityInputDevice1 and Right as Ai, which overrides the device given to Setup. The
        /// centering callback wired here is what stores the chosen team whenever the list settles
        /// on a renderer.
        /// </summary>
        private void SetTeamMenuSideDB(eTeamSelectSide side, List<TeamData> teamDataList, GameObject teamPanel)
        {
            int iSide = (int)side;
            PlayingUser playingUser;
            GameFramework.Device playingDevice;

            if (side == eTeamSelectSide.Left)
            {
                playingUser = PlayingUser.Player1;
                playingDevice = GameFramework.Device.UnityInputDevice1;
            }
            else
            {
                playingUser = PlayingUser.Player2;
                playingDevice = GameFramework.Device.Ai;
            }

            SetPlayingUserDevice(playingUser, playingDevice);

            // Only these touch-enabled contexts give each team renderer an active collider and
            // turn on the side's swipe monitor. The side press zone collider is disabled in both
            // cases.
            bool enablePressZone = _screenState == GameFlowContextMgr.ContextUid.eExhibitionModeContext ||
                                   _screenState == GameFlowContextMgr.ContextUid.eRankedModeContext ||
                                   _screenState == GameFlowContextMgr.ContextUid.eFriendlyModeContext ||
                                   _screenState == GameFlowContextMgr.ContextUid.eStandAlonePostSeasonModeContext ||
                                   _screenState == GameFlowContextMgr.ContextUid.eNewFranchiseContext;

            _scrollLists[(int)side] = new UIScrollList<TeamData>(teamPanel, _menuVariables.TeamSelectionRenderer, teamDataList.Count, kButtonDelta, false);
            _scrollLists[(int)side].SetData(teamDataList);
            _teamNavs[iSide] = new List<List<GameObject>>();
            _teamInfos[iSide] = new Dictionary<GameObject, TeamData>();

            for (int i = 0; i < teamDataList.Count; i++)
            {
                GameObject prefab = _scrollLists[(int)side].Renderers[i].gameObject;
                if (!enablePressZone)
                {
                    prefab.GetComponent<BoxCollider>().enabled = false;
                    MenuVariables.SidePressZones[(int)side].GetComponent<BoxCollider>().enabled = false;
                }
                else
                {
                    prefab.GetComponent<BoxCollider>().enabled = true;
                    MenuVariables.SidePressZones[(int)side].GetComponent<BoxCollider>().enabled = false;
                    MenuVariables.SideSwipeMonitors[(int)side].enabled = true;
                }

                TeamSelectRenderer teamRenderer = prefab.GetComponent<TeamSelectRenderer>();
                teamRenderer.SetData(teamDataList[i]);
                teamRenderer.SetTeamTexture();

                // Each renderer gets its own single-element nav entry and a map entry linking it
                // to its TeamData. GetRendererFromTeam and the centering callback depend on this
                // map.
                _teamNavs[iSide].Add(new List<GameObject>() { prefab });
                _teamInfos[iSide].Add(prefab, teamDataList[i]);
            }

            // The grid is repositioned and the wrap content re-sorted after all renderers exist.
            // The side's named layer is applied to the scroll view's own object.
            MenuVariables.SideScrollViews[(int)side].enabled = true;
            MenuVariables.SideScrollViews[(int)side].gameObject.layer = LayerMask.NameToLayer(_sideLayerData[(int)side]);
            MenuVariables.SideScrollViews[(int)side].gameObject.GetComponent<UIGrid>().Reposition();
            MenuVariables.SideScrollViews[(int)side].gameObject.GetComponent<UIWrapContent>().SortBasedOnScrollMovement();

            // normally callback dispatches an event. just store variables locally instead.
            MenuVariables.SideScrollViews[(int)side].gameObject.GetComponent<UICenterOnChild>().onCenter = delegate (GameObject teamCentered)
            {
                // Runs whenever this side's scroll view settles on a renderer. It tints the panel
                // and its animated bars in the team's colors, stores the centered team in the
                // player's slot and notifies that slot of the change. It then dispatches an item
                // selection event with the player's device, plays a highlight sound and updates
                // the name labels.
                TeamSelectRenderer visuals = teamCentered.GetComponent<TeamSelectRenderer>();
                if (visuals != null)
                {
                    _menuVariables.TeamPanelVariables[side].BackgroundTexture.color = ManagerSingleton<SimulationDataManager>.Instance.TeamColors.TeamColors[(int)visuals.Data.Team].PrimaryColor;

                    //do all child of the bar, we know what the active state is there so no need for that
                    foreach (UITexture barTex in _menuVariables.TeamPanelVariables[side].AnimatedVerticalBarContainer.GetComponentsInChildren<UITexture>())
                    {
                        barTex.color = ManagerSingleton<SimulationDataManager>.Instance.TeamColors.TeamColors[(int)visuals.Data.Team].Tint1Color;
                    }

                    // The slot object is read before its TeamData is replaced, and that same
                    // object is what the dispatched event carries.
                    TeamSelectionData data = _teams[(int)playingUser];
                    Dictionary<GameObject, TeamData> teamInfo = _teamInfos[(int)side];

                    _teams[(int)playingUser].TeamData = teamInfo[teamCentered];
                    _teams[(int)playingUser].HandleTeamDataChanged();
                    Game.EventData.ItemSelectionData eventData = new Game.EventData.ItemSelectionData(playingDevice, data);
                    DispatchEvent(UIEventID.eItemSelection, eventData);

                    UISound.Play(UISound.SoundType.eHighlight, UISound.SoundEvent.eGeneric, true);

                    SetFocusedVisuals(side, visuals.Data, visuals.Data.Id);
                }
            };

            // The select button stores the Id of the centered uniform in the side's slot and
            // relabels the button as equipped. The left and right uniform maps are chosen by side.
            EventDelegate.Add(
                MenuVariables.SideUniformSelectButtons[(int)side].onClick,
                () =>
                {
                    GameObject uniformObject = MenuVariables.SideUniScrollViews[(int)side].GetComponent<UICenterOnChild>().centeredObject;
                    if ((int)side == 0)
                    {
                        _teams[(int)side].UniformSelectedIndex = _leftUniformInfos[uniformObject].Id;
                        _menuVariables.LeftGlyphContext.SetSelectLabel(UILocalization.kEquipped);
                    }
                    else
                    {
                        _teams[(int)side].UniformSelectedIndex = _rightUniformInfos[uniformObject].Id;
                        _menuVariables.RightGlyphContext.SetSelectLabel(UILocalization.kEquipped);
                    }
                },
                false
             );

            // This is fixing the issue of the momentum still slightly moving the center Object after releasing the finger
            MenuVariables.SideScrollViews[(int)side].onDragStarted = delegate ()
            {
                ((UICenterOnChild)MenuVariables.SideScrollViews[(int)side].GetComponent("UICenterOnChild")).enabled = false;
            };

            // Dragging turns centering off so the list can move freely. Once momentum movement is
            // reported, centering is turned back on two frames later by WaitForCenterEnabled.
            MenuVariables.SideScrollViews[(int)side].onMomentumMove = delegate ()
            {
                MenuVariables.StartCoroutine(WaitForCenterEnabled(side));
            };
        }

        /// <summary>
        /// Waits for the end of two frames before re-enabling centering on the team scroll view.
        /// WaitForUniCenterEnabled below does the same for the uniform carousel.
        /// </summary>
        private IEnumerator WaitForCenterEnabled(eTeamSelectSide side)
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            ((UICenterOnChild)MenuVariables.SideScrollViews[(int)side].GetComponent("UICenterOnChild")).enabled = true;
        }

        private IEnumerator WaitForUniCenterEnabled(eTeamSelectSide side)
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            ((UICenterOnChild)MenuVariables.SideUniScrollViews[(int)side].GetComponent("UICenterOnChild")).enabled = true;
        }

        /// <summary>
        /// Each side's monitor is matched by instance ID, and the swipe's starting y is remembered
        /// for that side. A monitor matching neither side is ignored.
        /// </summary>
        public void OnSwipeStarted(UISwipeMonitor mntr, int swipeId, Vector2 swipePos)
        {
            if (mntr.GetInstanceID() == _menuVariables.SideSwipeMonitors[0].GetInstanceID())
            {
                _sideSwipeCache[0] = swipePos.y;
            }
            else if (mntr.GetInstanceID() == _menuVariables.SideSwipeMonitors[1].GetInstanceID())
            {
                _sideSwipeCache[1] = swipePos.y;
            }
        }

        /// <summary>
        /// An end y above the start calls ScrollDown and an end y below it calls ScrollUp. Equal
        /// values do nothing. The cached start is then reset to 0.
        /// </summary>
        public void OnSwipeEnded(UISwipeMonitor mntr, int swipeId, Vector2 swipePos)
        {
            if (mntr.GetInstanceID() == _menuVariables.SideSwipeMonitors[0].GetInstanceID())
            {
                if (swipePos.y > _sideSwipeCache[0])
                {
                    _menuVariables.LeftGlyphContext.ScrollDown();
                }
                else if (swipePos.y < _sideSwipeCache[0])
                {
                    _menuVariables.LeftGlyphContext.ScrollUp();
                }
                _sideSwipeCache[0] = 0.0f;
            }
            else if (mntr.GetInstanceID() == _menuVariables.SideSwipeMonitors[1].GetInstanceID())
            {
                if (swipePos.y > _sideSwipeCache[1])
                {
                    _menuVariables.RightGlyphContext.ScrollDown();
                }
                else if (swipePos.y < _sideSwipeCache[1])
                {
                    _menuVariables.RightGlyphContext.ScrollUp();
                }
                _sideSwipeCache[1] = 0.0f;
            }
        }

        /// <summary>
        /// Opens or closes one side's uniform carousel. Opening spawns a renderer per uniform,
        /// starting at the currently selected one, and centers on it. Closing stores the centered
        /// uniform's Id, unloads textures, resets the scroll position and destroys the renderers.
        /// Closing runs only while the panel object is active.
        /// </summary>
        public void EnableUniformSelect(bool enabled, TeamData team, eTeamSelectSide side, GameFramework.Device device)
        {
            List<List<GameObject>> navList;

            if (side == eTeamSelectSide.Left)
            {
                navList = _leftUniformNav;
            }
            else
            {
                navList = _rightUniformNav;
            }

            GameObject uniformPanel;
            TeamSelectGlyphContext glyphContext = MenuVariables.LeftGlyphContext;
            Dictionary<GameObject, UniformSelectionData> uniformInfo;
            PlayingUser playingUser;

            if (side == eTeamSelectSide.Left)
            {
                uniformPanel = MenuVariables.LeftUniformSelect;
                glyphContext = MenuVariables.LeftGlyphContext;
                uniformInfo = _leftUniformInfos;
                playingUser = PlayingUser.Player1;
            }
            else
            {
                uniformPanel = MenuVariables.RightUniformSelect;
                glyphContext = MenuVariables.RightGlyphContext;
                uniformInfo = _rightUniformInfos;
                playingUser = PlayingUser.Player2;
            }

            List<UniformSelectionData> uniformSelectDataList = new List<UniformSelectionData>();

            if (enabled)
            {
                // Opening clears the old map and turns off both sides' press zone colliders so
                // taps go to the carousel.
                uniformInfo.Clear();
                
                for (int i = 0; i < 2; i++)
                {
                    MenuVariables.SidePressZones[i].GetComponent<BoxCollider>().enabled = false;
                }

                // The uniform list is rotated so the equipped uniform comes first. With 5 uniforms
                // and index 2 selected, the spawn order is 2, 3, 4, 0, 1. The count comes from
                // eUniformExtension.GetLength for All-Star or regular teams.
                int selectedUniformIndex = _teams[(int)playingUser].UniformSelectedIndex;

                for (int i = selectedUniformIndex; i < eUniformExtension.GetLength(_teams[(int)playingUser].TeamData.IsAllStar); i++)
                {
                    uniformSelectDataList.Add(GetUnifromDataFromId(i, team.Team));
                }

                for (int i = 0; i < selectedUniformIndex; i++)
                {
                    uniformSelectDataList.Add(GetUnifromDataFromId(i, team.Team));
                }

                for (int i = 0; i < uniformSelectDataList.Count; i++)
                {
                    GameObject prefabI = NGUITools.AddChild(MenuVariables.SideUniScrollViews[(int)side].gameObject, MenuVariables.UniformSelectionRenderer);
                    UniformSelectRenderer renderImp = prefabI.GetComponent<UniformSelectRenderer>();
                    renderImp.SetData(uniformSelectDataList[i]);
                    renderImp.SetUniformTexture(uniformSelectDataList[i].Uniform);

                    navList.Add(new List<GameObject>() { prefabI });
                    uniformInfo.Add(prefabI, uniformSelectDataList[i]);
                }

                // Child 0 is the first spawned renderer, which holds the equipped uniform because
                // of the rotation above. The carousel is centered on it.
                GameObject curUniformObject = MenuVariables.SideUniScrollViews[(int)side].transform.GetChild(0).gameObject;
                Dictionary<GameObject, UniformSelectionData> currentUniformInfo = GetUniformInfoFromSide(side);
                MenuVariables.SideUniScrollViews[(int)side].gameObject.GetComponent<UIGrid>().Reposition();
                MenuVariables.SideUniScrollViews[(int)side].gameObject.GetComponent<UIWrapContent>().SortBasedOnScrollMovement();

                // normally callback dispatches an event. just store variables locally instead.
                MenuVariables.SideUniScrollViews[(int)side].gameObject.GetComponent<UICenterOnChild>().onCenter = delegate (GameObject uniformCentered)
                {
                    UniformSelectRenderer visuals = uniformCentered.GetComponent<UniformSelectRenderer>();
                    if (visuals != null)
                    {
                        SetUniformFocusedVisuals(side, currentUniformInfo[uniformCentered], currentUniformInfo[uniformCentered].Id);
                        UISound.Play(UISound.SoundType.eHighlight, UISound.SoundEvent.eGeneric, true);
                    }
                };

                MenuVariables.SideUniScrollViews[(int)side].gameObject.GetComponent<UICenterOnChild>().CenterOn(curUniformObject.transform);

                SetUniformFocusedVisuals(side, uniformSelectDataList[0], uniformSelectDataList[0].Id);
                // This is fixing the issue of the momentum still slightly moving the center Object after releasing the finger
                MenuVariables.SideUniScrollViews[(int)side].onDragStarted = delegate ()
                {
                    ((UICenterOnChild)MenuVariables.SideUniScrollViews[(int)side].GetComponent("UICenterOnChild")).enabled = false;
                };

                MenuVariables.SideUniScrollViews[(int)side].onMomentumMove = delegate ()
                {
                    MenuVariables.StartCoroutine(WaitForUniCenterEnabled(side));
                };

                // Scrolling is enabled only when there is more than one uniform to choose from. In
                // the display contexts, the right carousel is always kept still.
                MenuVariables.SideUniScrollViews[(int)side].enabled = uniformSelectDataList.Count > 1;
                uniformPanel.GetComponent<UIPanel>().alpha = 1;
                if (_screenState == GameFlowContextMgr.ContextUid.eStandAlonePostSeasonSelectDisplayContext || _screenState == GameFlowContextMgr.ContextUid.eFranchiseTeamSelectDisplayContext)
                {
                    MenuVariables.SideUniScrollViews[1].enabled = false;
                }
            }
            else if (uniformPanel.activeSelf)
            {
                // The uniform centered at close time becomes the selection, stored in the slot for
                // this side.
                GameObject uniformObject = MenuVariables.SideUniScrollViews[(int)side].GetComponent<UICenterOnChild>().centeredObject;
                _teams[(int)side].UniformSelectedIndex = uniformInfo[uniformObject].Id;

                uniformPanel.GetComponent<UIPanel>().alpha = 0;

                if (navList != null)
                {
                    navList.Clear();
                }

                foreach (GameObject key in uniformInfo.Keys)
                {
                    UniformSelectRenderer renderImp = key.GetComponent<UniformSelectRenderer>();
                    if (renderImp != null)
                    {
                        renderImp.UnloadUniformTexture();
                    }
                }
                uniformInfo.Clear();

                // Stops the spring and moves the scroll view and its clip offset back to zero, so
                // the next open starts from the top.
                MenuVariables.SideUniScrollViews[(int)side].DisableSpring();
                MenuVariables.SideUniScrollViews[(int)side].gameObject.transform.localPosition = new Vector3(MenuVariables.SideUniScrollViews[(int)side].gameObject.transform.localPosition.x, 0, MenuVariables.SideUniScrollViews[(int)side].gameObject.transform.localPosition.z);
                MenuVariables.SideUniScrollViews[(int)side].GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);

                for (int i = 0; i < MenuVariables.SideUniScrollViews[(int)side].gameObject.transform.childCount; i++)
                {
                    MonoBehaviour.Destroy(MenuVariables.SideUniScrollViews[(int)side].gameObject.transform.GetChild(i).gameObject);
                }

                if (side == eTeamSelectSide.Left)
                {
                    _isUniformSelectOpenP1 = false;
                }
                else
                {
                    _isUniformSelectOpenP2 = false;

                }

                // In exhibition mode the other side's press zone collider is turned back on once
                // this carousel closes.
                if (_screenState == GameFlowContextMgr.ContextUid.eExhibitionModeContext)
                {
                    MenuVariables.SidePressZones[(int)eTeamSelectSideExtension.GetOtherSide(side)].GetComponent<BoxCollider>().enabled = true;
                }

                UISound.Play(UISound.SoundType.eBack, UISound.SoundEvent.eUnready, true);
            }
            // The uniform glyphs show only while the carousel is open. In the two display contexts
            // they show on the left side only.
            bool isUniformGlyphEnabled = (_screenState != GameFlowContextMgr.ContextUid.eStandAlonePostSeasonSelectDisplayContext && _screenState != GameFlowContextMgr.ContextUid.eFranchiseTeamSelectDisplayContext || (int)side == 0) && enabled;

            glyphContext.SetUniformSelectGylphsActive(isUniformGlyphEnabled);
        }

        /// <summary>
        /// All-Star teams always get their home uniform, whatever the id. Other teams map 0 to
        /// home, 1 to away, and 2 to 4 to the three alternate uniform entries in order. Any other
        /// id falls back to home.
        /// </summary>
        private UniformSelectionData GetUnifromDataFromId(int id, eTeam team)
        {
            if (eTeamExtension.IsAllStar(team))
            {
                switch (id)
                {
                    default:
                        return new UniformSelectionData(id, ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team).HomeUniform, UILocalization.kHomeUniformLabel);
                }
            }

            switch (id)
            {
                case 0:
                    return new UniformSelectionData(id, ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team).HomeUniform, UILocalization.kHomeUniformLabel);
                case 1:
                    return new UniformSelectionData(id, ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team).AwayUniform, UILocalization.kAwayUniformLabel);
                case 2:
                    return new UniformSelectionData(id, ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team).AlternateUniforms[0], UILocalization.kAlternateUniformLabel);
                case 3:
                    return new UniformSelectionData(id, ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team).AlternateUniforms[1], UILocalization.kAlternate02UniformLabel); 
                case 4:
                    return new UniformSelectionData(id, ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team).AlternateUniforms[2], UILocalization.kRetroUniformLabel);
                default:
                    return new UniformSelectionData(id, ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team).HomeUniform, UILocalization.kHomeUniformLabel);
            }
        }

        /// <summary>
        /// In friendly mode this sends the ready-to-sync message to the other machine. It always
        /// marks setup as finished.
        /// </summary>
        private void InitializePlayers(object obj)
        {
            if (_screenState == GameFlowContextMgr.ContextUid.eFriendlyModeContext)
                ManagerSingleton<MultiplayerManager>.Instance.SendRPC("RPC_TeamSelection_ReadyToSync_Remote", RPCMode.Others, new object[] { });

            _setupFinished = true;
        }

        /// <summary>
        /// Sends the online synced message to the other machine.
        /// </summary>
        public void DoOnlineSync()
        {
            ManagerSingleton<MultiplayerManager>.Instance.SendRPC("RPC_TeamSelection_OnlineSynced", RPCMode.Others, new object[] { });
        }

        private void OnOnlineSynced(object obj)
        {
            DispatchEvent(UIEventID.eOnlineRostersSynced, this);
        }

        /// <summary>
        /// A user's device is stored in that user's team slot, so _teams must have been built by
        /// Reset before either accessor is used.
        /// </summary>
        public GameFramework.Device GetPlayingUserDevice(PlayingUser playingUser)
        {
            return _teams[(int)playingUser].Device;
        }

        private void SetPlayingUserDevice(PlayingUser playingUser, GameFramework.Device device)
        {
            _teams[(int)playingUser].Device = device;
        }

        /// <summary>
        /// Every side other than Left maps to Player2.
        /// </summary>
        private PlayingUser GetPlayingUserFromSide(eTeamSelectSide side)
        {
            switch (side)
            {
                case eTeamSelectSide.Left:
                    return PlayingUser.Player1;
                default:
                    return PlayingUser.Player2;
            }
        }

        private Dictionary<GameObject, UniformSelectionData> GetUniformInfoFromSide(eTeamSelectSide side)
        {
            if (side == eTeamSelectSide.Left)
            {
                return _leftUniformInfos;
            }
            else
            {
                return _rightUniformInfos;
            }
        }

        /// <summary>
        /// Linear scan of the side's renderer map. It returns the first renderer whose team
        /// matches, or null if none does.
        /// </summary>
        private GameObject GetRendererFromTeam(eTeam team, eTeamSelectSide side)
        {
            Dictionary<GameObject, TeamData> teamSelectInfo = _teamInfos[(int)side];
            foreach (KeyValuePair<GameObject, TeamData> entry in teamSelectInfo)
            {
                if (entry.Value.Team == team)
                {
                    return entry.Key;
                }
            }

            return null;
        }

        /// <summary>
        /// Same scan over the side's uniform map, matching by uniform Id; null when nothing matches
        /// or the carousel is closed.
        /// </summary>
        private GameObject GetUniformRendererFromId(int id, eTeamSelectSide side)
        {
            Dictionary<GameObject, UniformSelectionData> uniformInfo = GetUniformInfoFromSide(side);
            foreach (KeyValuePair<GameObject, UniformSelectionData> entry in uniformInfo)
            {
                if (entry.Value.Id == id)
                {
                    return entry.Key;
                }
            }

            return null;
        }

        /// <summary>
        /// Normally returns the first player using the device. If Player1 owns the device but is
        /// already ready, the search goes on to Player2, and an Ai device also resolves to Player2
        /// once Player1 uses Ai. So with both on Ai and Player1 ready, input goes to Player2. With
        /// no match at all, the result is Invalid.
        /// </summary>
        public PlayingUser GetPlayingUserFromDevice(GameFramework.Device device)
        {
            PlayingUser playingUser = PlayingUser.Invalid;

            for (PlayingUser p = PlayingUser.Player1; p <= PlayingUser.Player2; ++p)
            {
                if (GetPlayingUserDevice(p) == device)
                {
                    playingUser = p;
                    if (playingUser != PlayingUser.Player1 || _playerState[0] != PlayerState.eReady)
                    {
                        break;
                    }
                }
                else if (device == GameFramework.Device.Ai && GetPlayingUserDevice(PlayingUser.Player1) == device)
                {
                    playingUser = p;
                    break;
                }
            }

            return playingUser;
        }

        public void FinishProcessingDeviceInput(GameFramework.Device device)
        {
        }



        /// <summary>
        /// Shows the centered team's name and city in upper case on the matching side.
        /// </summary>
        private void SetFocusedVisuals(eTeamSelectSide side, TeamData teamData, int index)
        {
            if (side == eTeamSelectSide.Left)
            {
                _menuVariables.LeftTeamName.text = teamData.TeamName.ToUpper();
                _menuVariables.LeftTeamLoc.text = teamData.TeamCity.ToUpper();
            }
            else
            {
                _menuVariables.RightTeamName.text = teamData.TeamName.ToUpper();
                _menuVariables.RightTeamLoc.text = teamData.TeamCity.ToUpper();
            }
        }

        /// <summary>
        /// Shows the uniform's label and marks it as equipped when its Id equals the selection
        /// stored for this side. Otherwise the button offers select.
        /// </summary>
        private void SetUniformFocusedVisuals(eTeamSelectSide side, UniformSelectionData uniformData, int index)
        {
            TeamSelectGlyphContext glyphContext;

            if (side == eTeamSelectSide.Left)
            {
                glyphContext = MenuVariables.LeftGlyphContext;
            }
            else
            {
                glyphContext = MenuVariables.RightGlyphContext;
            }
            glyphContext.SetUniformLabel(uniformData.Label);

            string prompt = string.Empty;

            if (index == _teams[(int)side].UniformSelectedIndex)
            {
                prompt = UILocalization.kEquipped;
            }
            else
            {
                prompt = UILocalization.kPromptSelect;
            }

            glyphContext.SetSelectLabel(prompt);
        }

        /// <summary>
        /// Disabled sides and teams missing from the side's list are skipped. Otherwise the list
        /// centers on GameSetup's team for the side, and the panel and bar textures are tinted in
        /// that team's colors.
        /// </summary>
        private void InitTeamPanel(eTeamSelectSide side)
        {
            if (!isSideEnabled(side))
                return;

            eTeam team = ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeamSelectTeamFromSide(side);
            GameObject teamRendererGameObject = GetRendererFromTeam(team, side);
            if (teamRendererGameObject == null)
                return;
            MenuVariables.SideScrollViews[(int)side].GetComponent<UICenterOnChild>().CenterOn(teamRendererGameObject.transform);
            _menuVariables.TeamPanelVariables[side].BackgroundTexture.color = ManagerSingleton<SimulationDataManager>.Instance.TeamColors.TeamColors[(int)team].PrimaryColor;

            //do all child of the bar, we know what the active state is there so no need for that
            foreach (UITexture barTex in _menuVariables.TeamPanelVariables[side].AnimatedVerticalBarContainer.GetComponentsInChildren<UITexture>())
            {
                barTex.color = ManagerSingleton<SimulationDataManager>.Instance.TeamColors.TeamColors[(int)team].Tint1Color;
            }
        }

        /// <summary>
        /// A missing controller reports the clip as finished at once, so the flow in
        /// OnAnimationFinished still moves on without an animator.
        /// </summary>
        private void PlayAnim(TeamSelectionVariables.eAnimationControllers animationController, TeamSelectionVariables.eAnimationList animationType)
        {
            if (MenuVariables.AnimationControllers[(int)animationController] != null)
            {
                MenuVariables.AnimationControllers[(int)animationController].SetInteger("Transition", (int)animationType);
            }
            else
            {
                OnAnimationFinished(animationType);
            }
        }

        /// <summary>
        /// Each controller's Transition parameter is set to the Intro value, and the animator state
        /// machine drives the intro from there.
        /// </summary>
        public void PlayIntroAnimations()
        {
            for (int i = 0; i < _menuVariables.AnimationControllers.Length; ++i)
            {
                _menuVariables.AnimationControllers[i].SetInteger("Transition", (int)TeamSelectionVariables.eAnimationList.Intro);
            }
        }

        /// <summary>
        /// Marks the outro as playing, which stops the Unfocus handler from starting it again. Each
        /// controller then jumps straight to the Outro state on layer 0.
        /// </summary>
        public void PlayOutroAnimations()
        {
            _isOutroAnimPlaying = true;
            for (int i = 0; i < _menuVariables.AnimationControllers.Length; ++i)
            {
                _menuVariables.AnimationControllers[i].Play("Outro", 0);
            }
        }

        /// <summary>
        /// In single-panel mode, only the left list's centered team glows and the center light
        /// animation plays. With two sides, each side's centered team glows and its own light
        /// plays. The coroutine then waits two seconds before it ends.
        /// </summary>
        public IEnumerator PlayLogoLightAnimations()
        {
            // Jump right to the center light for single player mode
            if (!isSideEnabled(eTeamSelectSide.Left) || !isSideEnabled(eTeamSelectSide.Right))
            {
                // Only want to enable one of the lights to highlight team color
                // * Find the GlowRenderer on the centered team
                // * Enable team color
                // * Play animation
                GameObject centeredObj = MenuVariables.SideScrollViews[0].GetComponent<UICenterOnChild>().centeredObject;
                TeamSelectRenderer renderer = centeredObj.GetComponent<TeamSelectRenderer>();
                if (renderer != null)
                {
                    renderer.SetTeamGlowState(true);
                }

                MenuVariables.LogoLightAnimations[(int)eTeamSelectLogoLights.CenterLight].Stop();
                MenuVariables.LogoLightAnimations[(int)eTeamSelectLogoLights.CenterLight].Play();
                
            }
            // Lights for 2 player mode
            else
            {
                // for the left and right sides (other side lights are disabled)
                // * Find the GlowRenderer on the centered team
                // * Enable team color
                for (int i = 0; i < 2; ++i)
                {
                    GameObject centeredObj = MenuVariables.SideScrollViews[i].GetComponent<UICenterOnChild>().centeredObject;
                    TeamSelectRenderer renderer = centeredObj.GetComponent<TeamSelectRenderer>();
                    if (renderer != null)
                    {
                        renderer.SetTeamGlowState(true);
                    }

                    MenuVariables.LogoLightAnimations[i].Stop();

                    //Play animation
                    MenuVariables.LogoLightAnimations[i].Play();
                }
            }

            yield return new WaitForSeconds(2);
        }

        /// <summary>
        /// Disables every prompt, both press zones and both scroll views, plus the side toggles and
        /// randomize buttons on both glyph contexts.
        /// </summary>
        public void BlockAllInput()
        {
            ManagerSingleton<PromptsManager>.Instance.SetUsableAllPrompts(false, null);

            for (int i = 0; i < 2; ++i)
            {
                MenuVariables.SidePressZones[i].GetComponent<BoxCollider>().enabled = false;
                MenuVariables.SideScrollViews[i].enabled = false;
            }

            MenuVariables.LeftGlyphContext.DisableSideToggle();
            MenuVariables.LeftGlyphContext.HideRandomizeButton();
            MenuVariables.RightGlyphContext.DisableSideToggle();
            MenuVariables.RightGlyphContext.HideRandomizeButton();
        }

        /// <summary>
        /// Handles the three clips. Intro starts player initialization for the context, announces
        /// the screen and enables input. Outro marks the exit animation as finished. Unfocus starts
        /// the outro only when both players are ready and no outro is already playing.
        /// </summary>
        private void OnAnimationFinished(TeamSelectionVariables.eAnimationList clip)
        {
            switch (clip)
            {
                case TeamSelectionVariables.eAnimationList.Intro:
                    {
                        GameFramework.Device p1Device = GetPlayingUserDevice(PlayingUser.Player1);
                        GameFramework.Device p2Device = GetPlayingUserDevice(PlayingUser.Player2);
                        switch (_screenState)
                        {
                            // Friendly mode initializes at once; ranked mode waits for the
                            // InitializeMenuInput barrier. Both set Player2's device to
                            // LocalUserCount, the value used for the remote player's input. Other
                            // modes initialize with Player2 on Ai.
                            case GameFlowContextMgr.ContextUid.eFriendlyModeContext:
                                SetPlayingUserDevice(PlayingUser.Player2, GameFramework.Device.LocalUserCount);
                                InitializePlayers(new object[] { p1Device, p2Device });
                                break;
                            case GameFlowContextMgr.ContextUid.eRankedModeContext:
                                SetPlayingUserDevice(PlayingUser.Player2, GameFramework.Device.LocalUserCount);
                                MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.InitializeMenuInput, InitializePlayers, new object[] { p1Device, p2Device });
                                break;
                            default:
                                InitializePlayers(new object[] { p1Device, GameFramework.Device.Ai });
                                break;
                        }

                        DispatchEvent(UIEventID.eScreenEntered, this);
                        ActivateInputs();
                        _introAnimFinished = true;
                    }
                    break;
                case TeamSelectionVariables.eAnimationList.Outro:
                    _outroAnimFinished = true;
                    _isOutroAnimPlaying = false;
                    break;
                case TeamSelectionVariables.eAnimationList.Unfocus:
                    if (_playerState[0].Equals(PlayerState.eReady) && _playerState[1].Equals(PlayerState.eReady) && !_isOutroAnimPlaying)
                    {
                        _outroAnimFinished = false;
                        PlayOutroAnimations();
                    }
                    break;
            }
        }

        /// <summary>
        /// A side is enabled exactly when SetTeamMenuSideDB has built its team map and ResetSide
        /// has not cleared it since.
        /// </summary>
        private bool isSideEnabled(eTeamSelectSide side)
        {
            return _teamInfos[(int)side] != null;
        }

        #endregion

        #region Network Methods
        public void AssertOpponentTeamId(int teamId)
        {
            if (UIScreenFactory.TeamSelectionViewInstance.ScreenState == GameFlowContextMgr.ContextUid.eRankedModeContext)
            {
            }
            else if (UIScreenFactory.TeamSelectionViewInstance.ScreenState == GameFlowContextMgr.ContextUid.eFriendlyModeContext)
            {
            }
        }

        /// <summary>
        /// Waits for the Setup barrier before applying the ranked opponent. The object array order,
        /// team then name then uniform index, must match what SetRankedOpponentAfterBarrier
        /// unpacks.
        /// </summary>
        public void SetRankedOpponentBarrier(eTeam team, string name, int uniformIndex)
        {
            MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.Setup, SetRankedOpponentAfterBarrier, new object[] { team, name, uniformIndex });
        }

        /// <summary>
        /// Unpacks the barrier payload by position and casts each element back to its type.
        /// </summary>
        public void SetRankedOpponentAfterBarrier(object obj)
        {
            SetRankedOpponentFound((eTeam)((object[])obj)[0], (string)((object[])obj)[1], (int)((object[])obj)[2]);
        }

        /// <summary>
        /// Shows the opponent's tag, sets and centers the right team and stores the opponent's
        /// uniform. It then syncs controller input and sends settings before selecting the Player2
        /// slot as a locked or unlocked item for the remote device.
        /// </summary>
        public void SetRankedOpponentFound(eTeam opponentTeam, string name, int uniformIndex)
        {
            SetOpponentGamerTag(PlayingUser.Player2, name);
            ManagerSingleton<GlobalData>.Instance.GameSetup.TeamSelectRightTeam = opponentTeam;

            InitTeamPanel(eTeamSelectSide.Right);

            TeamSelectionData p2Team = _teams[1];
            TeamData data = p2Team.TeamData;

            p2Team.UniformSelectedIndex = uniformIndex;

            ManagerSingleton<MultiplayerManager>.Instance.SyncControllerInput(PrimaryDevice);
            ManagerSingleton<MultiplayerManager>.Instance.SendRPC("RPC_UpdateSettings", RPCMode.Others, new object[] { 0, 1, 1 });

            OnItemSelected(p2Team, GameFramework.Device.LocalUserCount, data.IsLocked, true, true);
        }

        #region Cross Network Calls
        /// <summary>
        /// Team ids not present in an enabled right-side list are dropped before anything is stored
        /// or shown.
        /// </summary>
        public void _SetRankedOpponentTeamSelection(int teamId, string name, int uniformIndex)
        {
            if (!IsListedTeam((eTeam)teamId, eTeamSelectSide.Right))
                return;

            UIScreenFactory.TeamSelectionViewInstance.AssertOpponentTeamId(teamId);
            ManagerSingleton<GlobalData>.Instance.GameSetup.OpponentGamerTag = name;
            _menuVariables.RightGlyphContext.SetMultiplayerGlyphsActive(name);
            SetRankedOpponentBarrier((eTeam)teamId, name, uniformIndex);
        }

        /// <summary>
        /// Marks the friend's Player2 slot as selected, using the remote device value.
        /// </summary>
        public void _SetFriendOpponentTeamSelection(int teamId)
        {
            UIScreenFactory.TeamSelectionViewInstance.AssertOpponentTeamId(teamId);
            SetFriendOpponentSelection((eTeam)teamId, GameFramework.Device.LocalUserCount);
        }

        /// <summary>
        /// Only in friendly mode: acknowledges the other machine and starts the local sync. The
        /// acknowledging machine and the one that receives the acknowledgement both run
        /// FriendSyncing.
        /// </summary>
        public void _ReadyToSyncRemote()
        {
            if (_screenState == GameFlowContextMgr.ContextUid.eFriendlyModeContext)
            {
                ManagerSingleton<MultiplayerManager>.Instance.SendRPC("RPC_TeamSelection_ReadyToSync_Ack", RPCMode.Others, new object[] { });
                FriendSyncing();
            }
        }

        public void _ReadyToSyncAck()
        {
            FriendSyncing();
        }

        public void _SetFriendOpponentInningChange(int inningCount)
        {
            DispatchEvent(UIEventID.eGameLengthUpdated, inningCount);
        }

        /// <summary>
        /// Keeps the local user on the side opposite the friend. If the friend is home and local
        /// Player1 is also home, or the friend is away and Player1 is away too, the users are
        /// swapped. On the initial call, the local uniform is set to the side opposite the friend.
        /// </summary>
        public void _SetFriendOpponentTeamSideChange(bool isFriendHome, bool isInitialCall)
        {
            if ((isFriendHome && (int)_homeTeam == 0) || (!isFriendHome && (int)_awayTeam == 0)) // isFriendHome means our away team should be on the home side if we're away
            {
                UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eSwapHome, true);

                // This actually does the SWAP for the TeamSide
                Utilities.Swap<PlayingUser>(ref _awayTeam, ref _homeTeam);

                MenuVariables.LeftGlyphContext.ToggleSide(false);
                MenuVariables.RightGlyphContext.ToggleSide(true);
            }

            if (isInitialCall)
            {
                int newUniformIndex = isFriendHome ? (int)TeamSide.Away : (int)TeamSide.Home;
                _teams[0].UniformSelectedIndex = newUniformIndex;
            }
        }

        public void _SetFriendRosterType(int rosterType)
        {
            DispatchEvent(UIEventID.eSetRosterType, rosterType);
        }
        
        /// <summary>
        /// The state arrives as its integer value and is applied to Player2 through the remote
        /// device value.
        /// </summary>
        public void _SetFriendOpponentState(int newPlayerStateId, bool animate)
        {
            PlayerState newState = (PlayerState)newPlayerStateId;
            SetFriendOpponentState(PlayingUser.Player2, newState, GameFramework.Device.LocalUserCount, animate);
        }

        /// <summary>
        /// Rejects team ids missing from an enabled right-side list before updating the opponent's
        /// team.
        /// </summary>
        public void _InitFriendOpponentTeamSide(int teamId)
        {
            if (!IsListedTeam((eTeam)teamId, eTeamSelectSide.Right))
                return;

            InitFriendOpponentTeamSide((eTeam)teamId, GameFramework.Device.LocalUserCount);
        }

        public void _SetFriendOpponentTeamFocus(int teamId)
        {
            if (!IsListedTeam((eTeam)teamId, eTeamSelectSide.Right))
                return;

            SetFriendOpponentFocus((eTeam)teamId, GameFramework.Device.LocalUserCount);
        }

        /// <summary>
        /// True when the side is disabled, so nothing can be checked, or when the side's list has a
        /// renderer for the team.
        /// </summary>
        private bool IsListedTeam(eTeam team, eTeamSelectSide side)
        {
            return !isSideEnabled(side) || GetRendererFromTeam(team, side) != null;
        }

        /// <summary>
        /// The remote player is found by its device value, and the uniform Id is stored in that
        /// player's slot.
        /// </summary>
        public void _SetFriendOpponentUniformSelection(int uniformId)
        {
            PlayingUser playingUser = GetPlayingUserFromDevice(GameFramework.Device.LocalUserCount);

            SetFriendOpponentUniformSelection(uniformId, playingUser, GameFramework.Device.LocalUserCount);
        }

        public void _DisplayPopupFriendlySessionTerminated(bool terminatedByHost)
        {
            ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(_DisplayPopupFriendlySessionTerminatedCoroutine(terminatedByHost));
        }

        /// <summary>
        /// The loop body either returns or clears the flag, so it runs at most once. If a popup is
        /// already open, the coroutine ends with the flag still set so it can be read later.
        /// Otherwise the warning popup is dispatched, the opponent glyphs are cleared, and an open
        /// connection is marked as closed by request and torn down.
        /// </summary>
        private IEnumerator _DisplayPopupFriendlySessionTerminatedCoroutine(bool terminatedByHost)
        {
            _showFriendlySessionTerminatedPopup = true;
            _terminatedByHost = terminatedByHost;

            while (_showFriendlySessionTerminatedPopup)
            {
                if ((long)ManagerSingleton<BootManager>.Instance.GameContextSystem.GetContextMgr<PopupFlowContextMgr>().CurrentContextUid == kPopupOpen)
                {
                    yield break;
                }
                else
                {
                    _showFriendlySessionTerminatedPopup = false;

                    PopupTransitionMap.ePopupTransition transition = terminatedByHost ? PopupTransitionMap.ePopupTransition.FriendlySessionClosedByHost : PopupTransitionMap.ePopupTransition.FriendlySessionQuittedByGuest;
                    DispatchEvent(UIEventID.eOnlineWarningPopup, transition);

                    _menuVariables.RightGlyphContext.SetMultiplayerGlyphsInactive();

                    if (MultiplayerManager.IsConnected)
                    {
                        ManagerSingleton<GlobalData>.Instance.DisconnectionStatus = GlobalData.eDisconnectionStatus.RequestedByHost;
                        ManagerSingleton<MultiplayerManager>.Instance.StartDestroyConnection();
                    }
                }
            }
        }

        public void _SetFriendOpponentGamerTag(string name)
        {
            ManagerSingleton<GlobalData>.Instance.GameSetup.OpponentGamerTag = name;
            SetOpponentGamerTag(PlayingUser.Player2, name);
        }

        /// <summary>
        /// Writes the received roster size, innings, mercy rule and day setting into the global
        /// setup, then refreshes the two labels that show them.
        /// </summary>
        public void _UpdateFriendlyGameSettings(int rosterSize, int numInnings, bool useMercyRule, bool isDayGame)
        {
            ManagerSingleton<GlobalData>.Instance.RosterSize = rosterSize;
            ManagerSingleton<GlobalData>.Instance.GameSetup.NbInnings = numInnings;

            ManagerSingleton<GlobalData>.Instance.GameSetup.SetMercyRule(useMercyRule);
            ManagerSingleton<GlobalData>.Instance.GameSetup.SetDayTime(isDayGame);


            UpdateRosterSizeLabel();
            UpdateInningsLabel();
        }

        /// <summary>
        /// Dispatches the rosters-synced event only after the TeamSelectSyncRoster barrier is
        /// reached.
        /// </summary>
        public void _OnlineSynced()
        {
            MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.TeamSelectSyncRoster, OnOnlineSynced, null);
        }
        #endregion

        #region Network Callers
        /// <summary>
        /// Selects the team in the second slot, unlocked, for the remote device value.
        /// </summary>
        public void SetFriendOpponentSelection(eTeam opponentTeam, GameFramework.Device device)
        {
            TeamSelectionData p1Data = _teams[1];
            OnItemSelected(p1Data, GameFramework.Device.LocalUserCount, false, true, true);
        }

        /// <summary>
        /// Runs only while connected. It stops the search display, marks the players as synced, and
        /// sends the local team, name, uniform and state, plus the team selection when already
        /// ready. The lobby creator also sends the side assignment as the initial call and the game
        /// options. Every machine sends its fielding, ball height and difficulty settings last.
        /// </summary>
        private void FriendSyncing()
        {
            if (MultiplayerManager.IsConnected)
            {
                _menuVariables.MPStatusDisplay.StopSearchingFor_Opponent();
                _playersAreSynced = true;

                ManagerSingleton<MultiplayerManager>.Instance.SendRPC("RPC_TeamSelection_InitFriendOpponentTeamSide", RPCMode.Others, new object[] { (int)_teams[0].TeamData.Team });
                ManagerSingleton<MultiplayerManager>.Instance.SendRPC("RPC_TeamSelection_SetFriendOpponentGamerTag", RPCMode.Others, new object[] { MenuComponent.GetMainUserName() });
                ManagerSingleton<MultiplayerManager>.Instance.SendRPC("RPC_TeamSelection_SetFriendOpponentUniformSelection", RPCMode.Others, new object[] { _teams[0].UniformSelectedIndex });
                ManagerSingleton<MultiplayerManager>.Instance.SendRPC("RPC_TeamSelection_SetFriendOpponentState", RPCMode.Others, new object[] { (int)_playerState[0], false });

                // Sync the control on the host, guest is auto set
                ManagerSingleton<MultiplayerManager>.Instance.SyncControllerInput(PrimaryDevice);

                if (_playerState[0] == PlayerState.eReady)
                {
                    ManagerSingleton<MultiplayerManager>.Instance.SendRPC("RPC_TeamSelection_SetFriendOpponentTeamSelection", RPCMode.Others, new object[] { (int)_teams[0].TeamData.Team });
                }

                // If i'm the host, sync everything
                if (ManagerSingleton<GlobalData>.Instance.GameSetup.IsFriendlyLobbyCreator)
                {
                    ManagerSingleton<MultiplayerManager>.Instance.SendRPC("RPC_TeamSelection_SetFriendOpponentTeamSideChange", RPCMode.Others, new object[] { _homeTeam == PlayingUser.Player1, true });
                    ManagerSingleton<MultiplayerManager>.Instance.SendRPC("RPC_TeamSelection_UpdateGameOptions", RPCMode.Others, new object[] { ManagerSingleton<GlobalData>.Instance.RosterSize, ManagerSingleton<GlobalData>.Instance.GameSetup.NbInnings, ManagerSingleton<GlobalData>.Instance.GameSetup.GetMercyRule(), ManagerSingleton<GlobalData>.Instance.GameSetup.GetDayTime() });
                }

                ManagerSingleton<MultiplayerManager>.Instance.SendRPC("RPC_UpdateSettings", RPCMode.Others, new object[] { (int)ManagerSingleton<GlobalData>.Instance.Session.FindUser(PrimaryDevice).Options.FieldingControlType, (int)ManagerSingleton<GlobalData>.Instance.Session.FindUser(PrimaryDevice).Options.BallHeightIndicator, (int)ManagerSingleton<GlobalData>.Instance.Session.FindUser(PrimaryDevice).Options.CpuDifficulty });
            }
        }

        /// <summary>
        /// Only two transitions act: going back to team navigation from ready reports the player as
        /// unready, and a ready state is passed on with isReady set. Other states are ignored.
        /// </summary>
        public void SetFriendOpponentState(PlayingUser playingUser, PlayerState newState, GameFramework.Device device, bool animated)
        {
            PlayerState oldState = _playerState[(int)playingUser];

            switch (newState)
            {
                case PlayerState.eTeamNav:
                    if (oldState == PlayerState.eReady)
                    {
                        SetFriendOpponentReady(false, playingUser, device, animated);
                    }
                    break;
                case PlayerState.eReady:
                    SetFriendOpponentReady(true, playingUser, device, animated);
                    break;
            }
        }

        /// <summary>
        /// Stores the opponent's team and recenters the right panel on it.
        /// </summary>
        public void InitFriendOpponentTeamSide(eTeam opponentTeam, GameFramework.Device device)
        {
            ManagerSingleton<GlobalData>.Instance.GameSetup.TeamSelectRightTeam = opponentTeam;
            // Update the local network machine (initiator) about the opponent
            InitTeamPanel(eTeamSelectSide.Right);
        }

        /// <summary>
        /// Moves the remote device's focus to the opponent's team renderer on the right side.
        /// </summary>
        public void SetFriendOpponentFocus(eTeam opponentTeam, GameFramework.Device device)
        {
            UIScreenViewMgr.Instance.FocusController.SetFocus(GetRendererFromTeam(opponentTeam, eTeamSelectSide.Right), device, true, false);
        }

        public void SetFriendOpponentUniformSelection(int uniformId, PlayingUser playingUser, GameFramework.Device device)
        {
            _teams[(int)playingUser].UniformSelectedIndex = uniformId;
        }

        public void SetOpponentGamerTag(PlayingUser playingUser, string name)
        {
            MenuVariables.RightGlyphContext.SetMultiplayerGlyphsActive(name);
        }

        /// <summary>
        /// Only a change to not ready dispatches the unready event; becoming ready has no effect
        /// here.
        /// </summary>
        private void SetFriendOpponentReady(bool isReady, PlayingUser playingUser, GameFramework.Device device, bool animated)
        {
            if (!isReady)
            {
                DispatchEvent(UIEventID.ePlayerUnready, playingUser);
            }
        }

        /// <summary>
        /// Sends the hovered team only when connected and synced, and only for input that did not
        /// come from the remote device value, so remote-driven changes are not echoed back.
        /// </summary>
        private void OnTeamHoverInFriendlyMode(PlayingUser playingUser, GameObject source, GameFramework.Device device)
        {
            if (MultiplayerManager.IsConnected && device != GameFramework.Device.LocalUserCount && _playersAreSynced)
            {
                ManagerSingleton<MultiplayerManager>.Instance.SendRPC("RPC_TeamSelection_SetFriendOpponentTeamFocus", RPCMode.Others, new object[] { (int)_teams[(int)playingUser].TeamData.Team});
            }
        }

        /// <summary>
        /// Same guard as the hover message, but it sends the team selection instead.
        /// </summary>
        private void OnTeamSelectInFriendlyMode(PlayingUser playingUser, GameObject source, GameFramework.Device device)
        {
            if (MultiplayerManager.IsConnected && device != GameFramework.Device.LocalUserCount && _playersAreSynced)
            {
                ManagerSingleton<MultiplayerManager>.Instance.SendRPC("RPC_TeamSelection_SetFriendOpponentTeamSelection", RPCMode.Others, new object[] { (int)_teams[(int)playingUser].TeamData.Team});
            }
        }
        #endregion Network Callers
        #endregion Network Methods

        #region TEMP FLAGS
        /// <summary>
        /// eInactive is the starting state for both players, and eCount follows eReady at 3.
        /// </summary>
        public enum PlayerState
        {
            eInactive = -1,
            eTeamNav = 0,
            eUniformNav = 1,
            eReady = 2,
            eCount
        };

        public enum eRankedState
        {
            eNone = -1,
            eInitial = 0,
            eLookingForOpponent = 1,
            eNoOpponentFound = 2,
            eOpponentFound = 3
        }

        /// <summary>
        /// The values index LogoLightAnimations. Left and right use 0 and 1, which the two-player
        /// loop in PlayLogoLightAnimations also uses as side indices.
        /// </summary>
        private enum eTeamSelectLogoLights
        {
            LeftLight = 0,
            RightLight = 1,
            CenterLight = 2
        };
        #endregion
    }
}
