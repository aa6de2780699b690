/*
 * Shows a league leaders table. It gathers per-player stat records for the chosen league and
 * position, sorts them by the selected column, keeps the top fifty and builds one grid row per
 * player. The highlighted player's ratings appear in side panels and an info-card overlay. Swipes
 * change league or position, one generic input toggles between batting and pitching columns, and
 * another opens the overlay and locks other input until back is pressed. FillScrollList is the
 * single rebuild path, called after any filter or sort change. Hide plays an outro, and the real
 * hide waits for that clip to end.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFramework;

namespace Game
{
    public class LeagueLeadersView : UIScreenView
    {
        /// <summary>
        /// Column identifiers in table order: four fixed columns, then fifteen stat columns whose
        /// meaning depends on batting or pitching mode. Count means no column, and SetColumnFocus
        /// then clears every highlight. The sort subtracts Stat1 from the value, so Stat1 to Stat15
        /// must stay contiguous.
        /// </summary>
        public enum eSortingStat
        {
            PlayerRank = 0, PlayerTeam, PlayerPos, PlayerName,
            Stat1, Stat2, Stat3, Stat4, Stat5,
            Stat6, Stat7, Stat8, Stat9, Stat10,
            Stat11, Stat12, Stat13, Stat14, Stat15,
            Count
        };

        /// <summary>
        /// League titles, indexed by (int)_currLeague + 1, so every league value this screen
        /// reaches, None included, has to map into slots 0 to 2.
        /// </summary>
        private string[] _sortingHeaders = new string[3];

        /// <summary>
        /// Cap on rows built: FillScrollList sorts the whole filtered list first and then drops
        /// everything past this count, so ranks run from 1 to 50 at most.
        /// </summary>
        private static readonly int kMaxDisplayItems = 50;
        /// <summary>
        /// At-bats per team game a batter needs to rank in the batting average, on-base and
        /// on-base-plus-slugging sorts. Example: 60 at-bats on a team with 20 games averages 3.0
        /// and falls below any qualified batter, while 70 at-bats (3.5) qualifies.
        /// </summary>
        private static readonly float kMinAtBatsAverage = 3.1f;

        /// <summary>
        /// Component references taken from the screen object in ResolveAssets; Destroy clears the
        /// first two.
        /// </summary>
        protected LeagueLeadersVariables _statVariables;
        protected PlayerInfoPanelSidePanelVariables _playerInfoVariables;
        protected PlayerInfoPanelColoredLayerVariables _playerInfoColorVariables;

        // player data
        private List<PlayerStatData> _statData;
        /// <summary>
        /// eLeague.None shows all leagues; ChangeLeague cycles this value, and it also picks the
        /// title in _sortingHeaders.
        /// </summary>
        private eLeague _currLeague;
        /// <summary>
        /// Position filter for FillScrollList: eRBITeamPosition.Count means every position, and
        /// pitching mode pins it to StartingPitcher, which admits any pitcher.
        /// </summary>
        private eRBITeamPosition _currPosition;
        /// <summary>
        /// Roster used for player lookups. It is rewritten on every fill from the active season or
        /// postseason, so DisplayPlayerDataInLeftPanel reads players from the same roster the list
        /// came from.
        /// </summary>
        private eRosterType _rosterType;

        // swiping
        private float _leagueSwipeCache;
        /// <summary>
        /// Each cache holds the x where a swipe began on its monitor; OnSwipeEnded compares the end
        /// x to it and then resets it to zero.
        /// </summary>
        private float _positionSwipeCache;

        /// <summary>
        /// True while pitching columns are shown. Action1 toggles it, which also resets the
        /// position filter and hides the position swipe prompts.
        /// </summary>
        private bool _showPitchingStats;
        public bool ShowPitchingStats { get { return _showPitchingStats; } }

        /// <summary>
        /// Column the list is sorted by. Init sets it to Stat3, and Show highlights it.
        /// </summary>
        private eSortingStat _currSortStat = eSortingStat.Count;
        private int _currentHighlightedColumnIndex = -1;

        // navigation
        private List<List<GameObject>> _nav;

        public LeagueLeadersView(UIScreenID uiScreenId, Object prefab, GameObject destObj) : base(uiScreenId, prefab, destObj)
        {
            _sortingHeaders[0] = UILocalization.kCYVERA;
            _sortingHeaders[2] = UILocalization.kSeasonStandingNational;
            _sortingHeaders[1] = UILocalization.kSeasonStandingAmerican;
        }

        /// <summary>
        /// Set while the info-card overlay is open. It blocks generic input and swipes, and makes
        /// back close the overlay instead of leaving the screen.
        /// </summary>
        private bool _inputLocked;
        public bool InputLocked { get { return _inputLocked; } }

        /// <summary>
        /// Sets the default view state read by Show and FillScrollList: all leagues, batting mode,
        /// all positions and the Stat3 sort column.
        /// </summary>
        protected override void Init()
        {
            base.Init();

            _currLeague = eLeague.None;
            _showPitchingStats = false;
            _statData = new List<PlayerStatData>();
            _currPosition = eRBITeamPosition.Count;
            _currSortStat = eSortingStat.Stat3;
        }

        public override void Show()
        {
            base.Show();
            // mark to load common bg
            SetCommonBackgroundVisibility(true);

            // setup animation delegates
            _statVariables.OnAnimationFinished += new System.Action<LeagueLeadersVariables.eAnimationList>(OnAnimationFinished);
            // Both monitors share one pair of handlers, which tell them apart by instance id.
            _statVariables.LeagueSwipeMonitor.OnSwipeStarted += OnSwipeStarted;
            _statVariables.LeagueSwipeMonitor.OnSwipeEnded += OnSwipeEnded;
            _statVariables.PositionSwipeMonitor.OnSwipeStarted += OnSwipeStarted;
            _statVariables.PositionSwipeMonitor.OnSwipeEnded += OnSwipeEnded;

            _statVariables.InfoCardsOverlay.SubscribeSwipes(true);
            
            OnEntered();

            UIScreenViewMgr.Instance.FocusController.Activate();
            AddInputBackListener(OnBackInput);
            AddInputGenericListener(OnGenericInput);

            // Highlights the saved sort column without refilling the list; the title uses the same
            // +1 offset as ChangeLeague.
            SetColumnFocus(_currSortStat);
            _statVariables.CurrentLeagueTitle.text = _sortingHeaders[(int)_currLeague + 1];
        }

        /// <summary>
        /// Detaches input and swipe handlers at once so nothing reacts during the outro; base.Hide
        /// and OnLeft wait until OnAnimationFinished sees the Outro clip end.
        /// </summary>
        public override void Hide()
        {
            RemoveInputBackListener();
            RemoveInputSelectListener();
            RemoveInputGenericListener();

            _statVariables.LeagueSwipeMonitor.OnSwipeStarted -= OnSwipeStarted;
            _statVariables.LeagueSwipeMonitor.OnSwipeEnded -= OnSwipeEnded;
            _statVariables.PositionSwipeMonitor.OnSwipeStarted -= OnSwipeStarted;
            _statVariables.PositionSwipeMonitor.OnSwipeEnded -= OnSwipeEnded;

            _statVariables.InfoCardsOverlay.UnsubscribeSwipes();

            UIScreenViewMgr.Instance.FocusController.Deactivate();
            
            // The screen stays visible until this clip finishes.
            PlayAnimation(_statVariables.AnimationController, (int)LeagueLeadersVariables.eAnimationList.Outro);
            
            ManagerSingleton<PromptsManager>.Instance.Clear();
        }

        #region Swipe Functionality

        /// <summary>
        /// Records the start x for whichever monitor sent the swipe, matched by Unity instance id;
        /// swipes from other monitors are ignored.
        /// </summary>
        public void OnSwipeStarted(UISwipeMonitor mntr, int swipeId, Vector2 swipePos)
        {
            if (mntr.GetInstanceID() == _statVariables.LeagueSwipeMonitor.GetInstanceID())
            {
                _leagueSwipeCache = swipePos.x;
            }
            else if (mntr.GetInstanceID() == _statVariables.PositionSwipeMonitor.GetInstanceID())
            {
                _positionSwipeCache = swipePos.x;
            }
        }

        /// <summary>
        /// Direction is the sign of end x minus the cached start x: rightward moves to the next
        /// league or position, leftward to the previous one, and an equal x does nothing. Example:
        /// a start of 120 and an end of 300 calls ChangeLeague(1).
        /// </summary>
        public void OnSwipeEnded(UISwipeMonitor mntr, int swipeId, Vector2 swipePos)
        {
            if (mntr.GetInstanceID() == _statVariables.LeagueSwipeMonitor.GetInstanceID())
            {
                if (!_inputLocked)
                {
                    if (swipePos.x > _leagueSwipeCache)
                    {
                        ChangeLeague(1);
                    }
                    else if (swipePos.x < _leagueSwipeCache)
                    {
                        ChangeLeague(-1);
                    }
                }

                // Cleared whether or not the swipe was acted on.
                _leagueSwipeCache = 0.0f;
            }
            else if (mntr.GetInstanceID() == _statVariables.PositionSwipeMonitor.GetInstanceID())
            {
                // Position swipes do nothing in pitching mode, where the filter stays on pitchers.
                if (!_inputLocked && !_showPitchingStats)
                {
                    if (swipePos.x > _positionSwipeCache)
                    {
                        GetNextPosition();
                    }
                    else if (swipePos.x < _positionSwipeCache)
                    {
                        GetPreviousPosition();
                    }
                }

                _positionSwipeCache = 0.0f;
            }
        }

        #endregion

        /// <summary>
        /// Binds the component references from the loaded screen object, sets the title and posts
        /// the first prompt bar; the other methods read _statVariables as set here.
        /// </summary>
        protected override void ResolveAssets()
        {
            _statVariables = uiObject.GetComponent<LeagueLeadersVariables>();
            _statVariables.ScreenTitle.text = UILocalization.kLeagueLeadersTitle;

            _playerInfoVariables = uiObject.GetComponent<PlayerInfoPanelSidePanelVariables>();
            _playerInfoColorVariables = uiObject.GetComponent<PlayerInfoPanelColoredLayerVariables>();
            Transform sidePanel = uiObject.transform.FindChild("PlayerStatsFrontPanel");
            
            UpdatePromptBar();
        }

        #region Inputs

        /// <summary>
        /// Builds the back, mode-toggle and player-card prompts and hands them to the prompt
        /// manager. The X label names the mode the toggle switches to, so it reads all players
        /// while pitching is shown. Each call adds new ButtonPrompt components to the variables
        /// object.
        /// </summary>
        private void UpdatePromptBar()
        {
            List<ButtonPrompt> prompts = new List<ButtonPrompt>
            {
                _statVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eB_Button, UILocalization.kPromptBack)
            };

            if (_showPitchingStats)
            {
                prompts.Add(_statVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eX_Button, UILocalization.kPlayerStatsAllPlayers));
            }
            else
            {
                prompts.Add(_statVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eX_Button, UILocalization.kPlayerStatsPitching));
            }

            prompts.Add(_statVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eY_Button, UILocalization.kPlayerCard));

            ManagerSingleton<PromptsManager>.Instance.Set(prompts);
        }

        /// <summary>
        /// While the overlay is open, any back event closes it, unlocks input and re-enables the X
        /// and Y prompts, with no isDown or device check. Otherwise only a press from the primary
        /// device leaves the screen.
        /// </summary>
        void OnBackInput(bool isDown, GameFramework.Device device)
        {
            if (_inputLocked)
            {
                _inputLocked = false;
                _statVariables.InfoCardsOverlay.SetActive(false);
                ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eX_Button, true);
                ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eY_Button, true);
                return;
            }
            else if (isDown && device == PrimaryDevice)
            {
                OnBackSelected(null);
            }
        }

        /// <summary>
        /// Only presses from the primary device count, and none while input is locked. Action2
        /// opens the info cards; Action1 toggles batting and pitching and is the only case that
        /// rebuilds the list.
        /// </summary>
        void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, GameFramework.Device device)
        {
            if (_inputLocked)
            {
                return;
            }

            bool rebuildDisplayList = false;
            if (device == PrimaryDevice)
            {
                if (isDown)
                {
                    switch (input)
                    {
                        case UIFocusController.GenericInputs.Action2:
                        {
                            UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eOpen);

                            _inputLocked = true;
                            _statVariables.InfoCardsOverlay.SetActive(true);

                            ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eX_Button, false);
                            ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eY_Button, false);

                            // Focus is narrowed to a one-item group holding the current row, so
                            // navigation cannot move the selection while the overlay shows that
                            // player's cards.
                            GameObject currentFocus = UIScreenViewMgr.Instance.FocusController.GetFocus(PrimaryDevice);
                            List<List<GameObject>> nav = new List<List<GameObject>>
                            {
                                new List<GameObject>
                                {
                                    currentFocus
                                }
                            };
                            UIScreenViewMgr.Instance.FocusController.SetFocusGroup(nav, PrimaryDevice, UINavigation.eLoopType.None, UISound.SoundEvent.eGeneric);
                            UIScreenViewMgr.Instance.FocusController.SetFocus(currentFocus, PrimaryDevice);
                        }
                        break;
                        case UIFocusController.GenericInputs.Action1:
                        {
                            _showPitchingStats = !_showPitchingStats;
                            if (_showPitchingStats)
                            {
                                _currPosition = eRBITeamPosition.StartingPitcher;
                                // RbPrompt and LbPrompt are hidden in pitching mode, matching
                                // OnSwipeEnded ignoring position swipes then.
                                _statVariables.RbPrompt.SetActive(false);
                                _statVariables.LbPrompt.SetActive(false);
                            }
                            else
                            {
                                _currPosition = eRBITeamPosition.Count;
                                _statVariables.RbPrompt.SetActive(true);
                                _statVariables.LbPrompt.SetActive(true);
                            }

                            UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eSwapHome);

                            // Prompts are cleared before being rebuilt so the X label matches the
                            // new mode.
                            ManagerSingleton<PromptsManager>.Instance.Clear();
                            UpdatePromptBar();

                            rebuildDisplayList = true;
                        }
                        break;
                    }
                }
            }

            if (rebuildDisplayList)
                FillScrollList();
        }

        #endregion


        /// <summary>
        /// Resets the base view, drops the two component references, then lets the base finish
        /// destruction.
        /// </summary>
        public override void Destroy()
        {
            base.Reset();

            _statVariables = null;
            _playerInfoVariables = null;

            base.Destroy();
        }

        /// <summary>
        /// Fills the scroll list with proper player statistics.
        /// </summary>
        public void FillScrollList()
        {
            // These set titles only; the value each column sorts by comes from casting the column
            // to the screen stat enums in PlayerStatsSortComparison.
            if (_showPitchingStats)
            {
                // Grab the appropriate headers.
                _statVariables.Stat1Title.text      = UILocalization.kPlayerStatsGamesPlayed;
                _statVariables.Stat2Title.text      = UILocalization.kPlayerStatsGamesStart;
                _statVariables.Stat3Title.text      = UILocalization.kPlayerStatsWins;
                _statVariables.Stat4Title.text      = UILocalization.kPlayerStatsLosses;
                _statVariables.Stat5Title.text      = UILocalization.kPlayerStatsSaves;
                _statVariables.Stat6Title.text      = UILocalization.kPlayerStatsInningPitched;
                _statVariables.Stat7Title.text      = UILocalization.kPlayerStatsStrikeOut;
                _statVariables.Stat8Title.text      = UILocalization.kPlayerStatsBaseOnBalls;
                _statVariables.Stat9Title.text      = UILocalization.kPlayerStatsEarnedRunAvg;
                _statVariables.Stat10Title.text     = UILocalization.kPlayerStatsWalkHitIP;
                _statVariables.Stat11Title.text     = UILocalization.kPlayerStatsHits;
                _statVariables.Stat12Title.text     = UILocalization.kPlayerStatsHomeRuns;
                _statVariables.Stat13Title.text     = UILocalization.kPlayerStatsRuns;
                _statVariables.Stat14Title.text     = UILocalization.kPlayerStatsEarnedRuns;
                _statVariables.Stat15Title.text     = UILocalization.kPlayerStatsBattingAvg;
            }
            else
            {
                // Grab the appropriate headers.
                _statVariables.Stat1Title.text       = UILocalization.kPlayerStatsGamesPlayed;
                _statVariables.Stat2Title.text       = UILocalization.kPlayerStatsAtBats;
                _statVariables.Stat3Title.text       = UILocalization.kPlayerStatsRuns;
                _statVariables.Stat4Title.text       = UILocalization.kPlayerStatsHits;
                _statVariables.Stat5Title.text       = UILocalization.kPlayerStatsDoubles;
                _statVariables.Stat6Title.text       = UILocalization.kPlayerStatsTriples;
                _statVariables.Stat7Title.text       = UILocalization.kPlayerStatsHomeRuns;
                _statVariables.Stat8Title.text       = UILocalization.kPlayerStatsRunsBattedIn;
                _statVariables.Stat9Title.text       = UILocalization.kPlayerStatsBaseOnBalls;
                _statVariables.Stat10Title.text      = UILocalization.kPlayerStatsStrikeOut;
                _statVariables.Stat11Title.text      = UILocalization.kPlayerStatsStolenBases;
                _statVariables.Stat12Title.text      = UILocalization.kPlayerStatsCaughtStealing;
                _statVariables.Stat13Title.text      = UILocalization.kPlayerStatsBattingAvg;
                _statVariables.Stat14Title.text      = UILocalization.kPlayerStatsOnBasePercent;
                _statVariables.Stat15Title.text      = UILocalization.kPlayerStatsOnBaseSlug;
            }

            if (_currPosition == eRBITeamPosition.Count)
            {
                _statVariables.CurrentPositionTitle.text = UILocalization.kAll;
            }
            else
            {
                _statVariables.CurrentPositionTitle.text = _currPosition.GetPositionShortName();
            }
            
            // Fill the scrollBar with children.
            UIGrid ScrollViewPlayerList = _statVariables.ScrollView.GetComponent<UIGrid>();
            // Removes every existing row before building new ones; the loop keeps taking child 0
            // until the grid is empty.
            while (ScrollViewPlayerList.transform.childCount > 0)
            {
                NGUITools.Destroy(ScrollViewPlayerList.transform.GetChild(0).gameObject);
            }

            UIScrollView scrollView = _statVariables.ScrollView.GetComponent<UIScrollView>();

            scrollView.ResetPosition();

            // _statData is rebuilt from scratch on every call, so row indexes and ranks hold only
            // until the next fill.
            _statData.Clear();
            // Grabs all the players from each team, depending on which league we chose.
            List<eTeam> teamsToCheck = new List<eTeam>();

            ISeason currentSeason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason;
            
            // governs season or post season
            if (currentSeason.SeasonKind.IsEitherPostSeason())
            {
                Postseason currentPostSeason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActivePostseason;
                List<eTeam> allTeams = currentPostSeason.GetPlayoffTeams();

                // In the postseason only playoff teams appear; with a league chosen, playoff teams
                // from other leagues are skipped.
                if (_currLeague != eLeague.None)
                {
                    for (int i = 0; i < allTeams.Count; ++i)
                    {
                        if (allTeams[i].GetLeague() == _currLeague)
                        {
                            teamsToCheck.Add(allTeams[i]);
                        }
                    }
                }
                else
                {
                    teamsToCheck = allTeams;
                }
            }
            else if (_currLeague != eLeague.None)
            {
                // A regular season with a league chosen takes that league's team list; the final
                // branch lists every regular team.
                teamsToCheck = _currLeague.GetLeagueTeams();
            }
            else
            {
                // Steps through the enum's regular teams, Arizona up to NormalTeamCount.
                for (eTeam i = eTeam.Arizona; i < eTeam.NormalTeamCount; i = i + 1)
                {
                    teamsToCheck.Add(i);
                }
            }

            // Grab all the players from the teams.
            foreach (eTeam t in teamsToCheck)
            {
                // Stats come from the standalone postseason in that game mode, otherwise from the
                // franchise season, or from its postseason once the season is marked completed.
                // _rosterType is set the same way on every team pass.
                TeamPlayerStats teamStats;
                if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Postseason)
                {
                    _rosterType = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.RosterType;
                    teamStats = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.GetPlayoffTeamPlayerStatsForTeam (t);
                }
                else
                {
                    _rosterType = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.RosterType;
                    if (!ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.Completed)
                        teamStats = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.GetTeamPlayerStatsForTeam (t);
                    else
                        teamStats = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.Postseason.GetPlayoffTeamPlayerStatsForTeam(t);
                }

                foreach (PlayerStats ps in teamStats.PlayerStatRecords)
                {
                    // Empty slots and records with Id -1 are skipped; each kept record is paired
                    // with its player's name and natural position from the roster.
                    if (ps != null && ps.Id != -1)
                    {
                        PlayerStatData statsEntry = new PlayerStatData();

                        PlayerData playerInfo = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(_rosterType).GetPlayer(ps.Id);

                        statsEntry.Position = playerInfo.NaturalPosition;
                        statsEntry.PlayerFirstName = playerInfo.FirstName;
                        statsEntry.PlayerLastName = playerInfo.LastName;
                        statsEntry.PlayerTeam = t;
                        statsEntry.StatsObj = ps;

                        if (_currPosition == eRBITeamPosition.Count) // Count is our code for no position selection
                        {
                            _statData.Add(statsEntry);
                        }
                        else if (_currPosition.IsPitcher() && playerInfo.NaturalPosition.IsPitcher())
                        {
                            _statData.Add(statsEntry);
                        }
                        else if (playerInfo.NaturalPosition == _currPosition)
                        {
                            _statData.Add(statsEntry);
                        }
                    }
                }
            }

            // The comparison reads _currSortStat and _showPitchingStats, so both must be set
            // before this call. List.Sort is not stable, so players that compare equal may land in
            // any order.
            _statData.Sort((x,y) => PlayerStatsSortComparison(x, y));

            //Manage list.
            if (_statData.Count > kMaxDisplayItems)
            {
                // Trimming after the sort keeps the leaders rather than the first players read.
                _statData.RemoveRange(kMaxDisplayItems, _statData.Count - kMaxDisplayItems);
            }

            for (int i = 0; i < _statData.Count; i++)
            {
                // Ranks are 1-based list positions after sorting, so tied players still get
                // distinct ranks.
                _statData[i].RankNumber = i + 1;

                GameObject MetricCategory = NGUITools.AddChild(ScrollViewPlayerList.gameObject, _statVariables.RendererPrefab);
                LeagueLeadersRenderer renderer = MetricCategory.GetComponent<LeagueLeadersRenderer>();

                renderer.SetData(_statData[i]);
                
                if (i == 0)
                {
                    UIScreenViewMgr.Instance.FocusController.SetFocus(MetricCategory, PrimaryDevice);
                }
            }

            // The grid is laid out once all rows exist, and the scroll view is reset again so it
            // fits the new content.
            ScrollViewPlayerList.Reposition();
            scrollView.ResetPosition();

            // Highlights the top row and fills the side panels; with an empty list this does
            // nothing because 0 is out of range.
            SetPlayerStatsFocus(0);
        }

        /// <summary>
        /// Comparison for List.Sort over the current column, where a negative result puts x first.
        /// Text columns sort ascending. Counting stats sort descending so leaders come first, while
        /// ERA, WHIP and batting average against sort ascending. Rate stats first split players by
        /// a per-game playing-time threshold and place unqualified players after qualified ones.
        /// </summary>
        private int PlayerStatsSortComparison(PlayerStatData x, PlayerStatData y)
        {
            int returnValue = 0;

            switch (_currSortStat)
            {
                case eSortingStat.PlayerRank: // Is that even possible? Sorting doesn't have to look at this.
                {
                } break;
                case eSortingStat.PlayerTeam:
                {
                    // Teams are ordered by their enum names as text, not by enum value.
                    returnValue = x.PlayerTeam.ToString().CompareTo(y.PlayerTeam.ToString());
                } break;
                case eSortingStat.PlayerPos:
                {
                    string xPos = x.Position.GetPositionShortName();
                    string yPos = y.Position.GetPositionShortName();
                    // Players with no short position name sort before all others.
                    if (xPos == string.Empty && yPos == string.Empty)
                    {
                        returnValue = 0;
                    }
                    else if (xPos == string.Empty)
                    {
                        returnValue = -1;
                    }
                    else if (yPos == string.Empty)
                    {
                        returnValue = 1;
                    }
                    else
                    {
                        returnValue = xPos.CompareTo(yPos);
                    }
                } break;
                case eSortingStat.PlayerName:
                {
                    // A null last name sorts first; otherwise names compare with culture-sensitive
                    // string order.
                    if (x.PlayerLastName == null && y.PlayerLastName == null)
                    {
                        returnValue = 0;
                    }
                    else if (x.PlayerLastName == null)
                    {
                        returnValue = -1;
                    }
                    else if (y.PlayerLastName == null)
                    {
                        returnValue = 1;
                    }
                    else
                    {
                        returnValue = x.PlayerLastName.CompareTo(y.PlayerLastName);
                    }
                } break;
                default:
                {
                    // Since 0-3 are handled in the cases above, the stat index here is 4 less than the enum value.
                    int statEnum = ((int)_currSortStat) - ((int)eSortingStat.Stat1);

                    // Games played are counted per team, so the thresholds below are per team
                    // game. A team with zero games leaves its players' rate at 0, below both
                    // thresholds.
                    float xGames = 0.0f;
                    float yGames = 0.0f;
                    
                    if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Postseason)
                    {
                        xGames = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.GetTotalGamesPlayed (x.PlayerTeam);
                        yGames = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.GetTotalGamesPlayed (y.PlayerTeam);
                    }
                    else
                    {
                        xGames = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.GetGamesPlayed(x.PlayerTeam);
                        yGames = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.GetGamesPlayed(y.PlayerTeam);
                    }

                    if (_showPitchingStats)
                    {
                        PlayerStatData.PitchingScreenStats pitchStat = (PlayerStatData.PitchingScreenStats)statEnum;
                        // For ERA, WHIP, and opposing pitcher BA, scale for games played.
                        if (pitchStat == PlayerStatData.PitchingScreenStats.EarnedRunAverage ||
                            pitchStat == PlayerStatData.PitchingScreenStats.WHIP ||
                            pitchStat == PlayerStatData.PitchingScreenStats.BattingAverageAgainst)
                        {
                            // Innings per team game below 1.0 counts as unqualified. Example: 15
                            // innings over 20 team games is 0.75, so that pitcher sorts after one
                            // with 30 innings (1.5), whatever their ERA.
                            float xIp = 0.0f;
                            if (xGames > 0.0f)
                            {
                                xIp = float.Parse(x.GetPitchingStats(PlayerStatData.PitchingScreenStats.InningsPitched))/xGames;
                            }
                            float yIp = 0.0f;
                            if (yGames > 0.0f)
                            {
                                yIp = float.Parse(y.GetPitchingStats(PlayerStatData.PitchingScreenStats.InningsPitched))/yGames;
                            }

                            if (xIp < 1.0f && yIp < 1.0f)
                            {
                                returnValue = 0;
                            }
                            else if (xIp < 1.0f)
                            {
                                returnValue = 1;
                            }
                            else if (yIp < 1.0f)
                            {
                                returnValue = -1;
                            }
                            else
                            {
                                // When both pitchers qualify, the lower value ranks higher for
                                // these three stats.
                                returnValue = float.Parse(x.GetPitchingStats(pitchStat)).CompareTo(float.Parse(y.GetPitchingStats(pitchStat)));
                            }                        
                        }
                        else
                        {
                            // For other pitching stats the higher value ranks higher, hence y is
                            // compared to x.
                            returnValue = float.Parse(y.GetPitchingStats(pitchStat)).CompareTo(float.Parse(x.GetPitchingStats(pitchStat)));
                        }
                    }
                    else
                    {
                        PlayerStatData.BattingScreenStats batterStat = (PlayerStatData.BattingScreenStats)statEnum;
                        // Higher values come first for every batting stat. For the three rate
                        // stats this result stands only when both batters meet kMinAtBatsAverage;
                        // otherwise the checks below overwrite it.
                        returnValue = float.Parse(y.GetBattingStats(batterStat)).CompareTo(float.Parse(x.GetBattingStats(batterStat)));
                        if (batterStat == PlayerStatData.BattingScreenStats.BattingAverage ||
                            batterStat == PlayerStatData.BattingScreenStats.OnBasePercentage ||
                            batterStat == PlayerStatData.BattingScreenStats.OnBaseSlugging)
                        {
                            float xAb = 0.0f;
                            if (xGames > 0.0f)
                            {
                                xAb = float.Parse(x.GetBattingStats(PlayerStatData.BattingScreenStats.AtBats))/xGames;
                            }
                            float yAb = 0.0f;
                            if (yGames > 0.0f)
                            {
                                yAb = float.Parse(y.GetBattingStats(PlayerStatData.BattingScreenStats.AtBats))/yGames;
                            }

                            if (xAb < kMinAtBatsAverage && yAb < kMinAtBatsAverage)
                            {
                                // Two batters who both fall short of the threshold compare equal,
                                // whatever the stat.
                                returnValue = 0;
                            }
                            else if (xAb < kMinAtBatsAverage)
                            {
                                returnValue = 1;
                            }
                            else if (yAb < kMinAtBatsAverage)
                            {
                                returnValue = -1;
                            }
                        }
                    }
                } break;
            }
            return returnValue;
        }

        /// <summary>
        /// Sets the player stats focus.
        /// </summary>
        /// <param name="btnId">Button identifier.</param>
        public void SetPlayerStatsFocus(int btnId)
        {
            // Out-of-range ids are ignored, including every id when the list is empty.
            if (btnId >= 0 && btnId < _statData.Count)
            {
                UIGrid currentGrid = _statVariables.ScrollView.GetComponent<UIGrid>();

                // The stored rank is kept across refills, so after a shorter refill its row is gone.
                Transform oldChild = currentGrid.GetChild(_statVariables.SelectedPlayerRank);
                if (oldChild != null)
                {
                    oldChild.GetComponent<LeagueLeadersRenderer>().SetHighlighted(false);
                }
            
                LeagueLeadersRenderer newRenderer = currentGrid.GetChild(btnId).GetComponent<LeagueLeadersRenderer>();
                newRenderer.SetHighlighted(true);

                // The stored rank is the row index, which the next call uses to find the row to
                // unhighlight.
                _statVariables.SelectedPlayerRank = btnId;

                // The side panels and info cards follow the highlighted row.
                DisplayPlayerDataInLeftPanel(btnId);

                UISound.Play( UISound.SoundType.eHighlight, UISound.SoundEvent.eGeneric );
            }
        }

        /// <summary>
        /// Clears every column background, then shows the one for this column at alpha 0.85; Count
        /// leaves all of them cleared. The background is picked by the enum value, so
        /// ColumnBackgrounds is read in eSortingStat order.
        /// </summary>
        public void SetColumnFocus(eSortingStat statColumn)
        {
            UISound.Play( UISound.SoundType.eHighlight, UISound.SoundEvent.eGeneric );

            for (int i = 0; i < _statVariables.ColumnBackgrounds.Length; ++i)
            {
                _statVariables.ColumnBackgrounds[i].alpha = 0.0f;
            }

            if (statColumn < eSortingStat.Count)
            {
                _statVariables.ColumnBackgrounds[(int)statColumn].alpha = 0.85f;
            }

            _currentHighlightedColumnIndex = (int)statColumn;

            HighlightColumn();
        }

        /// <summary>
        /// Sets the column to sort by and refills the list.
        /// </summary>
        /// <param name="stat">Column to sort by.</param>
        public void UpdateSortColumn(eSortingStat stat)
        {
            // The list is refilled even when the column is unchanged.
            if (_currSortStat != stat)
            {
                _currSortStat = stat;
            }

            FillScrollList();
        }

        /// <summary>
        /// Gets next position.
        /// </summary>
        public void GetNextPosition()
        {
            // Steps forward past positions that have no filter of their own; going past Count
            // wraps to StartingPitcher.
            _currPosition += 1;

            // ReliefPitcher, OutFielder and BenchPlayer are stepped over. Example: from Count,
            // adding 1 lands past Count and the check below sets StartingPitcher, so the filter
            // runs from the last position to all positions, then to the first.
            while(_currPosition == eRBITeamPosition.ReliefPitcher ||
                _currPosition == eRBITeamPosition.OutFielder ||
                _currPosition == eRBITeamPosition.BenchPlayer)
            {
                _currPosition += 1;
            }

            if (_currPosition > eRBITeamPosition.Count)
            {
                _currPosition = eRBITeamPosition.StartingPitcher;
            }
                 

            FillScrollList();
        }

        /// <summary>
        /// Gets the last position.
        /// </summary>
        public void GetPreviousPosition()
        {
            // Stepping below StartingPitcher wraps to Count, the all-positions filter, before the
            // skip loop runs, so one step back from StartingPitcher shows all positions.
            _currPosition -= 1;

            if (_currPosition < eRBITeamPosition.StartingPitcher)
            {
                _currPosition = eRBITeamPosition.Count;
            }

            while (_currPosition == eRBITeamPosition.ReliefPitcher ||
                _currPosition == eRBITeamPosition.OutFielder ||
                _currPosition == eRBITeamPosition.BenchPlayer)
            {
                _currPosition -= 1;
            }
                 
            FillScrollList();
        }

        public void ChangeLeague(int nextLeagueDirection)
        {
            // A negative direction goes to the previous league, any other to the next one.
            if (nextLeagueDirection < 0)
            {
                if (_currLeague == eLeague.None)
                {
                     _currLeague = eLeague.National;
                }
                else
                {
                    _currLeague -= 1;
                }
            }
            else
            {
                if (_currLeague == eLeague.National)
                {
                    _currLeague = eLeague.None;
                }
                else
                {
                    _currLeague += 1;
                }  
            }

            // Title and list follow the new league; the refill also moves the selection to the top
            // row.
            _statVariables.CurrentLeagueTitle.text = _sortingHeaders[(int)_currLeague + 1];
            FillScrollList();
        }

        private void UpdateTeamInPanel(eTeam team)
        {
            // Uses the team's enum value as an index into the team colors table and takes that
            // entry's Tint3Color.
            Color tmpColor = ManagerSingleton<SimulationDataManager>.Instance.TeamColors.TeamColors[(int)team].Tint3Color;

            _playerInfoColorVariables.ColorSquare.color = tmpColor;
        }

        /// <summary>
        /// Displays the player data in the side panels.
        /// </summary>
        /// <param name="index">Index.</param>
        private void DisplayPlayerDataInLeftPanel(int index)
        {
            // index is a row in _statData, so it means something only for the latest fill; the
            // player is looked up by stat record id in the roster type that fill used.
            PlayerStatData playerInfo = _statData[index];
            PlayerData playerData = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(_rosterType).GetPlayer(playerInfo.StatsObj.Id);

            UpdateTeamInPanel(playerInfo.PlayerTeam);

            _statVariables.InfoCardsOverlay.ShowInfoCards((int)PrimaryDevice, playerData, eStatType.Natural, playerInfo.Position, playerInfo.PlayerTeam);
            
            DisplayPlayerDataInRightPanel(playerInfo, playerData);

            // The side panel is redrawn last with the same player, roster, team and position.
            _playerInfoVariables.UpdateAndRedraw(playerData, _rosterType, eListSide.Left, eStatType.Natural, playerInfo.PlayerTeam, playerInfo.Position);
        }

        /// <summary>
        /// Displays the player data in right panel.
        /// </summary>
        /// <param name="playerStatData">Player stat data.</param>
        /// <param name="playerData">Player data.</param>
        private void DisplayPlayerDataInRightPanel(PlayerStatData playerStatData, PlayerData playerData)
        {
            // there are cases when a non-pitcher has natural position as RP. In such a case, pitching stats gets displayed irrespective of the position of the player.
            if (playerStatData.Position == eRBITeamPosition.StartingPitcher || playerStatData.Position == eRBITeamPosition.ReliefPitcher)
            {
                // Ratings are divided by 100 to fit the progress bars' 0 to 1 range; a stamina of
                // 75 fills three quarters of the bar.
                _statVariables.BarStatLabel1.text = UILocalization.kAttributeMaxStamina;
                _statVariables.BarStat1.StatProgressBar.value = playerData.PitchingStats.Stamina/100.0f;

                _statVariables.BarStatLabel2.text = UILocalization.kAttributeVelocity;
                _statVariables.BarStat2.StatProgressBar.value = playerData.PitchingStats.GetPitchAverageSpeed(PitchSpeedType.Fast)/100.0f;

                _statVariables.BarStatLabel3.text = UILocalization.kAttributeCurve;
                _statVariables.BarStat3.StatProgressBar.value = playerData.PitchingStats.Curve/100.0f;

                _statVariables.BarStatLabel4.text = UILocalization.kAttributeDrop;
                _statVariables.BarStat4.StatProgressBar.value = playerData.PitchingStats.Sink/100.0f;

                _statVariables.BarStatLabel5.text = UILocalization.kAttributeSpeedDiff;
                _statVariables.BarStat5.StatProgressBar.value = playerData.PitchingStats.SpeedDiff / 100.0f;
            }
            else
            {
                // Position players show power, contact, speed, fielding and arm in the same five
                // bars.
                _statVariables.BarStatLabel1.text = UILocalization.kAttributePower;
                _statVariables.BarStat1.StatProgressBar.value = playerData.BattingStats.GetStat(eStats.Pwr_Center, true) / 100.0f;

                _statVariables.BarStatLabel2.text = UILocalization.kAttributeContact;
                _statVariables.BarStat2.StatProgressBar.value = playerData.BattingStats.GetStat(eStats.Contact, true) / 100.0f;

                _statVariables.BarStatLabel3.text = UILocalization.kAttributeSpeed;
                _statVariables.BarStat3.StatProgressBar.value = playerData.BattingStats.GetStat(eStats.Speed, true) / 100.0f;

                _statVariables.BarStatLabel4.text = UILocalization.kAttributeFielding;
                _statVariables.BarStat4.StatProgressBar.value = playerData.FieldingStats.FieldingAbility / 100.0f;

                _statVariables.BarStatLabel5.text = UILocalization.kAttributeArm;
                _statVariables.BarStat5.StatProgressBar.value = playerData.FieldingStats.FieldingThrowPower / 100.0f;
            }
        }

        /// <summary>
        /// Completes the hide started by Hide. When the Outro clip ends it removes this handler, so
        /// the next Show's subscription is the only one, then runs the base hide and OnLeft. A new
        /// delegate for the same method removes the existing one because delegates compare by
        /// target and method.
        /// </summary>
        private void OnAnimationFinished(LeagueLeadersVariables.eAnimationList clip)
        {
            switch (clip)
            {
                // The Intro clip needs no follow-up.
                case LeagueLeadersVariables.eAnimationList.Intro:
                {
                }
                break;
                case LeagueLeadersVariables.eAnimationList.Outro:
                {
                    _statVariables.OnAnimationFinished -= new System.Action<LeagueLeadersVariables.eAnimationList> (OnAnimationFinished);
                    
                    base.Hide();

                    OnLeft();
                }
                break;
            }
        }

        private void HighlightColumn ()
        {
        }
    }
}
