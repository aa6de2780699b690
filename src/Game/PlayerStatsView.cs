/*
 * Shows a sortable table of player statistics for one team and one season, with two views: all
 * players, or pitchers only. The selected row's ratings appear in side panels. Init builds the
 * alphabetical team list, ResolveAssets binds the scene components and sets the year to the latest
 * season, and SetDefaultTeam picks the user's team; these must run before FillScrollList, which
 * reads the team index, year, sort column and pitching flag to rebuild every row. Team and year
 * changes, column sorting and the X toggle all end in FillScrollList, which then selects row 0.
 * While the info-card overlay is open, input is locked and only Back is handled.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Game
{
    /// <summary>
    /// Screen controller that owns the table state (team index held in _statVariables.CurrentTeam,
    /// year, sort column and direction) and rebuilds the visible rows from that state on every
    /// change.
    /// </summary>
    public class PlayerStatsView : UIScreenView
    {
        #region Enums

        /// <summary>
        /// Sort keys in table column order: two leading columns, then fifteen stat columns whose
        /// meaning depends on the pitching flag. Stat1 has value 2, so subtracting 2 gives the
        /// zero-based stat column, and Count doubles as "no column selected".
        /// </summary>
        public enum eSortingStat
        {
            PlayerPos,
            PlayerName,
            Stat1,
            Stat2,
            Stat3,
            Stat4,
            Stat5,
            Stat6,
            Stat7,
            Stat8,
            Stat9,
            Stat10,
            Stat11,
            Stat12,
            Stat13,
            Stat14,
            Stat15,
            Count
        }
        #endregion


        /// <summary>
        /// Scene-side references found on uiObject in ResolveAssets; every method that touches the
        /// UI needs ResolveAssets to have run first.
        /// </summary>
        protected PlayerStatsVariables _statVariables;
        protected PlayerInfoPanelSidePanelVariables _playerInfoVariables;
        protected PlayerInfoPanelColoredLayerVariables _playerInfoColorVariables;
        /// <summary>
        /// Rows of the current table in displayed order; a row's index here equals its rank and its
        /// position in the grid, which the focus code relies on.
        /// </summary>
        private List<PlayerStatData> _statData;
        private bool _isPlayoffs;
        /// <summary>
        /// Team id of the table on show, kept in step with the index in _statVariables.CurrentTeam.
        /// </summary>
        private eTeam _currTeam;
        /// <summary>
        /// Season year on show, between Franchise.kCurrentYear and kCurrentYear + SeasonsPlayed -
        /// 1.
        /// </summary>
        private int _currYear;
        private eRosterType _rosterType;
        /// <summary>
        /// Teams available for browsing, sorted by name; _statVariables.CurrentTeam is an index
        /// into this list.
        /// </summary>
        private List<CYVERATeamInfo> _teamInfos;
        private bool _showPitchingStats;
        private int _scrollCount;
        /// <summary>
        /// Horizontal position where the current team swipe began, compared with the end position
        /// to choose a direction; the year cache below works the same way.
        /// </summary>
        private float _teamSwipeCache;
        private float _yearSwipeCache;
        private List<UIButton> _screenButtons;
        private List<List<GameObject>> _nav;
        /// <summary>
        /// Count means no column is highlighted until SetDefaultTeam or a team or year change picks
        /// Stat4.
        /// </summary>
        private eSortingStat _currSortStat = eSortingStat.Count;
        /// <summary>
        /// True keeps each column's natural direction; false reverses every comparison result.
        /// </summary>
        private bool _useDefaultSortOrder = true;
        /// <summary>
        /// Set while the info-card overlay is open; swipes and generic inputs are ignored, and Back
        /// closes the overlay instead of leaving.
        /// </summary>
        private bool _inputLocked;
        public List<CYVERATeamInfo> TeamInfoList { get { return _teamInfos; } }
        public bool ShowPitchingStats { get { return _showPitchingStats; } }
        public int ScrollCount { get { return _scrollCount; } set { _scrollCount = value; } }
        public bool InputLocked { get { return _inputLocked; } }

        public PlayerStatsView(UIScreenID uiScreenId, Object prefab, GameObject destObj) :
            base(uiScreenId, prefab, destObj)
        {
        }

        /// <summary>
        /// Scale applied to a trigger or bumper prompt while its button is held, giving a pressed
        /// look.
        /// </summary>
        private static readonly float kBumperPressScale = 0.8f;
        /// <summary>
        /// Index last passed to SetColumnFocus, including Count when no column is lit.
        /// </summary>
        private int _currentHighlightedColumnIndex = -1;


        protected override void Init()
        {
            base.Init();
            _showPitchingStats = false;
            _statData = new List<PlayerStatData>();
            // The team list is built once here; later calls to SortTeams rebuild it and can shift
            // what each team index means.
            SortTeams();
        }

        /// <summary>
        /// Builds the browsable team list: the playoff teams during either post-season, otherwise
        /// every team except the all-star sides. The teams are then ordered alphabetically by Name.
        /// Because _statVariables.CurrentTeam stores an index, rebuilding the list while a team is
        /// shown can leave that index pointing at a different team.
        /// </summary>
        public void SortTeams()
        {
            _teamInfos = new List<CYVERATeamInfo>();
            ISeason season = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason;
            List<eTeam> teamsList;
            if (season.SeasonKind.IsEitherPostSeason())
            {
                Postseason postSeason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActivePostseason;
                teamsList = postSeason.GetPlayoffTeams();
            }
            else
                teamsList = eTeamExtension.GetAllTeamsExceptAllStars();

            // One info record is fetched per team id, so the list has exactly as many entries as
            // teamsList.
            for (int i = 0; i < teamsList.Count; i++)
                _teamInfos.Add(ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(teamsList[i]));
            _teamInfos = _teamInfos.OrderBy(team => team.Name).ToList();
        }

        public void SetDefaultTeam()
        {
            ISeason season = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason;
            eTeam selectedTeam = season.ChosenUserTeam;

            // During the post-season the user's team may have been eliminated. In that case the
            // first team alphabetically among the playoff teams is used instead.
            if (season.SeasonKind.IsEitherPostSeason())
            {
                Postseason postSeason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActivePostseason;
                List<eTeam> playoffTeams = postSeason.GetPlayoffTeams();
                if (!playoffTeams.Contains(selectedTeam))
                    selectedTeam = _teamInfos[0].Id;
            }
            _currTeam = selectedTeam;
            // Position of the chosen team in the sorted list; the lines below assume a match was
            // found.
            int selectedTeamIdx = -1;
            for (int i = 0; i < _teamInfos.Count; i++)
            {
                if (_teamInfos[i].Id == selectedTeam)
                {
                    selectedTeamIdx = i;
                    break;
                }
            }

            // The opening sort is column Stat4 in its default direction, the same reset used on
            // every team or year change. This method sets the sort, title, colour and column
            // highlight but does not rebuild the rows itself.
            _currSortStat = eSortingStat.Stat4;
            _useDefaultSortOrder = true;

            _statVariables.CurrentTeam = selectedTeamIdx;
            _statVariables.CurrentTeamTitle.text = _teamInfos[selectedTeamIdx].Name.ToUpper();
            // horrendous hard-color set
            Color teamColor = ManagerSingleton<SimulationDataManager>.Instance.TeamColors.TeamColors[(int)_teamInfos[selectedTeamIdx].Id].Tint3Color;
            // Team colours are indexed by the numeric value of the team id.
            _playerInfoColorVariables.ColorSquare.color = teamColor;
            SetColumnFocus(_currSortStat);
        }

        public override void Show()
        {
            base.Show();
            SetCommonBackgroundVisibility(true);
            OnEntered();

            // The focus controller is active only between Show and Hide.
            UIScreenViewMgr.Instance.FocusController.Activate();
            // This subscription is paired with the removal in OnAnimationFinished after the Outro
            // clip, not with Hide.
            _statVariables.OnAnimationFinished += OnAnimationFinished;

            // Both monitors share the same start and end handlers, which tell them apart by
            // instance id.
            _statVariables.TeamSwipeMonitor.OnSwipeStarted += OnSwipeStarted;
            _statVariables.TeamSwipeMonitor.OnSwipeEnded += OnSwipeEnded;
            _statVariables.YearSwipeMonitor.OnSwipeStarted += OnSwipeStarted;
            _statVariables.YearSwipeMonitor.OnSwipeEnded += OnSwipeEnded;
            _statVariables.InfoCardsOverlay.SubscribeSwipes(true, false);

            //focus related stuff
            _screenButtons = new List<UIButton>();
            // Collects every UIButton under the four trigger and bumper prompts and the fifteen
            // stat headers, so UpdateScreenButtonStates can toggle them together.
            GetScreenButtons(_statVariables.LtPrompt);
            GetScreenButtons(_statVariables.RtPrompt);
            GetScreenButtons(_statVariables.LbPrompt);
            GetScreenButtons(_statVariables.RbPrompt);
            GetScreenButtons(_statVariables.Stat1Title.gameObject);
            GetScreenButtons(_statVariables.Stat2Title.gameObject);
            GetScreenButtons(_statVariables.Stat3Title.gameObject);
            GetScreenButtons(_statVariables.Stat4Title.gameObject);
            GetScreenButtons(_statVariables.Stat5Title.gameObject);
            GetScreenButtons(_statVariables.Stat6Title.gameObject);
            GetScreenButtons(_statVariables.Stat7Title.gameObject);
            GetScreenButtons(_statVariables.Stat8Title.gameObject);
            GetScreenButtons(_statVariables.Stat9Title.gameObject);
            GetScreenButtons(_statVariables.Stat10Title.gameObject);
            GetScreenButtons(_statVariables.Stat11Title.gameObject);
            GetScreenButtons(_statVariables.Stat12Title.gameObject);
            GetScreenButtons(_statVariables.Stat13Title.gameObject);
            GetScreenButtons(_statVariables.Stat14Title.gameObject);
            GetScreenButtons(_statVariables.Stat15Title.gameObject);
            AddInputBackListener(OnBackInput);
            AddInputGenericListener(OnGenericInput);
        }

        public override void Hide()
        {
            RemoveInputBackListener();
            RemoveInputSelectListener();
            _statVariables.TeamSwipeMonitor.OnSwipeStarted -= OnSwipeStarted;
            _statVariables.TeamSwipeMonitor.OnSwipeEnded -= OnSwipeEnded;
            _statVariables.YearSwipeMonitor.OnSwipeStarted -= OnSwipeStarted;
            _statVariables.YearSwipeMonitor.OnSwipeEnded -= OnSwipeEnded;
            _statVariables.InfoCardsOverlay.UnsubscribeSwipes();
            UIScreenViewMgr.Instance.FocusController.Deactivate();

            // The screen is not hidden here; base.Hide and OnLeft run from OnAnimationFinished
            // once this Outro clip ends.
            PlayAnimation(_statVariables.AnimationController, (int)PlayerStatsVariables.eAnimationList.Outro);
            ManagerSingleton<PromptsManager>.Instance.Clear();
        }

        /// <summary>
        /// Records where a swipe starts on either monitor; OnSwipeEnded compares the end position
        /// against it.
        /// </summary>
        public void OnSwipeStarted(UISwipeMonitor mntr, int swipeId, Vector2 swipePos)
        {
            if (mntr.GetInstanceID() == _statVariables.TeamSwipeMonitor.GetInstanceID())
            {
                _teamSwipeCache = swipePos.x;
                return;
            }
            else if (mntr.GetInstanceID() == _statVariables.YearSwipeMonitor.GetInstanceID())
            {
                _yearSwipeCache = swipePos.x;
                return;
            }
        }

        /// <summary>
        /// Turns a finished horizontal swipe into navigation. Ending to the right of the start
        /// moves to the next team or year, ending to the left moves to the previous one, and an
        /// unchanged x does nothing. For example, a team swipe from x 120 to x 300 calls
        /// GoToNextTeam. The cache resets to zero even while input is locked.
        /// </summary>
        public void OnSwipeEnded(UISwipeMonitor mntr, int swipeId, Vector2 swipePos)
        {
            if (mntr.GetInstanceID() == _statVariables.TeamSwipeMonitor.GetInstanceID())
            {
                if (!_inputLocked)
                {
                    if (swipePos.x > _teamSwipeCache)
                    {
                        GoToNextTeam();
                    }
                    else if (swipePos.x < _teamSwipeCache)
                    {
                        GoToPreviousTeam();
                    }
                }

                _teamSwipeCache = 0.0f;
                return;
            }
            else if (mntr.GetInstanceID() == _statVariables.YearSwipeMonitor.GetInstanceID())
            {
                if (!_inputLocked)
                {
                    if (swipePos.x > _yearSwipeCache)
                    {
                        GetNextYear();
                    }
                    else if (swipePos.x < _yearSwipeCache)
                    {
                        GetPreviousYear();
                    }
                }

                _yearSwipeCache = 0.0f;
                return;
            }
        }

        #region UIController View implementation

        /// <summary>
        /// Appends every UIButton found under go, including one on go itself, to _screenButtons;
        /// Show starts a fresh list before calling this.
        /// </summary>
        private void GetScreenButtons(GameObject go)
        {
            UIButton[] list = go.GetComponentsInChildren<UIButton>();

            foreach (UIButton button in list)
            {
                _screenButtons.Add(button);
            }
        }

        /// <summary>
        /// Enables or disables all the buttons gathered in Show in one pass.
        /// </summary>
        private void UpdateScreenButtonStates(bool shouldEnable)
        {
            for (int i = 0; i < _screenButtons.Count; ++i)
            {
                _screenButtons[i].isEnabled = shouldEnable;
            }
        }

        /// <summary>
        /// Binds components from uiObject and sets the screen-wide values that depend on the
        /// season.
        /// </summary>
        protected override void ResolveAssets()
        {
            _statVariables = uiObject.GetComponent<PlayerStatsVariables>();
            _statVariables.ScreenTitle.text = UILocalization.kPlayerStatsTitle.ToUpper();
            // Latest season year: with SeasonsPlayed 1 this is Franchise.kCurrentYear itself, and
            // with 3 it is two years later.
            _currYear = Franchise.kCurrentYear + ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.SeasonsPlayed - 1;
            _statVariables.CurrentYearTitle.text = _currYear.ToString();

            _playerInfoVariables = uiObject.GetComponent<PlayerInfoPanelSidePanelVariables>();
            _playerInfoColorVariables = uiObject.GetComponent<PlayerInfoPanelColoredLayerVariables>();
            ISeason season = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason;
            // Year browsing is hidden during the post-season; the bumper press feedback in
            // OnGenericInput checks the same flag.
            _isPlayoffs = season.SeasonKind.IsEitherPostSeason();
            _statVariables.YearToggleGroup.SetActive(!_isPlayoffs);

            Transform frontPanel = uiObject.transform.FindChild("PlayerStatsFrontPanel");
            UpdatePromptBar();
        }

        /// <summary>
        /// Publishes the B (back), X and Y prompts to the PromptsManager. The X label names the
        /// view X switches to: it reads all players while pitching is shown, and pitching
        /// otherwise. Each call adds new ButtonPrompt components to the variables object.
        /// </summary>
        private void UpdatePromptBar()
        {
            List<ButtonPrompt> buttonPrompts = new List<ButtonPrompt>
            {
                _statVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eB_Button, UILocalization.kPromptBack)
            };

            if (_showPitchingStats)
                buttonPrompts.Add(_statVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eX_Button, UILocalization.kPlayerStatsAllPlayers));
            else
                buttonPrompts.Add(_statVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eX_Button, UILocalization.kPlayerStatsPitching));
            buttonPrompts.Add(_statVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eY_Button, UILocalization.kPlayerCard));
            ManagerSingleton<PromptsManager>.Instance.Set(buttonPrompts, true);
        }

        /// <summary>
        /// While the info cards are open, Back closes them on any device and on either press or
        /// release. It also unlocks input and re-enables the X and Y prompts that Action2 disabled.
        /// Otherwise only a press from the primary device leaves the screen.
        /// </summary>
        private void OnBackInput(bool isDown, GameFramework.Device device)
        {
            if (_inputLocked)
            {
                _inputLocked = false;
                _statVariables.InfoCardsOverlay.SetActive(false);
                ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eX_Button, true);
                ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eY_Button, true);
            }
            else
            {
                if (isDown && device == PrimaryDevice)
                {
                    OnBackSelected(null, true);
                }
            }
        }

        /// <summary>
        /// Handles primary-device buttons only. A press only shrinks the held trigger or bumper
        /// prompt, or, for Action2, opens the info-card overlay and locks input. The X toggle acts
        /// on release, so a single press and release flips the view once.
        /// </summary>
        private void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, GameFramework.Device device)
        {
            if (_inputLocked)
                return;
            
            if (device == PrimaryDevice)
            {
                if (isDown)
                {
                    switch (input)
                    {
                        case UIFocusController.GenericInputs.RightTrigger:
                            _statVariables.RtPrompt.transform.localScale = new Vector3(kBumperPressScale, kBumperPressScale, kBumperPressScale);
                            break;
                        case UIFocusController.GenericInputs.InputsCountEnd:
                            _statVariables.LtPrompt.transform.localScale = new Vector3(kBumperPressScale, kBumperPressScale, kBumperPressScale);
                            break;
                        case UIFocusController.GenericInputs.RightBumper:
                            // Bumpers page through years, which are hidden in the post-season, so
                            // their prompts give no press feedback then.
                            if (!_isPlayoffs)
                                _statVariables.RbPrompt.transform.localScale = new Vector3(kBumperPressScale, kBumperPressScale, kBumperPressScale);
                            break;
                        case UIFocusController.GenericInputs.LeftBumper:
                            if (!_isPlayoffs)
                                _statVariables.LbPrompt.transform.localScale = new Vector3(kBumperPressScale, kBumperPressScale, kBumperPressScale);
                            break;
                        case UIFocusController.GenericInputs.Action2:
                            UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eOpen);
                            // Locking input here blocks every other generic input until Back
                            // clears it.
                            _inputLocked = true;
                            _statVariables.InfoCardsOverlay.SetActive(true);
                            ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eX_Button, false);
                            ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eY_Button, false);
                            break;
                    }
                }
                else
                {
                    bool update = false;
                    switch (input)
                    {
                        case UIFocusController.GenericInputs.Action1: //X button, pitching
                            _showPitchingStats = !_showPitchingStats;
                            UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eSwapHome);
                            // The prompt bar is cleared and rebuilt so the X label matches the new
                            // view before the rows are refilled.
                            ManagerSingleton<PromptsManager>.Instance.Clear();
                            UpdatePromptBar();
                            update = true;
                            break;
                    }
                    if (update)
                        FillScrollList();
                }
            }
        }
        #endregion

        public override void Destroy()
        {
            base.Reset();
            _statVariables = null;
            _playerInfoVariables = null;

            base.Destroy();
        }

        /// <summary>
        /// Rebuilds the table. It sets the fifteen column titles for the current view, removes
        /// every old row, and loads the stats for the current team and year. In the pitching view
        /// only pitchers are kept. The rows are then sorted with PlayerStatsSortComparison, and one
        /// renderer is added per row in sorted order.
        /// </summary>
        public void FillScrollList()
        {
            if (_showPitchingStats)
            {
                _statVariables.Stat1Title.text = UILocalization.kPlayerStatsGamesPlayed;
                _statVariables.Stat2Title.text = UILocalization.kPlayerStatsGamesStart;
                _statVariables.Stat3Title.text = UILocalization.kPlayerStatsWins;
                _statVariables.Stat4Title.text = UILocalization.kPlayerStatsLosses;
                _statVariables.Stat5Title.text = UILocalization.kPlayerStatsSaves;
                _statVariables.Stat6Title.text = UILocalization.kPlayerStatsInningPitched;
                _statVariables.Stat7Title.text = UILocalization.kPlayerStatsStrikeOut;
                _statVariables.Stat8Title.text = UILocalization.kPlayerStatsBaseOnBalls;
                _statVariables.Stat9Title.text = UILocalization.kPlayerStatsEarnedRunAvg;
                _statVariables.Stat10Title.text = UILocalization.kPlayerStatsWalkHitIP;
                _statVariables.Stat11Title.text = UILocalization.kPlayerStatsHits;
                _statVariables.Stat12Title.text = UILocalization.kPlayerStatsHomeRuns;
                _statVariables.Stat13Title.text = UILocalization.kPlayerStatsRuns;
                _statVariables.Stat14Title.text = UILocalization.kPlayerStatsEarnedRuns;
                _statVariables.Stat15Title.text = UILocalization.kPlayerStatsBattingAvg;
            }
            else
            {
                _statVariables.Stat1Title.text = UILocalization.kPlayerStatsGamesPlayed;
                _statVariables.Stat2Title.text = UILocalization.kPlayerStatsAtBats;
                _statVariables.Stat3Title.text = UILocalization.kPlayerStatsRuns;
                _statVariables.Stat4Title.text = UILocalization.kPlayerStatsHits;
                _statVariables.Stat5Title.text = UILocalization.kPlayerStatsDoubles;
                _statVariables.Stat6Title.text = UILocalization.kPlayerStatsTriples;
                _statVariables.Stat7Title.text = UILocalization.kPlayerStatsHomeRuns;
                _statVariables.Stat8Title.text = UILocalization.kPlayerStatsRunsBattedIn;
                _statVariables.Stat9Title.text = UILocalization.kPlayerStatsBaseOnBalls;
                _statVariables.Stat10Title.text = UILocalization.kPlayerStatsStrikeOut;
                _statVariables.Stat11Title.text = UILocalization.kPlayerStatsStolenBases;
                _statVariables.Stat12Title.text = UILocalization.kPlayerStatsCaughtStealing;
                _statVariables.Stat13Title.text = UILocalization.kPlayerStatsBattingAvg;
                _statVariables.Stat14Title.text = UILocalization.kPlayerStatsOnBasePercent;
                _statVariables.Stat15Title.text = UILocalization.kPlayerStatsOnBaseSlug;
            }

            UIGrid grid = _statVariables.ScrollView.GetComponent<UIGrid>();
            // All old rows go before new ones are added, so child positions in the grid match
            // indices in _statData.
            while (grid.transform.childCount > 0)
            {
                NGUITools.Destroy(grid.transform.GetChild(0).gameObject);
            }
            _statVariables.ScrollView.GetComponent<UIScrollView>().ResetPosition();
            _statData.Clear();

            TeamPlayerStats teamStats;
            eTeam currTeam = _teamInfos[_statVariables.CurrentTeam].Id;
            // The latest season, and any Postseason game mode, read the active season's live
            // totals; earlier years come from the franchise's yearly records.
            if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Postseason
                || _currYear == Franchise.kCurrentYear + ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.SeasonsPlayed - 1)
            {
                teamStats = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason.GetTeamPlayerStatsForTeam(currTeam);
            }
            else
            {
                teamStats = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.GetYearlyTeamPlayerStatsForTeam(currTeam, _currYear);
            }

            // The roster type is kept because the side panels look players up in the same list
            // later.
            _rosterType = teamStats.RosterType;

            foreach (PlayerStats stats in teamStats.PlayerStatRecords)
            {
                // Empty records and records with id -1 are skipped.
                if (stats != null && stats.Id != -1)
                {
                    PlayerStatData statData = new PlayerStatData();

                    RBIPlayerList playerList = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(_rosterType);
                    PlayerData pd = playerList.GetPlayer(stats.Id);
                    statData.Position = pd.NaturalPosition;
                    statData.PlayerFirstName = pd.FirstName;
                    statData.PlayerLastName = pd.LastName;

                    statData.StatsObj = stats;
                    if (_showPitchingStats)
                    {
                        // The pitching view keeps players whose natural position is starting or
                        // relief pitcher; the all-players view keeps everyone, pitchers included.
                        if (pd.NaturalPosition == eRBITeamPosition.ReliefPitcher || pd.NaturalPosition == eRBITeamPosition.StartingPitcher)
                        {
                            _statData.Add(statData);
                        }
                    }
                    else
                    {
                        _statData.Add(statData);
                    }
                }
            }
            _statData.Sort(PlayerStatsSortComparison);

            for (int i = 0; i < _statData.Count; i++)
            {
                // Ranks are zero-based, matching the row index.
                _statData[i].RankNumber = i;
                GameObject go = NGUITools.AddChild(grid.gameObject, _statVariables.RendererPrefab);
                PlayerStatRenderer renderer = go.GetComponent<PlayerStatRenderer>();
                renderer.SetData(_statData[i]);

                // Focus-controller focus starts on the top row.
                if (i == 0)
                {
                    UIScreenViewMgr.Instance.FocusController.SetFocus(go, PrimaryDevice);
                }
            }

            // The grid is laid out and the scroll reset only after all rows exist, so the list
            // opens at its top.
            grid.Reposition();
            _statVariables.ScrollView.GetComponent<UIScrollView>().ResetPosition();
            // The previous SelectedPlayerRank row is un-highlighted first, if it still exists. An
            // empty list selects nothing.
            SetPlayerStatsFocus(0);
        }

        /// <summary>
        /// Orders two rows for the current sort column. Position sorts ascending by short name,
        /// with empty names first; name sorts ascending by last name, with null first. Stat columns
        /// sort descending, except earned run average, WHIP and batting average against in the
        /// pitching view, which sort ascending. When _useDefaultSortOrder is false the sign flips,
        /// reversing every rule, including where blank entries land.
        /// </summary>
        private int PlayerStatsSortComparison(PlayerStatData x, PlayerStatData y)
        {
            int result = 0;
            switch (_currSortStat)
            {
                case eSortingStat.PlayerPos:
                    string xPos = x.Position.GetPositionShortName();
                    string yPos = y.Position.GetPositionShortName();
                    if (xPos == string.Empty && yPos == string.Empty)
                    {
                        result = 0;
                    }
                    else if (xPos == string.Empty)
                    {
                        result = -1;
                    }
                    else if (yPos == string.Empty)
                    {
                        result = 1;
                    }
                    else
                    {
                        result = xPos.CompareTo(yPos);
                    }
                    break;
                case eSortingStat.PlayerName:
                    if (x.PlayerLastName == null && y.PlayerLastName == null)
                    {
                        result = 0;
                    }
                    else if (x.PlayerLastName == null)
                    {
                        result = -1;
                    }
                    else if (y.PlayerLastName == null)
                    {
                        result = 1;
                    }
                    else
                    {
                        result = x.PlayerLastName.CompareTo(y.PlayerLastName);
                    }

                    break;
                default:
                    // Stat1 (value 2) maps to numeric value 0 of the screen-stat enum, and Stat15
                    // to 14.
                    int statColumnIndex = (int)_currSortStat - 2;
                    if (_showPitchingStats)
                    {
                        // Sort value used to make INF at the bottom but keep 0.000 at the top
                        PlayerStatData.PitchingScreenStats sortStat = (PlayerStatData.PitchingScreenStats)statColumnIndex;
                        if (sortStat == PlayerStatData.PitchingScreenStats.EarnedRunAverage ||
                            sortStat == PlayerStatData.PitchingScreenStats.WHIP ||
                            sortStat == PlayerStatData.PitchingScreenStats.BattingAverageAgainst)
                        {
                            // Values are parsed from the displayed strings; a player with zero
                            // games is treated as having no innings and is never treated as INF.
                            int xGamesPlayed = int.Parse(x.GetPitchingStats(PlayerStatData.PitchingScreenStats.GamesPlayed));
                            int yGamesPlayed = int.Parse(y.GetPitchingStats(PlayerStatData.PitchingScreenStats.GamesPlayed));

                            bool xInf = false;
                            bool yInf = false;

                            int xInningsPitched = 0;
                            if (xGamesPlayed > 0)
                            {
                                xInf = x.GetPitchingStats(sortStat) == "INF";
                                // Innings are shown as whole.outs, so they are converted to outs:
                                // "6.2" becomes 6 × 3 + 2 = 20 outs.
                                string[] xInnings = x.GetPitchingStats(PlayerStatData.PitchingScreenStats.InningsPitched).Split('.');
                                xInningsPitched = (int.Parse(xInnings[0]) * 3) + int.Parse(xInnings[1]);
                            }

                            int yInningsPitched = 0;
                            if (yGamesPlayed > 0)
                            {
                                yInf = y.GetPitchingStats(sortStat) == "INF";
                                string[] yInnings = y.GetPitchingStats(PlayerStatData.PitchingScreenStats.InningsPitched).Split('.');
                                yInningsPitched = (int.Parse(yInnings[0]) * 3) + int.Parse(yInnings[1]);
                            }

                            // In default order, finite values with outs come first in ascending
                            // order (a 2.50 ERA before 3.10), then INF rows, then rows with no
                            // outs. An INF row against a row with no outs therefore goes first,
                            // while an INF row against a finite row with outs goes after it.
                            if (xInf && yInf)
                            {
                                result = 0;
                            }
                            else if (xInf && yInningsPitched < 1)
                            {
                                result =  -1;
                            }
                            else if (yInf && xInningsPitched < 1)
                            {
                                result = 1;
                            }
                            else if (xInf)
                            {
                                result = 1;
                            }
                            else if (yInf)
                            {
                                result = -1;
                            }
                            else if (xInningsPitched < 1 && yInningsPitched < 1)
                            {
                                result = 0;
                            }
                            else if (xInningsPitched < 1)
                            {
                                result = 1;
                            }
                            else if (yInningsPitched < 1)
                            {
                                result = -1;
                            }
                            else
                            {
                                result = float.Parse(x.GetPitchingStats(sortStat)).CompareTo(float.Parse(y.GetPitchingStats(sortStat)));
                            }
                        }
                        else // Normal sorting since these stat values won't use INF
                        {
                            // The remaining pitching columns, like batting ones, compare y against
                            // x so larger values come first.
                            result = float.Parse(y.GetPitchingStats(sortStat)).CompareTo(float.Parse(x.GetPitchingStats(sortStat)));
                        }
                    }
                    else // Batting stats never have INF
                    {
                        PlayerStatData.BattingScreenStats sortStat = (PlayerStatData.BattingScreenStats)statColumnIndex;
                        result = float.Parse(y.GetBattingStats(sortStat)).CompareTo(float.Parse(x.GetBattingStats(sortStat)));
                    }
                    break;
            }

            // The reversal applies to every column, including the blank-first and INF rules.
            if (!_useDefaultSortOrder)
                result = result * -1;

            return result;
        }

        /// <summary>
        /// Moves the row highlight to btnId and shows that player in the side panels. Indices
        /// outside _statData are ignored, so an empty table selects nothing, and nothing changes
        /// while the info-card overlay is active.
        /// </summary>
        public void SetPlayerStatsFocus(int btnId)
        {
            // don't update selection while player info cards are up
            if (_statVariables.InfoCardsOverlay.gameObject.activeSelf)
                return;

            if (btnId < 0 || btnId >= _statData.Count)
                return;

            UIGrid grid = _statVariables.ScrollView.GetComponent<UIGrid>();
            // SelectedPlayerRank still holds the row chosen before the last rebuild; it may index
            // a row that no longer exists, hence the null checks.
            Transform oldChild = grid.GetChild(_statVariables.SelectedPlayerRank);
            PlayerStatRenderer oldPlayerRenderer = oldChild != null ? oldChild.GetComponent<PlayerStatRenderer>() : null;
            if (oldPlayerRenderer != null)
                oldPlayerRenderer.SetHighlighted(false);
            PlayerStatRenderer newPlayerRenderer = grid.GetChild(btnId).
                GetComponent<PlayerStatRenderer>();
            newPlayerRenderer.SetHighlighted(true);
            
            // Recorded so the next call can un-highlight this row.
            _statVariables.SelectedPlayerRank = btnId;
            DisplayPlayerDataInLeftPanel(btnId);
            UISound.Play(UISound.SoundType.eHighlight, UISound.SoundEvent.eGeneric);
        }

        /// <summary>
        /// Clears every column background, then lights the one at index at 0.85 alpha; Count or
        /// higher lights none. The highlight sound plays even when nothing is lit.
        /// </summary>
        private void SetColumnFocus(int index)
        {
            UISound.Play(UISound.SoundType.eHighlight, UISound.SoundEvent.eGeneric);
            for (int i = 0; i < _statVariables.ColumnBackgrounds.Length; i++) 
            {
                _statVariables.ColumnBackgrounds[i].alpha = 0f;
            }
            if (index < (int)PlayerStatsView.eSortingStat.Count)
            {
                _statVariables.ColumnBackgrounds[index].alpha = 0.85f;
            }
            _currentHighlightedColumnIndex = index;
            HighlightColumn();
        }

        /// <summary>
        /// Applies _statVariables.CurrentTeam: it sets the title and team id, then recolours and
        /// fully rebuilds the table through UpdateTeamInPanel.
        /// </summary>
        public void SetStatsFilterType()
        {
            _statVariables.CurrentTeamTitle.text = _teamInfos[_statVariables.CurrentTeam].Name.ToUpper();
            _currTeam = _teamInfos[_statVariables.CurrentTeam].Id;
            UpdateTeamInPanel();
        }

        public void SetColumnFocus(PlayerStatsView.eSortingStat statColumn)
        {
            SetColumnFocus((int)statColumn);
        }

        /// <summary>
        /// Choosing the column already sorted flips its direction; choosing a new one sorts it in
        /// its default direction. Either way the table is rebuilt.
        /// </summary>
        public void UpdateSortColumn(PlayerStatsView.eSortingStat stat)
        {
            if (_currSortStat == stat)
                _useDefaultSortOrder = !_useDefaultSortOrder;
            else
            {
                _currSortStat = stat;
                _useDefaultSortOrder = true;
            }
            FillScrollList();
        }

        /// <summary>
        /// Steps forward one year and wraps from the latest season back to Franchise.kCurrentYear.
        /// With kCurrentYear Y and SeasonsPlayed 3, the years cycle Y, Y+1, Y+2, Y. Sorting resets
        /// to Stat4 in default order before the rebuild.
        /// </summary>
        public void GetNextYear()
        {
            if (_currYear < Franchise.kCurrentYear + ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.SeasonsPlayed - 1)
                _currYear++;
            else
                _currYear = Franchise.kCurrentYear;
            _statVariables.CurrentYearTitle.text = _currYear.ToString();

            _currSortStat = eSortingStat.Stat4;
            _useDefaultSortOrder = true;
            FillScrollList();
        }

        /// <summary>
        /// Mirror of GetNextYear: from kCurrentYear it wraps to the latest season.
        /// </summary>
        public void GetPreviousYear()
        {
            if (_currYear > Franchise.kCurrentYear)
                _currYear--;
            else
                _currYear = Franchise.kCurrentYear + ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.SeasonsPlayed - 1;
            _statVariables.CurrentYearTitle.text = _currYear.ToString();

            _currSortStat = eSortingStat.Stat4;
            _useDefaultSortOrder = true;
            FillScrollList();
        }

        /// <summary>
        /// Wraps past the last team to index 0; with eight playoff teams, index 7 goes to 0.
        /// Sorting resets to Stat4 before SetStatsFilterType rebuilds the table.
        /// </summary>
        public void GoToNextTeam()
        {
            _statVariables.CurrentTeam++;
            if (_statVariables.CurrentTeam >= _teamInfos.Count)
                _statVariables.CurrentTeam = 0;

            _currSortStat = eSortingStat.Stat4;
            _useDefaultSortOrder = true;

            SetStatsFilterType();
        }

        /// <summary>
        /// From index 0 it wraps to the last team.
        /// </summary>
        public void GoToPreviousTeam()
        {
            _statVariables.CurrentTeam--;
            if (_statVariables.CurrentTeam < 0)
                _statVariables.CurrentTeam = _teamInfos.Count - 1;

            _currSortStat = eSortingStat.Stat4;
            _useDefaultSortOrder = true;

            SetStatsFilterType();
        }

        /// <summary>
        /// Recolours the side square for the current team, then rebuilds the rows.
        /// </summary>
        private void UpdateTeamInPanel()
        {
            // horrendous hard-color set
            Color teamColor = ManagerSingleton<SimulationDataManager>.Instance.TeamColors.TeamColors[(int)_teamInfos[_statVariables.CurrentTeam].Id].Tint3Color;
            _playerInfoColorVariables.ColorSquare.color = teamColor;

            FillScrollList();
        }

        /// <summary>
        /// Fills the info cards, ratings bars and side panel for the row at index; index must be
        /// valid for _statData, as SetPlayerStatsFocus checks. The player is fetched again by id
        /// from the roster list that the shown stats came from.
        /// </summary>
        private void DisplayPlayerDataInLeftPanel(int index)
        {
            PlayerStatData playerStatData = _statData[index];
            RBIPlayerList playerList = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(_rosterType);
            PlayerData playerData = playerList.GetPlayer(playerStatData.StatsObj.Id);

            // horrendous last arg
            _statVariables.InfoCardsOverlay.ShowInfoCards((int) PrimaryDevice, playerData, eStatType.Batting, playerStatData.Position,
                _currTeam, null, eTeam.None, eRBITeamPosition.Count);
            DisplayPlayerDataInRightPanel(playerStatData, playerData);
            _playerInfoVariables.UpdateAndRedraw(playerData, _rosterType, eListSide.Left, eStatType.Natural, _currTeam, playerStatData.Position);
        }

        /// <summary>
        /// Completes Hide: once the Outro clip ends, the handler unsubscribes itself, hides the
        /// base screen and reports that the screen was left.
        /// </summary>
        private void OnAnimationFinished(PlayerStatsVariables.eAnimationList clip)
        {
            switch (clip)
            {
                case PlayerStatsVariables.eAnimationList.Outro:
                    _statVariables.OnAnimationFinished -= OnAnimationFinished;
                    base.Hide();
                    OnLeft();
                    break;
            }
        }

        /// <summary>
        /// Fills five ratings bars, dividing each rating by 100 for the bar's 0 to 1 value, so a
        /// stamina of 75 fills 0.75. Pitching ratings appear only in the pitching view for
        /// pitchers. All other rows, including pitchers in the all-players view, show power,
        /// contact, speed, fielding and arm.
        /// </summary>
        private void DisplayPlayerDataInRightPanel(PlayerStatData playerStatData, PlayerData playerData)
        {
            if (_showPitchingStats && (playerStatData.Position == eRBITeamPosition.StartingPitcher || playerStatData.Position == eRBITeamPosition.ReliefPitcher))
            {
                _statVariables.BarStatLabel1.text = UILocalization.kAttributeMaxStamina.ToUpper();
                _statVariables.BarStat1.StatProgressBar.value = playerData.PitchingStats.Stamina / 100f;

                _statVariables.BarStatLabel2.text = UILocalization.kAttributeVelocity.ToUpper();
                _statVariables.BarStat2.StatProgressBar.value = playerData.PitchingStats.GetPitchAverageSpeed(PitchSpeedType.Fast) / 100f;

                _statVariables.BarStatLabel3.text = UILocalization.kAttributeCurve.ToUpper();
                _statVariables.BarStat3.StatProgressBar.value = playerData.PitchingStats.Curve / 100f;

                _statVariables.BarStatLabel4.text = UILocalization.kAttributeDrop.ToUpper();
                _statVariables.BarStat4.StatProgressBar.value = playerData.PitchingStats.Sink / 100f;

                _statVariables.BarStatLabel5.text = UILocalization.kAttributeSpeedDiff.ToUpper();
                _statVariables.BarStat5.StatProgressBar.value = playerData.PitchingStats.SpeedDiff / 100f;
            }
            else
            {
                _statVariables.BarStatLabel1.text = UILocalization.kAttributePower.ToUpper();
                _statVariables.BarStat1.StatProgressBar.value = playerData.BattingStats.GetStat(eStats.Pwr_Center) / 100f;

                _statVariables.BarStatLabel2.text = UILocalization.kAttributeContact.ToUpper();
                _statVariables.BarStat2.StatProgressBar.value = playerData.BattingStats.GetStat(eStats.Contact) / 100f;

                _statVariables.BarStatLabel3.text = UILocalization.kAttributeSpeed.ToUpper();
                _statVariables.BarStat3.StatProgressBar.value = playerData.BattingStats.GetStat(eStats.Speed) / 100f;

                _statVariables.BarStatLabel4.text = UILocalization.kAttributeFielding.ToUpper();
                _statVariables.BarStat4.StatProgressBar.value = playerData.FieldingStats.FieldingAbility / 100f;

                _statVariables.BarStatLabel5.text = UILocalization.kAttributeArm.ToUpper();
                _statVariables.BarStat5.StatProgressBar.value = playerData.FieldingStats.FieldingThrowPower / 100f;
            }
        }

        /// <summary>
        /// Linear search of the sorted team list by id; returns null when the team is absent.
        /// </summary>
        private CYVERATeamInfo GetTeamInfo(eTeam teamId)
        {
            for (int i = 0; i < _teamInfos.Count; i++)
            {
                if (_teamInfos[i].Id == teamId)
                    return _teamInfos[i];
            }
            return null;
        }

        /// <summary>
        /// Selects a team by index and updates the id and title, without recolouring or rebuilding
        /// the rows as SetStatsFilterType does.
        /// </summary>
        public void UpdateTeam(int newTeam)
        {
            _statVariables.CurrentTeam = newTeam;
            _currTeam = _teamInfos[_statVariables.CurrentTeam].Id;
            _statVariables.CurrentTeamTitle.text = _teamInfos[_statVariables.CurrentTeam].Name;
        }
        private void HighlightColumn()
        {
        }
    }
}
