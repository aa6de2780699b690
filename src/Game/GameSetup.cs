using UnityEngine;
using GameFramework;
using System;
namespace Game
{
    public partial class GameSetup
    {
        /// <summary>
        /// Used by the constructor. PrepareGame overwrites it with the caller's count.
        /// </summary>
        public const int kDefaultNbInnings = 9;

        /// <summary>
        /// Per-playing-user tracking for automatic pitching: how many offense pitches were counted
        /// and whether the user was on offense for the last pitch. A new instance is created for
        /// each SetUser.
        /// </summary>
        private class AntiCheatData
        {
            public int nbOfOffense;
            public bool offenseOnLastPitch;

            public AntiCheatData()
            {
                resetData();
            }
            public void resetData()
            {
                nbOfOffense = 0;
                offenseOnLastPitch = false;
            }
        }

        static readonly eTeam kDefaultP1Team = eTeam.Chicago_C;
        static readonly eTeam kDefaultP2Team = eTeam.Cleveland;
		

        /// <summary>
        /// Every per-side array has NbSides entries and every per-user array NbUsers entries. All
        /// indexing casts TeamSide or PlayingUser directly, so those enums must stay 0-based and
        /// contiguous. The pitch-tracking entries stay null until SetUser fills them.
        /// </summary>
        public GameSetup() {
            _teams = new eTeam[(int)TeamSide.Count];
            TeamSelectLeftTeam = kDefaultP1Team;
            TeamSelectRightTeam = kDefaultP2Team;
            _useDH = new bool[(int)TeamSide.Count];
            _useAlumniIfAvailable = new bool[(int)TeamSide.Count];
            _rosterTypes = new eRosterType[(int)TeamSide.Count];
            _lineupCards = new LineupCard[(int)TeamSide.Count];
            _uniforms = new eUniform[(int)TeamSide.Count];
            _users = new User[(int)TeamSide.Count];
            _playingUsers = new User[(int)PlayingUser.Count];
            _automaticPitchData = new AntiCheatData[(int)PlayingUser.Count];
            // Fixed at two entries, so this assumes NbSides is 2. The entries are null until
            // InitLineup runs.
            _teamPlayerGameStats = new TeamPlayerStats[2];
            _simEngine = new SimEngine();
            _battingPractice = false;
            _battingPracticeForceCurrentBatter = false;
            _battingPracticeOutMode = eBattingPracticeOutMode.DefaultOutMode;
            _battingPracticeHitVelocity = Vector3.zero;
            _battingPracticeHitStartPos = Vector3.zero;
            _battingPracticeOffsetVelocity = Vector3.zero;
            _battingPracticeBatterIndex = 0;
            _battingPracticeAISwingState = eBattingPracticeAISwingDecision.AlwaysSwing;
            _battingPracticeNewRunnerBase = eBaseType.ke_None;
            // Default battingPractice is to NEVER use pitchstaminacost.
            _battingPracticeForceIgnorePitchStaminaCost = true;

            GameMode = eGameMode.None;

            // set default number of innings
            NbInnings = kDefaultNbInnings;
        }
        public static readonly int _kNumPitchersInClassicRotation = 3;
        public static readonly int _kNumPitchersInFullRotation = 5;

		public int OpponentSkillRating { get; set; }
		/// <summary>
		/// Whether or not the mercy rule is on for this game.
		/// </summary>
        public bool IsMercyRuleOn = true;

        public bool _isInGame { get; set; }

        public SimEngine SimGameEngine {
            get { return _simEngine; }
        }

        public eGameMode GameMode {
            get { return _gameMode; }
            set { _gameMode = value; }
        }

        public int NbInnings { get; set; }

