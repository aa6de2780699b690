/*
 * Fills one card of a player substitution list from a PlayerSubstitutionData and switches its
 * focus look. SetData stores the data and runs SetVisual, which writes the name, picture, team
 * colour, handedness and position. SetVisual then builds either a batter line (AVG, HR, SB) or a
 * pitcher line (ERA plus SO or SV, and a stamina bar), choosing stored or merged stats by game
 * mode. It ends in the unfocused look and calls SetPlayerStatus, which swaps the stats for a
 * "used" panel when the player is not available; the Selected setter reruns that step. Focus and
 * unfocus events from the screen manager's focus controller, OnClick and ForceUnfocus all switch
 * between the same two looks: background shown with a transparent frame, or background hidden with
 * the frame in the selected colour.
 */
using UnityEngine;
using GameFramework;

namespace Game
{
    public class UIPlayerSubstitutionRenderer : UIRenderer<PlayerSubstitutionData>
    {
        protected static readonly float _kFullAlpha = 1.0f;
        protected static readonly float _kLowAlpha = 0.75f;
        protected static readonly float _kMaxStamina = 99.0f;
        protected static readonly string _kselectionButtonAtlas = "UI_Prompts_XBONE";

        private bool _isSelected = false;

        [SerializeField] private Color _selectedColor = Color.white;
        [SerializeField] private UISprite _unselectedBG = null;  
        [SerializeField] private UISprite _playerSubFrame = null;
        [SerializeField] private UITexture _playerTexture = null;
        [SerializeField] private UISprite _playerTextureBackground = null;
        [SerializeField] private UILabel _playerName = null;
        [SerializeField] private UILabel _playerHand = null;
        [SerializeField] private UILabel _playerPosition = null;
        [SerializeField] private UISprite _playerPositionBackground = null;
        [SerializeField] private UILabel _pitcherStatsLabel = null;
        [SerializeField] private UILabel _batterStatsLabel = null;
        [SerializeField] private RbiStatBar _pitcherStamina = null;
        [SerializeField] private GameObject _playerStatusPanel = null;
        [SerializeField] private UISprite _playerStatusBackground = null;
        [SerializeField] private Color _playerStatusUsedColor = Color.white;
        [SerializeField] private UILabel _playerStatusLabel = null;
        [SerializeField] private UISprite _selectionButtonBackground = null;
        [SerializeField] private UISprite _selectionButton = null;
        [SerializeField] private GameObject _pitcherSection = null;
        [SerializeField] private GameObject _batterSection = null;
        [SerializeField] private UISprite _playerNameBacking = null;
        [SerializeField] private GameObject _alphaObjects = null;

        public PlayerSubstitutionData Data { get; protected set; }
        /// <summary>
        /// The setter reruns SetPlayerStatus, which reads Data.State, so SetData must have run
        /// before Selected is set.
        /// </summary>
        public bool Selected { get { return _isSelected; } set { _isSelected = value;  SetPlayerStatus(); } }

        private void Awake ()
        {
            // Every renderer hears the focus controller's events for all objects, so the handlers
            // filter by gameObject; the matching removal in OnDestroy keeps the shared controller
            // from calling back into a destroyed card.
            UIScreenViewMgr.Instance.FocusController.OnFocusEvent += OnFocusEvent;
            UIScreenViewMgr.Instance.FocusController.OnUnfocusEvent += OnUnfocusEvent;
        }

        private void OnDestroy ()
        {
            UIScreenViewMgr.Instance.FocusController.OnFocusEvent -= OnFocusEvent;
            UIScreenViewMgr.Instance.FocusController.OnUnfocusEvent -= OnUnfocusEvent;
        }

        /// <summary>
        /// Replaces the card's data and redraws everything at once; nothing is kept from the
        /// previous data except the Selected flag.
        /// </summary>
        public override void SetData (PlayerSubstitutionData obj)
        {
            Data = obj;
            SetVisual();
        }

