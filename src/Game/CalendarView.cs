/*
 * Displays one month of the user's season schedule as a grid of day cells. SetVisualForMonth
 * builds or reuses the cells and fills them with results or upcoming games. It also tags each cell
 * with a day-of-year that the user may simulate to. Focus callbacks copy the focused cell's tag
 * into SimGameDay, which drives the Sim prompt and the eSimToDate event raised by the select
 * input. Month changes from triggers or swipes are only dispatched as events, so the owner must
 * supply the new month's data by calling SetVisualForMonth again. Hide only starts the outro;
 * base.Hide and OnLeft run once OnAnimationFinished sees the Outro clip.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using GameFramework.GameStructure;

namespace Game
{
    public class CalendarView : UIScreenView
    {
        /// <summary>
        /// A trigger prompt is shrunk to this scale while its trigger is held and returned to
        /// kBumperReleaseScale on release.
        /// </summary>
        private static readonly float kBumperPressScale = 0.8f;
        private static readonly float kBumperReleaseScale = 1.0f;
        /// <summary>
        /// Alpha used for the text and icon of a cell that is not focused.
        /// </summary>
        private static readonly float kUnfocusAlpha = 1.0f;

        public CalendarVariables MenuVariables
        {
            get { return _menuVariables; }
        }
        /// <summary>
        /// Setting this to true also clears the focus group for UnityInputDevice1. Setting it back
        /// to false does not rebuild the group; that only happens when SetVisualForMonth runs
        /// again.
        /// </summary>
        private bool _inputDisabled;
        public bool InputDisabled
        {
            get { return _inputDisabled; }
            set
            {
                _inputDisabled = value;

                if (value == true)
                {
                    UIScreenViewMgr.Instance.FocusController.ResetFocusGroup(GameFramework.Device.UnityInputDevice1);
                }
            }
        }
        protected CalendarVariables _menuVariables = null;
        /// <summary>
        /// Holds the 42 day cells (6 rows of 7) in row-major order, so the cell in week m, column d
        /// is at index d + m * 7.
        /// </summary>
        protected List<GameObject> _generatedDays = new List<GameObject>();
        /// <summary>
        /// Becomes true at the end of the first SetVisualForMonth call; later calls reuse
        /// _generatedDays instead of instantiating new cells.
        /// </summary>
        protected bool _daysPrefabAreInstanciated = false;
        /// <summary>
        /// Filled once when cells are created and never cleared, because the cells are reused for
        /// every month.
        /// </summary>
        protected Dictionary<GameObject, CalendarDayVariable> _gameObjectToVariableMapping = new Dictionary<GameObject, CalendarDayVariable>();
        /// <summary>
        /// Only holds cells that show a game this month, and is cleared on each SetVisualForMonth;
        /// OnDayFocused therefore uses TryGetValue on it.
        /// </summary>
        protected Dictionary<GameObject, GameSchedule> _gameObjectToGameScheduleMapping = new Dictionary<GameObject, GameSchedule>();
        protected GameSchedule _selectedSchedule = null;
        /// <summary>
        /// Rows of the focus grid passed to the focus controller; blank cells are stored as null so
        /// every row keeps seven columns.
        /// </summary>
        protected List<List<GameObject>> _focusableButtons = null;
        protected GameObject _onFocusGameObject = null;
        protected int _currentMonthDisplayed = 0;
        protected GameObject _nextGameFocus = null;
        protected int _nextGameDay = 0;
        protected int _nextGameMonth = 0;
        /// <summary>
        /// Day-of-year the user can simulate to from the focused cell, or -1 when that cell offers
        /// no simulation.
        /// </summary>
        public int SimGameDay = -1;
        /// <summary>
        /// X position where the current swipe on DataSwipeMonitor began, compared with the end
        /// position in OnSwipeEnded.
        /// </summary>
        private float _dateSwipeCache = 0;

        public CalendarView
        (
            UIScreenID uiScreenId
          , UnityEngine.Object prefab
          , UnityEngine.GameObject destObj
        )
            : base
            (
                uiScreenId
              , prefab
              , destObj
            )
        {
        }

        protected override void Reset()
        {
            base.Reset();
        }

        /// <summary>
        /// OnAnimationFinished is subscribed on every Show. It is removed only when the Outro clip
        /// finishes, which keeps it from being added twice.
        /// </summary>
        public override void Show()
        {
            base.Show();

            SetCommonBackgroundVisibility(true);

            OnEntered();

            MenuVariables.OnAnimationFinished += OnAnimationFinished;
            _menuVariables.DataSwipeMonitor.OnSwipeStarted += OnSwipeStarted;
            _menuVariables.DataSwipeMonitor.OnSwipeEnded += OnSwipeEnded;

            //Activate screen and focus controller
            UIScreenViewMgr.Instance.FocusController.Activate();

            AddInputBackListener(OnBackInput);
            AddInputSelectListener(OnSelectInput);
            AddInputGenericListener(OnGenericInput);
        }

        /// <summary>
        /// Removes the input and swipe listeners at once but leaves the screen visible. base.Hide
        /// and OnLeft are deferred to OnAnimationFinished.
        /// </summary>
        public override void Hide()
        {
            RemoveInputBackListener();
            RemoveInputSelectListener();
            RemoveInputGenericListener();
            _menuVariables.DataSwipeMonitor.OnSwipeStarted -= OnSwipeStarted;
            _menuVariables.DataSwipeMonitor.OnSwipeEnded -= OnSwipeEnded;
            //Set off screen
            UIScreenViewMgr.Instance.FocusController.Deactivate();

            PlayAnimation(MenuVariables.AnimationController, 2);

            PromptsManager.Instance.Clear();
        }

        /// <summary>
        /// Swipe events may come from other monitors, so instance IDs are compared and only
        /// DataSwipeMonitor is tracked.
        /// </summary>
        public void OnSwipeStarted(UISwipeMonitor mntr, int swipeId, Vector2 swipePos)
        {
            if (mntr.GetInstanceID() == _menuVariables.DataSwipeMonitor.GetInstanceID())
            {
                _dateSwipeCache = swipePos.x;
            }
        }

        /// <summary>
        /// An end x larger than the start raises eMonthIncrease, a smaller one raises
        /// eMonthDecrease, and an equal x raises nothing. For example, start 100 and end 40
        /// decreases the month.
        /// </summary>
        public void OnSwipeEnded(UISwipeMonitor mntr, int swipeId, Vector2 swipePos)
        {
            if (mntr.GetInstanceID() == _menuVariables.DataSwipeMonitor.GetInstanceID())
            {
                //Swipe Left
                if (swipePos.x > _dateSwipeCache)
                {
                    DispatchEvent(UIEventID.eMonthIncrease);
                }
                //Swipe Right
                else if (swipePos.x < _dateSwipeCache)
                {
                    DispatchEvent(UIEventID.eMonthDecrease);
                }

                // Reset so the next swipe starts from a fresh value.
                _dateSwipeCache = 0;
            }
        }

        /// <summary>
        /// Caches the CalendarVariables component that the rest of the class reads through
        /// _menuVariables. It also localizes the static labels and sets the player's team logo as
        /// the background.
        /// </summary>
        protected override void ResolveAssets()
        {
            _menuVariables = uiObject.GetComponent<CalendarVariables>();

            CYVERATeamInfo playerTeamInfo = SimulationDataManager.Instance.GetCYVERATeamInfo(
                GlobalData.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.CurrentUserTeam);
            // The logo texture array is indexed by the numeric value of the team's Id.
            _menuVariables.TeamBackground.mainTexture = UITextureManager.Instance.TeamLogoTextures[(int)playerTeamInfo.Id];
            _menuVariables.ScreenTitle.text = UILocalization.kCalendarTitle;
            _menuVariables.SundayLabel.text = UILocalization.kCalendarDaySunday;
            _menuVariables.MondayLabel.text = UILocalization.kCalendarDayMonday;
            _menuVariables.TuesdayLabel.text = UILocalization.kCalendarDayTuesday;
            _menuVariables.WednesdayLabel.text = UILocalization.kCalendarDayWednesday;
            _menuVariables.ThursdayLabel.text = UILocalization.kCalendarDayThursday;
            _menuVariables.FridayLabel.text = UILocalization.kCalendarDayFriday;
            _menuVariables.SaturdayLabel.text = UILocalization.kCalendarDaySaturday;

            _menuVariables.DaySection.gameObject.SetActive(true);
            Transform frontPanel = uiObject.transform.FindChild("CalendarFrontPanel");

            // No cell has been focused yet, so the first prompts offer only Back.
            SetPrompts(false);
        }

        /// <summary>
        /// Replaces the whole prompt set: Back is always present and Sim is added only when showSim
        /// is true.
        /// </summary>
        public void SetPrompts(bool showSim)
        {
            List<ButtonPrompt> prompts = new List<ButtonPrompt>() { _menuVariables.AddButton(PromptType.eB_Button, UILocalization.kPromptBack) };

            if (showSim)
            {
                prompts.Add(_menuVariables.AddButton(PromptType.eA_Button, UILocalization.kSim));
            }

            PromptsManager.Instance.Set(prompts);
        }

        /// <summary>
        /// Clears the prompts and disables input in one call; the InputDisabled setter also resets
        /// the focus group.
        /// </summary>
        public void DisableInput()
        {
            PromptsManager.Instance.Clear();
            InputDisabled = true;
        }

        /// <summary>
        /// Focus callback registered on each day cell when the cell is created; go must be one of
        /// the generated cells. A focused cell without a game leaves _selectedSchedule null.
        /// </summary>
        public void OnDayFocused(GameObject go, GameFramework.Device device)
        {
            _onFocusGameObject = go;

            GameSchedule curSchedule = null;
            _gameObjectToGameScheduleMapping.TryGetValue(go, out curSchedule);
            _selectedSchedule = curSchedule;

            CalendarDayVariable gdv = _gameObjectToVariableMapping[go];

            // Prompts are rebuilt only when the sim state changes between -1 and a real day.
            // Moving between two simulatable days therefore keeps the existing prompts.
            int lastScheduleDay = SimGameDay;
            SimGameDay = gdv.ScheduleGameDayOfYear;
            if ((lastScheduleDay == -1 && SimGameDay != -1) || (lastScheduleDay != -1 && SimGameDay == -1))
            {
                PromptsManager.Instance.Clear();
                SetPrompts(SimGameDay != -1);
            }
            // A focused cell is drawn fully opaque regardless of its earlier state.
            gdv.Highlight.alpha = 1;
            gdv.TeamIcon.alpha = 1;
            gdv.GameInfo.alpha = 1;
            gdv.GameVS.alpha = 1;
            gdv.DayNumber.alpha = 1;
        }

        /// <summary>
        /// The text and icon alpha is kUnfocusAlpha plus the CurrentDay alpha. With the constant at
        /// 1.0, ordinary cells get 1.0, and the next-game cell, whose CurrentDay alpha was set to
        /// kUnfocusAlpha, gets 2.0.
        /// </summary>
        public void OnDayUnfocused(GameObject go, GameFramework.Device device)
        {
            CalendarDayVariable gdv = _gameObjectToVariableMapping[go];
            gdv.Highlight.alpha = 0;
            gdv.TeamIcon.alpha = kUnfocusAlpha + gdv.CurrentDay.alpha;
            gdv.GameInfo.alpha = kUnfocusAlpha + gdv.CurrentDay.alpha;
            gdv.GameVS.alpha = kUnfocusAlpha + gdv.CurrentDay.alpha;
            gdv.DayNumber.alpha = kUnfocusAlpha + gdv.CurrentDay.alpha;
        }

        /// <summary>
        /// Stores the next game's position, which SetVisualForMonth compares against monthIndex and
        /// the day number. Call it before SetVisualForMonth so the markings are correct; month must
        /// use the same numbering as monthIndex.
        /// </summary>
        public void SetNextGameDate(int day, int month)
        {
            _nextGameDay = day;
            _nextGameMonth = month;
        }

        /// <summary>
        /// matchForTheMonth must hold at least one game, because its first entry fixes the year and
        /// month, and its games must be in date order. resultForTheMonth is read in parallel:
        /// result i belongs to game i, so results cover the first games in the list.
        /// </summary>
        public void SetVisualForMonth(List<GameSchedule> matchForTheMonth, List<LWGameScore> resultForTheMonth, eTeam userTeam, int monthIndex)
        {
            // Clears the previous month's focus group before the cells are rewritten.
            UIScreenViewMgr.Instance.FocusController.ResetFocusGroup(PrimaryDevice);

            _gameObjectToGameScheduleMapping.Clear();
            GameObject dayPrefab = MenuVariables.DayPrefab;

            //evaluate the first week
            DayOfWeek firstDayOfMonthWeek = new DateTime(matchForTheMonth[0].Date.Year,
                                                         matchForTheMonth[0].Date.Month,
                                                         1).DayOfWeek;

            ///Will be use if today don't have a game but the day following
            bool gameAlreadyFocused = false;
            //set current game day
            int matchDayCount = 0;
            // Number of the day being placed, from 1 up to the days in the month; matchDayCount is
            // the index of the next unmatched game.
            int dayCount = 0;

            //Initialize Focusable Buttons
            _focusableButtons = new List<List<GameObject>>();
            _onFocusGameObject = null;
            _nextGameFocus = null;
            _currentMonthDisplayed = monthIndex;

            //Reset current focus
            if (UIScreenViewMgr.Instance.FocusController.GetFocus(PrimaryDevice) != null)
            {
                UIScreenViewMgr.Instance.FocusController.SetFocus(null, PrimaryDevice);
            }

            // Starts at the day before the 1st of the month. For example, March 1 in a non-leap
            // year has DayOfYear 60, so the value starts at 59, and the first non-game day that
            // qualifies gets 60.
            int scheduleGameDayOfYear = new DateTime(matchForTheMonth[0].Date.Year, matchForTheMonth[0].Date.Month, 1).DayOfYear - 1;
            bool outOfReach = false;

            // Once every game is played, no cell offers a sim target.
            bool gamesOver = GlobalData.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.AllGamesPlayed;

            // Six week rows of seven cells are always laid out, enough for any month. Cells past
            // the month's last day become blank.
            for (int m = 0; m < 6; m++)
            {
                List<GameObject> weekButtons = new List<GameObject>();

                for (int d = 0; d < 7; d++)
                {
                    int dayButtonIndex = d + (m * 7);

                    GameObject go = null;
                    CalendarDayVariable gdv = null;
                    // Reused cells keep their position and focus subscriptions from their first
                    // creation.
                    if (_daysPrefabAreInstanciated)
                    {
                        go = _generatedDays[dayButtonIndex];
                        gdv = _gameObjectToVariableMapping[go];
                    }
                    else
                    {
                        go = GameObject.Instantiate(dayPrefab) as GameObject;
                        go.transform.parent = _menuVariables.DaySection;

                        // These subscriptions are made only at creation, so each cell fires its
                        // callbacks once per focus change.
                        UIEventDeviceListener.Get(go).onItemFocused += OnDayFocused;
                        UIEventDeviceListener.Get(go).onItemUnfocused += OnDayUnfocused;

                        gdv = go.GetComponent<CalendarDayVariable>();
                        go.transform.localPosition = Vector3.zero;
                        go.transform.localRotation = Quaternion.identity;
                        go.transform.localScale = Vector3.one;
                        _gameObjectToVariableMapping.Add(go, gdv);

                        // Lays cells out by their background size: column d goes right by d widths
                        // and row m goes down by m heights.
                        go.transform.localPosition = new Vector3(d * gdv.Background.width, -(m * gdv.Background.height));
                    }

                    // DayOfWeek counts Sunday as 0, which matches the Sunday-first header. If the
                    // 1st is a Wednesday (3), the first three cells of row 0 stay blank, and after
                    // that every cell fills until dayCount reaches the month length.
                    if ((d >= (int)firstDayOfMonthWeek || m > 0)
                        && dayCount < DateTime.DaysInMonth(matchForTheMonth[0].Date.Year, matchForTheMonth[0].Date.Month))
                    {
                        // By default the first real day of the month gets focus.
                        _onFocusGameObject = _onFocusGameObject == null ? go : _onFocusGameObject;
                        weekButtons.Add(go);

                        dayCount++;
                        gdv.DayNumber.text = dayCount.ToString();
                        gdv.GameDaySection.SetActive(true);
                        gdv.TeamIcon.gameObject.SetActive(true);
                        gdv.Highlight.alpha = 0;
                        gdv.CurrentDay.alpha = 0;
                        gdv.TeamIcon.alpha = kUnfocusAlpha;
                        gdv.GameInfo.alpha = kUnfocusAlpha;
                        gdv.GameVS.alpha = kUnfocusAlpha;
                        gdv.DayNumber.alpha = kUnfocusAlpha;
                        go.GetComponent<Collider>().enabled = true;

                        // A game is drawn here only if the next unmatched game falls on this day
                        // number. A day without a game keeps matchDayCount unchanged.
                        if (matchForTheMonth.Count > matchDayCount && dayCount == matchForTheMonth[matchDayCount].Date.Day)
                        {
                            //Compute if is the next day
                            if (_nextGameMonth == monthIndex && _nextGameDay == dayCount)
                            {
                                // The next game's cell is marked with the CurrentDay overlay and
                                // full opacity. It is also excluded from sim targets through
                                // outOfReach.
                                _nextGameFocus = go;
                                gdv.CurrentDay.alpha = kUnfocusAlpha;
                                gdv.TeamIcon.alpha = 1;
                                gdv.GameInfo.alpha = 1;
                                gdv.GameVS.alpha = 1;
                                gdv.DayNumber.alpha = 1;
                                outOfReach = true;
                            }
                            else
                            {
                                outOfReach = false;
                            }

                            GameSchedule gs = matchForTheMonth[matchDayCount];

                            // True when this game already has a result in the parallel list.
                            bool scoreAvailable = resultForTheMonth.Count > matchDayCount;

                            // Focus moves to the first game in the month that has no result, in
                            // place of the first day.
                            if (!scoreAvailable && !gameAlreadyFocused)
                            {
                                _onFocusGameObject = go;
                                gameAlreadyFocused = true;
                            }

                            // For all-star games the user's team is swapped for its all-star
                            // counterpart, so the side lookup and the home/away test use that
                            // team.
                            eTeam realTeam = gs.IsAllStarGame ? userTeam.CorrespondingAllStar() : userTeam;
                            TeamSide side = gs.GetPlayerSide(realTeam);

                            _gameObjectToGameScheduleMapping.Add(go, gs);
                            // When the user is away, the opponent's logo comes from the HomeTeam
                            // entry. Otherwise it comes from AwayTeam.
                            CYVERATeamInfo oppoTeamInfo = side == TeamSide.Away ? SimulationDataManager.Instance.GetCYVERATeamInfo(gs.HomeTeam) : SimulationDataManager.Instance.GetCYVERATeamInfo(gs.AwayTeam);
                            gdv.TeamIcon.gameObject.SetActive(true);
                            gdv.TeamIcon.mainTexture = UITextureManager.Instance.TeamLogoTextures[(int)oppoTeamInfo.Id];

                            if (scoreAvailable)
                            {
                                LWGameScore gameScore = resultForTheMonth[matchDayCount];
                                bool isUserWinner = gameScore.WinningSide == side;
                                // Shows the winner's runs first and the loser's second. The W or L
                                // abbreviation comes from comparing the user's side with
                                // WinningSide.
                                gdv.GameInfo.text = string.Format(UILocalization.kCalendarScoreFormat, gameScore.GetTeamRuns(gameScore.WinningSide), gameScore.GetTeamRuns(gameScore.WinningSide.OtherSide()));
                                gdv.GameVS.text = isUserWinner ? UILocalization.kCalendarWinAbbreviation : UILocalization.kCalendarLoseAbbreviation;
                                // A game that has been played is never a sim target.
                                gdv.ScheduleGameDayOfYear = -1;
                            }
                            else
                            {
                                // Converts to a 12-hour clock: 19:05 becomes 7 and 12:30 stays 12,
                                // but hour 0 stays 0 because the fallback returns the original
                                // hour.
                                int hour = gs.Date.Hour % 12;

                                if (hour == 0)
                                {
                                    hour = gs.Date.Hour;
                                }

                                if (gs.AwayTeam == realTeam)
                                {
                                    gdv.GameInfo.text = string.Format(UILocalization.kCalendarUnplayedAwayGameInfoFormat, hour, gs.Date.Minute.ToString("D2"));
                                    gdv.GameVS.text = UILocalization.kCalendarUnplayedAwayGameVS;
                                }
                                else
                                {
                                    gdv.GameInfo.text = string.Format(UILocalization.kCalendarUnplayedHomeGameInfoFormat, hour, gs.Date.Minute.ToString("D2"));
                                    gdv.GameVS.text = UILocalization.kCalendarUnplayedHomeGameVS;
                                }
                                // The counter jumps to this game's day, so the non-game days after
                                // it continue from that day.
                                scheduleGameDayOfYear = gs.Date.DayOfYear;

                                // The next game itself, and any game once the season is finished,
                                // gets no sim target. Other unplayed games can be simulated to.
                                if (outOfReach || gamesOver)
                                {
                                    gdv.ScheduleGameDayOfYear = -1;
                                }
                                else
                                {
                                    gdv.ScheduleGameDayOfYear = scheduleGameDayOfYear;
                                }
                            }

                            // This game has been used; the next scheduled game is compared against
                            // later days.
                            matchDayCount++;
                        }
                        else
                        {
                            // A day without a game clears its text and hides the team icon.
                            gdv.GameInfo.text = string.Empty;
                            gdv.GameVS.text = string.Empty;

                            gdv.TeamIcon.gameObject.SetActive(false);

                            if (_nextGameMonth <= monthIndex && !gamesOver)
                            {
                                // A non-game day can be simulated to only if it comes after the
                                // next game: a later day in the same month, or any day in a month
                                // after the next game's month.
                                if ((_nextGameMonth == monthIndex && _nextGameDay < dayCount) || _nextGameMonth < monthIndex)
                                {
                                    //increment to the next day
                                    scheduleGameDayOfYear++;
                                    gdv.ScheduleGameDayOfYear = scheduleGameDayOfYear;
                                }
                                else
                                {
                                    gdv.ScheduleGameDayOfYear = -1;
                                }
                            }
                            else
                            {
                                gdv.ScheduleGameDayOfYear = -1;
                            }
                        }
                    }
                    else
                    {
                        // Cells outside the month lose their collider so they can't be picked, and
                        // they are added as null focus slots.
                        go.GetComponent<Collider>().enabled = false;
                        weekButtons.Add(null);
                        gdv.GameDaySection.SetActive(false);
                        gdv.ScheduleGameDayOfYear = -1;
                    }

                    // On the first call, every one of the 42 cells is stored in creation order so
                    // later calls can find it by index.
                    if (!_daysPrefabAreInstanciated)
                    {
                        _generatedDays.Add(go);
                    }
                }

                //Add each row
                _focusableButtons.Add(weekButtons);
            }

            //Configure 
            UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_focusableButtons, PrimaryDevice);

            // Focus goes to the first unplayed game if the month has one, otherwise to the first
            // day of the month.
            if (_onFocusGameObject != null)
            {
                UIScreenViewMgr.Instance.FocusController.SetFocus(_onFocusGameObject, PrimaryDevice);
            }

            int year = GlobalData.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.CurrentYear;

            // DateTime months run from 1 to 12, so one is subtracted before matching the Month
            // enum values. The title is formatted with the season's CurrentYear rather than the
            // schedule date's year.
            switch (matchForTheMonth[0].Date.Month - 1)
            {
                case (int)Month.JANUARY:
                    _menuVariables.MonthLabel.text = string.Format(UILocalization.kCalendarMonthJanuary, year);
                    break;
                case (int)Month.FEBRUARY:
                    _menuVariables.MonthLabel.text = string.Format(UILocalization.kCalendarMonthFebruary, year);
                    break;
                case (int)Month.MARCH:
                    _menuVariables.MonthLabel.text = string.Format(UILocalization.kCalendarMonthMarch, year);
                    break;
                case (int)Month.APRIL:
                    _menuVariables.MonthLabel.text = string.Format(UILocalization.kCalendarMonthApril, year);
                    break;
                case (int)Month.MAY:
                    _menuVariables.MonthLabel.text = string.Format(UILocalization.kCalendarMonthMay, year);
                    break;
                case (int)Month.JUNE:
                    _menuVariables.MonthLabel.text = string.Format(UILocalization.kCalendarMonthJune, year);
                    break;
                case (int)Month.JULY:
                    _menuVariables.MonthLabel.text = string.Format(UILocalization.kCalendarMonthJuly, year);
                    break;
                case (int)Month.AUGUST:
                    _menuVariables.MonthLabel.text = string.Format(UILocalization.kCalendarMonthAugust, year);
                    break;
                case (int)Month.SEPTEMBER:
                    _menuVariables.MonthLabel.text = string.Format(UILocalization.kCalendarMonthSeptember, year);
                    break;
                case (int)Month.OCTOBER:
                    _menuVariables.MonthLabel.text = string.Format(UILocalization.kCalendarMonthOctober, year);
                    break;
                case (int)Month.NOVEMBER:
                    _menuVariables.MonthLabel.text = string.Format(UILocalization.kCalendarMonthNovember, year);
                    break;
                case (int)Month.DECEMBER:
                    _menuVariables.MonthLabel.text = string.Format(UILocalization.kCalendarMonthDecember, year);
                    break;
            }

            // Set only after the loop, so every cell of the first pass goes through the creation
            // branch.
            _daysPrefabAreInstanciated = true;
        }

        //Input
        private void OnBackInput(bool isDown, GameFramework.Device device)
        {
            if (InputDisabled)
                return;

            if (isDown && device == PrimaryDevice)
            {
                // Only a press on the primary device goes back; releases and other devices are
                // ignored.
                OnBackSelected(null, true);
            }
        }

        private void OnSelectInput(bool isDown, GameFramework.Device device)
        {
            if (InputDisabled)
                return;
            
            if (device == PrimaryDevice && isDown)
            {
                // Simulating requires a sim target on the focused cell, set in OnDayFocused.
                if(SimGameDay != -1)
                {
                    DispatchEvent(UIEventID.eSimToDate);
                }
            }
        }

        /// <summary>
        /// RightTrigger raises eMonthIncrease and InputsCountEnd raises eMonthDecrease. Each press
        /// shrinks the matching prompt icon, and the release restores it.
        /// </summary>
        private void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, GameFramework.Device device)
        {
            if (InputDisabled)
                return;

            if (device == PrimaryDevice)
            {
                if (isDown)
                {
                    switch (input)
                    {
                        case UIFocusController.GenericInputs.RightTrigger:
                            _menuVariables.RtPrompt.transform.localScale = new Vector3(kBumperPressScale, kBumperPressScale, kBumperPressScale);
                            DispatchEvent((UIEventID)UIEventID.eMonthIncrease, device);
                            break;
                        case UIFocusController.GenericInputs.InputsCountEnd:
                            _menuVariables.LtPrompt.transform.localScale = new Vector3(kBumperPressScale, kBumperPressScale, kBumperPressScale);
                            DispatchEvent((UIEventID)UIEventID.eMonthDecrease, device);
                            break;
                    }
                }
                else
                {
                    // Releases only restore the prompt scale and dispatch nothing.
                    switch (input)
                    {
                        case UIFocusController.GenericInputs.RightTrigger:
                            _menuVariables.RtPrompt.transform.localScale = new Vector3(kBumperReleaseScale, kBumperReleaseScale, kBumperReleaseScale);
                            break;
                        case UIFocusController.GenericInputs.InputsCountEnd:
                            _menuVariables.LtPrompt.transform.localScale = new Vector3(kBumperReleaseScale, kBumperReleaseScale, kBumperReleaseScale);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Reacts only to the Outro clip. It unsubscribes first, then finishes the hide that Hide
        /// began.
        /// </summary>
        private void OnAnimationFinished(CalendarVariables.eAnimationList clip)
        {
            switch (clip)
            {
                case CalendarVariables.eAnimationList.Outro:
                    MenuVariables.OnAnimationFinished -= OnAnimationFinished;
                    base.Hide();
                    OnLeft();
                    break;
            }
        }

        /// <summary>
        /// Drops the cached CalendarVariables reference before the base class destroys the screen.
        /// </summary>
        public override void Destroy()
        {
            _menuVariables = null;
            base.Destroy();
        }
    }
}