		/// <summary>
		/// Whether or not the current game is a continuation of a stat game.
		/// </summary>
        public bool IsContinuingGameInProgress {
            get { return _isContinuingGameInProgress; }
        }
		/// <summary>
		/// Gets or sets a value indicating whether [batting practice].
		/// </summary>
		/// <value><c>true</c> if [batting practice]; otherwise, <c>false</c>.</value>
        public bool BattingPractice
        {
            get { return _battingPractice; }
            set { _battingPractice = value; }
        }
		/// <summary>
		/// Gets or sets a value indicating whether [batting practice force current batter].
		/// </summary>
		/// <value><c>true</c> if [batting practice force current batter]; otherwise, <c>false</c>.</value>
        public bool BattingPracticeForceCurrentBatter
        {
            get { return _battingPracticeForceCurrentBatter; }
            set { _battingPracticeForceCurrentBatter = value; }
        }
		/// <summary>
		/// Gets or sets the batting practice out mode.
		/// </summary>
		/// <value>The batting practice out mode.</value>
        public eBattingPracticeOutMode BattingPracticeOutMode
        {
            get { return _battingPracticeOutMode; }
            set { _battingPracticeOutMode = value; }
        }
		/// <summary>
		/// Gets or sets a value indicating whether [batting practice force hit quality].
		/// </summary>
		/// <value><c>true</c> if [batting practice force hit quality]; otherwise, <c>false</c>.</value>
        public bool BattingPracticeForceHitQuality
        {
            get { return _battingPracticeForceHitQuality; }
            set { _battingPracticeForceHitQuality = value; }
        }
		/// <summary>
		/// Gets or sets the batting practice hit quality.
		/// </summary>
		/// <value>The batting practice hit quality.</value>
        public HitQuality BattingPracticeHitQuality { 
            get { return _battingPracticeHitQuality; }
            set { _battingPracticeHitQuality = value; }
        }
		/// <summary>
		/// Gets or sets a value indicating whether [batting practice force hit type].
		/// </summary>
		/// <value><c>true</c> if [batting practice force hit type]; otherwise, <c>false</c>.</value>
        public bool BattingPracticeForceHitType
        {
            get { return _battingPracticeForceHitType; }
            set { _battingPracticeForceHitType = value; }
        }
		/// <summary>
		/// Gets or sets the batting practice hit type.
		/// </summary>
		/// <value>The batting practice hit type.</value>
        public eHitType BattingPracticeHitType
        {
            get { return _battingPracticeHitType; }
            set { _battingPracticeHitType = value; }
        }
		/// <summary>
		/// Gets or sets a value indicating whether [batting practice force hit velocity].
		/// </summary>
		/// <value><c>true</c> if [batting practice force hit velocity]; otherwise, <c>false</c>.</value>
        public bool BattingPracticeForceHitVelocity
        {
            get { return _battingPracticeForceHitVelocity; }
            set { _battingPracticeForceHitVelocity = value; }
        }
		/// <summary>
		/// Gets or sets a value indicating whether [batting practice force offset velocity].
		/// </summary>
		/// <value><c>true</c> if [batting practice force offset velocity]; otherwise, <c>false</c>.</value>
        public bool BattingPracticeForceOffsetVelocity
        {
            get { return _battingPracticeForceOffsetVelocity; }
            set { _battingPracticeForceOffsetVelocity = value; }
        }
		/// <summary>
		/// Gets or sets a value indicating whether [batting practice force horizontal angle].
		/// </summary>
		/// <value><c>true</c> if [batting practice force horizontal angle]; otherwise, <c>false</c>.</value>
        public bool BattingPracticeForceHorizontalAngle
        {
            get { return _battingPracticeForceHorizontalAngle; }
            set { _battingPracticeForceHorizontalAngle = value; }
        }
		/// <summary>
		/// Gets or sets a value indicating whether [batting practice force vertical angle].
		/// </summary>
		/// <value><c>true</c> if [batting practice force vertical angle]; otherwise, <c>false</c>.</value>
        public bool BattingPracticeForceVerticalAngle
        {
            get { return _battingPracticeForceVerticalAngle; }
            set { _battingPracticeForceVerticalAngle = value; }
        }
		/// <summary>
		/// Gets or sets a value indicating whether [batting practice force hit start position].
		/// </summary>
		/// <value><c>true</c> if [batting practice force hit start position]; otherwise, <c>false</c>.</value>
        public bool BattingPracticeForceHitStartPos
        {
            get { return _battingPracticeForceHitStartPos; }
            set { _battingPracticeForceHitStartPos = value; }
        }
		/// <summary>
		/// Gets or sets the batting practice hit velocity.
		/// </summary>
		/// <value>The batting practice hit velocity.</value>
        public Vector3 BattingPracticeHitVelocity
        {
            get { return _battingPracticeHitVelocity; }
            set { _battingPracticeHitVelocity = value; }
        }
		/// <summary>
		/// Gets or sets the batting practice offset velocity.
		/// </summary>
		/// <value>The batting practice offset velocity.</value>
        public Vector3 BattingPracticeOffsetVelocity
        {
            get { return _battingPracticeOffsetVelocity; }
            set { _battingPracticeOffsetVelocity = value; }
        }
		/// <summary>
		/// Gets or sets the batting practice hit start position.
		/// </summary>
		/// <value>The batting practice hit start position.</value>
        public Vector3 BattingPracticeHitStartPos
        {
            get { return _battingPracticeHitStartPos; }
            set { _battingPracticeHitStartPos = value; }
        }
		/// <summary>
		/// Gets or sets the batting practice AI swing state.
		/// </summary>
		/// <value>The batting practice AI swing state.</value>
        public eBattingPracticeAISwingDecision BattingPracticeAISwingState
        {
            get { return _battingPracticeAISwingState; }
            set { _battingPracticeAISwingState = value; }
        }
		/// <summary>
		/// Gets or sets the index of the batting practice batter.
		/// </summary>
		/// <value>The index of the batting practice batter.</value>
        public int BattingPracticeBatterIndex
        {
            get { return _battingPracticeBatterIndex; }
            set { _battingPracticeBatterIndex = value; }
        }
		/// <summary>
		/// Gets or sets a value indicating whether [batting practice force pitch lateral speed].
		/// </summary>
		/// <value><c>true</c> if [batting practice force pitch lateral speed]; otherwise, <c>false</c>.</value>
        public bool BattingPracticeForcePitchLateralSpeed
        {
            get { return _battingPracticeForcePitchLateralSpeed; }
            set { _battingPracticeForcePitchLateralSpeed = value; }
        }
		/// <summary>
		/// Gets or sets a value indicating whether [batting practice force type of the pitch].
		/// </summary>
		/// <value><c>true</c> if [batting practice force type of the pitch]; otherwise, <c>false</c>.</value>
        public bool BattingPracticeForcePitchType
        {
            get { return _battingPracticeForcePitchType; }
            set { _battingPracticeForcePitchType = value; }
        }
		/// <summary>
		/// Gets or sets the type of the batting practice pitch.
		/// </summary>
		/// <value>The type of the batting practice pitch.</value>
        public eAiPitchType BattingPracticePitchType
        {
            get { return _battingPracticePitchType; }
            set { _battingPracticePitchType = value; }
        }
		/// <summary>
		/// Gets or sets the batting practice pitch lateral speed.
		/// </summary>
		/// <value>The batting practice pitch lateral speed.</value>
        public float BattingPracticePitchLateralSpeed
        {
            get { return _battingPracticePitchLateralSpeed; }
            set { _battingPracticePitchLateralSpeed = value; }
        }
		/// <summary>
		/// Gets or sets a value indicating whether [batting practice force ignore pitch stamina cost].
		/// </summary>
		/// <value><c>true</c> if [batting practice force ignore pitch stamina cost]; otherwise, <c>false</c>.</value>
        public bool BattingPracticeForceIgnorePitchStaminaCost
        {
            get { return _battingPracticeForceIgnorePitchStaminaCost; }
            set { _battingPracticeForceIgnorePitchStaminaCost = value; }
        }
		/// <summary>
		/// Gets or sets the batting practice pitcher stamina.
		/// </summary>
		/// <value>The batting practice pitcher stamina.</value>
        public float BattingPracticePitcherStamina
        {
            get { return _battingPracticePitcherStamina; }
            set { _battingPracticePitcherStamina = value; }
        }
		/// <summary>
		/// Gets or sets the batting practice new runner base.
		/// </summary>
		/// <value>The batting practice new runner base.</value>
        public eBaseType BattingPracticeNewRunnerBase
        {
            get { return _battingPracticeNewRunnerBase; }
            set { _battingPracticeNewRunnerBase = value; }
        }
		/// <summary>
		/// Gets or sets the index of the home team pitcher.
		/// </summary>
		/// <value>The index of the home team pitcher.</value>
        public int HomeTeamPitcherIndex
        {
            get { return _homeTeamPitcherIndex; }
            set { _homeTeamPitcherIndex = value; }
        }
		/// <summary>
		/// Gets or sets the index of the away team pitcher.
		/// </summary>
		/// <value>The index of the away team pitcher.</value>
        public int AwayTeamPitcherIndex
        {
            get { return _awayTeamPitcherIndex; }
            set { _awayTeamPitcherIndex = value; }
        }
		/// <summary>
		/// Gets or sets the home team pitcher handedness.
		/// </summary>
		/// <value>The home team pitcher handedness.</value>
        public eHandedness HomeTeamPitcherHandedness
        {
            get { return _homeTeamPitcherHandedness; }
            set { _homeTeamPitcherHandedness = value; }
        }
		/// <summary>
		/// Gets or sets the away team pitcher handedness.
		/// </summary>
		/// <value>The away team pitcher handedness.</value>
        public eHandedness AwayTeamPitcherHandedness
        {
            get { return _awayTeamPitcherHandedness; }
            set { _awayTeamPitcherHandedness = value; }
        }
		/// <summary>
		/// Gets or sets the home team roster data.
		/// </summary>
		/// <value>The home team roster data.</value>
        public RBITeam.RosterData HomeTeamRosterData
        {
            get { return _homeTeamRosterData; }
            set { _homeTeamRosterData = value; }
        }
		/// <summary>
		/// Gets or sets the away team roster data.
		/// </summary>
		/// <value>The away team roster data.</value>
        public RBITeam.RosterData AwayTeamRosterData
        {
            get { return _awayTeamRosterData; }
            set { _awayTeamRosterData = value; }
        }
		/// <summary>
		/// Gets or sets the batting practice velocity parse string.
		/// </summary>
		/// <value>The batting practice velocity parse string.</value>
        public string BattingPracticeVelocityParseString
        {
            get { return _battingPracticeVelocityParseString; }
            set { _battingPracticeVelocityParseString = value; }
        }
		/// <summary>
		/// Gets or sets the batting practice offset parse string.
		/// </summary>
		/// <value>The batting practice offset parse string.</value>
        public string BattingPracticeOffsetParseString
        {
            get { return _battingPracticeOffsetParseString; }
            set { _battingPracticeOffsetParseString = value; }
        }
		/// <summary>
		/// Gets or sets the batting practice start position parse string.
		/// </summary>
		/// <value>The batting practice start position parse string.</value>
        public string BattingPracticeStartPosParseString
        {
            get { return _battingPracticeStartPosParseString; }
            set { _battingPracticeStartPosParseString = value; }
        }

