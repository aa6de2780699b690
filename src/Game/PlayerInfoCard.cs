/*
 * Fills a player card with either statistics or five attribute bars for one player, and lets the
 * bumpers flip between the two views. SetPlayerData resolves the team and tints the coloured
 * panel. It then fills the stat labels and attribute bars for a pitcher or a batter, resets the
 * card to the stats view and redraws the left or right side panel. The stat fillers first ask
 * GetPlayerStats for a franchise or postseason record, which also sets the season text the toggle
 * label shows; when it returns null, the player's own data is used. Bumper input arrives through
 * the global focus controller, subscribed only while the card is enabled.
 */
using System;
using System.Collections;

using UnityEngine;

namespace Game
{
    public class PlayerInfoCard : Sellaria_GameObject
    {
        /// <summary>
        /// Scale applied to a bumper prompt while it is held; release restores 1.0, giving a
        /// pressed look.
        /// </summary>
        private const float kBumperPressScale = 0.8f;
        private const float kBumperReleaseScale = 1.0f;
        /// <summary>
        /// Number of attribute bars. Both arrays below are sized from it, and SetAttributes fills
        /// indices 0 to 4.
        /// </summary>
        private static int kNumAttributes = 5;

        [SerializeField] private PlayerInfoPanelSidePanelVariables _leftInfoPanel;
        [SerializeField] private PlayerInfoPanelSidePanelVariables _rightInfoPanel;
        [SerializeField] private PlayerInfoPanelColoredLayerVariables _coloredPanel;

        [SerializeField] private UISprite _rbPrompt;
        [SerializeField] private UISprite _lbPrompt;
        [SerializeField] private UILabel _toggleLabel;

        [SerializeField] private UnityEngine.GameObject _statSection;
        [SerializeField] private UnityEngine.GameObject _battingStatLabels;
        [SerializeField] private UnityEngine.GameObject _pitcherStatLabels;

        [SerializeField] private UnityEngine.GameObject _attributesSection;
        [SerializeField] private UnityEngine.GameObject _batterAttributeLabels;
        [SerializeField] private UnityEngine.GameObject _pitcherAttributeLabels;

        [SerializeField] private UnityEngine.Animator _animator;
        /// <summary>
        /// Fifteen value labels filled in order by SetBatterStats or SetPitcherStats. What each
        /// index means depends on which label set is active.
        /// </summary>
        [SerializeField] private UILabel[] _playerStats = new UILabel[15];
        [SerializeField] private RbiStatBar[] _attributeBars = new RbiStatBar[kNumAttributes];
        /// <summary>
        /// Attribute values divided by 100 for the progress bars; for example, 75 stamina becomes
        /// 0.75.
        /// </summary>
        private float[] _attributeValues = new float[kNumAttributes];

        /// <summary>
        /// Stored by AnimateOut and run by WaitDisable after the outro; it may be null.
        /// </summary>
        private Action _animateOutCallback;

        private readonly string kTeamTexturePath = "HighResTeamIcons/";

        private PlayerData _playerData;
        private eTeam _playerTeam;
        private CYVERATeamInfo _playerTeamInfo;
        private int _deviceNumber;

        /// <summary>
        /// True when the stat section is visible, false for attributes. Drives ChangeDisplayedStats
        /// and the toggle label.
        /// </summary>
        private bool _showingStats = true;
        /// <summary>
        /// Set by GetPlayerStats to a year string or the postseason title, then read by
        /// UpdateToggleText.
        /// </summary>
        private string _seasonYear;

        protected override void Awake()
        {

        }

        void OnEnable()
        {
            // Subscribed here and removed in OnDisable, so bumper input only reaches the card
            // while it is active and no handler is left on the focus controller.
            UIScreenViewMgr.Instance.FocusController.OnInputGenericReceived += OnGenericInput;
        }

        void OnDisable()
        {
            UIScreenViewMgr.Instance.FocusController.OnInputGenericReceived -= OnGenericInput;
        }