        private void SetVisual ()
        {
            if (_playerName != null)
            {
                // Builds the first initial, a period, a space and the last name in upper case, so
                // "Sam" and "Lee" give "S. LEE"; FirstName needs at least one character for
                // Substring(0, 1).
                _playerName.text = ( Data.Data.FirstName.Substring(0, 1) + ". " + Data.Data.LastName ).ToUpper();
            }

            if (_playerTexture != null)
            {
                _playerTexture.mainTexture = ManagerSingleton<TeamAssets>.Instance.GetPlayerPicture( Data.Data.Id, Data.RosterType );
            }

            if (_playerTextureBackground != null)
            {
                _playerTextureBackground.color = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo( Data.CurrentTeam ).Color;
            }

            if (_playerNameBacking != null)
            {
                _playerNameBacking.color = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo( Data.CurrentTeam ).Color;
            }

            if (_playerHand != null)
            {
                // Batters show the side they bat from and pitchers the side they throw from; any
                // handedness other than the three cases leaves the label text null.
                eHandedness hand = Data.IsBatter ? Data.Data.BatSide : Data.Data.ThrowSide;
                string hand_string = null;
                switch (hand)
                {
                    case eHandedness.Left: hand_string = UILocalization.kPlayerLeftHand; break;
                    case eHandedness.Right: hand_string = UILocalization.kPlayerRightHand; break;
                    case eHandedness.Switch: hand_string = UILocalization.kPlayerSwitchHand; break;
                }
                _playerHand.text = hand_string;
            }

            if (_playerPosition != null)
            {
                if ( Data.IsBatter )
                {
                    _playerPosition.text = Data.Data.NaturalPosition.GetPositionShortName();
                }
                else
                {
                    // Only rotation slots 1 to 5 count as a starter, so a rotation of 0 or 6 shows
                    // "RP".
                    if (Data.PitcherRotation > 0 && Data.PitcherRotation <= 5)
                    {
                        _playerPosition.text = "SP";
                    }
                    else
                    {
                        _playerPosition.text = "RP";
                    }
                }
            }

            if (Data.IsBatter)
            {
                // Both sections are toggled without a null check, so both must be assigned in the
                // inspector.
                _batterSection.SetActive( true );
                _pitcherSection.SetActive( false );

                if (_batterStatsLabel != null)
                {
                    string avg_value, hr_value, hr_stat, sb_value;
                    // Starts true so season stats are merged with this game's record unless a
                    // branch below clears it.
                    bool usePregameStats = true;

                    int playerId = Data.Data.Id;
                    // The current game's record for this batter is later read from GameSetup's
                    // player stats for whichever side this returns.
                    TeamSide defenseSide = ManagerSingleton<BallGameModel>.Instance.GetOffenseSide();

                    switch (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode)
                    {
                        case eGameMode.Exhibition:
                        // Exhibition and any mode not listed read the player's stored batting
                        // stats; "#.000" turns 0.3 into ".300".
                        default:
                            {
                                avg_value = Data.Data.BattingStats.GetStat( eStats.Avg, true ).ToString( "#.000" );
                                hr_value = Data.Data.BattingStats.GetStat( eStats.HR, true ).ToString();
                                sb_value = Data.Data.BattingStats.GetStat( eStats.SB, true ).ToString();
                            }
                            break;
                        case eGameMode.Franchise:
                            {
                                PlayerStats playerStats;

                                eTeam team = Data.CurrentTeam;

                                // For an All-Star team the stats are looked up under the player's
                                // own team and shown as stored, with no merge.
                                if ( team.IsAllStar() )
                                {
                                    usePregameStats = false;
                                    team = Data.Data.Team;
                                }

                                // After the regular season ends, a user series at World Series
                                // level or higher reads playoff stats and still merges, while a
                                // lower level falls back to regular-season stats without a merge.
                                if ( ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.Completed )
                                {
                                    ePostseasonLevel level = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.Postseason.GetUserSeries().Level;
                                    if ( level >= ePostseasonLevel.WorldSeries )
                                    {
                                        playerStats = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.Postseason.GetPlayoffTeamPlayerStatsForTeam( team ).GetPlayerStatsRecord( playerId );
                                    }
                                    else
                                    {
                                        usePregameStats = false;
                                        playerStats = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.GetTeamPlayerStatsForTeam( team ).GetPlayerStatsRecord( playerId );
                                    }
                                }
                                else
                                {
                                    // During the regular season the season record is merged with
                                    // this game unless the All-Star branch cleared the flag.
                                    playerStats = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.GetTeamPlayerStatsForTeam( team ).GetPlayerStatsRecord( playerId );
                                }

                                PlayerStats currentStats;
                                if ( usePregameStats )
                                {
                                    // Builds a separate PlayerStats seeded with the player's id
                                    // and stored max stamina, copies the stored stats into it,
                                    // then adds this game's record in eBoth mode, so the shown
                                    // totals cover the season plus the game in progress.
                                    currentStats = new PlayerStats();
                                    currentStats.InitRecord( playerId, playerStats.MaxStamina );
                                    currentStats.SetPlayerStats( playerStats );
                                    currentStats.UpdatePlayerStats( ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeamPlayerStats( defenseSide ).GetPlayerStatsRecord( playerId ), PlayerStats.eStatUpdateMode.eBoth, false );
                                }
                                else
                                {
                                    currentStats = playerStats;
                                }

                                // Franchise values come from the merged or stored record's own
                                // formatting, not from the "#.000" format used for exhibition.
                                avg_value = currentStats.GetAVGasString();
                                hr_value = currentStats.GetTotalStat( PlayerStats.eStats.HomeRuns ).ToString();
                                sb_value = currentStats.GetTotalStat( PlayerStats.eStats.StolenBases ).ToString();
                            }
                            break;
                        case eGameMode.Postseason:
                            {
                                PlayerStats stats_pregame = null;
                                // Unlike Franchise, the team here comes from GameSetup for the
                                // side above, and the All-Star case only swaps the team without
                                // clearing the merge flag.
                                eTeam team = ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeam( defenseSide );
                                if ( team.IsAllStar() )
                                {
                                    team = Data.Data.Team;
                                }
                                ePostseasonLevel level = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.GetUserSeries().Level;
                                if ( level >= ePostseasonLevel.WorldSeries )
                                {
                                    stats_pregame = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.GetPlayoffTeamPlayerStatsForTeam( team ).GetPlayerStatsRecord( playerId );
                                }
                                else
                                {
                                    // Below the World Series the merge below is skipped and the
                                    // stored stats are shown.
                                    usePregameStats = false;
                                }

                                if ( usePregameStats )
                                {
                                    PlayerStats currentstats = new PlayerStats();
                                    currentstats.InitRecord( playerId, stats_pregame.MaxStamina );
                                    currentstats.SetPlayerStats( stats_pregame );
                                    currentstats.UpdatePlayerStats( ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeamPlayerStats(defenseSide).GetPlayerStatsRecord(playerId), PlayerStats.eStatUpdateMode.eBoth, false );

                                    avg_value = currentstats.GetAVGasString();
                                    hr_value = currentstats.GetTotalStat( PlayerStats.eStats.HomeRuns ).ToString();
                                    sb_value = currentstats.GetTotalStat( PlayerStats.eStats.StolenBases ).ToString();
                                }
                                else
                                {
                                    // Standalone postseason below the World Series level shows the
                                    // player's stored batting stats in the same format as
                                    // exhibition.
                                    avg_value = Data.Data.BattingStats.GetStat( eStats.Avg, true ).ToString( "#.000" );
                                    hr_value = Data.Data.BattingStats.GetStat( eStats.HR, true ).ToString();
                                    sb_value = Data.Data.BattingStats.GetStat( eStats.SB, true ).ToString();
                                }
                            }
                            break;
                    }

                    // The localized format receives average, home runs and stolen bases in that
                    // order.
                    _batterStatsLabel.text = string.Format( UILocalization.kBatterStatsFormat, avg_value, hr_value, sb_value ).ToUpperAndBold();
                }
            }
            else
            {
                GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;
                PlayerData data = Data.Data;
                int playerId = data.Id;
                // Pitcher stats and the lineup card are read for the defending side, whose team
                // drives the stats lookups below.
                TeamSide defenseSide = ManagerSingleton<BallGameModel>.Instance.GetDefenseSide();
                eTeam defenseTeam = gameSetup.GetTeam( defenseSide );

                // Defaults used only if no case assigns them; every shown case does.
                string era = "0.00";
                string stat_value = string.Empty;
                int so_value = 0;

                // As in the batter path this starts true, so season stats are merged with the
                // current game unless a branch clears it.
                bool usePregameStats = true;

                switch (gameSetup.GameMode)
                {
                    case eGameMode.Exhibition:
                    default:
                        {
                            // "0.00" formatting turns an ERA of 3.5 into "3.50"; the strikeout
                            // count on the next line is cast to int, dropping any fraction.
                            era = data.PitchingStats.GetStat( eStats.ERA, true ).ToString( "0.00" );
                            so_value = (int)data.PitchingStats.GetStat( eStats.SO, true );
                            stat_value = data.PitchingStats.GetStat( eStats.SV, true ).ToString();
                        }
                        break;
                    case eGameMode.Franchise:
                        {
                            PlayerStats playerStats;

                            eTeam team = defenseTeam;

                            // As for batters, an All-Star team reads the pitcher's own team and
                            // shows stored stats unmerged.
                            if ( team.IsAllStar() )
                            {
                                usePregameStats = false;
                                team = data.Team;
                            }

                            // if the season is finished, then pitcher has not yet recorded any stats for postseason yet, so they'd show pregame stats
                            if (ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.Completed)
                            {
                                ePostseasonLevel level = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.Postseason.GetUserSeries().Level;
                                if (level >= ePostseasonLevel.WorldSeries)
                                {
                                    playerStats = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.Postseason.GetPlayoffTeamPlayerStatsForTeam( team ).GetPlayerStatsRecord( playerId );
                                }
                                else
                                {
                                    usePregameStats = false;
                                    playerStats = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.GetTeamPlayerStatsForTeam( team ).GetPlayerStatsRecord( playerId );
                                }
                            }
                            else
                            {
                                playerStats = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.GetTeamPlayerStatsForTeam( team ).GetPlayerStatsRecord( playerId );
                            }

                            PlayerStats currentStats;
                            // Same merge as the batter path: a new record seeded from the stored
                            // stats, then this game's record from the defending side added in
                            // eBoth mode.
                            if ( usePregameStats )
                            {
                                currentStats = new PlayerStats();
                                currentStats.InitRecord( playerId, playerStats.MaxStamina );
                                currentStats.SetPlayerStats( playerStats );
                                currentStats.UpdatePlayerStats( gameSetup.GetTeamPlayerStats( defenseSide ).GetPlayerStatsRecord( playerId ), PlayerStats.eStatUpdateMode.eBoth, false );
                            }
                            else
                            {
                                currentStats = playerStats;
                            }

                            era = currentStats.GetERAasString();
                            // Strikeouts stay an int so the label can format them later; saves are
                            // turned into text here.
                            so_value = currentStats.GetTotalStat( PlayerStats.eStats.StrikeOutsThrown );
                            stat_value = currentStats.GetTotalStat( PlayerStats.eStats.Saves ).ToString();
                        }
                        break;
                    case eGameMode.Postseason:
                        {
                            PlayerStats stats_pregame = null;
                            ePostseasonLevel level = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.GetUserSeries().Level;
                            if (level >= ePostseasonLevel.WorldSeries)
                            {
                                // Standalone postseason reads playoff stats for the defending team
                                // directly, with no All-Star substitution.
                                stats_pregame = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.GetPlayoffTeamPlayerStatsForTeam(defenseTeam).GetPlayerStatsRecord(playerId);
                            }
                            else
                            {
                                usePregameStats = false;
                            }

                            if (usePregameStats)
                            {
                                PlayerStats stats = new PlayerStats();
                                stats.InitRecord(playerId, stats_pregame.MaxStamina);
                                stats.SetPlayerStats(stats_pregame);
                                stats.UpdatePlayerStats(gameSetup.GetTeamPlayerStats(defenseSide).GetPlayerStatsRecord(playerId), PlayerStats.eStatUpdateMode.eBoth, false);

                                era = stats.GetERAasString();
                                so_value = stats.GetTotalStat( PlayerStats.eStats.StrikeOutsThrown );
                                stat_value = stats.GetTotalStat( PlayerStats.eStats.Saves ).ToString();
                            }
                            else
                            {
                                // Below the World Series level the pitcher's stored stats are
                                // shown, matching the exhibition branch.
                                era = data.PitchingStats.GetStat( eStats.ERA, true ).ToString( "0.00" );
                                so_value = (int)data.PitchingStats.GetStat( eStats.SO, true );
                                stat_value = data.PitchingStats.GetStat( eStats.SV, true ).ToString();
                            }
                        }
                        break;
                }

                _batterSection.SetActive( false );
                _pitcherSection.SetActive( true );

                if (_pitcherStatsLabel != null)
                {
                    // Starting pitchers show the SO caption with their strikeout count; every
                    // other position shows the SV caption with saves; the ERA always comes first.
                    _pitcherStatsLabel.text = string.Format( UILocalization.kPitcherStatsFormat, era, Data.Data.NaturalPosition == eRBITeamPosition.StartingPitcher ? UILocalization.kPitcherStatsSo : UILocalization.kPitcherStatsSv, Data.Data.NaturalPosition == eRBITeamPosition.StartingPitcher ? so_value.ToString() : stat_value ).ToUpperAndBold();
                }

                if (_pitcherStamina != null)
                {
                    // The stamina bar is shown only for available pitchers; used ones have it
                    // hidden.
                    if (Data.State == PlayerSubstitutionData.ePlayerState.Available)
                    {
                        _pitcherStamina.gameObject.SetActive( true );

                        float maxStamina, stamina;

                        // A pitcher already on the lineup card uses the live game stamina;
                        // otherwise the saved stamina comes from the active season in Franchise or
                        // Postseason, or from GameSetup's stats in other modes.
                        LineupCard.PitcherEntry pe = gameSetup.GetLineupCard(defenseSide).GetPitcherEntryByPlayerId(Data.Data.Id);
                        if (pe != null)
                        {
                            maxStamina = pe.GameData.MaxStamina;
                            stamina = (float)pe.GameData.Stamina;
                        }
                        else
                        {
                            eTeam pitcherTeam = defenseTeam;
                            if (pitcherTeam.IsAllStar())
                            {
                                pitcherTeam = Data.Data.Team;
                            }

                            if (gameSetup.GameMode == eGameMode.Franchise || gameSetup.GameMode == eGameMode.Postseason)
                            {
                                var playerStats = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason.GetTeamPlayerStatsForTeam( pitcherTeam ).GetPlayerStatsRecord( Data.Data.Id );
                                maxStamina = playerStats.MaxStamina;
                                stamina = (float)playerStats.SavedStamina;
                            }
                            else
                            {
                                PlayerStats stats = ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeamPlayerStats( defenseSide ).GetPlayerStatsRecord( Data.Data.Id );
                                maxStamina = stats.MaxStamina;
                                stamina = (float)stats.SavedStamina;
                            }
                        }

                        // Bar width scales with max stamina against 99, so a base width of 200 and
                        // max stamina 66 give 200 × 66 / 99 ≈ 133.3, truncated to 133; the fill is
                        // stamina over max, so 33 of 66 fills half.
                        _pitcherStamina.SetWidth( (int)( _pitcherStamina.BaseWidth * (maxStamina / _kMaxStamina) ) );
                        _pitcherStamina.StatProgressBar.value = stamina / maxStamina;
                    }
                    else
                    {
                        _pitcherStamina.gameObject.SetActive( false );
                    }
                }
            }
            
            // Every redraw resets to the unfocused look with a fully transparent frame before
            // applying the used or available status.
            _unselectedBG.gameObject.SetActive( true );
            _selectionButtonBackground.gameObject.SetActive( false );
            _playerSubFrame.color = new Color( 0.0f, 0.0f, 0.0f, 0.0f );
            SetPlayerStatus();
        }

