/*
 * Runs the in-game heads-up display for a baseball match: the score panel, the full scoreboard,
 * the batter and pitcher info panels, the player stamina callouts, three event message lines plus
 * an online message line, the minimap runner trackers and the mobile touch controls. Most public
 * setters first send the same call as a named RPC to the other peers through CameraManager, then
 * update local widgets held by the HUDVariables component that ResolveAssets fetches, so Init and
 * every setter depend on ResolveAssets having run. Panel changes go through PlayScreenAnimation,
 * and OnAnimationFinished continues the sequence when a clip ends; for example, hiding the batter
 * panel brings it back in with the batter queued by SetCurrentBatterInformations. Show allocates
 * the per-side stamina warning flags, so CheckPitcherStamina and ResetPitcherStaminaWarningIcon
 * need Show to have run first.
 */
namespace Game
{
    using System;
    using System.Collections.Generic;
    using GameFramework;
    using UnityEngine;

    /// <summary>
    /// Besides forwarding widget updates, the view keeps a small amount of cross-call state: the
    /// queued batter, flags that steer what happens when batter panel clips finish, per-side
    /// stamina warning flags, and the list of standard HUD children hidden by SetHudVisibility.
    /// </summary>
    public class HUDView : UIScreenView
    {
        #region Const

        /// <summary>
        /// Cap on the strike digit shown in the count text, so a value of 3 or more still reads 2
        /// on the panel.
        /// </summary>
        private const uint kUiMaxStrikeCount = 2;
        /// <summary>
        /// Cap on the ball digit shown in the count text; a fourth ball is displayed as 3.
        /// </summary>
        private const uint kUiMaxBallCount = 3;
        /// <summary>
        /// Reference layout width; callout offsets written in 1920-wide layout pixels are scaled by
        /// Screen.width over this value.
        /// </summary>
        private const float kContentWidth = 1920f;
        /// <summary>
        /// Reference layout height; callout code divides screen pixels by Screen.height over this
        /// value to get layout units, so a 720-pixel-high screen gives a scale of 0.6667.
        /// </summary>
        private const float kContentHeight = 1080f;
        /// <summary>
        /// Width in layout pixels of a callout stamina bar when the stamina value is 100;
        /// SetCalloutInformation scales it by stamina times 0.01.
        /// </summary>
        private const uint kPitcherMaxStaminaBarLength = 156;

        // Pitcher callouts settings
        private const float kPitcherHeight = 2.0f;
        private const float kPitcherCalloutWidth = 120f;
        private const float kPitcherCalloutHeight = 35f;
        private const float kPitcherCalloutXOffset = -30f;
        private const float kPitcherCalloutYOffset = 50f;
        private const float kPitcherCalloutXMultiplier = 0.0468750f;
        private const float kPitcherCalloutYMultiplier = 0.0787037f;

        //1B Callout
        private const float k1BRunnerCalloutXOffset = 270f;
        private const float k1BRunnerCalloutYOffset = 40f;
        private const float k1BRunnerCalloutXMultiplier = 0.203125f;
        private const float k1BRunnerCalloutYMultiplier = 0.069444450f;

        //2B Callout
        private const float k2BRunnerCalloutXOffset = -180f;
        private const float k2BRunnerCalloutYOffset = 100f;
        private const float k2BRunnerXMultiplier = -0.156250f;
        private const float k2BRunnerYMultiplier = 0.1250f;

        //3B Callout
        private const float k3BRunnerCalloutXOffset = 190f;
        private const float k3BRunnerCalloutYOffset = 50f;
        private const float k3BRunnerCalloutXMultiplier = 0.036458332f;
        private const float k3BRunnerCalloutYMultiplier = 0.0787037f;

        #endregion

        #region Fields

        /// <summary>
        /// Widget references taken from uiObject in ResolveAssets and set back to null in Destroy;
        /// nearly every member dereferences it.
        /// </summary>
        protected HUDVariables _menuVariables;
        /// <summary>
        /// Standard HUD children that SetHudVisibility(false) switched off and will switch back on;
        /// while the list is non-empty SetBattingOrPitchingMobileInputVisibility(true) only records
        /// the flag and activates nothing.
        /// </summary>
        private List<GameObject> _childrenHidden = new List<GameObject>();
        /// <summary>
        /// Cached tracker component on the off-camera player widget, created in ResolveAssets if
        /// missing; it stays null when HUDVariables has no OffCameraPlayerTracker, which
        /// SetFocusedFielder checks for.
        /// </summary>
        private UIObjectTracker _offCameraPlayerTracker;
        /// <summary>
        /// OnAnimationFinished sets this back to false when the EventLine1Out clip ends.
        /// </summary>
        public bool OutMessageIsPlaying = false;
        /// <summary>
        /// While true, EnableHudCutscene(false) keeps the standard HUD root inactive instead of
        /// restoring it.
        /// </summary>
        public bool HomeRunScreenWipe = false;
        /// <summary>
        /// Last visibility requested through SetRightSideCameraVisibility; HideFocusedHudElements
        /// keeps the old value here even though the camera object is switched off.
        /// </summary>
        public bool WasRightCameraVisible = false;
        /// <summary>
        /// Left-side counterpart of WasRightCameraVisible, preserved in the same way by
        /// HideFocusedHudElements.
        /// </summary>
        public bool WasLeftCameraVisible = false;

        /// <summary>
        /// One flag per TeamSide, indexed by the defending side; true once that side's low-stamina
        /// warning has played, so CheckPitcherStamina fires at most once per side until
        /// ResetPitcherStaminaWarningIcon clears it.
        /// </summary>
        private bool[] _playedStaminaWarning;
        /// <summary>
        /// Set by Unfocus when the queued batter uses today's results; while set, the end of
        /// BatterPanelIn does not chain into the second-at-bat clip. SetCurrentBatterInformations
        /// clears it for each new batter.
        /// </summary>
        private bool _didUnfocusDuringCurrentBatter = false;
        /// <summary>
        /// Last state applied by SetScorePanelState; the box icon animation is replayed only when a
        /// new state differs from this one.
        /// </summary>
        private HUDVariables.eScorePanelState _currentScorePanelState = HUDVariables.eScorePanelState.Default;
        /// <summary>
        /// Raised by ResetPlayerPanels and cleared by SetCurrentBatterInformationsVisibility; when
        /// BatterPanelOut finishes it decides between keeping the panel hidden and sliding the next
        /// batter in.
        /// </summary>
        private bool _resetForHalfInning = false;
        /// <summary>
        /// Whether the ball had been caught when the minimap controls were last requested;
        /// SetHudVisibility(true) passes it back in fielding mode so the same layout returns.
        /// </summary>
        private bool _ballHasBeenCaught = false;

        /// <summary>
        /// Pool of four minimap runner trackers built by CreateMiniMapRunners; null until then, and
        /// UpdateRunnerTrackers iterates it.
        /// </summary>
        private List<UIRunnerTracker> _runnerTrackers;
        private bool _defaultBoxIsVisible = false;
        private bool _canShowMap = true;
        private bool _showPitchSpeed = false;

        /// <summary>
        /// Count text built in two steps: SetBatterBallScore starts it as "balls - " and
        /// SetBatterStrikeScore appends the strikes and pushes it to the label, so balls must be
        /// set before strikes for each update; balls 2 and strikes 1 give "2 - 1".
        /// </summary>
        private string _scorePanelBatterBallStrikeScore;

        /// <summary>
        /// Batter data waiting to be shown; SetCurrentBatterInformations replaces it and
        /// UpdateBatterInformation copies it into the widgets, so it must be set before the batter
        /// panel is shown.
        /// </summary>
        private BatterInformation _nextBatterInformationToShow;
        private Action _scorePanelAnimCallback = null;
        /// <summary>
        /// Set by callers through RecentOutType; UpdateScorePanelBox reads it once and resets it to
        /// None, so a strikeout box appears on one update only.
        /// </summary>
        private eOutType _recentOutType = eOutType.None;

        #endregion

        #region Types

        /// <summary>
        /// Z rotations in degrees for the inning arrow sprite: top halves rotate it 180, bottom
        /// halves leave it at 0.
        /// </summary>
        private enum InningRotation : int
        {
            eTop = 180,
            eBottom = 0
        };

        /// <summary>
        /// Index into the per-resolution widget arrays; mobile control arrays hold two entries per
        /// control type, indexed as type times 2 plus this value.
        /// </summary>
        private enum ResolutionType
        {
            iphoneLike = 0,
            ipadLike = 1,

            Count
        };

        /// <summary>
        /// Snapshot of one batter's panel data, kept until the batter panel animates in so the
        /// widgets can be filled at that moment rather than when the data arrives.
        /// </summary>
        private class BatterInformation
        {
            public String Name { get; set; }

            public String Position { get; set; }

            public Texture2D Icon { get; set; }

            public String Avg { get; set; }

            public int Hr { get; set; }

            public int Sb { get; set; }

            public Color Color { get; set; }

            public int BatterIndex { get; set; }

            public bool UseTodaysResults { get; set; }

            public string TodaysResults { get; set; }

            public string SeasonLabel { get; set; }

            /// <summary>
            /// True once BatterPanelIn has been played for this batter; later show requests then
            /// jump to an end state instead of replaying the entry clip.
            /// </summary>
            public bool HasAnimationBeenTriggered { get; set; }
        }

        #endregion

        #region Constructor

        public HUDView(UIScreenID uiScreenId, UnityEngine.Object prefab, GameObject destObj) :
            base(uiScreenId, prefab, destObj)
        {

        }
        #endregion

        #region Private Properties

        /// <summary>
        /// Looked up through the singleton on every access rather than cached.
        /// </summary>
        private BallGameModel _model
        {
            get { return ManagerSingleton<BallGameModel>.Instance; }
        }