        /// <summary>
        /// Reactivates the animator object that WaitDisable switched off after the previous outro.
        /// </summary>
        public void AnimateIn()
        {
            _animator.gameObject.SetActive(true);
        }

        public void AnimateOut(Action animateOutCallback)
        {
            _animateOutCallback = animateOutCallback;
            // Setting Transition to 1 starts the outro; its clip's animation event calls
            // AnimateOutComplete.
            _animator.SetInteger("Transition", 1);
        }

        /// <summary>
        ///  Called from animation event at end of animation Clip
        /// </summary>
        private void AnimateOutComplete()
        {
            // Starts the deferred shutdown as a coroutine rather than finishing inside the
            // animation event.
            StartCoroutine(WaitDisable());
        }

        /// <summary>
        /// Waits for the end of the frame, then runs the callback before deactivating the card and
        /// its animator, so the callback runs while the card is still active.
        /// </summary>
        private IEnumerator WaitDisable()
        {
            yield return new WaitForEndOfFrame();
            if (_animateOutCallback != null)
            {
                _animateOutCallback();
            }
            SetActive(false);

            _animator.gameObject.SetActive(false);
        }

        public void SetPlayerData(PlayerData playerData, int deviceNumber, eStatType statType, eRBITeamPosition position, eTeam teamOverride = eTeam.None, bool onLeft = true)
        {
            _deviceNumber = deviceNumber;
            _playerData = playerData;
            // teamOverride, when given, is used as the player's team. With the default None, the
            // player's own team is used for the team info, colour, roster and stats lookups.
            _playerTeam = (teamOverride != eTeam.None) ? teamOverride : playerData.Team;
            // The team info supplies the Id used to index the colours list below.
            _playerTeamInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(_playerTeam);

            // The panel tint is taken from the team colours list at the team info's Id.
            Color teamColor = ManagerSingleton<SimulationDataManager>.Instance.TeamColors.TeamColors[(int)_playerTeamInfo.Id].Tint3Color;

            string playerLogoPath = kTeamTexturePath;
            playerLogoPath += _playerTeamInfo.Abbreviation.ToUpper();

            if (_coloredPanel != null)
            {
                _coloredPanel.ColorSquare.color = teamColor;
            }

            // NaturalPosition decides the layout: pitchers get pitching stats and attributes,
            // everyone else gets batting ones.
            if (_playerData.NaturalPosition.IsPitcher())
            {
                // These calls run GetPlayerStats, which sets _seasonYear, so they must come before
                // UpdateToggleText.
                SetPitcherStats();
                SetAttributes(true);
            }
            else
            {
                SetBatterStats();
                SetAttributes(false);
            }

            // Always start on stats screen.
            _showingStats = true;
            // Every new player starts on the stats section, even if the previous player was left
            // on attributes.
            _statSection.SetActive(true);
            _attributesSection.SetActive(false);

            UpdateToggleText();

            eRosterType currentPlayerRosterType;

            // The roster type follows the side whose team equals _playerTeam. Any team that is not
            // the home team, including one on neither side, uses the away roster.
            if (ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeam(TeamSide.Home) == _playerTeam)
            {
                currentPlayerRosterType = ManagerSingleton<GlobalData>.Instance.GameSetup.GetRosterType(TeamSide.Home);
            }
            else
            {
                currentPlayerRosterType = ManagerSingleton<GlobalData>.Instance.GameSetup.GetRosterType(TeamSide.Away);
            }

            // Only the chosen side panel is updated and activated; the other is left as it was.
            if (onLeft)
            {
                _leftInfoPanel.UpdateAndRedraw(playerData,
                                               currentPlayerRosterType,
                                               eListSide.Left,
                                               statType,
                                               _playerTeam,
                                               position);
                _leftInfoPanel.gameObject.SetActive(true);
            }
            else
            {
                _rightInfoPanel.UpdateAndRedraw(playerData,
                                                currentPlayerRosterType,
                                                eListSide.Right,
                                                statType,
                                                _playerTeam,
                                                position);
                _rightInfoPanel.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Input from any device is handled. A press shrinks the prompt; a release restores it,
        /// plays the sound and toggles the view. Both bumpers toggle between the same two sections.
        /// </summary>
        private void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, GameFramework.Device device)
        {
            switch (input)
            {
                case UIFocusController.GenericInputs.RightBumper:
                    if (isDown)
                    {
                        _rbPrompt.transform.localScale = new Vector3(kBumperPressScale, kBumperPressScale, kBumperPressScale);
                    }
                    else
                    {
                        _rbPrompt.transform.localScale = new Vector3(kBumperReleaseScale, kBumperReleaseScale, kBumperReleaseScale);
                        UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eDecrease, true);
                        ChangeDisplayedStats(true);
                    }
                    break;

                case UIFocusController.GenericInputs.LeftBumper:
                    if (isDown)
                    {
                        _lbPrompt.transform.localScale = new Vector3(kBumperPressScale, kBumperPressScale, kBumperPressScale);
                    }
                    else
                    {
                        _lbPrompt.transform.localScale = new Vector3(kBumperReleaseScale, kBumperReleaseScale, kBumperReleaseScale);
                        UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eDecrease, true);
                        ChangeDisplayedStats(false);
                    }
                    break;
            }
        }
        