		/// <summary>
		/// Resets whether or not the current game is a continuation of a stat game.
		/// </summary>
        public void ResetIsContinuingGameInProgress() {
            _isContinuingGameInProgress = false;
        }

        // multiplayer
        public bool IsMultiplayer { get { return GameMode == eGameMode.Friendly || GameMode == eGameMode.Ranked; } }

        private string _battingPracticeVelocityParseString = string.Empty;
        private string _battingPracticeOffsetParseString = string.Empty;
        private string _battingPracticeStartPosParseString = string.Empty;

        private bool _defaultToDownloadRoster;
        private bool _doStartupDownloadRosterCheck = true;

        public bool DefaultToDownloadRoster
        {
            get { return _defaultToDownloadRoster; }
            set { _defaultToDownloadRoster = value; }
        }

        public bool DoStartupDownloadRosterCheck
        {
            get { return _doStartupDownloadRosterCheck; }
            set { _doStartupDownloadRosterCheck = value; }
        }

        public string RosterDownloadCompletePoupupString { get; set; }

        // opponent player
        public string OpponentGamerTag = string.Empty;


        // Because of search matching, it is possible the lobby creator and the
        // search lobby particpant are different
        public bool IsFriendlyLobbyCreator { get; set; }
        public bool HostFlyBallIndicatorSetting { get; set; }

        /// <summary>
        /// Ranked, Friendly and Demo always show the indicator. The three offline season and
        /// exhibition modes follow the main user's option. Every other mode, including None, shows
        /// nothing.
        /// </summary>
        public bool IsFlyBallIndicatorOn {
            get {
                bool onStatus = false;
                switch (GameMode) {
                    case eGameMode.Ranked:
                    case eGameMode.Friendly:
                    case eGameMode.Demo:
                        onStatus = true;
                        break;
                    case eGameMode.Exhibition:
                    case eGameMode.Franchise:
                    case eGameMode.Postseason:
                        onStatus = IsFlyBallIndicatorOn_Options;
                        break;
                }
                return onStatus;
            }
        }