        private string GetBatterAverageString( float value )
        {
            // Values within 0.0001 of 1 show as "1.00"; anything else uses ".000", so 0.25 gives
            // ".250".
            return GameFramework.Math.Float.FloatExt.AreEqual( value, 1.0f, 0.0001f ) ? "1.00" : value.ToString( ".000" );
        }

        private void SetPlayerStatus ()
        {
            // A player who is not available has both stats labels hidden and the status panel
            // shown in the used colour with the used text; the visible section still decides which
            // stats label would appear.
            if (Data.State != PlayerSubstitutionData.ePlayerState.Available)
            {
                _batterStatsLabel.gameObject.SetActive( false );
                _playerStatusPanel.SetActive( true );
                _pitcherStatsLabel.gameObject.SetActive( false );
                _playerStatusBackground.color = _playerStatusUsedColor;
                _playerStatusLabel.text = UILocalization.kPlayerUsed;
            }
            else
            {
                _playerStatusPanel.SetActive( false );
                _batterStatsLabel.gameObject.SetActive( true );
                _pitcherStatsLabel.gameObject.SetActive( true );
            }

            UIObjectAlpha alphaObject = _alphaObjects.GetComponent<UIObjectAlpha>();
        }

        /// <summary>
        /// Hides the unselected background and tints the frame with the selected colour, only when
        /// the event is for this card.
        /// </summary>
        private void OnFocusEvent ( GameObject go, Device device )
        {
            if (go == gameObject)
            {
                _unselectedBG.gameObject.SetActive( false );
                _playerSubFrame.color = _selectedColor;
            }
            
        }

        private void OnUnfocusEvent ( GameObject go, Device device )
        {
            if (go == gameObject)
            {
                // Restores the same look SetVisual leaves: background shown and frame fully
                // transparent.
                _unselectedBG.gameObject.SetActive( true );
                _playerSubFrame.color = new Color( 0.0f, 0.0f, 0.0f, 0.0f );
            }
        }

        public void OnClick ()
        {
            // Applies the focus look directly, with no device, before telling the substitution
            // view this card is now the focused player.
            OnFocusEvent( gameObject, Device.Invalid );
            UIScreenFactory.PlayerSubstitutionViewInstance.SetFocusedPlayer( this );
        }

        public void ForceUnfocus ()
        {
            // Applies the unfocused look without going through the focus controller.
            OnUnfocusEvent( gameObject, Device.Invalid );
        }
    }
}