        /// <summary>
        /// Flips between the two sections whichever bumper called it, keeping exactly one of them
        /// active, then refreshes the label.
        /// </summary>
        public void ChangeDisplayedStats(bool goRight = false)
        {
            if (_showingStats)
            {
                _showingStats = false;
                _statSection.SetActive(false);
                _attributesSection.SetActive(true);
            }
            else
            {
                _showingStats = true;
                _statSection.SetActive(true);
                _attributesSection.SetActive(false);
            }

            UpdateToggleText();
        }

        public void SetAttributes(bool isPitcher)
        {
            if (isPitcher)
            {
                _pitcherAttributeLabels.SetActive(true);
                _batterAttributeLabels.SetActive(false);

                // Pitcher attributes are stamina, average fast-pitch speed, curve, sink and speed
                // difference, each divided by 100; for example, a curve of 60 gives a bar at 0.6.
                _attributeValues[0] = _playerData.PitchingStats.Stamina / 100.0f;
                _attributeValues[1] = _playerData.PitchingStats.GetPitchAverageSpeed(PitchSpeedType.Fast) / 100.0f;
                _attributeValues[2] = _playerData.PitchingStats.Curve / 100.0f;
                _attributeValues[3] = _playerData.PitchingStats.Sink / 100.0f;
                _attributeValues[4] = _playerData.PitchingStats.SpeedDiff / 100.0f;
            }
            else
            {
                _pitcherAttributeLabels.SetActive(false);
                _batterAttributeLabels.SetActive(true);

                // Batter attributes mix batting values (pull power, contact, speed) with fielding
                // values (ability, throw display), again divided by 100.
                _attributeValues[0] = _playerData.BattingStats.GetStat(eStats.Pwr_Pull, true) / 100.0f;
                _attributeValues[1] = _playerData.BattingStats.GetStat(eStats.Contact, true) / 100.0f;
                _attributeValues[2] = _playerData.BattingStats.GetStat(eStats.Speed, true) / 100.0f;
                _attributeValues[3] = _playerData.FieldingStats.FieldingAbility / 100.0f;
                _attributeValues[4] = _playerData.FieldingStats.FieldingThrowDisplay / 100.0f;
            }

            // Writes all five bars, so _attributeBars needs at least kNumAttributes entries
            // assigned in the inspector.
            for (int i = 0; i < kNumAttributes; ++i)
            {
                _attributeBars[i].StatProgressBar.value = _attributeValues[i];
            }
        }