        /// <summary>
        /// Reports off when there is no session or no main user, instead of throwing.
        /// </summary>
        private bool IsFlyBallIndicatorOn_Options {
            get {
                bool onStatus = false;
                Session session = ManagerSingleton<GlobalData>.Instance.Session;
                if (session != null) {
                    User user = session.MainUser;
                    if (user != null) {
                        onStatus = (user.Options.BallHeightIndicator != eBallHeightIndicator.Off);
                    }
                }
                return onStatus;
            }
        }

        /// <summary>
        /// The keys here must match those read back in RestoreBattingPracticeValues.
        /// </summary>
        public void SaveBattingPracticeValues() {
            PlayerPrefs.SetFloat("VEL_X", _battingPracticeHitVelocity.x);
            PlayerPrefs.SetFloat("VEL_Y", _battingPracticeHitVelocity.y);
            PlayerPrefs.SetFloat("VEL_Z", _battingPracticeHitVelocity.z);
            PlayerPrefs.SetFloat("OFFSETVEL_X", _battingPracticeOffsetVelocity.x);
            PlayerPrefs.SetFloat("OFFSETVEL_Y", _battingPracticeOffsetVelocity.y);
            PlayerPrefs.SetFloat("OFFSETVEL_Z", _battingPracticeOffsetVelocity.z);
            PlayerPrefs.SetFloat("START_X", _battingPracticeHitStartPos.x);
            PlayerPrefs.SetFloat("START_Y", _battingPracticeHitStartPos.y);
            PlayerPrefs.SetFloat("START_Z", _battingPracticeHitStartPos.z);
            PlayerPrefs.SetFloat("LAT_SPEED", _battingPracticePitchLateralSpeed);
        }
        /// <summary>
        /// Restoring also turns on every matching force flag, so restored values take effect even
        /// if they were never saved. PlayerPrefs.GetFloat returns 0 for a missing key, giving zero
        /// vectors and zero lateral speed.
        /// </summary>
        public void RestoreBattingPracticeValues() {
            float vel_x = PlayerPrefs.GetFloat("VEL_X");
            float vel_y = PlayerPrefs.GetFloat("VEL_Y");
            float vel_z = PlayerPrefs.GetFloat("VEL_Z");
            _battingPracticeHitVelocity = new Vector3(vel_x, vel_y, vel_z);
            _battingPracticeForceHitVelocity = true;
            float offsetVel_x = PlayerPrefs.GetFloat("OFFSETVEL_X");
            float offsetVel_y = PlayerPrefs.GetFloat("OFFSETVEL_Y");
            float offsetVel_z = PlayerPrefs.GetFloat("OFFSETVEL_Z");
            _battingPracticeOffsetVelocity = new Vector3(offsetVel_x, offsetVel_y, offsetVel_z);
            _battingPracticeForceOffsetVelocity = true;
            float hitStart_x = PlayerPrefs.GetFloat("START_X");
            float hitStart_y = PlayerPrefs.GetFloat("START_Y");
            float hitStart_z = PlayerPrefs.GetFloat("START_Z");
            _battingPracticeHitStartPos = new Vector3(hitStart_x, hitStart_y, hitStart_z);
            _battingPracticeForceHitStartPos = true;
            _battingPracticePitchLateralSpeed = PlayerPrefs.GetFloat("LAT_SPEED");
            _battingPracticeForcePitchLateralSpeed = true;
        }

        /// <summary>
        /// Each case passes the text buffer, the target vector and its force flag together, so one
        /// input kind updates only its own group. Unknown types do nothing.
        /// </summary>
        public void ParseInput(eParseVectorType type) {
            switch (type) {
                case eParseVectorType.Velocity:
                    ParseVectorString(ref _battingPracticeVelocityParseString, ref _battingPracticeHitVelocity, ref _battingPracticeForceHitVelocity);
                    break;
                case eParseVectorType.Offset:
                    ParseVectorString(ref _battingPracticeOffsetParseString, ref _battingPracticeOffsetVelocity, ref _battingPracticeForceOffsetVelocity);
                    break;
                case eParseVectorType.StartPos:
                    ParseVectorString(ref _battingPracticeStartPosParseString, ref _battingPracticeHitStartPos, ref _battingPracticeForceHitStartPos);
                    break;
            }
        }