        private GameSetup _gameSetup
        {
            get { return ManagerSingleton<GlobalData>.Instance.GameSetup; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Reads activeSelf, so it reports the scoreboard's own flag even if a parent object is
        /// inactive.
        /// </summary>
        public bool IsScoreboardVisible
        {
            get { return _menuVariables.ScoreBoard.activeSelf; }
        }

        public eOutType RecentOutType { get { return _recentOutType; } set { _recentOutType = value; } }

        private bool IsMultiplayer
        {
            get { return _gameSetup.IsMultiplayer; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Registers for generic input, gives both sides fresh stamina warning flags and resets the
        /// score panel before OnEntered runs.
        /// </summary>
        public override void Show()
        {
            base.Show();

            AddInputGenericListener(new UIFocusController.InputGenericReceived(OnGenericInput));

            // A new array on each Show clears any warnings already played, so each side can warn
            // again.
            _playedStaminaWarning = new bool[(int)TeamSide.Count];

            // The state field already starts at Default, so the first Show sends the RPC and hides
            // the base dots without replaying the box icon animation.
            SetScorePanelState(HUDVariables.eScorePanelState.Default);
            OnEntered();

            //No common background for this screen
            SetCommonBackgroundVisibility(false);
        }

        /// <summary>
        /// Removing the listener here stops OnGenericInput from reacting to bumper and start
        /// presses while the HUD is hidden.
        /// </summary>
        public override void Hide()
        {
            base.Hide();

            RemoveInputGenericListener();

            OnLeft();
        }

        public override void Focus()
        {
            base.Focus();

            // Restores the batting or pitching touch controls that were visible before the screen
            // lost focus, but only when the model reports valid substitution timing.
            if (_battingOrPitchingInputShowed && ManagerSingleton<BallGameModel>.Instance.IsValidSubstitutionTiming)
            {
                SetBattingOrPitchingMobileInputVisibility(_battingOrPitchingInputShowed);
            }

            //No common background for this screen
            SetCommonBackgroundVisibility(false);
        }

        public override void Unfocus()
        {
            base.Unfocus();

            //No common background for this screen
            SetCommonBackgroundVisibility(true);

            // This is a very small race condition, the window is very small, check to see that the information to show has been setup
            if (_nextBatterInformationToShow != null && _nextBatterInformationToShow.UseTodaysResults)
            {
                // The flag later stops OnAnimationFinished from playing the second-at-bat clip
                // after BatterPanelIn for this batter.
                _didUnfocusDuringCurrentBatter = true;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Puts the HUD into a neutral state: side cameras off, cutscene bars and text off, no out
        /// dots, and all three event lines emptied and hidden.
        /// </summary>
        override protected void Init()
        {
            base.Init();

            this._menuVariables.BuildVersion.text = "Build DEPRECATED";
            SetRightSideCameraVisibility(false);
            SetLeftSideCameraVisibility(false);

            this._menuVariables.CutsceneTopBlackBar.enabled = false;
            this._menuVariables.CutsceneBottomBlackBar.enabled = false;
            this._menuVariables.CutsceneEventText.enabled = false;
            this._menuVariables.HudCutsceneMode.SetActive(false);

            SetOutCount(0);

            for (int i = 0; i < 3; ++i)
            {
                SetGameEventMessage(string.Empty, UILocalization.LocalizedMessage.None, (GameEventLine)i);
                SetGameEventVisibility(false, (GameEventLine)i);
            }
        }

        /// <summary>
        /// Fetches the widget component, swaps in the mobile animators, hides two child panels,
        /// subscribes to clip completion and makes sure the off-camera tracker component exists.
        /// </summary>
        override protected void ResolveAssets()
        {
            _menuVariables = uiObject.GetComponent<HUDVariables>();
            // Slots 0 and 1 of the animator array are replaced by the mobile batter and pitcher
            // info animators, so PlayScreenAnimation drives those for the matching controller
            // indices.
            _menuVariables.AnimationController[0] = _menuVariables.MobileBatterInfoAnimatorOverride;
            _menuVariables.AnimationController[1] = _menuVariables.MobilePitcherInfoAnimatorOverride;
            // FindChild only searches direct children of the HUD root by name.
            Transform threeDPanel = uiObject.transform.FindChild("HUD3DPanel");
            Transform BGPanel = uiObject.transform.FindChild("HUDBgPanel");
            threeDPanel.gameObject.SetActive(false);
            BGPanel.gameObject.SetActive(false);

            // Destroy removes this handler before nulling _menuVariables, so completion callbacks
            // cannot reach a torn-down view.
            _menuVariables.OnAnimationFinished += OnAnimationFinished;

            if (_menuVariables.OffCameraPlayerTracker != null)
            {
                // Adds the UIObjectTracker only when the object lacks one, then caches whichever
                // component is present.
                if (_menuVariables.OffCameraPlayerTracker.cachedGameObject.GetComponent<UIObjectTracker>() == null)
                {
                    _menuVariables.OffCameraPlayerTracker.cachedGameObject.AddComponent<UIObjectTracker>();
                }
                _offCameraPlayerTracker = _menuVariables.OffCameraPlayerTracker.cachedGameObject.GetComponent<UIObjectTracker>();
            }
        }

        /// <summary>
        /// Indices outside the dot array or pointing at a null sprite are ignored.
        /// </summary>
        private void SetOutCircleVisibility(int outId, bool isVisible)
        {
            UISprite[] outCircles = _menuVariables.ScorePanelOutDots;
            if (outId < outCircles.Length && outCircles[outId] != null)
            {
                outCircles[outId].enabled = isVisible;
            }
        }

        /// <summary>
        /// The handler is removed first because OnAnimationFinished dereferences _menuVariables,
        /// which is nulled on the next line.
        /// </summary>
        public override void Destroy()
        {
            _menuVariables.OnAnimationFinished -= OnAnimationFinished;
            _menuVariables = null;
            base.Destroy();
        }
        #endregion

        #region HUD helpers

        /// <summary>
        /// Records the request in WasRightCameraVisible before toggling the object.
        /// </summary>
        public void SetRightSideCameraVisibility(bool isVisible)
        {
            WasRightCameraVisible = isVisible;
            _menuVariables.RightSideCamera.SetActive(isVisible);
        }

        /// <summary>
        /// Reads the live object state, which can differ from WasRightCameraVisible after
        /// HideFocusedHudElements.
        /// </summary>
        public bool GetRightSideCameraVisibility()
        {
            return _menuVariables.RightSideCamera.activeSelf;
        }

        public void SetLeftSideCameraVisibility(bool isVisible)
        {
            WasLeftCameraVisible = isVisible;
            _menuVariables.LeftSideCamera.SetActive(isVisible);
        }

        public bool GetLeftSideCameraVisibility()
        {
            return _menuVariables.LeftSideCamera.activeSelf;
        }

        /// <summary>
        /// Sends the RPC, then animates the panel in or out instead of toggling it directly.
        /// </summary>
        public void SetScorePanelVisibility(bool isVisible)
        {
            ManagerSingleton<CameraManager>.Instance.SendServerToClientRPC("RPC_HUDView_SetScorePanelVisibility", RPCMode.Others, isVisible);

            if (isVisible)
            {
                PlayScreenAnimation(HUDVariables.eAnimationControllerType.ScorePanel, HUDVariables.eAnimationList.ScorePanelIn);
            }
            else
            {
                PlayScreenAnimation(HUDVariables.eAnimationControllerType.ScorePanel, HUDVariables.eAnimationList.ScorePanelOut);
            }
        }

        public void ToggleOffScreenCameraTracker(bool isVisible)
        {
            _offCameraPlayerTracker.ShouldDisplay = isVisible;
        }

        /// <summary>
        /// Hides both side cameras, then writes the previous Was flags back so a later caller can
        /// restore the earlier layout from them.
        /// </summary>
        public void HideFocusedHudElements()
        {
            bool leftVisible = WasLeftCameraVisible;
            bool rightVisible = WasRightCameraVisible;

            this.ToggleFocusedHudElements(false, false);

            WasLeftCameraVisible = leftVisible;
            WasRightCameraVisible = rightVisible;
        }

        /// <summary>
        /// Peers receive the pair first, then both sides are applied locally through the setters
        /// that record the Was flags.
        /// </summary>
        public void ToggleFocusedHudElements(bool leftVisible, bool rightVisible)
        {
            ManagerSingleton<CameraManager>.Instance.SendServerToClientRPC("RPC_HUDView_ToggleFocusedHudElements", RPCMode.Others, leftVisible, rightVisible);
            SetLeftSideCameraVisibility(leftVisible);
            SetRightSideCameraVisibility(rightVisible);
        }

        // ############################################################### SCORE PANEL BEGIN #####################################################################

        public void SetScoreUpdaterVisibility(bool isVisible, bool justHitHomeRun)
        {
        }

        /// <summary>
        /// Sets the scoreboard's active flag and refreshes its contents whether it is being shown
        /// or hidden: team totals, the inning header, a nine-column line score, then either the
        /// final-game extras or the next batters.
        /// </summary>
        public void SetScoreBoardVisibility(bool isVisible)
        {
            _menuVariables.ScoreBoard.SetActive(isVisible);

            List<int> awayDetailedRuns = _model.Score.GetDetailedTeamRuns(TeamSide.Away);
            List<int> homeDetailedRuns = _model.Score.GetDetailedTeamRuns(TeamSide.Home);

            // The game counts as ended only in the Outro state, which switches the inning header
            // to its final form and fills unplayed columns with "-".
            bool gameEnded = false;
            if (_model.State == eBallGameState.Outro)
            {
                gameEnded = true;
            }

            // Update Score box
            BattingResults awayTotalResults = _model.AwayLineupCard.GetTotalBattingResults();
            _menuVariables.ScoreBoardAwayScore.text = awayTotalResults.Runs.ToString();
            _menuVariables.ScoreBoardDataAway.Runs.text = awayTotalResults.Runs.ToString();
            _menuVariables.ScoreBoardDataAway.Hits.text = awayTotalResults.Hits.ToString();
            _menuVariables.ScoreBoardDataAway.Errors.text = _model.AwayLineupCard.GetTotalFieldingResults().Errors.ToString();

            BattingResults homeTotalResults = _model.HomeLineupCard.GetTotalBattingResults();
            _menuVariables.ScoreBoardHomeScore.text = homeTotalResults.Runs.ToString();
            _menuVariables.ScoreBoardDataHome.Runs.text = homeTotalResults.Runs.ToString();
            _menuVariables.ScoreBoardDataHome.Hits.text = homeTotalResults.Hits.ToString();
            _menuVariables.ScoreBoardDataHome.Errors.text = _model.Score.GetTotalErrors(TeamSide.Home).ToString();

            const uint maximumInningCount = 9;

            // Find Inning
            // Inning is 0-based, so adding 1 gives the displayed number; a completed game ends in
            // its last half inning, top or bottom, before the inning counter moves on.
            uint currentInning = _model.Inning + 1;


            // Bottom halves are passed as the home side, which gives the arrow a rotation of 0;
            // the top half gives 180.
            SetInningText(_menuVariables.ScoreBoardInningNum, currentInning, _menuVariables.ScoreBoardInningSup, _menuVariables.ScoreBoardInningDir, _model.InningSide == InningSide.Top ? false : true, true, gameEnded);

            // Slides the nine-column window once the game passes nine innings, e.g. currentInning
            // 11 gives first column 11 - 8 = 3, so columns show innings 3 to 11; up to nine
            // innings the window starts at 1. The greater-than test keeps the unsigned subtraction
            // from wrapping.
            int firstInningNum = (int)(currentInning > maximumInningCount ? currentInning - (maximumInningCount - 1) : 1);

            // Columns for innings with no runs entry stay blank during play and show "-" once the
            // game has ended.
            string defaultInningText = string.Empty;
            if(gameEnded)
            {
                defaultInningText = "-";
            }

            int currentInningNum = firstInningNum;
            for (int i = 0; i < maximumInningCount; ++i)
            {
                // Inning n reads entry n - 1 of the per-inning runs list; with four away entries,
                // the column for inning 5 gets the default text.
                _menuVariables.ScoreBoardDataAway.Innings[i].text = currentInningNum <= awayDetailedRuns.Count ? (awayDetailedRuns[currentInningNum - 1]).ToString() : defaultInningText;
                _menuVariables.ScoreBoardDataHome.Innings[i].text = currentInningNum <= homeDetailedRuns.Count ? (homeDetailedRuns[currentInningNum - 1]).ToString() : defaultInningText;

                _menuVariables.ScoreBoardInnings[i].text = currentInningNum.ToString();

                ++currentInningNum;
            }

            // At the end of the game the up-next batters give way to the pitcher panels, a
            // continue prompt is installed, the VS logo is hidden and win-loss records may be
            // shown.
            if (gameEnded)
            {
                _menuVariables.BatterUpNextContainer.SetActive(false);
                _menuVariables.PitcherPanelContainer.SetActive(true);

                for (int i = 0; i < _menuVariables.PitcherPanels.Length; ++i)
                {
                    _menuVariables.PitcherPanels[i].PopulateData();
                }

                // A ButtonPrompt component is added to the HUDVariables object and initialised as
                // the A-button continue prompt before being handed to PromptsManager.
                List<ButtonPrompt> buttonPrompts = new List<ButtonPrompt>
                    {
                        _menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eA_Button, UILocalization.kNewsPaperContinue)
                    };
                
                ManagerSingleton<PromptsManager>.Instance.Set(buttonPrompts, true);

                _menuVariables.VsLogo.SetActive(false);

                if (ManagerSingleton<GlobalData>.Instance.LastGameStatistics.ShowWinLossRecords())
                {
                    for (int i = 0; i < (int)TeamSide.Count; ++i)
                    {
                        _menuVariables.TeamRecordBackings[i].gameObject.SetActive(true);
                        _menuVariables.TeamRecordLabels[i].gameObject.SetActive(true);
                    }

                    string homeRecordString = string.Empty;
                    string awayRecordString = string.Empty;

                    ManagerSingleton<GlobalData>.Instance.LastGameStatistics.GetTeamRecords(out homeRecordString, out awayRecordString);

                    // Record label 0 receives the home record and label 1 the away record.
                    _menuVariables.TeamRecordLabels[0].text = homeRecordString;
                    _menuVariables.TeamRecordLabels[1].text = awayRecordString;
                }
            }
            else
            {
                // Lists the upcoming batters of the side returned by GetDefenseSide.
                SetScoreBoardBatters(_model.GetDefenseSide());
            }
        }

        /// <summary>
        /// Picks the home or away widget set and updates each of logo, background colour,
        /// abbreviation and colour box only if that widget exists.
        /// </summary>
        public void SetScoreBoardTeams(Color color, String teamLogo, String teamNameAbbrv, bool isHomeTeam)
        {
            UITexture teamLogoUI = isHomeTeam ? _menuVariables.ScoreBoardHomeLogo : _menuVariables.ScoreBoardAwayLogo;
            UISprite teamBG = isHomeTeam ? _menuVariables.ScoreBoardHomeBG : _menuVariables.ScoreBoardAwayBG;
            UILabel teamName = isHomeTeam ? _menuVariables.ScoreBoardDataHome.Team : _menuVariables.ScoreBoardDataAway.Team;
            UISprite teamColor = isHomeTeam ? _menuVariables.ScoreBoardDataHome.TeamColor : _menuVariables.ScoreBoardDataAway.TeamColor;

            // TEAM LOGO
            if (teamLogoUI != null)
            {
                // Resources.Load takes the string as a resource path and returns null when nothing
                // is found there, which leaves the texture empty.
                teamLogoUI.mainTexture = Resources.Load<Texture2D>(teamLogo);
            }

            // TEAM BG COLOR
            if (teamBG != null)
            {
                teamBG.color = color;
            }

            // TEAM NAME ABBREVIATION
            if (teamName != null)
            {
                teamName.text = teamNameAbbrv;
            }

            // TEAM COLOR BOX
            if (teamColor != null)
            {
                teamColor.color = color;
            }
        }

        /// <summary>
        /// Fills each up-next slot from the side's current batting index onward, wrapping from the
        /// ninth spot back to the first; with the current index at 7 and three slots, spots 7, 8
        /// and 0 are shown.
        /// </summary>
        public void SetScoreBoardBatters(TeamSide side)
        {
            LineupCard team = _model.GetLineup(side);
            int currentBatterOrder = _model.GetTeamBatterIndex(side);
            eRosterType rosterType = _gameSetup.GetRosterType(side);

            int batterOrder = currentBatterOrder;
            for (int index = 0; index < _menuVariables.ScoreBoardUpNext.Length; ++index)
            {
                LineupCard.BatterEntry batter = team.GetCurrentBatterEntry(batterOrder);
                PlayerData batterData = batter.PlayerData;

                _menuVariables.ScoreBoardUpNext[index].Name.text = batterData.LastName;
                // Shows hits and at-bats as "hits-atbats", e.g. "1-3".
                _menuVariables.ScoreBoardUpNext[index].HitsAtBatRatio.text = batter.BattingResults.Hits.ToString() + "-" + batter.BattingResults.AtBats.ToString();
                _menuVariables.ScoreBoardUpNext[index].Photo.mainTexture = ManagerSingleton<TeamAssets>.Instance.GetPlayerPicture(batterData.Id, rosterType);

                batterOrder++;

                if (batterOrder == 9)
                {
                    batterOrder = 0;
                }
            }
        }

        public void SetScoreUpdaterTeams(Color color, String teamLogo, String teamNameAbbrv, bool isHomeTeam, bool isCutscene)
        {
        }

        /// <summary>
        /// Chooses the score panel state by priority: any runner on first, second or third gives
        /// Bases, otherwise a recorded strikeout gives StrikeOut, otherwise Default.
        /// </summary>
        public void UpdateScorePanelBox()
        {
            ListExtension.Filter<Runner> runnersOnBases = ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners;
            bool runnerOnFirst = runnersOnBases.Exists(r => r.IsAtLocation(eBaseType.ke_FirstBase));
            bool runnerOnSecond = runnersOnBases.Exists(r => r.IsAtLocation(eBaseType.ke_SecondBase));
            bool runnerOnThird = runnersOnBases.Exists(r => r.IsAtLocation(eBaseType.ke_ThirdBase));

            if (runnerOnThird || runnerOnFirst || runnerOnSecond)
            {
                SetScorePanelState(HUDVariables.eScorePanelState.Bases);
            }
            else if (_recentOutType == eOutType.StrikeOut)
            {
                SetScorePanelState(HUDVariables.eScorePanelState.StrikeOut);
            }
            else
            {
                SetScorePanelState(HUDVariables.eScorePanelState.Default);
            }

            // Consumes the recorded out type so the strikeout box is not shown again on the next
            // update.
            _recentOutType = eOutType.None;
        }

        public void SetTeamRunScore(UInt32 teamScore, bool isHomeTeam)
        {
            // The unsigned score is cast to int for the RPC arguments.
            ManagerSingleton<CameraManager>.Instance.SendServerToClientRPC("RPC_HUDView_SetTeamRunScore", RPCMode.Others, (int)teamScore, isHomeTeam);

            UILabel teamISOLabel = isHomeTeam ? _menuVariables.ScorePanelHomeTeam.score : _menuVariables.ScorePanelAwayTeam.score;
            if (teamISOLabel != null)
            {
                teamISOLabel.text = teamScore.ToString();
            }
        }

        public void SetUpdaterTeamRunScore(UInt32 teamScore, bool isHomeTeam, bool justHitHomeRun)
        {
            ManagerSingleton<CameraManager>.Instance.SendServerToClientRPC("RPC_HUDView_SetUpdaterTeamRunScore", RPCMode.Others, (int)teamScore, isHomeTeam, justHitHomeRun);
        }

        public void SetUpdaterAllTeamRunScore()
        {
        }

        /// <summary>
        /// Updates the score panel's background colour, logo and name for one side, skipping any
        /// missing widget.
        /// </summary>
        public void SetScorePanelTeams(Color color, eTeam team, String teamName, bool isHomeTeam)
        {
            UISprite teamBG = isHomeTeam ? _menuVariables.ScorePanelHomeTeam.BG : _menuVariables.ScorePanelAwayTeam.BG;
            UITexture teamLogo = isHomeTeam ? _menuVariables.ScorePanelHomeTeam.icon : _menuVariables.ScorePanelAwayTeam.icon;
            UILabel teamNameUI = isHomeTeam ? _menuVariables.ScorePanelHomeTeam.name : _menuVariables.ScorePanelAwayTeam.name;

            if (teamBG != null)
            {
                teamBG.color = color;
            }

            if (teamLogo != null)
            {
                // The logo texture is picked by the team info Id from the texture manager's array.
                teamLogo.mainTexture = ManagerSingleton<UITextureManager>.Instance.TeamLogoTextures[(int)ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team).Id];
            }

            if (teamNameUI != null)
            {
                teamNameUI.text = teamName;
            }
        }

        // SCORE PANEL PART 2 ##########################################################################################################

        public void SetInningCount(UInt32 num, bool isHomeTeam)
        {
            // The label is updated only when the number, suffix and arrow widgets all exist, and
            // always in its in-play form, never the final one.
            ManagerSingleton<CameraManager>.Instance.SendServerToClientRPC("RPC_HUDView_SetInningCount", RPCMode.Others, (int)num, isHomeTeam);

            if (_menuVariables.ScorePanelInningNum != null
                && _menuVariables.ScorePanelInningSup != null
                && _menuVariables.ScorePanelInningDir != null)
            {
                SetInningText(_menuVariables.ScorePanelInningNum, num, _menuVariables.ScorePanelInningSup, _menuVariables.ScorePanelInningDir, isHomeTeam, false, false);
            }
        }

        /// <summary>
        /// Writes the inning number with an ordinal suffix and turns the arrow for the half; at the
        /// end of the game it hides the arrow and suffix and shows the final text instead.
        /// </summary>
        public void SetInningText(UILabel num, uint innings, UILabel superText, UISprite direction, bool isHomeTeam, bool isHalfInning, bool isEndOfGame)
        {
            if (!isEndOfGame)
            {
                // Update Innning Sup and Direction
                num.text = innings.ToString();

                // isHomeTeam selects the bottom-half rotation of 0 degrees; otherwise the arrow is
                // turned 180 degrees.
                uint valRotation = isHomeTeam ? (uint)InningRotation.eBottom : (uint)InningRotation.eTop;
                direction.transform.rotation = Quaternion.Euler(0, 0, valRotation);

                switch (innings)
                {
                    case 1:
                        {
                            superText.text = UILocalization.kFirstInningAbbrv;
                            break;
                        }
                    case 2:
                        {
                            superText.text = UILocalization.kSecondInningAbbrv;
                            break;
                        }
                    case 3:
                        {
                            superText.text = UILocalization.kThirdInningAbbrv;
                            break;
                        }
                    default:
                        {
                            superText.text = UILocalization.kDefaultInningAbbrv;
                            // From inning 4 on, the default suffix is replaced only for a last
                            // digit of 1, 2 or 3 not preceded by 1, so 21 gets the first suffix,
                            // 22 the second, while 11, 12, 13 and 111 keep the default.
                            switch (innings % 10)
                            {
                                case 1:
                                    {
                                        if (innings % 100 != 11)
                                        {
                                            superText.text = UILocalization.kFirstInningAbbrv;
                                        }
                                        break;
                                    }
                                case 2:
                                    {
                                        if (innings % 100 != 12)
                                        {
                                            superText.text = UILocalization.kSecondInningAbbrv;
                                        }
                                        break;
                                    }
                                case 3:
                                    {
                                        if (innings % 100 != 13)
                                        {
                                            superText.text = UILocalization.kThirdInningAbbrv;
                                        }
                                        break;
                                    }
                                default:
                                    break;
                            }
                            break;
                        }
                }
            }
            else
            {
                // Update Innning Sup and Direction
                direction.gameObject.SetActive(false);
                superText.gameObject.SetActive(false);
                num.text = UILocalization.kNewsPaperFinal;
            }
        }

        /// <summary>
        /// Clamps to 3, so a raw 4 is stored as "3 - "; the label itself changes only when
        /// SetBatterStrikeScore runs.
        /// </summary>
        public void SetBatterBallScore(UInt32 ballScore)
        {
            ManagerSingleton<CameraManager>.Instance.SendServerToClientRPC("RPC_HUDView_SetBatterBallScore", RPCMode.Others, (int)ballScore);
            UInt32 actualBallScore = ballScore > kUiMaxBallCount ? kUiMaxBallCount : ballScore;
            _scorePanelBatterBallStrikeScore = actualBallScore.ToString() + " - ";
        }

        /// <summary>
        /// Clamps to 2 and completes the text started by SetBatterBallScore; after a ball value of
        /// 3 and a strike value of 5 the label reads "3 - 2".
        /// </summary>
        public void SetBatterStrikeScore(UInt32 strikeScore)
        {
            ManagerSingleton<CameraManager>.Instance.SendServerToClientRPC("RPC_HUDView_SetBatterStrikeScore", RPCMode.Others, (int)strikeScore);
            UInt32 actualStrikeScore = strikeScore > kUiMaxStrikeCount ? kUiMaxStrikeCount : strikeScore;
            _scorePanelBatterBallStrikeScore += actualStrikeScore.ToString();

            _menuVariables.ScorePanelCountScore.text = _scorePanelBatterBallStrikeScore;
        }

        /// <summary>
        /// Pushes the last built count text again without changing it.
        /// </summary>
        public void UpdateBatterBallStrikeScore()
        {
            _menuVariables.ScorePanelCountScore.text = _scorePanelBatterBallStrikeScore;
        }

        /// <summary>
        /// The RPC is always sent, but a null or empty speed leaves the label and the bottom-right
        /// text animation untouched.
        /// </summary>
        public void SetPitchSpeed(string speed, UILocalization.LocalizedMessage speedMessage)
        {
            ManagerSingleton<CameraManager>.Instance.SendServerToClientRPC("RPC_HUDView_SetPitchSpeed", RPCMode.Others, speed, (int)speedMessage);

            if (speed != null && speed != String.Empty)
            {
                // The localized message text is appended directly after the speed value, then the
                // pitch text slides in.
                _menuVariables.ScorePanelPitchSpeed.text = speed + UILocalization.GetEventMessage(speedMessage);

                RequestPitchCountAnimation(true);
            }
        }

        /// <summary>
        /// A non-null fielder sends the RPC through its own object, while null sends a reset
        /// through CameraManager; the tracker is then activated and pointed at the fielder, or at
        /// null.
        /// </summary>
        public void SetFocusedFielder(Player fielder)
        {
            if (null != fielder)
            {
                fielder.SendServerToClientRPC("RPC_HUDView_SetFocusedFielder", RPCMode.Others);
            }
            else
            {
                ManagerSingleton<CameraManager>.Instance.SendServerToClientRPC("RPC_HUDView_ResetFocusedFielder", RPCMode.Others);
            }

            if (_offCameraPlayerTracker != null)
            {
                _offCameraPlayerTracker.gameObject.SetActive(true);
                _offCameraPlayerTracker.TrackedObject = fielder;
            }
        }

        public void SetOutCount(int count)
        {
            // The RPC is sent only when a CameraManager instance is valid; the local dots update
            // either way.
            if (ManagerSingleton<CameraManager>.IsValid())
            {
                ManagerSingleton<CameraManager>.Instance.SendServerToClientRPC("RPC_HUDView_SetOutCount", RPCMode.Others, count);
            }
            // Dot i is visible when i < count, so a count of 2 lights dots 0 and 1 and a count of
            // 0 or less lights none.
            for (int i = 0; i < _menuVariables.ScorePanelOutDots.Length; ++i)
            {
                SetOutCircleVisibility(i, i < count);
            }
        }

        public void SetAchievementVisibility(bool isVisible, eTeam team = eTeam.None)
        {
        }

        public void SetGameEventVisibility(bool isVisible, GameEventLine lineNum, bool withAnimation = false)
        {
            ManagerSingleton<CameraManager>.Instance.SendServerToClientRPC("RPC_HUDView_SetGameEventVisibility", RPCMode.Others, isVisible, (int)lineNum, withAnimation);

            GameObject eventPanel = _menuVariables.EventPanels[(int)lineNum];
            HUDVariables.eAnimationControllerType controllerType;
            HUDVariables.eAnimationList animationIn;
            HUDVariables.eAnimationList animationOut;

            switch (lineNum)
            {
                case GameEventLine.eEventLine1:
                    controllerType = HUDVariables.eAnimationControllerType.EventLine1;
                    animationIn = HUDVariables.eAnimationList.EventLine1In;
                    animationOut = HUDVariables.eAnimationList.EventLine1Out;
                    break;
                case GameEventLine.eEventLine2:
                    controllerType = HUDVariables.eAnimationControllerType.EventLine2;
                    animationIn = HUDVariables.eAnimationList.EventLine2In;
                    animationOut = HUDVariables.eAnimationList.EventLine2Out;
                    break;
                default:
                    controllerType = HUDVariables.eAnimationControllerType.EventLine0;
                    animationIn = HUDVariables.eAnimationList.EventLine0In;
                    animationOut = HUDVariables.eAnimationList.EventLine0Out;
                    break;
            }

            // With animation, showing activates the panel before playing In, while hiding only
            // plays Out; OnAnimationFinished deactivates the panel when the Out clip ends.
            if (withAnimation)
            {
                if (isVisible)
                {
                    eventPanel.SetActive(true);
                    PlayScreenAnimation(controllerType, animationIn);

                }
                else
                {
                    PlayScreenAnimation(controllerType, animationOut);
                }
            }
            else
            {
                eventPanel.SetActive(isVisible);
            }
        }


        // SCORE PANEL END #####################################################################################################################


        // ############################################################### SCORE PANEL END #######################################################################

        /// <summary>
        /// Set the Text label for the in game message. Make sure to call SetGameEventVisibility(true) after calling this!
        /// </summary>
        public void SetGameEventMessage(string prefixData, UILocalization.LocalizedMessage gameEventMessage, GameEventLine lineNum)
        {
            // The message id and line are sent as ints; peers rebuild the text from them.
            ManagerSingleton<CameraManager>.Instance.SendServerToClientRPC("RPC_HUDView_SetGameEventMessage", RPCMode.Others, prefixData, (int)gameEventMessage, (int)lineNum);

            UILabel eventLine = _menuVariables.EventLabels[(int)lineNum];
            if (eventLine != null)
            {
                // A non-empty prefix is joined to the localized message with no separator, e.g. a
                // prefix "2 " before the message text.
                eventLine.text = prefixData == String.Empty ? UILocalization.GetEventMessage(gameEventMessage) : prefixData + UILocalization.GetEventMessage(gameEventMessage);
            }
        }

        #region Online Game Messages

        /// <summary>
        /// Sends the RPC, then toggles the single online message panel directly without animation.
        /// </summary>
        public void SetOnlineGameEventVisibility(bool isVisible)
        {
            ManagerSingleton<CameraManager>.Instance.SendServerToClientRPC("RPC_HUDView_SetOnlineGameEventVisibility", RPCMode.Others, isVisible);

            GameObject eventPanel = _menuVariables.OnlineEventPanel;
            eventPanel.SetActive(isVisible);
        }

        /// <summary>
        /// Use this when the same message goes to both the local user and the network device.
        /// </summary>
        public void SetOnlineGameEventMessage(UILocalization.LocalizedMessage msgToBoth, TeamSide sideGamerTag = TeamSide.None)
        {
            // The same message id is used for the local label and for the network device.
            SetOnlineGameEventMessage(msgToBoth, msgToBoth, sideGamerTag);
        }

        /// <summary>
        /// When {0} is not part of either translation, you can pass in None.
        /// </summary>
        public void SetOnlineGameEventMessage(UILocalization.LocalizedMessage msgToLocalUser, UILocalization.LocalizedMessage msgToNetworkDevice, TeamSide sideGamerTag = TeamSide.None)
        {
            // Peers receive the network-device message and the gamer tag side; only the local
            // label uses msgToLocalUser.
            ManagerSingleton<CameraManager>.Instance.SendServerToClientRPC("RPC_HUDView_SetOnlineGameEventMessage", RPCMode.Others, (int)msgToNetworkDevice, (int)sideGamerTag);

            UILabel eventLine = _menuVariables.OnlineEventLabel;
            if (sideGamerTag != TeamSide.None)
            {
                // If that side's user has Device.LocalUserCount as its device, the opponent's
                // gamer tag fills {0}; otherwise the main user's name does.
                string gamerTag = _gameSetup.GetUser(sideGamerTag).Device == Device.LocalUserCount ? _gameSetup.OpponentGamerTag : MenuComponent.GetMainUserName();
                eventLine.text = string.Format(UILocalization.GetEventMessage(msgToLocalUser), gamerTag);
            }
            else
            {
                eventLine.text = UILocalization.GetEventMessage(msgToLocalUser);
            }
        }

        #endregion

        #region Debug Sub Pitcher Text
        /// <summary>
        /// Activates the debug label and sets its text in one step.
        /// </summary>
        public void SetDebugSubPitcherText(string subInfo)
        {
            _menuVariables.DebugPitcherSubText.gameObject.SetActive(true);
            _menuVariables.DebugPitcherSubText.text = subInfo;
        }

        public void HideDebugSubPitcherText()
        {
        }
        #endregion

        /// <summary>
        /// Clears the half-inning reset flag, then either shows the queued batter or plays
        /// BatterPanelOut; the end of that Out clip brings the queued batter back in, so hiding
        /// through here swaps batters rather than leaving the panel empty.
        /// </summary>
        public void SetCurrentBatterInformationsVisibility(bool isVisible)
        {
            _resetForHalfInning = false;

            if (isVisible)
            {
                // Refreshes the widgets from _nextBatterInformationToShow, which must already be
                // set by SetCurrentBatterInformations.
                UpdateBatterInformation();

                // A batter already animated in jumps to the end state, choosing the second-at-bat
                // end state when today's results are used, so repeated show calls do not replay
                // the entry clip.
                if (_nextBatterInformationToShow.HasAnimationBeenTriggered)
                {
                    if (_nextBatterInformationToShow.UseTodaysResults)
                    {
                        PlayScreenAnimation(HUDVariables.eAnimationControllerType.CurrentBatterPanel, HUDVariables.eAnimationList.BatterPanelSecondAtBatEndState);
                    }
                    else
                    {
                        PlayScreenAnimation(HUDVariables.eAnimationControllerType.CurrentBatterPanel, HUDVariables.eAnimationList.BatterPanelInEndState);
                    }

                }
                else
                {
                    _nextBatterInformationToShow.HasAnimationBeenTriggered = true;
                    PlayScreenAnimation(HUDVariables.eAnimationControllerType.CurrentBatterPanel, HUDVariables.eAnimationList.BatterPanelIn);
                }
            }
            else
            {
                PlayScreenAnimation(HUDVariables.eAnimationControllerType.CurrentBatterPanel, HUDVariables.eAnimationList.BatterPanelOut);
            }
        }

        /// <summary>
        /// Queues a new batter; unless firstCall is set, the current panel is sent out first, and
        /// because the new data is stored right away, the end of that Out clip brings the new
        /// batter in.
        /// </summary>
        public void SetCurrentBatterInformations(String name, String position, Texture2D icon, String avg, int hr, int sb, Color color, int batterIndex, bool useTodaysStats, String todaysStats, string seasonTag, bool firstCall = false)
        {
            if (!firstCall)
            {
                SetCurrentBatterInformationsVisibility(false);
            }

            _nextBatterInformationToShow = new BatterInformation()
            {
                Name = name,
                Position = position,
                Icon = icon,
                Avg = avg,
                Hr = hr,
                Sb = sb,
                Color = color,
                BatterIndex = batterIndex,
                UseTodaysResults = useTodaysStats,
                TodaysResults = todaysStats,
                SeasonLabel = seasonTag,
                HasAnimationBeenTriggered = false
            };

            // Each new batter starts without the unfocus suppression, so their second-at-bat clip
            // can play.
            _didUnfocusDuringCurrentBatter = false;
        }

        /// <summary>
        /// The end of PitcherPanelIn is where OnAnimationFinished fills the stamina bar.
        /// </summary>
        public void SetCurrentPitcherInformationsVisibility(bool isVisible)
        {
            if (isVisible)
            {
                PlayScreenAnimation(HUDVariables.eAnimationControllerType.CurrentPitcherPanel, HUDVariables.eAnimationList.PitcherPanelIn);
            }
            else
            {
                PlayScreenAnimation(HUDVariables.eAnimationControllerType.CurrentPitcherPanel, HUDVariables.eAnimationList.PitcherPanelOut);
            }
        }

        /// <summary>
        /// With the flag raised, the end of BatterPanelOut keeps the batter panel hidden instead of
        /// bringing the queued batter in.
        /// </summary>
        public void ResetPlayerPanels()
        {
            _resetForHalfInning = true;

            PlayScreenAnimation(HUDVariables.eAnimationControllerType.CurrentPitcherPanel, HUDVariables.eAnimationList.PitcherPanelOut);
            PlayScreenAnimation(HUDVariables.eAnimationControllerType.CurrentBatterPanel, HUDVariables.eAnimationList.BatterPanelOut);
        }

        /// <summary>
        /// Plays the low-stamina warning once per defending side: stamina as a percent of max, e.g.
        /// 30 of 100 gives 30, and a value at or below the threshold positions and shows the
        /// callout, shows the pitcher panel, blinks the warning icon and dispatches the callout
        /// event.
        /// </summary>
        public void CheckPitcherStamina()
        {
            TeamSide defenseSide = ManagerSingleton<BallGameModel>.Instance.GetDefenseSide();
            if (!_playedStaminaWarning[(int)defenseSide])
            {
                LineupCard.PitcherEntry pitcher = ManagerSingleton<BallGameModel>.Instance.GetCurrentPitcherEntry();
                float stamina = pitcher.GameData.Stamina / pitcher.GameData.MaxStamina * 100.0f;
                if (stamina <= ManagerSingleton<PitchCalculator>.Instance.PitchConstants.PitcherStaminaWarningThreshold)
                {
                    _playedStaminaWarning[(int)defenseSide] = true;
                    // Show pitcher callout
                    SetPitcherCalloutPosition();
                    SetCurrentPitcherInformationsVisibility(true);
                    // The blink is played on the HUD instance held by UIScreenFactory; when
                    // StaminaWarningBlink ends, OnAnimationFinished hides the callout and pitcher
                    // panel and plays the hide clip.
                    UIScreenFactory.HUDMenuViewInstance.PlayScreenAnimation(HUDVariables.eAnimationControllerType.PitcherStaminaWarning, HUDVariables.eAnimationList.StaminaWarningBlink);

                    DispatchEvent(UIEventID.ePitcherCalloutDisplayNoBaserunners, PrimaryDevice);
                }
            }
        }

        /// <summary>
        /// Clears the flag for the current defending side only, letting CheckPitcherStamina warn
        /// for that side again.
        /// </summary>
        public void ResetPitcherStaminaWarningIcon()
        {
            TeamSide defenseSide = ManagerSingleton<BallGameModel>.Instance.GetDefenseSide();
            _playedStaminaWarning[(int)defenseSide] = false;
        }

        /// <summary>
        /// The callout is positioned only when it becomes visible, so a hidden callout keeps its
        /// last position.
        /// </summary>
        public void SetCurrentPitcherCalloutVisibility(bool isVisible)
        {
            _menuVariables.PitcherCallout.panel.SetActive(isVisible);
            if (isVisible)
            {
                SetPitcherCalloutPosition();
            }
        }

        public void SetFirstBaseRunnerCalloutVisibility(bool isVisible)
        {
            _menuVariables.FirstBaseRunnerCallout.panel.SetActive(isVisible);
            if (isVisible)
            {
                SetFirstBaseRunnerCalloutPosition();
            }
        }

        public void SetSecondBaseRunnerCalloutVisibility(bool isVisible)
        {
            _menuVariables.SecondBaseRunnerCallout.panel.SetActive(isVisible);
            if (isVisible)
            {
                SetSecondBaseRunnerCalloutPosition();
            }
        }

        public void SetThirdBaseRunnerCalloutVisibility(bool isVisible)
        {
            _menuVariables.ThirdBaseRunnerCallout.panel.SetActive(isVisible);
            if (isVisible)
            {
                SetThirdBaseRunnerCalloutPosition();
            }
        }

        public void SetCutoffButtonVisibility(bool isVisible)
        {
            // GetCurrentResolution always returns ipadLike, so entry 1 of the button array is
            // toggled.
            _menuVariables.ThrowToCutoffButton[(int)GetCurrentResolution()].SetActive(isVisible);
        }

        public void SetChangeFielderButtonVisibility(bool isVisible)
        {
            _menuVariables.ChangeFielderButton[(int)GetCurrentResolution()].SetActive(isVisible);
        }

        /// <summary>
        /// Hides the pitcher and all three base runner callouts, then runs the blink-completion
        /// cleanup at once instead of waiting for the clip to end.
        /// </summary>
        public void HideAllPlayerAttributeCallouts()
        {
            SetCurrentPitcherCalloutVisibility(false);
            SetFirstBaseRunnerCalloutVisibility(false);
            SetSecondBaseRunnerCalloutVisibility(false);
            SetThirdBaseRunnerCalloutVisibility(false);
            HideDebugSubPitcherText();

            //Force complete the hide animation on the stamina icon
            OnAnimationFinished(HUDVariables.eAnimationList.StaminaWarningBlink);
        }

        /// <summary>
        /// Projects a point above the pitcher through the main camera into screen pixels, moves the
        /// origin to the screen centre, adds offsets scaled from the 1920x1080 layout and divides
        /// by the height scale to get panel-local layout units.
        /// </summary>
        public void SetPitcherCalloutPosition()
        {
            Camera cameraForScreenPosition = ManagerSingleton<CameraManager>.Instance.GetCamera(CameraManager.CameraInstance.Main);

            Vector3 playerFeet = ManagerSingleton<BallGameModel>.Instance.FielderCollection.Get(eDefensePosition.ke_Pitcher).transform.position;

            // Player needs to be positioned above the player.
            playerFeet.y = kPitcherHeight;

            // The world point keeps the pitcher's x and z but uses a fixed height of 2 units, so
            // the result does not follow the model's actual head.
            Vector3 playerHead = cameraForScreenPosition.WorldToScreenPoint(playerFeet);
            float scale = Screen.height / kContentHeight;

            float widthOffset = 80.0f * Screen.width / kContentWidth;

            float heightOffset = -180f * Screen.height / kContentHeight;

            // At 1920x1080 the scale is 1 and the offsets are 80 and -180, so a point at screen
            // (960, 700) gives (80, -20); at 1280x720 a point at (640, 467) gives (53.3 / 0.667,
            // -13 / 0.667), about (80, -19.5). Screen.width / 2 is integer division.
            float xValue = (playerHead.x - Screen.width / 2 + widthOffset) / scale;
            float yValue = (playerHead.y - Screen.height / 2 + heightOffset) / scale;
            float zValue = -40f;

            playerHead = new Vector3(xValue, yValue, zValue);

            _menuVariables.PitcherCallout.panel.transform.localPosition = playerHead;

            _menuVariables.PitcherCallout.leftArrow.gameObject.SetActive(true);
            _menuVariables.PitcherCallout.rightArrow.gameObject.SetActive(false);

            // The stamina warning icon follows the callout using the offsets configured on
            // HUDVariables.
            _menuVariables.PitcherStaminaWarning.transform.localPosition = new Vector3(xValue + _menuVariables.StaminaWarningXOffset, yValue + _menuVariables.StaminaWarningYOffset, zValue);
        }

        public void SetFirstBaseRunnerCalloutPosition()
        {
        }

        /// <summary>
        /// Uses the same projection as the pitcher callout, anchored on the runner at second base,
        /// with offsets of -80 and +125 and a further 50 layout units down; at 1920x1080 a point at
        /// (1200, 600) gives (160, 135).
        /// </summary>
        public void SetSecondBaseRunnerCalloutPosition()
        {
            Camera cameraForScreenPosition = ManagerSingleton<CameraManager>.Instance.GetCamera(CameraManager.CameraInstance.Main);

            Vector3 playerFeet = ManagerSingleton<BallGameModel>.Instance.RunnerCollection.GetRunnerAtBase(eBaseType.ke_SecondBase).transform.position;

            // Player needs to be positioned above the player.
            playerFeet.y = kPitcherHeight;

            Vector3 playerHead = cameraForScreenPosition.WorldToScreenPoint(playerFeet);
            float scale = Screen.height / kContentHeight;

            float xOffset = -80f * Screen.width / kContentWidth;

            float yOffset = 125f * Screen.height / kContentHeight;

            float xValue = (playerHead.x - Screen.width / 2 + xOffset) / scale;
            float yValue = (playerHead.y - Screen.height / 2 + yOffset) / scale - 50;
            float zValue = -40f;

            playerHead = new Vector3(xValue, yValue, zValue);


            _menuVariables.SecondBaseRunnerCallout.panel.transform.localPosition = playerHead;

            // The right arrow is shown for this callout, the reverse of the pitcher callout.
            _menuVariables.SecondBaseRunnerCallout.leftArrow.gameObject.SetActive(false);
            _menuVariables.SecondBaseRunnerCallout.rightArrow.gameObject.SetActive(true);
        }

        public void SetThirdBaseRunnerCalloutPosition()
        {
        }

        public void SetPitcherCalloutInformation(String name, float maxStamina, float currentStamina)
        {
            SetCalloutInformation(_menuVariables.PitcherCallout, name, maxStamina, currentStamina, true);
        }

        public void SetFirstBaseRunnerCalloutInformation(String name, float maxStamina, float currentStamina)
        {
            SetCalloutInformation(_menuVariables.FirstBaseRunnerCallout, name, maxStamina, currentStamina, false);
        }

        public void SetSecondBaseRunnerCalloutInformation(String name, float maxStamina, float currentStamina)
        {
            SetCalloutInformation(_menuVariables.SecondBaseRunnerCallout, name, maxStamina, currentStamina, false);
        }

        public void SetThirdBaseRunnerCalloutInformation(String name, float maxStamina, float currentStamina)
        {
            SetCalloutInformation(_menuVariables.ThirdBaseRunnerCallout, name, maxStamina, currentStamina, false);
        }

        /// <summary>
        /// Treats stamina values on a 0 to 100 scale: max 80 and current 50 give a background width
        /// of int(0.8 * 156) = 124 and a fill width of int(0.5 * 156) = 78.
        /// </summary>
        public void SetCalloutInformation(PlayerCallout callout, String name, float maxStamina, float currentStamina, bool isPitcher)
        {
            callout.name.text = name;

            float normalizedMaxStamina = maxStamina * 0.01f;
            float normalizedStamina = currentStamina * 0.01f;

            int maxStaminaBarLength = (int)(normalizedMaxStamina * kPitcherMaxStaminaBarLength);
            int currentStaminaBarLength = (int)(normalizedStamina * kPitcherMaxStaminaBarLength);

            // The anchor offsets are read before the widths change and written back afterwards, so
            // resizing the bar does not move its left and bottom edges.
            int leftParam = callout.barBG.leftAnchor.absolute;
            int bottomParam = callout.barBG.bottomAnchor.absolute;

            callout.barBG.width = maxStaminaBarLength;
            callout.barFill.width = currentStaminaBarLength;
            callout.barBG.leftAnchor.absolute = leftParam; //Prevent resize to not overlap next bar
            callout.barBG.bottomAnchor.absolute = bottomParam; //Prevent resize to not overlap next bar


            if (isPitcher)
            {
                // Only the pitcher bar changes colour: below the warning threshold percent it
                // turns red with its alpha tween running; otherwise it is white with the tween
                // stopped.
                float staminaPercentLeft = (currentStamina / maxStamina) * 100.0f;

                if (staminaPercentLeft < ManagerSingleton<PitchCalculator>.Instance.PitchConstants.PitcherStaminaWarningThreshold)
                {
                    callout.barFill.color = Color.red;
                    callout.barFill.GetComponent<TweenAlpha>().enabled = true;
                }
                else
                {
                    callout.barFill.color = Color.white;
                    callout.barFill.GetComponent<TweenAlpha>().enabled = false;
                }
            }
        }

        /// <summary>
        /// Scales the fill to the current background width by the stamina ratio, truncated; a
        /// background of 200 with 40 of 100 stamina gives 80.
        /// </summary>
        public void SetPitcherStaminaBar(float maxStamina, float currentStamina)
        {
            float normalizedStamina = currentStamina / maxStamina;
            float BGSize = _menuVariables.PitcherStaminaBG.width;
            int fillSize = (int)(normalizedStamina * BGSize);

            // The threshold is compared against a percent, so the ratio is multiplied by 100
            // first; a value equal to the threshold stays white.
            if (((normalizedStamina) * 100.0f) < ManagerSingleton<PitchCalculator>.Instance.PitchConstants.PitcherStaminaWarningThreshold)
            {
                _menuVariables.PitcherStaminaFill.color = Color.red;
                _menuVariables.PitcherStaminaFill.GetComponent<TweenAlpha>().enabled = true;
            }
            else
            {
                _menuVariables.PitcherStaminaFill.color = Color.white;
                _menuVariables.PitcherStaminaFill.GetComponent<TweenAlpha>().enabled = false;
            }

            _menuVariables.PitcherStaminaFill.width = fillSize;
        }

        public bool GetCurrentPitcherInformationsVisibility()
        {
            return _menuVariables.PitcherInfos.panel.activeSelf;
        }

        /// <summary>
        /// Colours the three backgrounds with the team colour, shows the pitcher initial in the
        /// number slot and builds the stats line as label: value pairs joined by " | ".
        /// </summary>
        public void SetCurrentPitcherInformations(Color color, String name, String position, Texture2D icon, String ERA, int strikeOuts, String WHIP)
        {
            _menuVariables.PitcherInfos.nameBG.color = color;
            _menuVariables.PitcherInfos.numberBG.color = color;

            _menuVariables.PitcherInfos.photoBG.color = color;
            _menuVariables.PitcherInfos.number.text = UILocalization.kPitcherInitial;

            _menuVariables.PitcherInfos.name.text = name;
            _menuVariables.PitcherInfos.position.text = position;
            _menuVariables.PitcherInfos.photo.mainTexture = icon;
            _menuVariables.PitcherInfos.stats.text = UILocalization.kPitcherStatsEra + ": " + ERA
                + " | " + UILocalization.kPitcherStatsSo + ": " + strikeOuts.ToString()
                + " | " + UILocalization.kPitcherStatsWhip + ": " + WHIP;

        }

        public void SetBuntControlSide(bool isLeftAlign)
        {
            // Applies only under the Natural control type; the left and right bunt controls at
            // indices 0 and 1 are toggled opposite to each other, so exactly one is active.
            if (ManagerSingleton<GlobalData>.Instance.Session != null && ManagerSingleton<GlobalData>.Instance.Session.MainUser != null && ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.MobileControlType == eMobileControlType.Natural)
            {
                _menuVariables.BatterMobileBuntControl[0].gameObject.SetActive(isLeftAlign);
                _menuVariables.BatterMobileBuntControl[1].gameObject.SetActive(!isLeftAlign);
            }
        }

        /// <summary>
        /// Last requested state of the batting or pitching controls; Focus re-applies it and
        /// SetMinimapMobileInputVisibility clears it.
        /// </summary>
        private bool _battingOrPitchingInputShowed = false;

        /// <summary>
        /// Records the request, then toggles the pitcher controls when the defending user is the
        /// main user and the batter controls otherwise.
        /// </summary>
        public void SetBattingOrPitchingMobileInputVisibility(bool isVisible)
        {
            _battingOrPitchingInputShowed = isVisible;

            if (isVisible)
            {
                // A fresh batting or pitching phase starts with the ball not caught.
                _ballHasBeenCaught = false;

                // The flag is already recorded, so SetHudVisibility(true) activates the controls
                // later after restoring the hidden children.
                if (_childrenHidden.Count > 0)
                {
                    // Gui was eliminated via camera mode.
                    return;
                }

                if (_gameSetup.GetUserDefense().IsMainUser)
                {
                    ActivateMobileControlVisibility(_menuVariables.PitcherMobileController);
                }
                else
                {
                    ActivateMobileControlVisibility(_menuVariables.BatterMobileController);
                }
            }
            else
            {
                if (_gameSetup.GetUserDefense().IsMainUser)
                {
                    DeactivateMobileControlVisibility(_menuVariables.PitcherMobileController);
                }
                else
                {
                    DeactivateMobileControlVisibility(_menuVariables.BatterMobileController);
                }
            }
        }

        /// <summary>
        /// Switches between the minimap controls and the batting or pitching ones; it clears the
        /// batting/pitching flag and records whether the ball was caught for later restores.
        /// </summary>
        public void SetMinimapMobileInputVisibility(bool isVisible, bool ballIsCatched = false)
        {
            _battingOrPitchingInputShowed = false;
            _ballHasBeenCaught = ballIsCatched;

            // this method gets called when the play swaps from pitching to minimap and vice-versa, so we have to manage visiblity as such
            if (_gameSetup.GetUserDefense().IsMainUser)
            {
                if (isVisible)
                {
                    // The defending main user always gets the main minimap layout plus one extra
                    // layout chosen below.
                    _menuVariables.MobilePitcherMainLayoutForMinimapController[(int)GetCurrentResolution()].Activate();

                    HUDVariables.FieldingLayoutConfiguration control = null;
                    if (ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.FieldingControlType == eFielderControlType.Automatic)
                    {
                        control = _menuVariables.MobilePitcherAutomaticLayoutForMinimapController[(int)GetCurrentResolution()];
                    }

                    //If the ball has already been caught, or the game is on pickoff situation, don't show those controls 
                    bool isPickOffSituation = ManagerSingleton<BallGameModel>.Instance.PickOff;
                    // Automatic fielding keeps the automatic layout in every case; Manual or
                    // Assisted get the shoot layout once the ball is caught or during a pickoff,
                    // and otherwise Manual gets the fielding layout and Assisted the automatic
                    // one.
                    if (ballIsCatched == true || isPickOffSituation == true)
                    {
                        switch (ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.FieldingControlType)
                        {
                            case eFielderControlType.Manual:
                            case eFielderControlType.Assisted:
                                control = _menuVariables.MobilePitcherShootLayoutForMinimapController[(int)GetCurrentResolution()];
                                break;
                        }
                    }
                    else
                    {
                        switch (ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.FieldingControlType)
                        {
                            case eFielderControlType.Manual:
                                control = _menuVariables.MobilePitcherFieldingLayoutForMinimapController[(int)GetCurrentResolution()];
                                break;
                            case eFielderControlType.Assisted:
                                control = _menuVariables.MobilePitcherAutomaticLayoutForMinimapController[(int)GetCurrentResolution()];
                                break;
                        }
                    }

                    control.Activate();
                }
                else
                {
                    // Hiding deactivates all four pitcher-side minimap layouts regardless of which
                    // one was active.
                    _menuVariables.MobilePitcherMainLayoutForMinimapController[(int)GetCurrentResolution()].Deactivate();
                    _menuVariables.MobilePitcherFieldingLayoutForMinimapController[(int)GetCurrentResolution()].Deactivate();
                    _menuVariables.MobilePitcherAutomaticLayoutForMinimapController[(int)GetCurrentResolution()].Deactivate();
                    _menuVariables.MobilePitcherShootLayoutForMinimapController[(int)GetCurrentResolution()].Deactivate();
                }
            }
            else
            {
                // A main user who is not defending gets the batter minimap controls, indexed by
                // control type and resolution.
                if (isVisible)
                {
                    ActivateMobileControlVisibility(_menuVariables.BatterMinimapMobileController);
                }
                else
                {
                    DeactivateMobileControlVisibility(_menuVariables.BatterMinimapMobileController);
                }
            }
        }

        /// <summary>
        /// The array index is the control type value times 2 plus the resolution index; with
        /// ipadLike and a type value of 1 that is entry 3. Nothing happens when there is no session
        /// or main user.
        /// </summary>
        private void ActivateMobileControlVisibility(HUDVariables.FieldingLayoutConfiguration[] control)
        {
            if (ManagerSingleton<GlobalData>.Instance.Session != null && ManagerSingleton<GlobalData>.Instance.Session.MainUser != null)
            {
                control[(int)ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.MobileControlType * 2 + (int)GetCurrentResolution()].Activate();
            }
        }

        private void DeactivateMobileControlVisibility(HUDVariables.FieldingLayoutConfiguration[] control)
        {
            if (ManagerSingleton<GlobalData>.Instance.Session != null && ManagerSingleton<GlobalData>.Instance.Session.MainUser != null)
            {
                control[(int)ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.MobileControlType * 2 + (int)GetCurrentResolution()].Deactivate();
            }
        }

        /// <summary>
        /// Returns the second object in the active batter layout's activation list, or null when
        /// there is no session or main user or the list has fewer than two entries.
        /// </summary>
        public GameObject GetBatterMovementStick()
        {
            if (ManagerSingleton<GlobalData>.Instance.Session != null && ManagerSingleton<GlobalData>.Instance.Session.MainUser != null)
            {
                GameObject[] children = _menuVariables.BatterMobileController[(int)ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.MobileControlType * 2 + (int)GetCurrentResolution()].GameObjectsToActivate;
                if (children.Length > 1)
                {
                    return children[1];
                }
            }
            return null;
        }

        private ResolutionType GetCurrentResolution()
        {
            // Every per-resolution lookup therefore uses index 1.
            return ResolutionType.ipadLike;
        }

        /// <summary>
        /// Pausing forces the minimap hidden; with animation only a show request activates it,
        /// while without animation the map is set directly and a hide request also deactivates the
        /// pitcher and batter minimap layouts.
        /// </summary>
        public void SetMiniMapVisibility(bool isVisible, bool withAnimation = false)
        {
            bool wantVisibility = isVisible;

            // Override set visibility on the minimap to keep it closed during a pause
            wantVisibility = wantVisibility && !ManagerSingleton<SimulationManager>.Instance.IsPaused;

            if (withAnimation)
            {
                if (wantVisibility)
                {
                    _menuVariables.MiniMap.gameObject.SetActive(true);
                }
            }
            else
            {
                _menuVariables.MiniMap.gameObject.SetActive(wantVisibility);
                // This checks the caller's request, not the pause-adjusted value, so a show
                // request during a pause hides the map but leaves the minimap controls alone.
                if (!isVisible)
                {
                    _menuVariables.MobilePitcherMainLayoutForMinimapController[(int)GetCurrentResolution()].Deactivate();
                    _menuVariables.BatterMinimapMobileController[(int)GetCurrentResolution()].Deactivate();
                }
            }
        }

        /// <summary>
        /// Creates four trackers under the prefab container, each unassigned and sharing the base
        /// location widgets; scale is reset to one after parenting.
        /// </summary>
        public void CreateMiniMapRunners()
        {
            _runnerTrackers = new List<UIRunnerTracker>();

            // Create 4 runner trackers
            for (int i = 0; i < 4; ++i)
            {
                UIRunnerTracker newRunnerTracker = Utilities.CreateAndAttachToObject<UIRunnerTracker>(_menuVariables.RunnerTrackerPrefab, _menuVariables.PrefabsContainer.transform);
                newRunnerTracker.transform.localScale = Vector3.one;
                newRunnerTracker.Runner = null;
                newRunnerTracker.UiBasePositions = _menuVariables.BaseLocations;
                _runnerTrackers.Add(newRunnerTracker);
            }
        }

        /// <summary>
        /// Gives a runner a minimap tracker: the RPC carries the player id, a runner already
        /// tracked is left as is, otherwise the first free tracker takes it; with all four in use
        /// the runner gets none.
        /// </summary>
        public void UpdateRunnerTrackers(Runner runner)
        {
            ManagerSingleton<CameraManager>.Instance.SendServerToClientRPC("RPC_HUDView_UpdateRunnerTrackers", RPCMode.Others, runner.PlayerData.Id);

            for (int i = 0; i < _runnerTrackers.Count; ++i)
            {
                UIRunnerTracker runnerTracker = _runnerTrackers[i];
                if (runnerTracker.Runner == runner)
                {
                    return;
                }
            }

            for (int i = 0; i < _runnerTrackers.Count; ++i)
            {
                UIRunnerTracker runnerTracker = _runnerTrackers[i];
                if (runnerTracker.Runner == null)
                {
                    runnerTracker.Runner = runner;
                    return;
                }
            }
        }

        /// <summary>
        /// Cutscene bars and the cutscene root follow the flag, while the standard HUD returns only
        /// when the cutscene ends and no home run wipe is active.
        /// </summary>
        public void EnableHudCutscene(bool aEnable)
        {
            _menuVariables.CutsceneTopBlackBar.enabled = aEnable;
            _menuVariables.CutsceneBottomBlackBar.enabled = aEnable;
            _menuVariables.HudCutsceneMode.SetActive(aEnable);
            _menuVariables.HudStandardMode.SetActive(!aEnable && !HomeRunScreenWipe);
        }

        /// <summary>
        /// Hiding switches off standard HUD children and records them; showing switches the
        /// recorded ones back on and restores the touch controls that match the camera mode.
        /// </summary>
        public void SetHudVisibility(bool visible)
        {
            if (!visible)
            {
                // In batting mode the batting controls are hidden first, which also records that
                // they were off.
                if (ManagerSingleton<CameraManager>.Instance.CurrentMode == CameraMode.Bat)
                {
                    SetBattingOrPitchingMobileInputVisibility(false);
                }

                for (int i = 0; i < _menuVariables.HudStandardMode.transform.childCount; ++i)
                {
                    GameObject childObject = _menuVariables.HudStandardMode.transform.GetChild(i).gameObject;
                    // Children active in the hierarchy and without "Mobile" in their name are
                    // hidden and recorded; a second hide finds them inactive, so nothing is
                    // recorded twice.
                    if (childObject.activeInHierarchy && !childObject.name.Contains("Mobile"))
                    {
                        // The child named "Panel Top" is left visible outside batting mode.
                        if (childObject.name != "Panel Top" || ManagerSingleton<CameraManager>.Instance.CurrentMode == CameraMode.Bat)
                        {
                            childObject.SetActive(visible);
                            _childrenHidden.Add(childObject);
                        }
                    }
                    else
                    {
                        // Inactive or "Mobile"-named children are switched off without being
                        // recorded, so showing the HUD does not bring them back.
                        childObject.SetActive(visible);
                    }
                }
            }
            else
            {
                // Entries are removed from the front until the list is empty, which also allows
                // SetBattingOrPitchingMobileInputVisibility(true) to activate controls again.
                while (_childrenHidden.Count > 0)
                {
                    _childrenHidden[0].SetActive(visible);
                    _childrenHidden.RemoveAt(0);
                }

                if (ManagerSingleton<CameraManager>.Instance.CurrentMode == CameraMode.Bat)
                {
                    SetBattingOrPitchingMobileInputVisibility(true);
                }
                else if (ManagerSingleton<CameraManager>.Instance.CurrentMode == CameraMode.Fielding)
                {
                    // Fielding mode reuses the caught flag recorded at the last minimap request,
                    // so the same extra layout comes back.
                    SetMinimapMobileInputVisibility(true, _ballHasBeenCaught);
                }

            }
        }

        public void SetBuntState(BattingState state)
        {
            // Under the Hardcore control type the classic bunt button is visible only while the
            // state is Bunting.
            if (ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.MobileControlType == eMobileControlType.Hardcore)
            {
                _menuVariables.MobileClassicBuntButton[(int)GetCurrentResolution()].gameObject.SetActive(state == BattingState.Bunting);
            }
        }

        #endregion

        #region EventHandlers

        /// <summary>
        /// Only presses are handled; releases are ignored.
        /// </summary>
        protected void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, Device device)
        {
            if (isDown)
            {
                switch (input)
                {
                    case UIFocusController.GenericInputs.RightBumper:
                        // The right bumper always requests the pitcher panel and also requests the
                        // callout when it is not active in the hierarchy.
                        DispatchEvent(UIEventID.ePitcherPanelDisplay, device);
                        if (!_menuVariables.PitcherCallout.panel.activeInHierarchy)
                        {
                            DispatchEvent(UIEventID.ePitcherCalloutDisplay, device);
                        }
                        break;
                    case UIFocusController.GenericInputs.InputsCountStart:
                        // A multiplayer guest ends the game screen once the game is over;
                        // otherwise the press works in the Outro state with the scoreboard active.
                        // Both set SkipBarrier and play the outro, whose end dispatches the
                        // game-finished event.
                        if (IsMultiplayer && MultiplayerManager.IsGuest && ManagerSingleton<BallGameModel>.Instance.IsGameOver)
                        {
                            ManagerSingleton<MultiplayerManager>.Instance.SkipBarrier = true;
                            PlayScreenAnimation(HUDVariables.eAnimationControllerType.MidInningScoreboard, HUDVariables.eAnimationList.EndOfGameScoreboardOutro);
                        }
                        else if (ManagerSingleton<BallGameModel>.Instance.State == eBallGameState.Outro && _menuVariables.ScoreBoard.activeInHierarchy)
                        {
                            ManagerSingleton<MultiplayerManager>.Instance.SkipBarrier = true;
                            PlayScreenAnimation(HUDVariables.eAnimationControllerType.MidInningScoreboard, HUDVariables.eAnimationList.EndOfGameScoreboardOutro);
                        }
                        break;
                }
            }
        }

        #endregion

        #region Animation
        /// <summary>
        /// Plays a clip by name on layer 0 of the animator chosen by the controller type; Out clips
        /// for the batter and pitcher panels are dropped when that animator already reports the
        /// hidden state.
        /// </summary>
        public void PlayScreenAnimation(HUDVariables.eAnimationControllerType controllerType, HUDVariables.eAnimationList animationType)
        {
            int controllerIndex = (int)controllerType;


            ///@note Making sure the pitcher & batter panel state has finished playback before bringing them in again
            if (animationType == HUDVariables.eAnimationList.BatterPanelOut || animationType == HUDVariables.eAnimationList.PitcherPanelOut)
            {
                // This keeps an already hidden panel from replaying Out, since the end of
                // BatterPanelOut would otherwise bring a batter back in.
                if (_menuVariables.AnimationController[controllerIndex].GetCurrentAnimatorStateInfo(0).fullPathHash == _menuVariables.hiddenState)
                {
                    return;
                }
            }

            if (_menuVariables.AnimationController != null && _menuVariables.AnimationController.Length > controllerIndex &&
                _menuVariables.AnimationController[controllerIndex] != null)
            {
                // Animator state names must match the enum identifiers, because the clip is looked
                // up by animationType.ToString().
                _menuVariables.AnimationController[controllerIndex].Play(animationType.ToString(), 0);
            }
        }
        #endregion

        /// <summary>
        /// Hides the minimap without animation and the pause buttons, then deactivates every mobile
        /// control array at the index for the current control type and resolution.
        /// </summary>
        public void HideAllControls()
        {
            SetMiniMapVisibility(false, false);
            SetPauseButtonVisibility(false);

            DeactivateMobileControlVisibility(_menuVariables.PitcherMobileController);
            DeactivateMobileControlVisibility(_menuVariables.BatterMobileController);
            DeactivateMobileControlVisibility(_menuVariables.BatterMinimapMobileController);
            DeactivateMobileControlVisibility(_menuVariables.MobilePitcherMainLayoutForMinimapController);
            DeactivateMobileControlVisibility(_menuVariables.MobilePitcherFieldingLayoutForMinimapController);
            DeactivateMobileControlVisibility(_menuVariables.MobilePitcherShootLayoutForMinimapController);
            DeactivateMobileControlVisibility(_menuVariables.MobilePitcherAutomaticLayoutForMinimapController);
        }

        /// <summary>
        /// Sends the RPC, then shows the widgets for the state: Default and unknown values show
        /// only the default box, Bases shows the map background and a dot per occupied base, and
        /// StrikeOut shows only the K box.
        /// </summary>
        public void SetScorePanelState(HUDVariables.eScorePanelState state)
        {
            ManagerSingleton<CameraManager>.Instance.SendServerToClientRPC("RPC_HUDView_SetScorePanelState", RPCMode.Others, (int)state);

            switch (state)
            {
                case HUDVariables.eScorePanelState.Default:
                    _menuVariables.ScorePanelMapBG.SetActive(false);
                    _menuVariables.ScorePanelFirstBaseDot.SetActive(false);
                    _menuVariables.ScorePanelSecondBaseDot.SetActive(false);
                    _menuVariables.ScorePanelThirdBaseDot.SetActive(false);
                    _menuVariables.ScorePanelKBox.SetActive(false);
                    _menuVariables.ScorePanelMLBBox.SetActive(true);
                    break;
                case HUDVariables.eScorePanelState.Bases:
                    ListExtension.Filter<Runner> runnersOnBases = ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners;
                    bool runnerOnFirst = runnersOnBases.Exists(r => r.IsAtLocation(eBaseType.ke_FirstBase));
                    bool runnerOnSecond = runnersOnBases.Exists(r => r.IsAtLocation(eBaseType.ke_SecondBase));
                    bool runnerOnThird = runnersOnBases.Exists(r => r.IsAtLocation(eBaseType.ke_ThirdBase));
                    // The map background appears only when at least one base is occupied; Bases
                    // with no runners shows neither the map nor the default box.
                    _menuVariables.ScorePanelMapBG.SetActive(runnerOnFirst || runnerOnSecond || runnerOnThird);
                    _menuVariables.ScorePanelFirstBaseDot.SetActive(runnerOnFirst);
                    _menuVariables.ScorePanelSecondBaseDot.SetActive(runnerOnSecond);
                    _menuVariables.ScorePanelThirdBaseDot.SetActive(runnerOnThird);
                    _menuVariables.ScorePanelKBox.SetActive(false);
                    _menuVariables.ScorePanelMLBBox.SetActive(false);
                    break;
                case HUDVariables.eScorePanelState.StrikeOut:
                    _menuVariables.ScorePanelMapBG.SetActive(false);
                    _menuVariables.ScorePanelFirstBaseDot.SetActive(false);
                    _menuVariables.ScorePanelSecondBaseDot.SetActive(false);
                    _menuVariables.ScorePanelThirdBaseDot.SetActive(false);
                    _menuVariables.ScorePanelKBox.SetActive(true);
                    _menuVariables.ScorePanelMLBBox.SetActive(false);
                    break;
                default:
                    _menuVariables.ScorePanelMapBG.SetActive(false);
                    _menuVariables.ScorePanelFirstBaseDot.SetActive(false);
                    _menuVariables.ScorePanelSecondBaseDot.SetActive(false);
                    _menuVariables.ScorePanelThirdBaseDot.SetActive(false);
                    _menuVariables.ScorePanelKBox.SetActive(false);
                    _menuVariables.ScorePanelMLBBox.SetActive(true);
                    break;
            }

            // On a real change, animator slot 6 is played directly with BoxIconsOut;
            // OnAnimationFinished answers that clip by playing BoxIconsIn.
            if (state != _currentScorePanelState)
            {
                // Changing the state of the HUD at any time shouldnt break animations
                _menuVariables.AnimationController[6].Play(HUDVariables.eAnimationList.BoxIconsOut.ToString(), 0);
            }

            _currentScorePanelState = state;
        }

        public void RequestPitchCountAnimation(bool open)
        {
            // true plays the In clip of the bottom-right text and false plays its Out clip.
            HUDVariables.eAnimationList state = open ? HUDVariables.eAnimationList.ScorePanelBottomRightTextIn : HUDVariables.eAnimationList.ScorePanelBottomRightTextOut;

            PlayScreenAnimation(HUDVariables.eAnimationControllerType.ScorePanelBottomRightText, state);
        }

        #region Private Methods

        /// <summary>
        /// Continues the HUD sequences when HUDVariables reports that a clip ended; clips without a
        /// case are ignored.
        /// </summary>
        private void OnAnimationFinished(HUDVariables.eAnimationList clip)
        {
            switch (clip)
            {
                case HUDVariables.eAnimationList.StaminaWarningBlink:
                    // The end of the blink hides the pitcher callout and panel, then plays the
                    // warning hide clip.
                    SetCurrentPitcherCalloutVisibility(false);
                    SetCurrentPitcherInformationsVisibility(false);
                    PlayScreenAnimation(HUDVariables.eAnimationControllerType.PitcherStaminaWarning, HUDVariables.eAnimationList.StaminaWarningHide);
                    break;
                case HUDVariables.eAnimationList.BatterPanelOut:

                    // Normal batter swap: mark the queued batter as animated, slide the panel in
                    // and fill the widgets with the queued data.
                    if (!_resetForHalfInning)
                    {
                        _nextBatterInformationToShow.HasAnimationBeenTriggered = true;
                        PlayScreenAnimation(HUDVariables.eAnimationControllerType.CurrentBatterPanel, HUDVariables.eAnimationList.BatterPanelIn);

                        UpdateBatterInformation();
                    }
                    else
                    {
                        // After ResetPlayerPanels the panel stays hidden; this call clears the
                        // reset flag and asks for Out again, which PlayScreenAnimation drops if
                        // the animator already reports the hidden state.
                        SetCurrentBatterInformationsVisibility(false);
                    }
                    break;
                case HUDVariables.eAnimationList.BatterPanelIn:
                    // The second-at-bat clip follows the entry clip only for batters with today's
                    // results and only if the screen did not lose focus meanwhile.
                    if (!_didUnfocusDuringCurrentBatter)
                    {
                        if (_nextBatterInformationToShow.UseTodaysResults)
                        {
                            PlayScreenAnimation(HUDVariables.eAnimationControllerType.CurrentBatterPanel, HUDVariables.eAnimationList.BatterPanelSecondAtBat);
                        }
                    }
                    break;
                case HUDVariables.eAnimationList.PitcherPanelIn:
                    // The stamina bar is filled when the pitcher panel arrives; with no current
                    // pitcher it keeps its previous width.
                    LineupCard.PitcherEntry pitcher = ManagerSingleton<BallGameModel>.Instance.GetCurrentPitcherEntry();
                    if (pitcher != null)
                    {
                        SetPitcherStaminaBar(pitcher.GameData.MaxStamina, pitcher.GameData.Stamina);
                    }
                    break;
                case HUDVariables.eAnimationList.PitcherPanelOut:
                    break;
                case HUDVariables.eAnimationList.EventLine0Out:
                    {
                        _menuVariables.EventPanels[0].SetActive(false);
                        break;
                    }
                case HUDVariables.eAnimationList.EventLine1Out:
                    if (_menuVariables.EventPanels[1].activeSelf)
                    {
                        _menuVariables.EventPanels[1].SetActive(false);
                    }
                    else if (_menuVariables.CutsceneEventTextGO.activeSelf)
                    {
                        _menuVariables.CutsceneEventTextGO.SetActive(false);
                        _menuVariables.CutsceneEventText.enabled = false;
                        _menuVariables.CutsceneEventText.text = string.Empty;
                    }


                    OutMessageIsPlaying = false;

                    break;
                case HUDVariables.eAnimationList.EventLine2Out:
                    _menuVariables.EventPanels[2].SetActive(false);
                    break;
                case HUDVariables.eAnimationList.BoxIconsOut:
                    PlayScreenAnimation(HUDVariables.eAnimationControllerType.BoxIcons, HUDVariables.eAnimationList.BoxIconsIn);
                    break;
                case HUDVariables.eAnimationList.ScorePanelBottomRightTextOut:
                    RequestPitchCountAnimation(false);
                    break;
                case HUDVariables.eAnimationList.MidInningScoreboardOutro:
                    // The end of the mid-inning scoreboard outro is reported back to the model.
                    ManagerSingleton<BallGameModel>.Instance.DispatchScoreboardTransitionOutComplete();
                    break;
                case HUDVariables.eAnimationList.EndOfGameScoreboardOutro:
                    ManagerSingleton<BallGameModel>.Instance.DispatchGameFinished();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Copies the queued batter into the widgets; does nothing when the batter widget group is
        /// missing.
        /// </summary>
        private void UpdateBatterInformation()
        {
            if (_menuVariables.BatterInfos != null)
            {
                _menuVariables.BatterInfos.name.text = _nextBatterInformationToShow.Name;
                _menuVariables.BatterInfos.position.text = _nextBatterInformationToShow.Position;
                _menuVariables.BatterInfos.photo.mainTexture = _nextBatterInformationToShow.Icon;
                _menuVariables.BatterInfos.stats.text = UILocalization.kBatterStatsAvg + ": " + _nextBatterInformationToShow.Avg
                    + " | " + UILocalization.kBatterStatsHr + ": " + _nextBatterInformationToShow.Hr.ToString()
                    + " | " + UILocalization.kBatterStatsSb + ": " + _nextBatterInformationToShow.Sb.ToString();
                _menuVariables.BatterInfos.firstABTag.text = _nextBatterInformationToShow.SeasonLabel;

                // Today's results overwrite that label only when in use; otherwise it keeps its
                // earlier text.
                if (_nextBatterInformationToShow.UseTodaysResults)
                {
                    _menuVariables.BatterInfos.todaysStats.text = _nextBatterInformationToShow.TodaysResults;
                }

                _menuVariables.BatterInfos.nameBG.color = _nextBatterInformationToShow.Color;
                _menuVariables.BatterInfos.numberBG.color = _nextBatterInformationToShow.Color;
                _menuVariables.BatterInfos.photoBG.color = _nextBatterInformationToShow.Color;
                // The batting index is 0-based, so index 0 is shown as "1".
                _menuVariables.BatterInfos.number.text = (_nextBatterInformationToShow.BatterIndex + 1).ToString();
            }
        }
        #endregion

        public void SetPauseButtonVisibility(bool isPauseAllowed)
        {
            // Every pause button follows the same flag.
            foreach (var pauseButton in _menuVariables.PauseButtons)
            {
                pauseButton.SetActive(isPauseAllowed);
            }
        }
    }
}