        /// <summary>
        /// Shows the batting label set and hides the pitching one, since the same fifteen value
        /// labels serve both layouts.
        /// </summary>
        private void SetBatterStats()
        {
            _battingStatLabels.SetActive(true);
            _pitcherStatLabels.SetActive(false);

            // A null record means no franchise or postseason stats apply, so the player's own
            // batting data is shown.
            PlayerStats playerStats = GetPlayerStats();

            if (playerStats != null)
            {
                _playerStats[0].text = playerStats.GetTotalStat(PlayerStats.eStats.FirstStat).ToString();
                _playerStats[1].text = playerStats.GetTotalStat(PlayerStats.eStats.AtBats).ToString();
                _playerStats[2].text = playerStats.GetTotalStat(PlayerStats.eStats.Runs).ToString();
                _playerStats[3].text = playerStats.GetTotalStat(PlayerStats.eStats.Hits).ToString();
                _playerStats[4].text = playerStats.GetTotalStat(PlayerStats.eStats.Doubles).ToString();
                _playerStats[5].text = playerStats.GetTotalStat(PlayerStats.eStats.Triples).ToString();
                _playerStats[6].text = playerStats.GetTotalStat(PlayerStats.eStats.HomeRuns).ToString();
                _playerStats[7].text = playerStats.GetTotalStat(PlayerStats.eStats.RunsBattedIn).ToString();
                _playerStats[8].text = playerStats.GetTotalStat(PlayerStats.eStats.Walks).ToString();
                _playerStats[9].text = playerStats.GetTotalStat(PlayerStats.eStats.StrikeOuts).ToString();
                _playerStats[10].text = playerStats.GetTotalStat(PlayerStats.eStats.StolenBases).ToString();
                _playerStats[11].text = playerStats.GetTotalStat(PlayerStats.eStats.CaughtStealing).ToString();
                // Rate stats come preformatted as strings from the record.
                _playerStats[12].text = playerStats.GetAVGasString();
                _playerStats[13].text = playerStats.GetOBPasString();
                _playerStats[14].text = playerStats.GetOPSasString();
            }
            else
            {
                _playerStats[0].text = _playerData.BattingStats.GetStat(eStats.G, true).ToString();
                _playerStats[1].text = _playerData.BattingStats.GetStat(eStats.AB, true).ToString();
                _playerStats[2].text = _playerData.BattingStats.GetStat(eStats.R, true).ToString();
                _playerStats[3].text = _playerData.BattingStats.GetStat(eStats.H, true).ToString();
                _playerStats[4].text = _playerData.BattingStats.GetStat(eStats.Doubles, true).ToString();
                _playerStats[5].text = _playerData.BattingStats.GetStat(eStats.Triples, true).ToString();
                _playerStats[6].text = _playerData.BattingStats.GetStat(eStats.HR, true).ToString();
                _playerStats[7].text = _playerData.BattingStats.GetStat(eStats.RBI, true).ToString();
                _playerStats[8].text = _playerData.BattingStats.GetStat(eStats.BB, true).ToString();
                _playerStats[9].text = _playerData.BattingStats.GetStat(eStats.SO, true).ToString();
                _playerStats[10].text = _playerData.BattingStats.GetStat(eStats.SB, true).ToString();
                _playerStats[11].text = _playerData.BattingStats.GetStat(eStats.CS, true).ToString();
                // "#.000" keeps three decimals and drops a leading zero, so 0.3 shows as .300.
                _playerStats[12].text = _playerData.BattingStats.GetStat(eStats.Avg, true).ToString("#.000");
                _playerStats[13].text = _playerData.BattingStats.GetStat(eStats.OBP, true).ToString("#.000");
                _playerStats[14].text = _playerData.BattingStats.GetStat(eStats.OPS, true).ToString("#.000");
            }
        }