        /// <summary>
        /// Reads three numbers ("x, y, z", brackets allowed) from the text buffer into the vector and
        /// turns its force flag on. An empty buffer turns the flag off; text that is not three numbers
        /// leaves the vector and the flag as they were.
        /// </summary>
        private static void ParseVectorString(ref string text, ref Vector3 vector, ref bool force) {
            if (string.IsNullOrEmpty(text) || text.Trim().Length == 0) {
                force = false;
                return;
            }
            string[] parts = text.Trim().Trim('(', ')').Split(new char[] { ',', ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != 3) {
                return;
            }
            float[] values = new float[3];
            for (int i = 0; i < 3; i++) {
                if (!float.TryParse(parts[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out values[i])) {
                    return;
                }
            }
            vector = new Vector3(values[0], values[1], values[2]);
            force = true;
        }

        /// <summary>
        /// Lineups must be rebuilt through InitLineup before GetLineupCard returns anything again.
        /// </summary>
        public void ClearLineUp() {
            for (int i = 0; i < (int)TeamSide.Count; i++) {
                _lineupCards[i] = null;
            }
        }

        /// <summary>
        /// Requires a session with a main user. The left team becomes the user's favorite, unlike
        /// the constructor default.
        /// </summary>
        public void ResetTeamSelectionData() {
            TeamSelectLeftTeam = ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.FavoriteTeam;
            TeamSelectRightTeam = kDefaultP2Team;
        }

        /// <summary>
        /// Returns the team of the specified side.
        /// </summary>
        public eTeam GetTeam(TeamSide side) {
            return _teams[(int)side];
        }
        public eTeam GetTeamFromPlayingUser(PlayingUser playingUser) {
            return _teams[(int)GetTeamSide(playingUser)];
        }
		/// <summary>
		/// Returns the LineupCard of the specified side.
		/// </summary>
		/// <param name="side">Side.</param>
		/// <returns>Lineup card</returns>
        public LineupCard GetLineupCard(TeamSide side) {
            return _lineupCards[(int)side];
        }

		/// <summary>
		/// Returns the TeamPlayerStats of the specified side.
		/// </summary>
		/// <returns>The team player stats.</returns>
		/// <param name="side">Side.</param>
        public TeamPlayerStats GetTeamPlayerStats(TeamSide side) {
            return _teamPlayerGameStats[(int)side];
        }

        /// <summary>
        /// Gets the player stats record specified by side and playerId
        /// </summary>
        /// <returns>The player stat record.</returns>
        /// <param name="side">Side.</param>
        /// <param name="playerId">Player identifier.</param>
        public PlayerStats GetPlayerStatRecord(TeamSide side, int playerId) {
            return _teamPlayerGameStats[(int)side].GetPlayerStatsRecord(playerId);
        }

        /// <summary>
        /// Increases a player in-game stat by the specified value using PlayerStats.UpdatePlayerStat
        /// </summary>
        /// <param name="side">Side.</param>
        /// <param name="playerId">Player identifier.</param>
        /// <param name="stat">Stat.</param>
        /// <param name="qty">Qty.</param>
        public void IncreaseGameStat(TeamSide side, int playerId, PlayerStats.eStats stat, int qty = 1) {
            BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
            model.SendServerToClientRPC("RPC_Stats_IncreaseNormalGameStat",
                                                                 RPCMode.Others,
                                                                 new object[]{
                playerId,
                (int)stat,
                qty,
                        (int)side
            });
            _teamPlayerGameStats[(int)side].GetPlayerStatsRecord(playerId).UpdatePlayerStat(stat, PlayerStats.eStatUpdateMode.eNormal, qty);
        }

        /// <summary>
        /// Sets a player in-game stat by the specified value using PlayerStats.UpdatePlayerStat
        /// </summary>
        /// <param name="side">Side.</param>
        /// <param name="playerId">Player identifier.</param>
        /// <param name="stat">Stat.</param>
        /// <param name="qty">Qty.</param>
        public void SetGameStat(TeamSide side, int playerId, PlayerStats.eStats stat, int qty) {
            BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
            model.SendServerToClientRPC("RPC_Stats_SetGameStat",
                                                             RPCMode.Others,
                                                             new object[]{
                playerId,
                (int)stat,
                qty,
                    (int)side
            });
            _teamPlayerGameStats[(int)side].GetPlayerStatsRecord(playerId).SetPlayerStat(stat, PlayerStats.eStatUpdateMode.eNormal, qty);
        }
		/// <summary>
		/// Sets the team on the given side.
		/// </summary>
		/// <param name="side">Whether its left or right.</param>
		/// <param name="team">The team type</param>
		/// <param name="rosterType">Original or realistic?</param>
		/// <param name="useDH">Whether are not we're using a DH for this team. Generally speaking only for regular season games.</param>
		/// <param name="useAlumniIfAvailable">If true, uses an Alumni Team version if it exists.</param>
        public void SetTeam(TeamSide side, eTeam team, eRosterType rosterType, bool useDH, bool useAlumniIfAvailable) {
            _teams[(int)side] = team;
            _rosterTypes[(int)side] = rosterType;
            _useDH[(int)side] = useDH;
            _useAlumniIfAvailable[(int)side] = useAlumniIfAvailable;
        }
        /// <summary>
        /// Updates either the Session.MainUser.Options.isDay or the Franchise.IsDayGame, or the Postseason.IsDayGame flags according to mode
        /// </summary>
        /// <param name="dayGame">If set to <c>true</c> [day game].</param>
        public void SetDayTime(bool dayGame) {
            switch (GameMode) {
                case eGameMode.Exhibition:
                case eGameMode.Ranked:
                case eGameMode.Friendly:
                case eGameMode.Demo:
                    ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.IsDay = dayGame;
                    break;
                case eGameMode.Franchise:
                case eGameMode.Postseason:
                    ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason.IsDayGame = dayGame;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Gets a flag whether is Day or Night.
        /// </summary>
        /// <returns><c>true</c>, if day time was gotten, <c>false</c> otherwise.</returns>
        public bool GetDayTime() {
            switch (GameMode) {
                case eGameMode.Exhibition:
                case eGameMode.Ranked:
                case eGameMode.Friendly:
                case eGameMode.Demo:
                    return ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.IsDay;
                case eGameMode.Franchise:
                case eGameMode.Postseason:
                    return ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason.IsDayGame;
                default:
                    return ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.IsDay;
            }
        }
        /// <summary>
        /// Updates either the IsMercyRuleOn, Franchise Mercy Rule or Postseason Mercy Rule, flag according to mode
        /// </summary>
		/// <param name="isOn">If set to <c>true</c> - Mercy Rule is ON for the game.</param>
        public void SetMercyRule(bool isOn) {
            switch (GameMode) {
                case eGameMode.Exhibition:
                case eGameMode.Friendly:
                case eGameMode.Demo:
                    ManagerSingleton<GlobalData>.Instance.GameSetup.IsMercyRuleOn = isOn;
                    break;
                case eGameMode.Franchise:
                    ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.IsMercy = isOn;
                    break;
                case eGameMode.Postseason:
                    ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.IsMercy = isOn;
                    break;
                case eGameMode.Ranked:
                default:
                    break;
            }
        }
        /// <summary>
        /// For a given mode, returns mercyrule On or Off for game.
        /// </summary>
        /// <returns><c>true</c>, if mercy rule was enabled, <c>false</c> otherwise.</returns>
        public bool GetMercyRule() {
            switch (GameMode) {
                case eGameMode.Exhibition:
                case eGameMode.Friendly:
                case eGameMode.Demo:
                    return ManagerSingleton<GlobalData>.Instance.GameSetup.IsMercyRuleOn;
                case eGameMode.Ranked:
                    return true;
                case eGameMode.Franchise:
                    return ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.IsMercy;
                case eGameMode.Postseason:
                    return ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.IsMercy;
                default:
                    return ManagerSingleton<GlobalData>.Instance.GameSetup.IsMercyRuleOn;
            }
        }
        /// <summary>
        /// Gets the team's uniform.
        /// </summary>
        /// <returns>The uniform</returns>
        /// <param name="side">Whether the team is on the left or right</param>
        public eUniform GetUniform(TeamSide side) {
            return _uniforms[(int)side];
        }
        /// <summary>
        /// Sets the team's uniform.
        /// </summary>
        /// <param name="side">Whether the team is on the left or right.</param>
        /// <param name="uniform">The uniform</param>
        public void SetUniform(TeamSide side, eUniform uniform) {
            _uniforms[(int)side] = uniform;
        }
        /// <summary>
        /// Gets the user for the given side.
        /// </summary>
        /// <returns>The user.</returns>
        /// <param name="side">Whether the user is on the left or right side.</param>
        public User GetUser(TeamSide side) {
            return _users[(int)side];
        }
        /// <summary>
        /// Gets the user assigned as a playing user.
        /// </summary>
        /// <returns>The user.</returns>
		/// <param name="playingUser">"Playing user" type. Players are listed ahead of human controlled.</param>
        public User GetUser(PlayingUser playingUser) {
            return _playingUsers[(int)playingUser];
        }
        /// <summary>
        /// Gets the side of the playing user.
        /// </summary>
        /// <returns>Whether the playing user is on the left or right side.</returns>
		/// <param name="playingUser">"Playing user" type. Players are listed ahead of human controlled.</param>
        public TeamSide GetTeamSide(PlayingUser playingUser) {
            User user = _playingUsers[(int)playingUser];
            // This compares references, so the same User object must be stored in both arrays.
            // SetUser guarantees that.
            return (_users[(int)TeamSide.Home] == user ? TeamSide.Home : TeamSide.Away);
        }
        /// <summary>
        /// Gets the side currently playing defense.
        /// </summary>
        /// <returns>Whether the defending team is on the left or right side.</returns>
        public TeamSide GetDefenseTeamSide() {
            return GetTeamSide(GetPlayingUserDefense());
        }
        /// <summary>
        /// Gets the side playing offense.
        /// </summary>
        /// <returns>Whether the offense team is on the left or right side.</returns>
        public TeamSide GetOffenseTeamSide() {
            return GetTeamSide(GetPlayingUserOffense());
        }
        /// <summary>
        /// Gets the type of the roster.
        /// </summary>
        /// <returns>The roster type.</returns>
        public eRosterType GetRosterType(TeamSide side) {
            eRosterType rosterType = _rosterTypes[(int)side];
            if (rosterType == eRosterType.Invalid) {
                rosterType = eRosterType.Original;
            }
            return rosterType;
        }
        /// <summary>
        /// Sets the user to a given player and playing user.
        /// </summary>
        /// <param name="side">Whether the user is to be left or right side.</param>
        /// <param name="playingUser">"Playing user" type. Players are listed ahead of human controlled.</param>
        /// <param name="user">User object.</param>
        public void SetUser(TeamSide side, PlayingUser playingUser, User user) {
            _users[(int)side] = user;
            _playingUsers[(int)playingUser] = user;
            _automaticPitchData[(int)playingUser] = new AntiCheatData();
        }
        /// <summary>
        /// Gets the user currently on defense.
        /// </summary>
        /// <returns>The user defense.</returns>
        public User GetUserDefense() {
            return GetUser(ManagerSingleton<BallGameModel>.Instance.GetDefenseSide());
        }
        /// <summary>
        /// Gets the user currently on offense.
        /// </summary>
        /// <returns>The user on offense.</returns>
        public User GetUserOffense() {
            return GetUser(ManagerSingleton<BallGameModel>.Instance.GetOffenseSide());
        }
        /// <summary>
        /// Gets the user playing defense.
        /// </summary>
        /// <returns>Player 1 or player 2.</returns>
        public PlayingUser GetPlayingUserDefense() {
            return GetUserDefense() == GetUser(PlayingUser.Player1) ? PlayingUser.Player1 : PlayingUser.Player2;
        }
        /// <summary>
        /// Gets the user playing offense.
        /// </summary>
        /// <returns>Player 1 or player 2.</returns>
        public PlayingUser GetPlayingUserOffense() {
            return GetUserOffense() == GetUser(PlayingUser.Player1) ? PlayingUser.Player1 : PlayingUser.Player2;
        }
        /// <summary>
        /// Gets the number of pitches thrown by the offense user since AI control of the throw, if you have throwing on auto.
        /// </summary>
        /// <returns>The user automatic pitch number.</returns>
        /// <param name="playingUser">"Playing user" type. Players are listed ahead of human controlled.</param>
        public int GetUserAutomaticPitchNumber(PlayingUser playingUser) {
            return _automaticPitchData[(int)playingUser].nbOfOffense;
        }
        /// <summary>
        /// Increments the count of pitches thrown by the offense user since AI control of the throw, if you have throwing on auto.
        /// </summary>
        /// <param name="playingUser">"Playing user" type. Players are listed ahead of human controlled.</param>
        public void IncrementAutomaticPitchOffense(PlayingUser playingUser) {
            _automaticPitchData[(int)playingUser].nbOfOffense++;
        }
        /// <summary>
        /// Gets a value indicating whether or not the user is on offense for the last pitch.
        /// </summary>
        /// <returns>The offense on last pitch.</returns>
        /// <param name="playingUser">"Playing user" type. Players are listed ahead of human controlled.</param>
        public bool GetOffenseOnLastPitch(PlayingUser playingUser) {
            return _automaticPitchData[(int)playingUser].offenseOnLastPitch;
        }
        /// <summary>
        /// Sets a value indicating whether or not the user is on offense for the last pitch.
        /// </summary>
        /// <param name="playingUser">"Playing user" type. Players are listed ahead of human controlled.</param>
        /// <param name="offenseOnlastPitch">The offense on last pitch setting to set.</param>
        public void SetOffenseOnLastPitch(PlayingUser playingUser, bool offenseOnlastPitch) {
            _automaticPitchData[(int)playingUser].offenseOnLastPitch = offenseOnlastPitch;
        }
        /// <summary>
        /// Gets the 0-based starting pitcher index for the team regardless of roster size.
        /// </summary>
        /// <returns>The 0-based index for the starting pitcher.</returns>
        /// <param name="team">Team</param>
        /// <param name="isAITeam">If set to <c>true</c> the team is controlled by the AI instead of the human player.</param>
        public int GetStartingPitcherIndex(eTeam team, bool isAITeam = false) {
            int idx = 0;
            int rosterSize = ManagerSingleton<GlobalData>.Instance.RosterSize;
            if (!eTeamExtension.IsAllStar(team)) {
                switch (GameMode) {
                    case eGameMode.Exhibition:
                        if (!isAITeam) {
                            idx = 0;
                        }
                        else {
                            // An AI team in Exhibition picks a random starter. Random.Range with
                            // int arguments excludes the upper bound, so the result is 0..2 or
                            // 0..4.
                            int k = rosterSize == 16 ? _kNumPitchersInClassicRotation : _kNumPitchersInFullRotation;
                            idx = UnityEngine.Random.Range(0, k);
                        }
                        break;
                    case eGameMode.Franchise:
                        int nGamesPlayed = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.GetWinLossRecord(team).GamesPlayed;
                        // Once the regular season is completed, postseason games are added to the
                        // count so the rotation keeps advancing instead of restarting.
                        if (ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.Completed) {
                            nGamesPlayed += ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.Postseason.GetTotalGamesPlayed(team);
                        }

                        if (rosterSize == 16) {
                            idx = nGamesPlayed % _kNumPitchersInClassicRotation;
                        }
                        else {
                            idx = nGamesPlayed % _kNumPitchersInFullRotation;
                        }
                        break;
                    case eGameMode.Postseason:
                        // A standalone postseason counts only its own games, so the rotation
                        // starts at 0 at the start of every series run.
                        int nTotalGamesPlayed = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.GetTotalGamesPlayed(team);
                        if (rosterSize == 16) {
                            idx = nTotalGamesPlayed % _kNumPitchersInClassicRotation;
                        }
                        else {
                            idx = nTotalGamesPlayed % _kNumPitchersInFullRotation;
                        }
                        break;
                }
            }

            return idx;
        }

        public eHandedness GetPitcherHandedness(TeamSide side) {
            return (side == TeamSide.Home ? _homeTeamPitcherHandedness : _awayTeamPitcherHandedness);
        }

        /// <summary>
        /// Returns whatever was last stored. The value may still be unset before PrepareGame or the
        /// caller assigns it.
        /// </summary>
        public RBITeam.RosterData GetTeamRosterData(TeamSide side) {
            return (side == TeamSide.Home ? _homeTeamRosterData : _awayTeamRosterData);
        }

        /// <summary>
        /// Initializes the lineup after the home and away roster data and lineup for the user's team has been properly set.
        /// </summary>
        public void InitLineup() {
            // The Franchise and Postseason check reads the GameMode of the global GameSetup, not
            // this instance.
            int maxPlayersPerTeam = GlobalData.kDefaultMaxPlayersPerTeam;
            if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Franchise ||
                ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Postseason) {
                ISeason activeSeason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason;
                maxPlayersPerTeam = activeSeason.MaxPlayersPerTeam;
            }
            for (int i = 0; i < (int)TeamSide.Count; i++) {
                RBITeam.RosterData rosterData = GetTeamRosterData((TeamSide)i);
                _lineupCards[i] = new LineupCard(_useDH[i], _rosterTypes[i], rosterData, (TeamSide)i);
                _teamPlayerGameStats[i] = new TeamPlayerStats(maxPlayersPerTeam);
                _teamPlayerGameStats[i].InitLineupStats(_teams[i], rosterData, _rosterTypes[i], _useDH[i]);
            }
        }

        public bool IsRosterTypeInvalid() {
            return _rosterTypes[(int)TeamSide.Home] == eRosterType.Invalid || _rosterTypes[(int)TeamSide.Away] == eRosterType.Invalid;
        }

        public eTeam GetTeamSelectTeamFromSide(eTeamSelectSide side) {
            if (side == eTeamSelectSide.Left) {
                return TeamSelectLeftTeam;
            }
            else {
                return TeamSelectRightTeam;
            }
        }


        /// <summary>
        /// Builds the match setup from a menu selection or a saved game. The CPU side's uniform is
        /// always set from its team info, home or away kit by side. Everything else (teams, users,
        /// handedness, roster data, the user's uniform, lineups) is set here only when continueGame
        /// is true. Otherwise the caller must set those before InitLineup runs.
        /// </summary>
        public void PrepareGame(eTeam homeTeam, eTeam awayTeam, bool isUserHome, int nbrInnings, bool continueGame) {
            // a reasonable default is 9 innings per game for a full game
            NbInnings = nbrInnings;

            // set the user team and uniform
            TeamSide userTeamSide = (isUserHome ? TeamSide.Home : TeamSide.Away);
            TeamSide cpuTeamSide = userTeamSide.OtherSide();
            CYVERATeamInfo cpuCYVERATeamInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo((cpuTeamSide == TeamSide.Home) ? homeTeam : awayTeam);
            SetUniform(cpuTeamSide, (cpuTeamSide == TeamSide.Home) ? cpuCYVERATeamInfo.HomeUniform : cpuCYVERATeamInfo.AwayUniform);
            _isContinuingGameInProgress = continueGame;
            if (continueGame) {
                eRosterType rosterType = ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.RosterType;
                // The DH choice comes from the home team only and is applied to both sides, so the
                // two lineups always agree on whether a DH bats.
                bool useDH = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(homeTeam).UsesDH;
                // set whether or not the alumni team is used
                SetTeam(TeamSide.Home, homeTeam, rosterType, useDH, userTeamSide == TeamSide.Home);
                SetTeam(TeamSide.Away, awayTeam, rosterType, useDH, userTeamSide == TeamSide.Away);

                // Player1 is always the user's side and Player2 the CPU side when resuming.
                // SetUser also resets the per-user automatic pitch counters.
                SetUser(userTeamSide, PlayingUser.Player1, ManagerSingleton<GlobalData>.Instance.Session.FindUser(ManagerSingleton<GlobalData>.Instance.Session.MainUser.Device));
                SetUser(cpuTeamSide, PlayingUser.Player2, ManagerSingleton<GlobalData>.Instance.Session.FindUser(Device.Ai));
                GameInProgress gip = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveGameInProgress;

                // need the pitcher handedness for this game
                ManagerSingleton<GlobalData>.Instance.GameSetup.HomeTeamPitcherHandedness = gip.HomeTeamInfo.PitcherHandedness;
                ManagerSingleton<GlobalData>.Instance.GameSetup.AwayTeamPitcherHandedness = gip.AwayTeamInfo.PitcherHandedness;

                // InitLineup can't run until after roster data the pitcher handedness is obtained
                RBITeam team = ManagerSingleton<SimulationDataManager>.Instance.GetRBITeam(GetTeam(TeamSide.Home), GetRosterType(TeamSide.Home));
                // The home roster uses the away pitcher's handedness, and the away roster below
                // uses the home pitcher's. Both teams use the home team's DH setting.
                RBITeam.RosterData rosterData = team.GetRosterData(useDH, ManagerSingleton<GlobalData>.Instance.GameSetup.AwayTeamPitcherHandedness, ManagerSingleton<GlobalData>.Instance.RosterSize);
                HomeTeamRosterData = rosterData;

                team = ManagerSingleton<SimulationDataManager>.Instance.GetRBITeam(GetTeam(TeamSide.Away), GetRosterType(TeamSide.Away));
                rosterData = team.GetRosterData(useDH, ManagerSingleton<GlobalData>.Instance.GameSetup.HomeTeamPitcherHandedness, ManagerSingleton<GlobalData>.Instance.RosterSize);
                AwayTeamRosterData = rosterData;

                eUniform savedUniform;
                if (userTeamSide == TeamSide.Home) {
                    savedUniform = gip.HomeTeamInfo.Uniform;
                }
                else {
                    savedUniform = gip.AwayTeamInfo.Uniform;
                }
                SetUniform(userTeamSide, savedUniform);

                // now that we have the custom lineup for this user and team, init lineup
                InitLineup();
            }
        }


        #region Pitcher handedness

        private eHandedness _homeTeamPitcherHandedness = eHandedness.None;
        private eHandedness _awayTeamPitcherHandedness = eHandedness.None;
        #endregion

        #region Member variables

        public eTeam TeamSelectLeftTeam;
        public eTeam TeamSelectRightTeam;

        eTeam[] _teams;

        bool[] _useDH, _useAlumniIfAvailable;

        eRosterType[] _rosterTypes;

        LineupCard[] _lineupCards;

        eUniform[] _uniforms;

        User[] _users;
        User[] _playingUsers;

        AntiCheatData[] _automaticPitchData;

        TeamPlayerStats[] _teamPlayerGameStats;

        SimEngine _simEngine;

        eGameMode _gameMode;

        bool _isContinuingGameInProgress = false;
        
        bool _battingPractice = false;

        bool _battingPracticeForceCurrentBatter = false;
        eBattingPracticeOutMode _battingPracticeOutMode = eBattingPracticeOutMode.DefaultOutMode;
        bool _battingPracticeForceHitQuality = false;
        HitQuality _battingPracticeHitQuality;
        bool _battingPracticeForceHitType = false;
        eHitType _battingPracticeHitType;
        bool _battingPracticeForceHitVelocity = false;
        bool _battingPracticeForceOffsetVelocity = false;
        bool _battingPracticeForceHorizontalAngle = false;
        bool _battingPracticeForceVerticalAngle = false;
        bool _battingPracticeForceHitStartPos = false;

        Vector3 _battingPracticeHitVelocity = Vector3.zero;
        Vector3 _battingPracticeOffsetVelocity = Vector3.zero;
        Vector3 _battingPracticeHitStartPos = Vector3.zero;

        eBattingPracticeAISwingDecision _battingPracticeAISwingState;

        int _battingPracticeBatterIndex;

        bool _battingPracticeForcePitchLateralSpeed = false;
        bool _battingPracticeForcePitchType = false;
        eAiPitchType _battingPracticePitchType;
        float _battingPracticePitchLateralSpeed;

        bool _battingPracticeForceIgnorePitchStaminaCost = true;
        float _battingPracticePitcherStamina;

        eBaseType _battingPracticeNewRunnerBase;

        int _homeTeamPitcherIndex = 0;
        int _awayTeamPitcherIndex = 0;

        RBITeam.RosterData _homeTeamRosterData;
        RBITeam.RosterData _awayTeamRosterData;
        #endregion
    }
}
