/*
 * Drives the season hub screen for a franchise or a stand-alone postseason. It works out which of
 * four season phases the user is in, then fills the header, team art, calendar boards and a
 * vertical list of navigation buttons for that phase, and moves controller input between three
 * stacked screen sections. ResolveAssets binds the SeasonHubVariables component that nearly every
 * other method reads, and DetermineScreenState sets the phase that RedrawView,
 * SetupCalendarObjects, the prompts and the intro and outro animations branch on. Input is only
 * wired after the intro animation ends: OnAnimationFinished adds the listeners and calls
 * ActivateSectionInput, which hooks the section click and focus callbacks. Most presses just
 * dispatch UI events for the surrounding flow, and Hide finishes its work only after an outro or a
 * screen wipe completes.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

namespace Game
{
    /// <summary>
    /// Screen view for the hub. Its fields carry state between the redraw, the input callbacks and
    /// Hide, so a redraw has to come after ResolveAssets has set _menuVariables and after
    /// DetermineScreenState has set the phase.
    /// </summary>
    public class SeasonHubView : UIScreenView
    {
        /// <summary>
        /// Handles returned by EventDelegate.Add for the Calendar and CurrentGame section clicks.
        /// ActivateSectionInput and Hide use them to clear the previous hook before adding a new
        /// one or leaving; null means no hook is active.
        /// </summary>
        private EventDelegate calendarOnClickDelegate;
        private EventDelegate currentGameOnClickDelegate;
        /// <summary>
        /// Indexes into PlatformButtonLabels; Count is a sentinel equal to the number of real
        /// labels (2), not a label.
        /// </summary>
        public enum eSeasonHubButtonLabels
        {
            Calendar = 0,
            CurrentGamePlay,

            Count,
        }

        /// <summary>
        /// Indexes into ScreenSections and the order of the vertical focus cycle.
        /// HandleMenuNavigation steps through these values by incrementing and decrementing, so
        /// they must stay contiguous from Calendar = 0 to Menus.
        /// </summary>
        public enum eScreenSection
        {
            Calendar = 0,
            CurrentGame,
            Menus
        }

        /// <summary>
        /// Season phase shown by the hub, set only by DetermineScreenState. InSeason and
        /// InPostSeason mean a game is pending and the matchup is shown; the two Finished values
        /// show a result screen that can offer the advance button.
        /// </summary>
        public enum eScreenState
        {
            InSeason,
            SeasonFinished,
            InPostSeason,
            PostSeasonFinished
        }

        /// <summary>
        /// Pairs a localization key for a menu button label with the flow context that the button
        /// opens. Each entry's position in _navTargets is the button index that GetNavigationTarget
        /// receives.
        /// </summary>
        public struct NavTarget
        {
            public readonly string _navLabel;
            public readonly GameFlowContextMgr.ContextUid _navTarget;

            public NavTarget(string navLabel, GameFlowContextMgr.ContextUid navTarget)
            {
                _navLabel = navLabel;
                _navTarget = navTarget;
            }
        }

        /// <summary>
        /// Positions in LabelsToLocalize that the finished-phase branches of RedrawView overwrite
        /// one by one. They match the first, second and ninth entries of the string array used for
        /// the pending-game layout.
        /// </summary>
        private static readonly int kScreenTitleIndex = 0;
        private static readonly int kNextGameTitleIndex = 1;
        private static readonly int kIfNecessaryLabelIndex = 8;
        /// <summary>
        /// Number of day boards in the regular-season calendar strip: three days before the centre
        /// date, the centre date itself and three days after.
        /// </summary>
        private static readonly int kInSeasonCalendarDayCount = 7;

        /// <summary>
        /// Section that vertical input treats as active. It starts on the current-game section, the
        /// middle of the three.
        /// </summary>
        private eScreenSection currentSection = eScreenSection.CurrentGame;
        /// <summary>
        /// Seconds the directional input has been held since the last section change, used by
        /// ProcessSubMenuInput to throttle repeats. Zero means the next held input acts at once.
        /// </summary>
        private float sectionInputDelay = 0f;

        /// <summary>
        /// Offset between consecutive menu buttons in the scroll list: each button sits 98 units
        /// below the previous one, with no horizontal shift.
        /// </summary>
        private readonly Vector3 kButtonDelta = new Vector3(0f, -98f, 0f);
        /// <summary>
        /// Button that had focus when the menu section was last unfocused, restored by
        /// ActivateMenuInput. It is null until the menu has been left once, in which case the first
        /// button is used.
        /// </summary>
        private GameObject storedFocus = null;
        /// <summary>
        /// Rebuilt on every RedrawView. Its order sets the button indexes for GetNavigationTarget
        /// and the scroll-list Uids.
        /// </summary>
        private List<NavTarget> _navTargets = new List<NavTarget>();

        private eScreenState _screenState = eScreenState.InSeason;
        /// <summary>
        /// Set by ResolveAssets from the screen's instantiated object. Almost every method
        /// dereferences it, so they all need ResolveAssets to have run first.
        /// </summary>
        private SeasonHubVariables _menuVariables = null;
        /// <summary>
        /// Created anew on each RedrawView after the old list is reset. Hide unsubscribes from
        /// whichever list is held here at that moment.
        /// </summary>
        private UIScrollList<CommonButtonData> _scrollList = null;
        /// <summary>
        /// Set once the intro animation has wired the input listeners, so a repeated intro does not
        /// register them twice. It is cleared when the screen leaves through the outro or the game
        /// wipe.
        /// </summary>
        public bool IsInputEnabled = false;
        /// <summary>
        /// When true, Hide skips the listener removal, the outro animation and the wipe, and hides
        /// at once. Show resets it to false.
        /// </summary>
        public bool _forceContextEnd = false;

        private bool _goingIntoGame = false;
        private bool _maxSeasonsReached = false;

        /// <summary>
        /// When set before Hide, the screen closes with a blade wipe instead of an outro, and the
        /// prompt bar is hidden rather than cleared.
        /// </summary>
        public bool GoingIntoGame
        {
            get { return _goingIntoGame; }
            set { _goingIntoGame = value; }
        }
        
        public eScreenState ScreenState { get { return _screenState; } }

        public SeasonHubView(UIScreenID uiScreenId, UnityEngine.Object prefab, GameObject destObj) : base(uiScreenId, prefab, destObj) { }

        /// <summary>
        /// Maps a menu button index to the flow context that button opens. The list indexer throws
        /// for an index outside the current _navTargets, which holds three or four entries
        /// depending on the season kind.
        /// </summary>
        public GameFlowContextMgr.ContextUid GetNavigationTarget(int buttonIndex)
        {
            return _navTargets[buttonIndex]._navTarget;
        }

        /// <summary>
        /// Builds the next-game header from the season's game prefix, four spaces, the home stadium
        /// name and the season's suffix. The whole string is then upper-cased, so the localized
        /// parts also come out in capitals.
        /// </summary>
        private string BuildNextGameString(CYVERATeamInfo teamInfo)
        {
            ISeason season = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason;
            StringBuilder builder = new StringBuilder();
            builder.Append(season.GetGamePrefixString(true));
            builder.Append("    ");
            builder.Append(teamInfo.StadiumName);
            builder.Append(season.NextGameSuffixString);
            return builder.ToString().ToUpper();
        }

        /// <summary>
        /// Formats a team's record as wins-losses. In either kind of postseason it counts only the
        /// user's current series and derives losses from games played: 5 games played with 3 wins
        /// for the team gives "3-2". Otherwise it reads the regular-season record from the
        /// franchise's current season.
        /// </summary>
        private string BuildWinLossRecordString(eTeam team)
        {
            ISeason season = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason;
            if (SeasonKindExt.IsEitherPostSeason(season.SeasonKind))
            {
                Postseason playoffs = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.GetActivePostseason(false);
                PostseasonSeries userSeries = playoffs.GetUserSeries();
                int wins = userSeries.GetWins(team);
                int losses = userSeries.GamesPlayed - wins;
                return wins + "-" + losses;
            }
            else
            {
                Season currentSeason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason;
                WinLossRecord wlRecord = currentSeason.GetWinLossRecord(team);
                return wlRecord.Wins + "-" + wlRecord.Losses;
            }
        }

        /// <summary>
        /// Re-arms the view each time it is shown. It subscribes to the 3D scene animation event,
        /// which Hide removes again on its normal path, and resets both exit flags so an earlier
        /// forced or into-game exit does not carry into this visit.
        /// </summary>
        override public void Show()
        {
            base.Show();

            ManagerSingleton<FrontEndSceneManager>.Instance.On3dSceneAnimationFinished += On3dSceneAnimationFinished;

            _forceContextEnd = false;
            _goingIntoGame = false;

            OnEntered();
        }

        /// <summary>
        /// Starts the on-screen sequence. The intro clip is chosen from _screenState, and input is
        /// only hooked up when OnAnimationFinished sees that clip end, so the handler has to be
        /// subscribed before the clip plays.
        /// </summary>
        public void LoadScreen()
        {
            SetCommonBackgroundVisibility(true);

            _menuVariables.OnAnimationFinished += OnAnimationFinished;

            PlayIntroAnim();
        }

        /// <summary>
        /// Rebuilds the prompt bar from scratch. Back is always shown; roster and stats are shown
        /// only while the current-game section is focused, and sim-game only when that section is
        /// focused and a game is pending. The current-game focus callbacks call this, so the
        /// prompts follow that section's focus.
        /// </summary>
        private void RefreshButtonPrompts()
        {
            ManagerSingleton<PromptsManager>.Instance.Clear();
            List<ButtonPrompt> prompts = new List<ButtonPrompt>
            {
                _menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eB_Button, UILocalization.kPromptBack),
            };

            if (_menuVariables.ScreenSections[(int)eScreenSection.CurrentGame].IsFocused)
            {
                prompts.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eY_Button, UILocalization.kSeasonHubMyRoster));
                prompts.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eRB_Button, UILocalization.kSeasonHubStats));
                if (_screenState == eScreenState.InSeason || _screenState == eScreenState.InPostSeason)
                {
                    prompts.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eX_Button, UILocalization.kSimGame));
                }
            }

            ManagerSingleton<PromptsManager>.Instance.Set(prompts, true, null);
        }

        /// <summary>
        /// Plays Intro for the two pending-game phases and Intro2 for the two finished ones,
        /// matching the outro choice in Hide. OnAnimationFinished treats both intros the same way.
        /// </summary>
        public void PlayIntroAnim()
        {
            if (_screenState == eScreenState.InSeason || _screenState == eScreenState.InPostSeason)
            {
                PlayAnimation(_menuVariables.AnimationController, (int)SeasonHubVariables.eAnimationList.Intro);
            }
            else
            {
                PlayAnimation(_menuVariables.AnimationController, (int)SeasonHubVariables.eAnimationList.Intro2);
            }
        }

        /// <summary>
        /// Derives _screenState from saved progress. In either postseason kind it asks the active
        /// postseason whether the entire season is complete; otherwise it asks whether the
        /// franchise's current season has all games played. Anything read before this runs sees the
        /// initial InSeason value.
        /// </summary>
        public void DetermineScreenState()
        {
            ISeason activeSeason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason;
            eSeasonKind season = activeSeason.SeasonKind;

            if (SeasonKindExt.IsEitherPostSeason(season))
            {
                Postseason postSeason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActivePostseason;
                if (postSeason.EntireSeasonComplete)
                {
                    _screenState = eScreenState.PostSeasonFinished;
                }
                else
                {
                    _screenState = eScreenState.InPostSeason;
                }
            }
            else
            {
                Season regularSeason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason;
                if (regularSeason.AllGamesPlayed)
                {
                    _screenState = eScreenState.SeasonFinished;
                }
                else
                {
                    _screenState = eScreenState.InSeason;
                }
            }
        }

        /// <summary>
        /// Rebuilds everything visible for the current phase: the advance button or team logo
        /// block, the navigation targets, the header labels and team art, the button list and its
        /// horizontal centring, and the calendar strip. It branches on _screenState throughout.
        /// </summary>
        public void RedrawView()
        {
            ISeason currentSeason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason;
            eSeasonKind season = currentSeason.SeasonKind;

            // Cleared and refilled below so that repeated redraws do not pile up duplicate
            // buttons.
            _navTargets.Clear();

            // Reset on every redraw so that a value from an earlier phase never carries over.
            _maxSeasonsReached = false;
            if(season != eSeasonKind.StandAlonePostSeason && _screenState == eScreenState.PostSeasonFinished)
            {
                _maxSeasonsReached = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.SeasonsPlayed >= Franchise.kMaxNumSeasons;
            }

            // The advance button appears only on a finished franchise phase that still has seasons
            // left. When it shows, the team logo block is hidden in its place.
            if ((_screenState != eScreenState.InSeason) &&
                (_screenState != eScreenState.InPostSeason) &&
                (season != eSeasonKind.StandAlonePostSeason) &&
                !_maxSeasonsReached)
            {
                CommonButtonData advanceButtonData = new CommonButtonData();
                // A finished regular season advances into the postseason; a finished postseason
                // advances to the next season.
                advanceButtonData.Label = (_screenState == eScreenState.SeasonFinished ? UILocalization.kAdvanceToPostseason : UILocalization.kAdvanceToSeason);
                // The button object is created once and kept in the variables component, so later
                // redraws only reparent and refill it.
                if (_menuVariables.AdvanceButtonObject == null)
                {
                    _menuVariables.AdvanceButtonObject = UnityEngine.Object.Instantiate(_menuVariables.AdvanceButtonRenderer);
                }
                // After reparenting, scale and position are set explicitly so the instance sits at
                // the parent's origin at unit scale.
                _menuVariables.AdvanceButtonObject.transform.parent = _menuVariables.AdvanceButtonParent.transform;
                _menuVariables.AdvanceButtonObject.transform.localScale = Vector3.one;
                _menuVariables.AdvanceButtonObject.transform.localPosition = Vector3.zero;
                _menuVariables.AdvanceButtonObject.GetComponent<UICommonRenderer>().SetData(advanceButtonData);

                _menuVariables.TeamLogoInfo.SetActive(false);
            }
            else
            {
                _menuVariables.TeamLogoInfo.SetActive(true);
            }

            // This order fixes the button indexes: 0 roster, 1 team stats, 2 league leaders, 3
            // standings. Standings exist only outside a stand-alone postseason, which gives four
            // buttons in a franchise and three otherwise.
            _navTargets.Add(new NavTarget(UILocalization.kSeasonHubMyRoster, GameFlowContextMgr.ContextUid.eManageLocalRostersContext));
            _navTargets.Add(new NavTarget(UILocalization.kSeasonHubTeamStats, GameFlowContextMgr.ContextUid.eFranchisePlayerStatsContext));
            _navTargets.Add(new NavTarget(UILocalization.kSeasonHubLeagueLeaders, GameFlowContextMgr.ContextUid.eFranchiseLeagueLeadersContext));
            if (season != eSeasonKind.StandAlonePostSeason)
            {
                _navTargets.Add(new NavTarget(UILocalization.kSeasonHubStandings, GameFlowContextMgr.ContextUid.eFranchiseSeasonStandingContext));
            }

            // Update the HUD data depending on the season
            if (_screenState == eScreenState.InSeason || _screenState == eScreenState.InPostSeason)
            {
                // The left side uses the user's team colours and the right side the opponent's.
                // The primary colour goes on each background and the first tint on every bar
                // texture under each container.
                _menuVariables.LeftBGTex.color = ManagerSingleton<SimulationDataManager>.Instance.TeamColors.TeamColors[(int)currentSeason.CurrentUserTeam].PrimaryColor;
                foreach (UITexture uiTex in _menuVariables.LeftBarContainer.GetComponentsInChildren<UITexture>())
                {
                    uiTex.color = ManagerSingleton<SimulationDataManager>.Instance.TeamColors.TeamColors[(int)currentSeason.CurrentUserTeam].Tint1Color;
                }
                _menuVariables.RightBGTex.color = ManagerSingleton<SimulationDataManager>.Instance.TeamColors.TeamColors[(int)currentSeason.CompTeam].PrimaryColor;
                foreach (UITexture uiTex in _menuVariables.RightBarContainer.GetComponentsInChildren<UITexture>())
                {
                    uiTex.color = ManagerSingleton<SimulationDataManager>.Instance.TeamColors.TeamColors[(int)currentSeason.CompTeam].Tint1Color;
                }

                // The stadium photo comes from the home team's abbreviation, in the Day or Night
                // folder depending on the game. Resources.Load returns null for a missing asset,
                // and the as-cast gives null for a non-texture.
                CYVERATeamInfo homeTeamInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(currentSeason.HomeTeam);
                if (currentSeason.IsDayGame)
                {
                    _menuVariables.StadiumPreviewPhoto = Resources.Load("StadiumPreviewPhotos/Day/" + homeTeamInfo.Abbreviation.ToUpper()) as Texture2D;
                }
                else
                {
                    _menuVariables.StadiumPreviewPhoto = Resources.Load("StadiumPreviewPhotos/Night/" + homeTeamInfo.Abbreviation.ToUpper()) as Texture2D;
                }

                CYVERATeamInfo userTeamInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(currentSeason.CurrentUserTeam);
                _menuVariables.LeftSideTeamLogo = Resources.Load("HighResTeamLogos/" + userTeamInfo.Abbreviation.ToUpper()) as Texture2D;
                CYVERATeamInfo compTeamInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(currentSeason.CompTeam);
                _menuVariables.RightSideTeamLogo = Resources.Load("HighResTeamLogos/" + compTeamInfo.Abbreviation.ToUpper()) as Texture2D;

                // When the user's team is an all-star side, both record labels are left blank
                // instead of showing win-loss records.
                bool isAllStarGame = eTeamExtension.IsAllStar(currentSeason.CurrentUserTeam);

                // Nine strings in label order; indexes 0, 1 and 8 line up with kScreenTitleIndex,
                // kNextGameTitleIndex and kIfNecessaryLabelIndex. The if-necessary note is filled
                // only in a postseason phase, which in this branch means InPostSeason.
                string[] strings = new string[]
                {
                    UILocalization.kSeasonHubTitle,
                    BuildNextGameString(homeTeamInfo),
                    userTeamInfo.Name.ToUpper(),
                    compTeamInfo.Name.ToUpper(),
                    userTeamInfo.City.ToUpper(),
                    compTeamInfo.City.ToUpper(),
                    isAllStarGame ? string.Empty : BuildWinLossRecordString(currentSeason.CurrentUserTeam),
                    isAllStarGame ? string.Empty : BuildWinLossRecordString(currentSeason.CompTeam),
                    (_screenState==eScreenState.InPostSeason || _screenState==eScreenState.PostSeasonFinished) ? UILocalization.kPostSeasonIfNecessaryLabel : string.Empty
                };
                // The loop walks the labels, not the array, so LabelsToLocalize must have at most
                // nine entries or the strings lookup goes out of range.
                for (int labelIndex = 0; labelIndex < _menuVariables.LabelsToLocalize.Length; ++labelIndex)
                {
                    _menuVariables.LabelsToLocalize[labelIndex].text = strings[labelIndex];
                }
            }
            else if (_screenState == eScreenState.SeasonFinished)
            {
                //Show the team they won and the record
                CYVERATeamInfo userTeamInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(currentSeason.CurrentUserTeam);
                // A finished regular season shows its own title and a header of the uppercased
                // team name followed by its record in parentheses; for example, a 90-72 record
                // gives the name followed by " (90-72)". The if-necessary note is cleared.
                _menuVariables.LabelsToLocalize[kScreenTitleIndex].text = UILocalization.kSeasonHubSeasonFinishedTitle;
                _menuVariables.LabelsToLocalize[kNextGameTitleIndex].text = userTeamInfo.Name.ToUpper() +
                        " (" + BuildWinLossRecordString(currentSeason.CurrentUserTeam) + ")";
                _menuVariables.LabelsToLocalize[kIfNecessaryLabelIndex].text = string.Empty;
                _menuVariables.SeasonFinishedLogo = Resources.Load("HighResTeamLogos/" + userTeamInfo.Abbreviation.ToUpper()) as Texture2D;

                // Both finished screens always use the day photo; here it is the user's own park.
                _menuVariables.StadiumPreviewPhoto = Resources.Load("StadiumPreviewPhotos/Day/" + userTeamInfo.Abbreviation.ToUpper()) as Texture2D;

                _menuVariables.TeamCity.text = userTeamInfo.City.ToUpper();
                _menuVariables.TeamName.text = userTeamInfo.Name.ToUpper();

                ColourTeamLogoGroup((int)currentSeason.CurrentUserTeam);
            }
            else if (_screenState == eScreenState.PostSeasonFinished)
            {
                //Show who won the world series and the city name
                Postseason postseason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActivePostseason;
                // The World Series is looked up with no league and series index 0. Its winner
                // drives the logo, photo, city, name and the formatted header below.
                PostseasonSeries worldSeries = postseason.GetSeries(eLeague.None, ePostseasonLevel.WorldSeries, 0);
                CYVERATeamInfo winningTeamInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(worldSeries.Winner);
                _menuVariables.WorldSeriesWinnerTeamLogo = Resources.Load("HighResTeamLogos/" + winningTeamInfo.Abbreviation.ToUpper()) as Texture2D;
                _menuVariables.StadiumPreviewPhoto = Resources.Load("StadiumPreviewPhotos/Day/" + winningTeamInfo.Abbreviation.ToUpper()) as Texture2D;

                _menuVariables.TeamCity.text = winningTeamInfo.City.ToUpper();
                _menuVariables.TeamName.text = winningTeamInfo.Name.ToUpper();
                _menuVariables.LabelsToLocalize[kScreenTitleIndex].text = UILocalization.kSeasonHubPlayoffsFinishedTitle;
                // The localized header is a format string whose placeholder receives the winner's
                // uppercased name.
                _menuVariables.LabelsToLocalize[kNextGameTitleIndex].text = string.Format(UILocalization.kSeasonHubPostseasonFinishedHeader, winningTeamInfo.Name.ToUpper());
                _menuVariables.LabelsToLocalize[kIfNecessaryLabelIndex].text = string.Empty;

                ColourTeamLogoGroup((int)worldSeries.Winner);
            }

            // Each button carries its list position as Uid and an uppercased label. The Action2
            // handler later finds the roster button by comparing labels case-insensitively, so the
            // uppercasing does not break that lookup.
            List<CommonButtonData> menuDataList = new List<CommonButtonData>();
            for (int menuIndex = 0; menuIndex < _navTargets.Count; ++menuIndex)
            {
                CommonButtonData commonButtonData = new CommonButtonData();
                commonButtonData.Uid = menuIndex;
                commonButtonData.Label = _navTargets[menuIndex]._navLabel.ToUpper();
                menuDataList.Add(commonButtonData);
            }

            // Refresh the scroll list if it exists.
            if (_scrollList != null)
            {
                _scrollList.Reset();
            }

            // The list gets one renderer per navigation target, laid out by kButtonDelta, and the
            // first button is pre-selected. The event handler is attached only to this new
            // instance.
            _scrollList = new UIScrollList<CommonButtonData>(_menuVariables.MenuContainer, _menuVariables.NavItemRenderer,
                                                             _navTargets.Count, kButtonDelta, false);
            _scrollList.SetData(menuDataList);
            _scrollList.OnScrollListEvent += OnScrollListEvent;
            _scrollList.SetSelectedIndex(0);

            // Reposition the buttons to centre them on the screen.
            UIRoot uiRoot = (UIRoot)UnityEngine.Object.FindObjectOfType(typeof(UIRoot));
            // Half the UI root's width in virtual units: the manual height scaled by the screen's
            // aspect ratio. For example, a manual height of 1080 at 1920x1080 gives 1920 / 2 =
            // 960.
            float halfWidth = (uiRoot.manualHeight * ((float)Screen.width / (float)Screen.height)) / 2;
            float buttonWidth = _scrollList.Renderers[0].GetComponent<UICommonRenderer>().GetCol().size.x;
            // Width of the button block: n buttons plus n-1 gaps of (delta x minus button width).
            // Because kButtonDelta.x is zero, the terms cancel to one button width. For four
            // 300-unit buttons that is 1200 - 900 = 300, which gives startPos = 960 - 150 = 810.
            float totalWidth = (menuDataList.Count * buttonWidth) + ((menuDataList.Count - 1) * (kButtonDelta.x - buttonWidth));
            float startPos = halfWidth - (totalWidth / 2);
            _menuVariables.ScreenSections[(int)eScreenSection.Menus].SetContentNodePosition(new Vector3(startPos, 0, 0));

            SetupCalendarObjects();

            _menuVariables.PlatformButtonLabels[(int)eSeasonHubButtonLabels.CurrentGamePlay].SetLocalizedString("PlayLabel");
            _menuVariables.UpdateChildren(_screenState);
        }

        /// <summary>
        /// Colours the logo block for a finished phase. The background gets the team's primary
        /// colour, and every bar texture under the animated container, including inactive ones,
        /// gets the first tint.
        /// </summary>
        private void ColourTeamLogoGroup(int teamId)
        {
            //Colour the backgrounds with the winning teams colours
            _menuVariables.TeamLogogGroupBGTexture.color = ManagerSingleton<SimulationDataManager>.Instance.TeamColors.TeamColors[teamId].PrimaryColor;
            foreach (UITexture uiTex in _menuVariables.TeamLogoGroupAnimatedVerticalBarContainer.GetComponentsInChildren<UITexture>(true))
            {
                uiTex.color = ManagerSingleton<SimulationDataManager>.Instance.TeamColors.TeamColors[teamId].Tint1Color;
            }
        }

        /// <summary>
        /// Chooses the calendar layout from _screenState. The regular-season cases read the
        /// franchise's current season; both postseason cases use the dedicated postseason strip.
        /// </summary>
        public void SetupCalendarObjects()
        {
            Season seasonData = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason;

            switch (_screenState)
            {
                case eScreenState.InSeason:
                    {
                        //Calendar objects should have three games before the next game
                        //and three more games after the current games
                        //Current game (in the center) should be bigger than the others
                        GameSchedule nextGame = seasonData.UserSchedule[seasonData.GamesPlayed];
                        // The next game is the schedule entry at GamesPlayed. The strip starts
                        // three days earlier so that game lands on the fourth of seven boards; a
                        // next game on day 160 gives boards for days 157 to 163.
                        DateTime startDate = nextGame.Date.Add(new TimeSpan(-3, 0, 0, 0));
                        DateTime middleDate = nextGame.Date;
                        FormatSeasonCalendarObjects(seasonData, startDate, middleDate);
                    }
                    break;
                case eScreenState.SeasonFinished:
                    {
                        //Calendar objects should have three games before the next game
                        //and three more games after the current games
                        //Current game (in the center) should be bigger than the others
                        GameSchedule lastGame = seasonData.UserSchedule[seasonData.GamesPlayed - 1];
                        // With every game played, the centre is the day after the last game, so
                        // every scheduled game in the strip falls before it and shows as played. A
                        // last game on day 270 centres the strip on 271 and spans 268 to 274. This
                        // needs at least one game played.
                        DateTime middleDate = lastGame.Date.Add(new TimeSpan(1, 0, 0, 0));
                        DateTime startDate = middleDate.Add(new TimeSpan(-3, 0, 0, 0));
                        FormatSeasonCalendarObjects(seasonData, startDate, middleDate);
                    }
                    break;
                case eScreenState.InPostSeason:
                case eScreenState.PostSeasonFinished:
                    FormatPostSeasonCalendarObject();
                    break;
            }
        }

        /// <summary>
        /// Fills the seven day boards from startDate onward, with currentDate as the centre. A game
        /// before the centre shows as played with its score, a game exactly at it as the current
        /// game with its start time, and a later game as upcoming. A day with no game shows as
        /// empty past or empty future.
        /// </summary>
        private void FormatSeasonCalendarObjects(Season season, DateTime startDate, DateTime currentDate)
        {
            int currentUserGameIndex = 0;

            SeasonHubCalendarObject calendarObject = null;

            bool createGameObject = true;
            // Existing boards are reused only when the section holds exactly seven children; with
            // any other count, seven new boards are instantiated and appended.
            if (_menuVariables.ScreenSections[(int)eScreenSection.Calendar].ContentCount == kInSeasonCalendarDayCount)
            {
                createGameObject = false;
            }

            //Loop through all the spots
            for (int spotIndex = 0; spotIndex < kInSeasonCalendarDayCount; ++spotIndex)
            {
                if (createGameObject)
                {
                    GameObject calObject = (GameObject)UnityEngine.Object.Instantiate(_menuVariables.CalendarObjectPrefab, Vector3.one, Quaternion.identity);
                    calendarObject = calObject.GetComponent<SeasonHubCalendarObject>();
                }
                else
                {
                    calendarObject = _menuVariables.ScreenSections[(int)eScreenSection.Calendar].GetContentChild(spotIndex).GetComponent<SeasonHubCalendarObject>();
                }

                //Keep track of the date we need to get
                GameSchedule game = null;
                // Spot dates are consecutive days from startDate, so spot 3 is always the centre
                // date.
                DateTime curSpotDate = startDate.Add(new TimeSpan(spotIndex, 0, 0, 0));

                //Find the game on the given current date if such a game exists
                //othwerwise, keep the game null
                for (int gameIndex = 0; gameIndex < season.UserSchedule.Count; ++gameIndex)
                {
                    // Matching is by day of year, and the scan stops at the first game whose day
                    // is later than the spot, so it relies on UserSchedule being in date order. If
                    // several games share a day, the last one matched wins, and its index is kept
                    // for the score lookup.
                    if (season.UserSchedule[gameIndex].Date.DayOfYear > curSpotDate.DayOfYear)
                    {
                        break;
                    }

                    if (season.UserSchedule[gameIndex].Date.DayOfYear == curSpotDate.Date.DayOfYear)
                    {
                        game = season.UserSchedule[gameIndex];
                        currentUserGameIndex = gameIndex;
                    }
                }

                //Setup the data to display on each individual calendar board
                string dayLabel = string.Empty;
                string dateLabel = string.Empty;
                string timeLabel = string.Empty;
                string resultLabel = string.Empty;
                TeamSide teamSide = TeamSide.None;
                eTeam versusTeam = eTeam.None;
                LWGameScore gameScore = null;
                SeasonHubCalendarObject.eCalendarObjectFormat calendarFormat = SeasonHubCalendarObject.eCalendarObjectFormat.EmptyPast;

                //Get the label corresponding to the day of the calendar date
                dateLabel = curSpotDate.Day.ToString();
                dayLabel = GetDayLabelFromDate(curSpotDate);

                if (game != null)
                {
                    teamSide = game.GetPlayerSide(season.ChosenUserTeam);
                    // These comparisons use the full date and time, so only a game whose DateTime
                    // equals the centre value counts as the current game.
                    if (game.Date < currentDate)
                    {
                        calendarFormat = SeasonHubCalendarObject.eCalendarObjectFormat.GamePlayed;
                        gameScore = season.GetGameScore(currentUserGameIndex);
                    }
                    else if (game.Date == currentDate)
                    {
                        calendarFormat = SeasonHubCalendarObject.eCalendarObjectFormat.CurrentGame;
                        // The start time is in 12-hour form, for example 7:05 PM, using the
                        // current culture's AM/PM designator.
                        timeLabel = string.Format("{0:h:mm tt}", game.Date);
                    }
                    else
                    {
                        calendarFormat = SeasonHubCalendarObject.eCalendarObjectFormat.GameToPlay;
                        timeLabel = string.Format("{0:h:mm tt}", game.Date);
                    }

                    //Determine the opposing team
                    if (game.HomeTeam != season.CurrentUserTeam)
                    {
                        // The opponent is whichever side is not the user's team: when the home
                        // team is not the user's, the home team is the opponent.
                        versusTeam = game.HomeTeam;
                    }
                    else
                    {
                        versusTeam = game.AwayTeam;
                    }
                }
                else
                {
                    // The spot's midnight is compared with the centre date and time, so empty days
                    // before the centre day read as past and later ones as future.
                    if (curSpotDate.Date < currentDate)
                    {
                        calendarFormat = SeasonHubCalendarObject.eCalendarObjectFormat.EmptyPast;
                    }
                    else
                    {
                        calendarFormat = SeasonHubCalendarObject.eCalendarObjectFormat.EmptyFuture;
                    }
                }

                calendarObject.SetObjectData(new SeasonHubCalendarData { DateLabel = dateLabel, DayLabel = dayLabel, TimeLabel = timeLabel,
                                                                  ResultLabel = resultLabel, TeamSide = teamSide, VersusTeam = versusTeam,
                                                                  GameSchedule = game, LWGameScore = gameScore, Format = calendarFormat
                });

                // New boards are added in spot order, so a child's index matches its spot index
                // when the boards are reused later.
                if (createGameObject)
                {
                    _menuVariables.ScreenSections[(int)eScreenSection.Calendar].AddContent(calendarObject.gameObject);
                }
            }

            // Layout is recomputed only when boards were created, sizing every slot from the last
            // board; reused boards keep their positions.
            if (createGameObject && calendarObject != null)
            {
                Vector2 size = new Vector2(calendarObject.Width, calendarObject.Height);
                _menuVariables.ScreenSections[(int)eScreenSection.Calendar].RepositionContents(size, _menuVariables.CalendarObjectSpacing, UIScreenSection.SectionSortingMode.Horizontal);
            }
        }

        /// <summary>
        /// Builds the postseason strip with one board per game of the longest possible series at
        /// the current level. While the user is still alive it shows the user's series; once the
        /// user is eliminated it shows the World Series with not-in-game boards. The strip is then
        /// centred horizontally.
        /// </summary>
        private void FormatPostSeasonCalendarObject()
        {
            Postseason postSeason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActivePostseason;

            PostSeasonHubCalendarObject calendarObject = null;

            //Setup the data to display on each individual calendar board
            string gameNumberLabel = string.Empty;
            TeamSide teamSide = TeamSide.None;
            eTeam versusTeam = eTeam.None;
            eTeam homeTeam = eTeam.None;
            eTeam awayTeam = eTeam.None;
            int homeTeamScore = 0;
            int awayTeamScore = 0;
            // Defaults to seven. When a series is found, it is replaced by the game index from
            // which boards are marked if-necessary or not-in-game-if-necessary.
            int winGameNumber = 7;
            PostSeasonHubCalendarObject.eCalendarObjectFormat calendarFormat = PostSeasonHubCalendarObject.eCalendarObjectFormat.GamePlayed;
            bool getsUserKnockedOut = false;

            bool createGameObject = true;
            PostseasonSeries currentUserSeries = null;

            if (postSeason != null)
            {
                getsUserKnockedOut = postSeason.IsUserEliminated;
                if (!getsUserKnockedOut)
                {
                    currentUserSeries = postSeason.GetUserSeries();

                    if (currentUserSeries != null)
                    {
                        // Takes the leading team's win count, whichever side that team is on.
                        int winsForCurTeam = Math.Max(currentUserSeries.GetWins(currentUserSeries.GetTeam(ePostseasonSeriesSide.HomeFieldAdvantageTeam)),
                                                      currentUserSeries.GetWins(currentUserSeries.GetTeam(ePostseasonSeriesSide.OtherTeam)));
                        // First index whose game might not be needed: the leader's remaining wins
                        // to clinch plus games played. In a series needing 4 wins at 2-1 after 3
                        // games, this is 4 - 2 + 3 = 5, so index 3 is current, 4 is upcoming, and
                        // 5 and 6 (games 6 and 7) are if-necessary.
                        winGameNumber = (PostseasonLevelExt.WinsNeeded(currentUserSeries.Level) - winsForCurTeam) + currentUserSeries.GamesPlayed;

                        // Boards beyond the series' maximum length are destroyed from the end, so
                        // a layout left with more boards than this series can use is trimmed.
                        if (_menuVariables.ScreenSections[(int)eScreenSection.Calendar].ContentCount > PostseasonLevelExt.MaxLength(currentUserSeries.Level))
                        {
                            for (int extraCalendarObjectIndex = _menuVariables.ScreenSections[(int)eScreenSection.Calendar].ContentCount - 1;
                                extraCalendarObjectIndex >= PostseasonLevelExt.MaxLength(currentUserSeries.Level); --extraCalendarObjectIndex)
                            {
                                UnityEngine.Object.Destroy(_menuVariables.ScreenSections[(int)eScreenSection.Calendar].GetContentChild(extraCalendarObjectIndex).gameObject);
                            }
                        }

                        // Existing boards are reused by index and missing ones instantiated, so
                        // the strip covers MaxLength games. createGameObject tracks, per board,
                        // whether that board still needs adding to the section.
                        for (int calendarObjectIndex = 0; calendarObjectIndex < PostseasonLevelExt.MaxLength(currentUserSeries.Level); ++calendarObjectIndex)
                        {
                            if (calendarObjectIndex >= _menuVariables.ScreenSections[(int)eScreenSection.Calendar].ContentCount)
                            {
                                GameObject calObject = (GameObject)UnityEngine.Object.Instantiate(_menuVariables.PostSeasonCalendarObjectPrefab, Vector3.one, Quaternion.identity);
                                calendarObject = calObject.GetComponent<PostSeasonHubCalendarObject>();
                                createGameObject = true;
                            }
                            else
                            {
                                calendarObject = _menuVariables.ScreenSections[(int)eScreenSection.Calendar].GetContentChild(calendarObjectIndex).GetComponent<PostSeasonHubCalendarObject>();
                                createGameObject = false;
                            }

                            //Determine the sides of teams for the current object
                            homeTeam = currentUserSeries.GetTeam(TeamSide.Home, calendarObjectIndex);
                            awayTeam = currentUserSeries.GetTeam(TeamSide.Away, calendarObjectIndex);
                            // Scores and the Result entry come from GameResults at the board's
                            // index and are read for every board, including unplayed ones. The
                            // series is therefore expected to hold MaxLength result entries.
                            homeTeamScore = currentUserSeries.GameResults[calendarObjectIndex].HomeTeamScore;
                            awayTeamScore = currentUserSeries.GameResults[calendarObjectIndex].AwayTeamScore;

                            //Determine the opposing team
                            if (homeTeam == postSeason.ChosenUserTeam)
                            {
                                versusTeam = awayTeam;
                            }
                            else
                            {
                                versusTeam = homeTeam;
                            }

                            //Determine the label corresponding to the day of the series
                            gameNumberLabel = (calendarObjectIndex + 1).ToString();

                            //Determine the current format of the board
                            if (calendarObjectIndex < currentUserSeries.GamesPlayed)
                            {
                                //If this game in the series has already been played
                                calendarFormat = PostSeasonHubCalendarObject.eCalendarObjectFormat.GamePlayed;
                            }
                            else if (calendarObjectIndex == currentUserSeries.GamesPlayed)
                            {
                                //If this game is the current game
                                calendarFormat = PostSeasonHubCalendarObject.eCalendarObjectFormat.CurrentGame;
                            }
                            else if (calendarObjectIndex < winGameNumber)
                            {
                                //If this game is an upcoming game, but winning will not be determined yet
                                calendarFormat = PostSeasonHubCalendarObject.eCalendarObjectFormat.GameToPlay;
                            }
                            else
                            {
                                //If we don't know if the user will need to play this game or not.
                                calendarFormat = PostSeasonHubCalendarObject.eCalendarObjectFormat.IfNecessary;
                            }

                            PostSeasonHubCalendarData calendarData = new PostSeasonHubCalendarData
                            {
                                GameNumberLabel = gameNumberLabel,
                                TeamSide = teamSide,
                                VersusTeam = versusTeam,
                                HomeTeam = homeTeam,
                                AwayTeam = awayTeam,
                                HomeTeamScore = homeTeamScore,
                                AwayTeamScore = awayTeamScore,
                                Result = currentUserSeries.GameResults[calendarObjectIndex],
                                Format = calendarFormat
                            };

                            // Each board gets its data before it is added, and only newly
                            // instantiated boards are added, which keeps child order equal to game
                            // order.
                            calendarObject.SetObjectData(calendarData);

                            if (createGameObject)
                            {
                                _menuVariables.ScreenSections[(int)eScreenSection.Calendar].AddContent(calendarObject.gameObject);
                            }
                        }

                        // Unlike the regular-season strip, this layout is recomputed on every
                        // call, sized from the last board handled.
                        Vector2 size = new Vector2(calendarObject.Width, calendarObject.Height);
                        _menuVariables.ScreenSections[(int)eScreenSection.Calendar].RepositionContents(size, _menuVariables.CalendarObjectSpacing,
                            UIScreenSection.SectionSortingMode.Horizontal);
                    }
                    else
                    {
                        Debug.LogError("Error, the current user series is null.");
                    }
                }
                else
                {
                    //If the user has been knocked out of the playoffs, we want to display the world series
                    currentUserSeries = postSeason.GetSeries(eLeague.None, ePostseasonLevel.WorldSeries, 0);

                    // For a series the user is not in, the number of decided games is the sum of
                    // both sides' wins. Boards below that index are marked not-in-game and the
                    // rest not-in-game-if-necessary; at 3-2, games 1 to 5 are not-in-game and
                    // games 6 and 7 are if-necessary.
                    winGameNumber = currentUserSeries.GetWins(currentUserSeries.GetTeam(ePostseasonSeriesSide.HomeFieldAdvantageTeam)) +
                        currentUserSeries.GetWins(currentUserSeries.GetTeam(ePostseasonSeriesSide.OtherTeam));

                    if (currentUserSeries != null)
                    {
                        for (int calendarObjectIndex = 0; calendarObjectIndex < PostseasonLevelExt.MaxLength(currentUserSeries.Level); ++calendarObjectIndex)
                        {
                            if (calendarObjectIndex >= _menuVariables.ScreenSections[(int)eScreenSection.Calendar].ContentCount)
                            {
                                GameObject calObject = (GameObject)UnityEngine.Object.Instantiate(_menuVariables.PostSeasonCalendarObjectPrefab, Vector3.one, Quaternion.identity);
                                calendarObject = calObject.GetComponent<PostSeasonHubCalendarObject>();
                                createGameObject = true;
                            }
                            else
                            {
                                calendarObject = _menuVariables.ScreenSections[(int)eScreenSection.Calendar].GetContentChild(calendarObjectIndex).GetComponent<PostSeasonHubCalendarObject>();
                                createGameObject = false;
                            }

                            //Determine the sides of teams for the current object
                            homeTeam = currentUserSeries.GetTeam(TeamSide.Home, calendarObjectIndex);
                            awayTeam = currentUserSeries.GetTeam(TeamSide.Away, calendarObjectIndex);
                            homeTeamScore = currentUserSeries.GameResults[calendarObjectIndex].HomeTeamScore;
                            awayTeamScore = currentUserSeries.GameResults[calendarObjectIndex].AwayTeamScore;

                            //Determine the opposing team
                            if (homeTeam == postSeason.ChosenUserTeam)
                            {
                                versusTeam = awayTeam;
                            }
                            else
                            {
                                versusTeam = homeTeam;
                            }

                            //Determine the label corresponding to the day of the series
                            gameNumberLabel = (calendarObjectIndex + 1).ToString();

                            if (calendarObjectIndex < winGameNumber)
                            {
                                calendarFormat = PostSeasonHubCalendarObject.eCalendarObjectFormat.NotInGame;
                            }
                            else
                            {
                                calendarFormat = PostSeasonHubCalendarObject.eCalendarObjectFormat.NotInGameIfNecessary;
                            }

                            PostSeasonHubCalendarData calendarData = new PostSeasonHubCalendarData
                            {
                                GameNumberLabel = gameNumberLabel,
                                TeamSide = teamSide,
                                VersusTeam = versusTeam,
                                HomeTeam = homeTeam,
                                AwayTeam = awayTeam,
                                HomeTeamScore = homeTeamScore,
                                AwayTeamScore = awayTeamScore,
                                Result = currentUserSeries.GameResults[calendarObjectIndex],
                                Format = calendarFormat
                            };

                            calendarObject.SetObjectData(calendarData);

                            if (createGameObject)
                            {
                                _menuVariables.ScreenSections[(int)eScreenSection.Calendar].AddContent(calendarObject.gameObject);
                            }
                        }

                        Vector2 size = new Vector2(calendarObject.Width, calendarObject.Height);
                        _menuVariables.ScreenSections[(int)eScreenSection.Calendar].RepositionContents(size, _menuVariables.CalendarObjectSpacing,
                            UIScreenSection.SectionSortingMode.Horizontal);
                    }
                    else
                    {
                        Debug.LogError("Error, the current requested world series is null.");
                    }
                }

                //Move the position of the grid into the center of the screen
                float startPos = 0;
                // Centres the grid horizontally on the content node's origin while keeping its
                // current y. The board width comes from the first child, and the count is the
                // series' maximum length.
                float boardWidth = _menuVariables.ScreenSections[(int)eScreenSection.Calendar].GetContentChild(0).GetComponent<PostSeasonHubCalendarObject>().Width;
                int contentCount = PostseasonLevelExt.MaxLength(currentUserSeries.Level);
                float curPos = _menuVariables.ScreenSections[(int)eScreenSection.Calendar].ContentNode.transform.localPosition.y;
                // The start x is minus half the strip's width: 7 boards 100 wide with 10 spacing
                // give -0.5 * (700 + 60) = -380.
                startPos = -0.5f * ((contentCount * boardWidth) + ((contentCount - 1) * _menuVariables.CalendarObjectSpacing.x));
                _menuVariables.ScreenSections[(int)eScreenSection.Calendar].SetContentNodePosition(new Vector3(startPos, curPos, 0));
            }
            else
            {
                Debug.LogError("Error, the current user post season is null.");
            }
        }

        /// <summary>
        /// Maps the date's weekday to its localized label. All seven weekdays are covered, so the
        /// empty default only survives a value outside the DayOfWeek range.
        /// </summary>
        private string GetDayLabelFromDate(DateTime date)
        {
            string dayLabel = string.Empty;

            switch (date.DayOfWeek)
            {
                case DayOfWeek.Sunday:
                    dayLabel = UILocalization.kCalendarDaySunday;
                    break;
                case DayOfWeek.Monday:
                    dayLabel = UILocalization.kCalendarDayMonday;
                    break;
                case DayOfWeek.Tuesday:
                    dayLabel = UILocalization.kCalendarDayTuesday;
                    break;
                case DayOfWeek.Wednesday:
                    dayLabel = UILocalization.kCalendarDayWednesday;
                    break;
                case DayOfWeek.Thursday:
                    dayLabel = UILocalization.kCalendarDayThursday;
                    break;
                case DayOfWeek.Friday:
                    dayLabel = UILocalization.kCalendarDayFriday;
                    break;
                case DayOfWeek.Saturday:
                    dayLabel = UILocalization.kCalendarDaySaturday;
                    break;
            }

            return dayLabel;
        }

        /// <summary>
        /// Builds one horizontal-looping focus group from the current scroll list's renderers, one
        /// per data entry. It restores the focus saved when the menu section was last left, or the
        /// first button if none was saved. ActivateSectionInput wires it to the Menus section's
        /// focus callback.
        /// </summary>
        public void ActivateMenuInput()
        {
            List<List<GameObject>> focusGroup = new List<List<GameObject>>();
            List<GameObject> buttons = new List<GameObject>();
            for (int buttonIndex = 0; buttonIndex < _scrollList.Data.Count; ++buttonIndex)
            {
                buttons.Add(_scrollList.Renderers[buttonIndex].gameObject);
            }
            focusGroup.Add(buttons);

            if (storedFocus == null)
            {
                storedFocus = focusGroup[0][0];
            }

            UIScreenViewMgr.Instance.FocusController.SetFocusGroup(focusGroup, PrimaryDevice, UINavigation.eLoopType.Horizontal,
                UISound.SoundEvent.eGeneric, true, false);
            UIScreenViewMgr.Instance.FocusController.SetFocus(storedFocus, PrimaryDevice, true, false);
        }

        /// <summary>
        /// Saves the focused button before clearing all focus, so returning to the menu section
        /// lands on the same button.
        /// </summary>
        private void DisableMenuInput()
        {
            storedFocus = UIScreenViewMgr.Instance.FocusController.GetFocus(PrimaryDevice);
            UIScreenViewMgr.Instance.FocusController.UnfocusAll(true);
            UIScreenViewMgr.Instance.FocusController.SetFocus(null, PrimaryDevice, true, false);
        }

        /// <summary>
        /// Hooks the sections up for the current phase: clears each section, replaces the calendar
        /// and current-game click handlers, attaches the focus callbacks, and finally focuses every
        /// section. OnAnimationFinished calls it only while IsInputEnabled is false.
        /// </summary>
        public void ActivateSectionInput()
        {
            //Clear out all the latent sections up front 
            for (int screenSectionIndex = 0; screenSectionIndex < _menuVariables.ScreenSections.Count; ++screenSectionIndex)
            {
                _menuVariables.ScreenSections[screenSectionIndex].Clear();
            }

            // Only the postseason calendar events carry this flag as their payload, telling the
            // handler whether the postseason is stand-alone.
            bool isStandAlonePS = false;
            ISeason season = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason;
            if (season.SeasonKind == eSeasonKind.StandAlonePostSeason)
            {
                isStandAlonePS = true;
            }

            // Earlier click hooks are cleared first, so a repeated call does not leave two
            // handlers dispatching the same press.
            if (calendarOnClickDelegate != null)
            {
                calendarOnClickDelegate.Clear();
                calendarOnClickDelegate = null;
            }
            if (currentGameOnClickDelegate != null)
            {
                currentGameOnClickDelegate.Clear();
                currentGameOnClickDelegate = null;
            }
            //Add screen sections depending on the type of season
            switch (_screenState)
            {
                case eScreenState.InSeason:
                    {
                        // In season, both sections are clickable. The finished phases register
                        // only the calendar click, so clicking the current-game section does
                        // nothing there.
                        calendarOnClickDelegate = EventDelegate.Add(_menuVariables.ScreenSections[(int)eScreenSection.Calendar].GetComponent<UIButton>().onClick,
                            delegate()
                        {
                            DispatchEvent(UIEventID.eSeasonHubCalendarPressed, null);
                        }, true
                        );
                        currentGameOnClickDelegate = EventDelegate.Add(_menuVariables.ScreenSections[(int)eScreenSection.CurrentGame].GetComponent<UIButton>().onClick,
                            delegate()
                        {
                            DispatchEvent(UIEventID.eSeasonHubCurrentGamePressed, null);
                        }, true
                        );
                    }
                    break;
                case eScreenState.SeasonFinished:
                    {
                        calendarOnClickDelegate = EventDelegate.Add(_menuVariables.ScreenSections[(int)eScreenSection.Calendar].GetComponent<UIButton>().onClick,
                            delegate()
                        {
                            DispatchEvent(UIEventID.eSeasonHubCalendarPressed, null);
                        }, true
                        );
                    }
                    break;
                case eScreenState.InPostSeason:
                    {
                        // Postseason phases dispatch the postseason calendar and current-game
                        // events instead of the season ones.
                        calendarOnClickDelegate = EventDelegate.Add(_menuVariables.ScreenSections[(int)eScreenSection.Calendar].GetComponent<UIButton>().onClick,
                            delegate()
                            {
                                DispatchEvent(UIEventID.ePostSeasonHubCalendarPressed, isStandAlonePS);
                            }, true
                        );
                        currentGameOnClickDelegate = EventDelegate.Add(_menuVariables.ScreenSections[(int)eScreenSection.CurrentGame].GetComponent<UIButton>().onClick,
                            delegate()
                            {
                                DispatchEvent(UIEventID.ePostSeasonHubCurrentGamePressed, null);
                            }, true
                        );
                    }
                    break;
                case eScreenState.PostSeasonFinished:
                    {
                        calendarOnClickDelegate = EventDelegate.Add(_menuVariables.ScreenSections[(int)eScreenSection.Calendar].GetComponent<UIButton>().onClick,
                            delegate()
                            {
                                DispatchEvent(UIEventID.ePostSeasonHubCalendarPressed, isStandAlonePS);
                            }, true
                        );
                    }
                    break;
                
            }

            // When the current-game section gains focus, the prompts are rebuilt and the Play
            // label is shown. When it loses focus, the prompts are rebuilt again, the label is
            // hidden, and the advance button, if one exists, returns to its normal visual state.
            _menuVariables.ScreenSections[(int)eScreenSection.CurrentGame].OnFocusedDelegate += delegate()
            {
                RefreshButtonPrompts();
                _menuVariables.PlatformButtonLabels[(int)eSeasonHubButtonLabels.CurrentGamePlay].gameObject.SetActive(true);
            };
            _menuVariables.ScreenSections[(int)eScreenSection.CurrentGame].OnUnFocusedDelegate += delegate()
            {
                RefreshButtonPrompts();
                if (_menuVariables.AdvanceButtonObject != null)
                {
                    UIButton button = _menuVariables.AdvanceButtonObject.GetComponent<UIButton>();
                    button.SetState(UIButtonColor.State.Normal, true);
                }
                _menuVariables.PlatformButtonLabels[(int)eSeasonHubButtonLabels.CurrentGamePlay].gameObject.SetActive(false);
            };

            _menuVariables.ScreenSections[(int)eScreenSection.Calendar].OnFocusedDelegate += delegate()
            {
                _menuVariables.PlatformButtonLabels[(int)eSeasonHubButtonLabels.Calendar].SetContentActive(true, true);
            };
            _menuVariables.ScreenSections[(int)eScreenSection.Calendar].OnUnFocusedDelegate += delegate()
            {
                _menuVariables.PlatformButtonLabels[(int)eSeasonHubButtonLabels.Calendar].SetContentActive(true, false);
            };

            // The menu section takes the focus controller while it is focused and hands it back
            // when unfocused, saving the last focused button.
            _menuVariables.ScreenSections[(int)eScreenSection.Menus].OnFocusedDelegate += delegate()
            {
                ActivateMenuInput();
            };
            _menuVariables.ScreenSections[(int)eScreenSection.Menus].OnUnFocusedDelegate += delegate()
            {
                DisableMenuInput();
            };

            // Every section receives OnFocused after its callbacks are attached; currentSection
            // itself is not changed here.
            for (int screenSectionIndex = 0; screenSectionIndex < _menuVariables.ScreenSections.Count; ++screenSectionIndex)
            {
                _menuVariables.ScreenSections[screenSectionIndex].OnFocused();
            }
        }

        /// <summary>
        /// Throttles section changes while a direction is held. The first frame with input
        /// navigates and starts the timer; later frames only add deltaTime until
        /// SectionInputResetDelay is reached, then the timer resets so the next frame navigates
        /// again. Releasing the stick resets it at once. With a 0.3 s delay at 60 fps, a held
        /// direction moves roughly every 19 frames.
        /// </summary>
        public void ProcessSubMenuInput()
        {
            if (InputUtils.GetInputQuadrant((int)PrimaryDevice) != InputUtils.eInputQuadrant.None)
            {
                if (sectionInputDelay == 0f)
                {
                    sectionInputDelay += Time.deltaTime;
                    HandleMenuNavigation();
                }
                else if (sectionInputDelay < _menuVariables.SectionInputResetDelay)
                {
                    sectionInputDelay += Time.deltaTime;
                }
                else
                {
                    sectionInputDelay = 0f;
                }
            }
            else
            {
                sectionInputDelay = 0f;
            }
        }

        /// <summary>
        /// Does nothing while a popup context is active. Up and Down move between the three
        /// sections in enum order, wrapping at both ends: Up from Calendar goes to Menus, and Down
        /// from Menus goes to Calendar. The old section is unfocused before the new one is focused;
        /// other quadrants are ignored.
        /// </summary>
        private void HandleMenuNavigation()
        {
            if (ManagerSingleton<BootManager>.Instance.GameContextSystem.GetContextMgr<PopupFlowContextMgr>().CurrentContextUid
                != ((int)GameFlowContextMgr.ContextUid.eNoContext))
            {
                return;
            }

            switch (InputUtils.GetInputQuadrant((int)PrimaryDevice))
            {
                case InputUtils.eInputQuadrant.Up:
                    _menuVariables.ScreenSections[(int)currentSection].OnUnfocused();
                    if (currentSection == eScreenSection.Calendar)
                    {
                        currentSection = eScreenSection.Menus;
                    }
                    else
                    {
                        --currentSection;
                    }
                    _menuVariables.ScreenSections[(int)currentSection].OnFocused();
                    break;
                case InputUtils.eInputQuadrant.Down:
                    _menuVariables.ScreenSections[(int)currentSection].OnUnfocused();
                    if (currentSection == eScreenSection.Menus)
                    {
                        currentSection = eScreenSection.Calendar;
                    }
                    else
                    {
                        ++currentSection;
                    }
                    _menuVariables.ScreenSections[(int)currentSection].OnFocused();
                    break;
            }
        }

        /// <summary>
        /// Click hooks are always cleared. On the normal path, listeners and subscriptions are
        /// removed and focus is deactivated. Leaving to another menu plays the phase's outro, and
        /// OnAnimationFinished completes the hide; leaving into a game hides the prompt bar and
        /// completes the hide in the callback of a closing blade wipe. With _forceContextEnd set,
        /// the view hides and leaves at once.
        /// </summary>
        override public void Hide()
        {
            if (calendarOnClickDelegate != null)
            {
                calendarOnClickDelegate.Clear();
                calendarOnClickDelegate = null;
            }
            if (currentGameOnClickDelegate != null)
            {
                currentGameOnClickDelegate.Clear();
                currentGameOnClickDelegate = null;
            }

            if (!_forceContextEnd)
            {
                RemoveInputGenericListener();
                RemoveInputBackListener();
                RemoveInputSelectListener();

                // Removed here to match the subscription made in Show.
                ManagerSingleton<FrontEndSceneManager>.Instance.On3dSceneAnimationFinished -= On3dSceneAnimationFinished;

                _scrollList.OnScrollListEvent -= OnScrollListEvent;

                UIScreenViewMgr.Instance.FocusController.Deactivate();
                if (!GoingIntoGame)
                {
                    ManagerSingleton<PromptsManager>.Instance.Clear();
                    // The outro choice mirrors PlayIntroAnim: Outro for pending-game phases,
                    // Outro2 for finished ones.
                    if (_screenState == eScreenState.InSeason || _screenState == eScreenState.InPostSeason)
                    {
                        PlayAnimation(_menuVariables.AnimationController, (int)SeasonHubVariables.eAnimationList.Outro);
                    }
                    else
                    {
                        PlayAnimation(_menuVariables.AnimationController, (int)SeasonHubVariables.eAnimationList.Outro2);
                    }
                }
                else
                {
                    ManagerSingleton<PromptsManager>.Instance.HidePromptsBar();
                    IsInputEnabled = false;
                    
                    // Zero delay starts the wipe now. The base hide, OnLeft and the animation
                    // unsubscribe run only when the wipe reports closed.
                    ManagerSingleton<BladeScreenWipe>.Instance.WipeScreenToStateWithDelay(0f, BladeScreenWipe.eWipeState.Closed,
                        delegate() {
                        base.Hide();
                        OnLeft();
                        _menuVariables.OnAnimationFinished -= OnAnimationFinished;
                    });
                }
            }
            else
            {
                base.Hide();
                OnLeft();
            }
        }

        /// <summary>
        /// Shows or hides the bounding bars of every section; the simulate-game action hides them
        /// before dispatching its event.
        /// </summary>
        public void ShowAllBoundingBars()
        {
            for (int screenSectionIndex = 0; screenSectionIndex < _menuVariables.ScreenSections.Count; ++screenSectionIndex)
            {
                _menuVariables.ScreenSections[screenSectionIndex].ShowBoundingBars();
            }
        }

        public void HideAllBoundingBars()
        {
            for (int screenSectionIndex = 0; screenSectionIndex < _menuVariables.ScreenSections.Count; ++screenSectionIndex)
            {
                _menuVariables.ScreenSections[screenSectionIndex].HideBoundingBars();
            }
        }

        /// <summary>
        /// Handles key-down presses from the primary device only; releases and other devices are
        /// ignored.
        /// </summary>
        private void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, GameFramework.Device device)
        {
            if (device == PrimaryDevice)
            {
                if (isDown)
                {
                    switch (input)
                    {
                        case UIFocusController.GenericInputs.Action1:
                            // Simulating a game needs a pending game and a focused current-game
                            // section; otherwise an error sound plays.
                            if ((_screenState == eScreenState.InSeason || _screenState == eScreenState.InPostSeason) &&
                                _menuVariables.ScreenSections[(int)eScreenSection.CurrentGame].IsFocused)
                            {
                                HideAllBoundingBars();
                                DispatchEvent(UIEventID.eSimSingleGame, null);
                            }
                            else
                            {
                                PlaySoundEvent(UISound.SoundType.eError, true);
                            }
                            break;
                        case UIFocusController.GenericInputs.InputsCountStart:
                            {
                                ISeason season = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason;
                                eSeasonKind seasonKind = season.SeasonKind;
                                // Advancing is not available in a stand-alone postseason. In a
                                // franchise, it only fires from the current-game section once the
                                // season or postseason is finished, and not for a select that a
                                // menu button took (every section is focused at once, so the menu
                                // keeps a focused button while the current-game section is current).
                                if (seasonKind != eSeasonKind.StandAlonePostSeason)
                                {
                                    GameObject focus = UIScreenViewMgr.Instance.FocusController.GetFocus(PrimaryDevice);
                                    if (currentSection == eScreenSection.CurrentGame && !_scrollList.Renderers.Exists(r => r.gameObject == focus))
                                    {
                                        if (_screenState == eScreenState.SeasonFinished || _screenState == eScreenState.PostSeasonFinished)
                                        {
                                            DispatchEvent(UIEventID.eSeasonAdvanceButton, null);
                                        }
                                    }
                                }
                            } break;
                        case UIFocusController.GenericInputs.Action2:
                            // Finds the roster entry in the scroll-list data by label, ignoring
                            // case because the labels were uppercased, and sends it as an item
                            // selection, as if that button had been chosen. Find returns null when
                            // no entry matches.
                            CommonButtonData data = _scrollList.Data.Find(x => x.Label.Equals(UILocalization.kSeasonHubMyRoster,
                            StringComparison.InvariantCultureIgnoreCase));
                            Game.EventData.ItemSelectionData selectionData = new Game.EventData.ItemSelectionData(device, data);
                            DispatchEvent(UIEventID.eItemSelection, selectionData);
                            break;
                        case UIFocusController.GenericInputs.RightBumper:
                            DispatchEvent(UIEventID.eSeasonHubStatsPressed, null);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The event payload is the button index for all three handled events. Selection forwards
        /// that button's data to OnItemSelected, and focus changes recolour the button's label with
        /// the shared focus colours.
        /// </summary>
        private void OnScrollListEvent(eScrollListEvents scrollListEvent, UIScrollList<CommonButtonData> scrollList, GameFramework.Device device, object obj)
        {
            switch (scrollListEvent)
            {
                case eScrollListEvents.ItemSelected:
                    {
                        int buttonIndex = (int)obj;
                        CommonButtonData buttonData = _scrollList.Data[buttonIndex];
                        OnItemSelected(buttonData, device, false, true, true);
                    }
                    break;
                case eScrollListEvents.ItemFocused:
                    {
                        int buttonIndex = (int)obj;
                        _scrollList.Renderers[buttonIndex].GetComponentInChildren<UILabel>().color = ManagerSingleton<MenuColors>.Instance.FocusTextColor;
                    }
                    break;
                case eScrollListEvents.ItemUnfocused:
                    {
                        int buttonIndex = (int)obj;
                        _scrollList.Renderers[buttonIndex].GetComponentInChildren<UILabel>().color = ManagerSingleton<MenuColors>.Instance.UnFocusTextColor;
                    }
                    break;
            }
        }

        /// <summary>
        /// Binds _menuVariables after the base class resolves the screen object. Most of the view
        /// reads this reference, so it has to run before LoadScreen and RedrawView.
        /// </summary>
        override protected void ResolveAssets()
        {
            base.ResolveAssets();
            _menuVariables = uiObject.GetComponent<SeasonHubVariables>();
        }
        
        /// <summary>
        /// Back acts on press only and only from the primary device; it is forwarded with a null
        /// selection.
        /// </summary>
        protected void OnBackInput(bool isDown, GameFramework.Device device)
        {
            if (isDown && device == PrimaryDevice)
            {
                OnBackSelected(null, true);
            }
        }

        /// <summary>
        /// When an intro ends, this dispatches the intro-complete event and, the first time per
        /// visit, wires the back and generic listeners, activates the focus controller and sets up
        /// the sections. When an outro ends, it completes a normal Hide.
        /// </summary>
        private void OnAnimationFinished(SeasonHubVariables.eAnimationList clip)
        {
            switch (clip)
            {
                case SeasonHubVariables.eAnimationList.Intro:
                case SeasonHubVariables.eAnimationList.Intro2:
                    DispatchEvent(UIEventID.eIntroAnimationComplete, PrimaryDevice);

                    if (!IsInputEnabled)
                    {
                        AddInputBackListener(OnBackInput);
                        AddInputGenericListener(OnGenericInput);

                        UIScreenViewMgr.Instance.FocusController.Activate();
                        ActivateSectionInput();
                        IsInputEnabled = true;
                    }

                    // The max-seasons popup is dispatched only while the global flag is still
                    // false, and the flag is set before dispatching.
                    if(_maxSeasonsReached && !ManagerSingleton<GlobalData>.Instance.EndOfSeasonPopupShown)
                    {
                        ManagerSingleton<GlobalData>.Instance.EndOfSeasonPopupShown = true;
                        DispatchEvent(UIEventID.eMaxSeasonReached, null);
                    }
                    break;
                case SeasonHubVariables.eAnimationList.Outro:
                case SeasonHubVariables.eAnimationList.Outro2:
                    // Unsubscribing here and clearing IsInputEnabled lets the next LoadScreen
                    // subscribe and wire input from scratch.
                    _menuVariables.OnAnimationFinished -= OnAnimationFinished;

                    IsInputEnabled = false;

                    base.Hide();
                    OnLeft();
                    break;
            }
        }

        /// <summary>
        /// Only the doors-closing clip is forwarded, with the view as the payload; other scene
        /// clips are ignored.
        /// </summary>
        private void On3dSceneAnimationFinished(FrontEndSceneManager.eAnimationList clip)
        {
            switch (clip)
            {
                case FrontEndSceneManager.eAnimationList.DoorsClose:
                    DispatchEvent(UIEventID.eStadiumDoorsClosedFinished, this);
                    break;
            }
        }
    }
}