        /// <summary>
        /// Pitcher version of SetBatterStats: swaps the label sets, then fills the fifteen labels
        /// from the record or from the player's pitching data.
        /// </summary>
        private void SetPitcherStats()
        {
            _pitcherStatLabels.SetActive(true);
            _battingStatLabels.SetActive(false);

            PlayerStats playerStats = GetPlayerStats();

            if (playerStats != null)
            {
                // Uses the same index layout as the fallback branch below, so both sources fill
                // the same labels.
                _playerStats[0].text = playerStats.GetTotalStat(PlayerStats.eStats.PitcherGames).ToString();
                _playerStats[1].text = playerStats.GetTotalStat(PlayerStats.eStats.GamesStarted).ToString();
                _playerStats[2].text = playerStats.GetTotalStat(PlayerStats.eStats.Wins).ToString();
                _playerStats[3].text = playerStats.GetTotalStat(PlayerStats.eStats.Losses).ToString();
                _playerStats[4].text = playerStats.GetTotalStat(PlayerStats.eStats.Saves).ToString();
                _playerStats[5].text = playerStats.GetInningsPitchedAsString();
                _playerStats[6].text = playerStats.GetTotalStat(PlayerStats.eStats.StrikeOutsThrown).ToString();
                _playerStats[7].text = playerStats.GetTotalStat(PlayerStats.eStats.WalksAgainst).ToString();
                _playerStats[8].text = playerStats.GetERAasString();
                _playerStats[9].text = playerStats.GetWHIPasString();
                _playerStats[10].text = playerStats.GetTotalStat(PlayerStats.eStats.HitsAgainst).ToString();
                _playerStats[11].text = playerStats.GetTotalStat(PlayerStats.eStats.HomeRunsAgainst).ToString();
                _playerStats[12].text = playerStats.GetTotalStat(PlayerStats.eStats.RunsAgainst).ToString();
                _playerStats[13].text = playerStats.GetTotalStat(PlayerStats.eStats.EarnedRuns).ToString();
                _playerStats[14].text = playerStats.GetPitchingAvgAsString();
            }
            else
            {
                _playerStats[0].text = _playerData.PitchingStats.GetStat(eStats.G, true).ToString();
                _playerStats[1].text = _playerData.PitchingStats.GetStat(eStats.GS, true).ToString();
                _playerStats[2].text = _playerData.PitchingStats.GetStat(eStats.W, true).ToString();
                _playerStats[3].text = _playerData.PitchingStats.GetStat(eStats.L, true).ToString();
                _playerStats[4].text = _playerData.PitchingStats.GetStat(eStats.SV, true).ToString();
                _playerStats[5].text = _playerData.PitchingStats.GetStat(eStats.IP, true).ToString();
                _playerStats[6].text = _playerData.PitchingStats.GetStat(eStats.SO, true).ToString();
                _playerStats[7].text = _playerData.PitchingStats.GetStat(eStats.BB, true).ToString();
                // "0.00" always shows two decimals, so an ERA of 3.5 shows as 3.50.
                _playerStats[8].text = _playerData.PitchingStats.GetStat(eStats.ERA, true).ToString("0.00");
                _playerStats[9].text = _playerData.PitchingStats.GetStat(eStats.WHIP, true).ToString("0.00");
                _playerStats[10].text = _playerData.PitchingStats.GetStat(eStats.H, true).ToString();
                _playerStats[11].text = _playerData.PitchingStats.GetStat(eStats.HR, true).ToString();
                _playerStats[12].text = _playerData.PitchingStats.GetStat(eStats.R, true).ToString();
                _playerStats[13].text = _playerData.PitchingStats.GetStat(eStats.ER, true).ToString();
                // Batting average against uses "#.000", so 0.25 shows as .250.
                _playerStats[14].text = _playerData.PitchingStats.GetStat(eStats.BAA, true).ToString("#.000");
            }
        }

        private void UpdateToggleText()
        {
            if (_showingStats)
            {
                // The postseason title is shown as is; a year is wrapped in the year header
                // format.
                if (_seasonYear == UILocalization.kPostSeasonTitle)
                {
                    _toggleLabel.text = _seasonYear;
                }
                else
                {
                    _toggleLabel.text = string.Format(UILocalization.kInfoCardYearHeader, _seasonYear);
                }
            }
            else
            {
                _toggleLabel.text = UILocalization.kAttributeHeader;
            }
        }

        /// <summary>
        /// Picks the stats record by game mode and sets _seasonYear as a side effect. Franchise
        /// returns the regular-season or postseason record. Standalone postseason returns a record
        /// only from the championship series on. Every other mode returns null and labels the year
        /// before kCurrentYear.
        /// </summary>
        private PlayerStats GetPlayerStats()
        {
            PlayerStats playerStats = null;
            GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;

            switch (gameSetup.GameMode)
            {
                case eGameMode.Franchise:
                    // A completed season still has a postseason, so the level below decides which
                    // record to read.
                    if (ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.Completed)
                    {
                        Franchise franchise = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise;
                        // The year is kCurrentYear plus seasons played minus one, so one season
                        // gives kCurrentYear and three give kCurrentYear + 2.
                        if (franchise.SeasonsPlayed == 1)
                        {
                            _seasonYear = Franchise.kCurrentYear.ToString();
                        }
                        else
                        {
                            _seasonYear = (Franchise.kCurrentYear + ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.SeasonsPlayed - 1).ToString();
                        }
                        Postseason playoffSeason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.Postseason;

                        ePostseasonLevel level;

                        // A user still alive in the playoffs uses their series level. A user who
                        // never qualified or was eliminated is treated as WorldSeries level for
                        // the check below.
                        if (playoffSeason.IsUserQualified && !playoffSeason.IsUserEliminated)
                        {
                            level = playoffSeason.GetUserSeries().Level;
                        }
                        else
                        {
                            level = ePostseasonLevel.WorldSeries;
                        }

                        // Compares enum values, so ChampionshipSeries and every level with a
                        // higher value use the postseason record and title. Lower levels use the
                        // regular-season record.
                        if (level >= ePostseasonLevel.ChampionshipSeries)
                        {
                            _seasonYear = UILocalization.kPostSeasonTitle;
                            // The postseason record is looked up by team, then by player Id.
                            playerStats = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.Postseason.GetPlayoffTeamPlayerStatsForTeam(_playerTeam).GetPlayerStatsRecord(_playerData.Id);
                        }
                        else
                        {
                            playerStats = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.GetTeamPlayerStatsForTeam(_playerTeam).GetPlayerStatsRecord(_playerData.Id);
                        }
                    }
                    else
                    {
                        // Season still running: the regular-season record is used, with the same
                        // year formula.
                        _seasonYear = (Franchise.kCurrentYear + ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.SeasonsPlayed - 1).ToString();
                        playerStats = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.GetTeamPlayerStatsForTeam(_playerTeam).GetPlayerStatsRecord(_playerData.Id);
                    }
                    break;

                case eGameMode.Postseason:
                    // Standalone postseason is labelled with the year before kCurrentYear unless
                    // the level check below replaces it with the postseason title.
                    _seasonYear = (Franchise.kCurrentYear - 1).ToString();

                    Postseason playoff = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason;

                    ePostseasonLevel playoffLevel;

                    if (playoff.IsUserQualified && !playoff.IsUserEliminated)
                    {
                        playoffLevel = playoff.GetUserSeries().Level;
                    }
                    else
                    {
                        playoffLevel = ePostseasonLevel.WorldSeries;
                    }

                    // Below ChampionshipSeries no record is chosen, so null is returned and
                    // callers show the player's own stats.
                    if (playoffLevel >= ePostseasonLevel.ChampionshipSeries)
                    {
                        _seasonYear = UILocalization.kPostSeasonTitle;
                        // Same team-then-player lookup, against the standalone postseason.
                        playerStats = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.GetPlayoffTeamPlayerStatsForTeam(_playerTeam).GetPlayerStatsRecord(_playerData.Id);
                    }
                    break;

                default:
                    // No record is read for other modes; only the year label is set.
                    _seasonYear = (Franchise.kCurrentYear - 1).ToString();
                    break;
            }

            return playerStats;
        }
    }
}
