/*
 * Tracks one console achievement's progress for the main user. It reacts to game events (batting
 * and pitching stat updates, offense events, outs, pitcher changes, half-inning changes, game
 * over, outro) by raising a shared counter. The counter is stored in the user's
 * ConsoleAchievement.Achievements array at the index given on construction. Each handler first
 * checks that the counter has not yet reached the threshold, then applies only the rules for the
 * configured achievement type. When the counter reaches the threshold it reports to the owning
 * ConsoleAchievementTracker. Span-time rules decide whether progress is zeroed per half inning or
 * per game, restored to the pre-game value, or only checked at the end of a game.
 */
namespace Game
{
    using UnityEngine;

    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Holds one achievement definition. The persisted counter lives in the main user's game
    /// progress, so it outlives this object. The private fields hold per-game tracking for
    /// streak-like rules: back-to-back homers, strikeouts in a half inning, and the last offense
    /// event of an at bat.
    /// </summary>
    public class BaseConsoleAchievement
    {
        /// <summary>
        /// Receives ConsoleAchievementReached(this) whenever UnlockAchievementIfReached finds the
        /// counter at or above the threshold.
        /// </summary>
        private ConsoleAchievementTracker _achievementTracker;

        /// <summary>
        /// Position of this achievement's counter in _consoleAchievement.Achievements. Every read
        /// and write of progress goes through this index.
        /// </summary>
        private int _achievementIndex;
        private AchievementData.AchievementType _achievementType;
        private AchievementData.AchievementSpanTime _achievementSpanTime;
        private AchievementData.PlayGameCondition.MustWin _achievementMustWin;

        /// <summary>
        /// Only the PlayAGame case in the constructor sets these three flags. OnGameOver checks
        /// them in order: complete win first, then mercy.
        /// </summary>
        private bool _mustBeCompleteWin = false;
        private bool _mustBeMercy = false;
        /// <summary>
        /// When set, StrikeOutsThrown counts a half inning whose third strikeout is reached,
        /// instead of counting single strikeouts.
        /// </summary>
        private bool _isStrikeOutSide = false;
        /// <summary>
        /// When set, the count is one player's game total plus season total, checked through
        /// OnUpdatePlayerStat, instead of a team-wide running counter.
        /// </summary>
        private bool _isSamePlayer = false;
        private bool _mustBePitcher = false;
        private bool _isBackToBack = false;

        /// <summary>
        /// Stays true while the batter in _lastPlayerToHitHomeRun is the one who homered. The AtBat
        /// update uses it to decide whether to keep or clear the record.
        /// </summary>
        private bool _lastHitWasHomeRun = false;
        private bool _noStrikeOutsRequired = false;

        /// <summary>
        /// Holds the team batter index (batting-order slot) from GetTeamBatterIndex, not a player
        /// id. -1 means no home run is recorded in this half inning.
        /// </summary>
        private int _lastPlayerToHitHomeRun = -1;
        /// <summary>
        /// Strikeouts by the user's pitchers in the current half inning; OnHalfInningChanged sets
        /// it back to 0.
        /// </summary>
        private int _strikeOutCount = 0;
        /// <summary>
        /// Used by KnockOutStarter: the starter must be removed while _model.Inning is at most this
        /// value minus one.
        /// </summary>
        private int _inningThreshold;
        /// <summary>
        /// Minimum runs each inning must have for ScoreEveryInning.
        /// </summary>
        private int _inningScoreThreshold;
        /// <summary>
        /// ABPitchCount only counts an at bat once the current at bat's pitch count is at or above
        /// this value.
        /// </summary>
        private int _pitchCountThreshold;

        /// <summary>
        /// Last offense event seen while the user bats. OnOut clears it on fly-outs and strikeouts,
        /// and OnHalfInningChanged clears it too, so ABPitchCount only counts at bats that ended in
        /// some other event.
        /// </summary>
        private eOffenseEvent _atBatOffenseEvent;

        /// <summary>
        /// Target value for the counter. FinalScore also compares the team's total runs against
        /// this same number.
        /// </summary>
        private int _achievementThreshold;
        /// <summary>
        /// Counter value captured at construction, only for Season span. ResetIfNeeded restores it
        /// so that season progress rolls back to where it stood before this game.
        /// </summary>
        private int _achievementThresholdBeforeGame;

        /// <summary>
        /// Starts with an empty delegate, so invoking it needs no null check.
        /// </summary>
        public event Action<int>   OnConsoleAchievementReached = delegate { };

        /// <summary>
        /// The general fields are set for every type. The switch then copies only the options that
        /// the given achievement type uses, and the rest keep their field defaults. MustWin
        /// defaults to DoesNotMatter, so only PlayAGame and FinalScore can require a win or a loss.
        /// </summary>
        public BaseConsoleAchievement(ConsoleAchievementTracker achievementTracker, AchievementData.Achievement achievement, int achievementIndex)
        {
            _achievementTracker = achievementTracker;

            _achievementIndex = achievementIndex;
            _achievementType = achievement.Type;
            _achievementThreshold = achievement.Threshold;
            _achievementSpanTime = achievement.SpanTime;
            _inningThreshold = achievement.InningThreshold;
            _strikeOutCount = 0;
            _lastPlayerToHitHomeRun = -1;
            _lastHitWasHomeRun = false;
            _achievementMustWin = AchievementData.PlayGameCondition.MustWin.DoesNotMatter;

            // Reads through _consoleAchievement, which resolves the main user through the global
            // singleton. The session's main user must therefore exist before the achievement is
            // constructed.
            if (_achievementSpanTime == AchievementData.AchievementSpanTime.Season)
            {
                _achievementThresholdBeforeGame = _consoleAchievement.Achievements[_achievementIndex];
            }

            switch(_achievementType)
            {
            case AchievementData.AchievementType.PlayAGame:
                {
                    _achievementMustWin = achievement.GameCondition.WinCondition;
                    _mustBeCompleteWin = achievement.GameCondition.Complete;
                    _mustBeMercy = achievement.GameCondition.Mercy;
                    _noStrikeOutsRequired = achievement.NoStrikeOutsRequired;
                    break;
                }
            case AchievementData.AchievementType.StrikeOutsThrown:
                {
                    _isStrikeOutSide = achievement.StrikeOutSide;
                    _isSamePlayer = achievement.SamePlayer;
                    break;
                }
            case AchievementData.AchievementType.HomeRun:
                {
                    _isBackToBack = achievement.BackToBack;
                    _isSamePlayer = achievement.SamePlayer;
                    _mustBePitcher = achievement.MustBePitcher;
                    break;
                }
            // RBI and StealBase share one option: whether the count must come from a single
            // player.
            case AchievementData.AchievementType.RBI:
            case AchievementData.AchievementType.StealBase:
                {
                    _isSamePlayer = achievement.SamePlayer;
                    break;
                }
            case AchievementData.AchievementType.ABPitchCount:
                {
                    _pitchCountThreshold = achievement.PitchCountThreshold;
                    // Starts each ABPitchCount achievement with no recorded event, so an AtBat
                    // update before any OnOffenseEvent does not count.
                    _atBatOffenseEvent = eOffenseEvent.None;
                    break;
                }
            case AchievementData.AchievementType.ScoreEveryInning:
                {
                    _inningScoreThreshold = achievement.InningScoreThreshold;
                    break;
                }
            case AchievementData.AchievementType.FinalScore:
                {
                    _achievementMustWin = achievement.GameCondition.WinCondition;
                    break;
                }
            }
        }

        /// <summary>
        /// Subclasses may override it. The base class returns true for every instance.
        /// </summary>
        public virtual bool XboLegacyAchievement { get { return true; } }

        public int AchievementIndex { get { return _achievementIndex; } }

        /// <summary>
        /// These properties look up the singletons on every access instead of caching them, so they
        /// always reflect the current game setup and session.
        /// </summary>
        private BallGameModel       _model              { get { return ManagerSingleton<BallGameModel>.Instance; } }
        private GameSetup           _gameSetup          { get { return ManagerSingleton<GlobalData>.Instance.GameSetup; } }
        private User                _mainUser           { get { return ManagerSingleton<GlobalData>.Instance.Session.MainUser; } }
        /// <summary>
        /// The user's side is Home only when the main user is the home user of the current setup.
        /// Every other case, including a user on neither side, resolves to Away.
        /// </summary>
        private TeamSide            _teamSide           { get { return _mainUser == ManagerSingleton<GlobalData>.Instance.GameSetup.GetUser(TeamSide.Home) ? TeamSide.Home : TeamSide.Away; } }
        private TeamSide            _opposingTeamSide   { get { return _teamSide == TeamSide.Home ? TeamSide.Away : TeamSide.Home; } }
        /// <summary>
        /// Counter storage shared with everything else that reads the user's ConsoleAchievement.
        /// Writes here change persisted progress.
        /// </summary>
        private ConsoleAchievement  _consoleAchievement { get { return _mainUser.GameProgress.ConsoleAchievement; } }

        /// <summary>
        /// Reached means counter &gt;= threshold. For example, with threshold 10, a counter of 10
        /// or 12 counts as reached and 9 does not. Almost every handler is skipped once this is
        /// true, so a reached achievement stops changing.
        /// </summary>
        private bool IsAchievementReached()
        {
            return _consoleAchievement.Achievements[_achievementIndex] >= _achievementThreshold;
        }

        /// <summary>
        /// Zeroes progress only for Inning and Game spans. Season and FullGame counters are left
        /// alone, and so is any counter that has already reached the threshold.
        /// </summary>
        private void ResetIfInningOrGameLengthAchievement()
        {
            if (!IsAchievementReached())
            {
                if (_achievementSpanTime == AchievementData.AchievementSpanTime.Inning || _achievementSpanTime == AchievementData.AchievementSpanTime.Game)
                {
                    _consoleAchievement.Achievements[_achievementIndex] = 0;
                }
            }
        }

        /// <summary>
        /// Season progress is restored to the pre-game snapshot instead of zeroed. For example,
        /// with a snapshot of 40 and a counter that climbed to 43 in this game, it goes back to 40.
        /// Other spans fall through to the inning/game reset.
        /// </summary>
        public void ResetIfNeeded()
        {
            if (!IsAchievementReached())
            {
                if (_achievementSpanTime == AchievementData.AchievementSpanTime.Season)
                {
                    _consoleAchievement.Achievements[_achievementIndex] = _achievementThresholdBeforeGame;
                }
                else
                {
                    ResetIfInningOrGameLengthAchievement();
                }
            }
        }

        /// <summary>
        /// FullGame achievements only report when the caller passes isEndOfGameCheck, which only
        /// the FullGame branch of OnGameOver does. Every other span reports as soon as the counter
        /// reaches the threshold.
        /// </summary>
        private void UnlockAchievementIfReached(bool isEndOfGameCheck = false)
        {
            if (_achievementSpanTime == AchievementData.AchievementSpanTime.FullGame)
            {
                if (isEndOfGameCheck)
                {
                    if (IsAchievementReached())
                    {
                        _achievementTracker.ConsoleAchievementReached(this);
                    }
                }
            }
            else if (IsAchievementReached())
            {
                _achievementTracker.ConsoleAchievementReached(this);
            }
        }

        /// <summary>
        /// Handles batting-side achievements and only counts events while the user's team is on
        /// offense. Each type listens for a specific CumulativeStats value, so other stats passed
        /// in for that type are ignored.
        /// </summary>
        public void OnBattingStatUpdate(LineupCard.BatterEntry batterEntry, BattingResults.CumulativeStats stat, int qty)
        {
            if (!IsAchievementReached())
            {
                if (_achievementType == AchievementData.AchievementType.RBI)
                {
                    if (_model.GetOffenseSide() == _teamSide)
                    {
                        if (stat == BattingResults.CumulativeStats.RunBattedIn)
                        {
                            if (_isSamePlayer == false)
                            {
                                // RBIs add qty, so a play that drives in two runs adds 2. Stolen
                                // bases below add 1 regardless of qty.
                                _consoleAchievement.Achievements[_achievementIndex] += qty;
                                UnlockAchievementIfReached();
                            }
                            else
                            {
                                // In same-player mode the team counter is not incremented.
                                // OnUpdatePlayerStat instead sets it straight to the threshold
                                // once this batter's combined total qualifies.
                                OnUpdatePlayerStat(PlayerStats.eStats.RunsBattedIn, _model.GetOffenseSide(), batterEntry.PlayerData.Team, batterEntry.PlayerData.Id, qty);
                            }
                        }
                    }
                }
                else if (_achievementType == AchievementData.AchievementType.StealBase)
                {
                    if (_model.GetOffenseSide() == _teamSide)
                    {
                        if (stat == BattingResults.CumulativeStats.StolenBase)
                        {
                            if (_isSamePlayer == false)
                            {
                                _consoleAchievement.Achievements[_achievementIndex] += 1;
                                UnlockAchievementIfReached();
                            }
                            else
                            {
                                OnUpdatePlayerStat(PlayerStats.eStats.StolenBases, _model.GetOffenseSide(), batterEntry.PlayerData.Team, batterEntry.PlayerData.Id, qty);
                            }
                        }
                    }
                }
                else if (_achievementType == AchievementData.AchievementType.HomeRun)
                {
                    if (_model.GetOffenseSide() == _teamSide)
                    {
                        if (stat == BattingResults.CumulativeStats.Homerun)
                        {
                            // Back-to-back mode records the slot of the first homer and then waits
                            // for a homer from the following slot. A homer from any other slot
                            // leaves the recorded slot unchanged.
                            if (_isBackToBack)
                            {
                                int teamBatterIndex = _model.GetTeamBatterIndex(_teamSide);
                                if (_lastPlayerToHitHomeRun == -1)
                                {
                                    _lastPlayerToHitHomeRun = (int)teamBatterIndex;
                                    _lastHitWasHomeRun = true;
                                }
                                else
                                {
                                    // Back-to-back means the next slot in the batting order homers
                                    // after the recorded one. Example: a home run from slot 3 is
                                    // recorded, so only a home run from slot 4 counts. After slot
                                    // 9 (index 8) the next index is 0. A match sets the counter
                                    // straight to the threshold, so one back-to-back pair
                                    // completes the achievement.
                                    if (teamBatterIndex == (_lastPlayerToHitHomeRun + 1) % 9)
                                    {
                                        // Get all the achievement
                                        _consoleAchievement.Achievements[_achievementIndex] = _achievementThreshold;
                                        UnlockAchievementIfReached();
                                    }
                                }
                            }
                            else
                            {
                                // Counts only home runs hit by the player who is currently
                                // pitching for the user's team. If no current pitcher is
                                // available, nothing is counted.
                                if (_mustBePitcher)
                                {
                                    PlayerData pitcherData = _gameSetup.GetLineupCard(_teamSide).GetCurrentPitcherData();
                                    if (pitcherData != null)
                                    {
                                        if (pitcherData.Id == batterEntry.PlayerData.Id)
                                        {
                                            _consoleAchievement.Achievements[_achievementIndex] += 1;
                                            UnlockAchievementIfReached();
                                        }
                                    }
                                }
                                else
                                {
                                    if (_isSamePlayer == false)
                                    {
                                        _consoleAchievement.Achievements[_achievementIndex] += 1;
                                        UnlockAchievementIfReached();
                                    }
                                    else
                                    {
                                        OnUpdatePlayerStat(PlayerStats.eStats.HomeRuns, _model.GetOffenseSide(), batterEntry.PlayerData.Team, batterEntry.PlayerData.Id, qty);
                                    }
                                }
                            }
                        }
                        else if (stat == BattingResults.CumulativeStats.AtBat)
                        {
                            // Runs on each AtBat update. It keeps the record only while the
                            // current batter is the recorded homer hitter and that hit was a home
                            // run. The next batter's at bat therefore clears it, unless that
                            // batter's Homerun update arrives first.
                            if (_isBackToBack)
                            {
                                int teamBatterIndex = _model.GetTeamBatterIndex(_teamSide);
                                if (teamBatterIndex != _lastPlayerToHitHomeRun || _lastHitWasHomeRun == false)
                                {
                                    _lastHitWasHomeRun = false;
                                    _lastPlayerToHitHomeRun = -1;
                                }
                            }
                        }
                    }
                }
                else if (_achievementType == AchievementData.AchievementType.ABPitchCount)
                {
                    // A long at bat counts when the pitch count is at or above the threshold and
                    // the plate appearance ends in a walk, a hit by pitch, or an at bat with a
                    // recorded offense event. For example, with threshold 8, a walk on the 9th
                    // pitch counts and a walk on the 5th does not.
                    if (_model.GetOffenseSide() == _teamSide)
                    {
                        if (_model.CurrentAtBat.PitchCount >= _pitchCountThreshold)
                        {
                            if (stat == BattingResults.CumulativeStats.AtBat)
                            {
                                if (_atBatOffenseEvent != eOffenseEvent.None)
                                {
                                    _consoleAchievement.Achievements[_achievementIndex] += 1;
                                    UnlockAchievementIfReached();
                                }
                            }
                            else if (stat == BattingResults.CumulativeStats.HitByPitch ||
                                stat == BattingResults.CumulativeStats.Walk)
                            {
                                _consoleAchievement.Achievements[_achievementIndex] += 1;
                                UnlockAchievementIfReached();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the player's game record, the current event's qty and the player's season record
        /// for the current franchise season. For example, 2 home runs this game, qty 1 and 27
        /// earlier in the season gives 30, which meets a threshold of 30.
        /// </summary>
        private void OnUpdatePlayerStat(PlayerStats.eStats statType, TeamSide teamSide, eTeam playerTeam, int playerId, int qty)
        {
            eTeam team = ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeam(teamSide);
            // For an all-star team, the season stats are looked up under the player's own team,
            // since the all-star team is not where the season record is kept.
            if(team.IsAllStar())
            {
                team = playerTeam;
            }

            PlayerStats playerGameStats = ManagerSingleton<GlobalData>.Instance.GameSetup.GetPlayerStatRecord(teamSide, playerId);
            PlayerStats playerStats = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.GetTeamPlayerStatsForTeam(team).GetPlayerStatsRecord(playerId);

            // Stat types not listed in the switch leave stat at 0, so they can only qualify if the
            // threshold is 0 or lower.
            int stat = 0;
            switch(statType)
            {
            case PlayerStats.eStats.HomeRuns:
                stat = playerGameStats.GetStat(PlayerStats.eStats.HomeRuns, PlayerStats.eStatUpdateMode.eNormal) + qty + playerStats.GetStat(PlayerStats.eStats.HomeRuns, PlayerStats.eStatUpdateMode.eNormal);
                break;
            case PlayerStats.eStats.RunsBattedIn:
                stat = playerGameStats.GetStat(PlayerStats.eStats.RunsBattedIn, PlayerStats.eStatUpdateMode.eNormal) + qty + playerStats.GetStat(PlayerStats.eStats.RunsBattedIn, PlayerStats.eStatUpdateMode.eNormal);
                break;
            case PlayerStats.eStats.StolenBases:
                stat = playerGameStats.GetStat(PlayerStats.eStats.StolenBases, PlayerStats.eStatUpdateMode.eNormal) + qty + playerStats.GetStat(PlayerStats.eStats.StolenBases, PlayerStats.eStatUpdateMode.eNormal);
                break;
            case PlayerStats.eStats.StrikeOutsThrown:
                stat = playerGameStats.GetStat(PlayerStats.eStats.StrikeOutsThrown, PlayerStats.eStatUpdateMode.eNormal) + qty + playerStats.GetStat(PlayerStats.eStats.StrikeOutsThrown, PlayerStats.eStatUpdateMode.eNormal);
                break;
            }

            // Qualifying sets the counter to exactly the threshold, which marks it reached in one
            // step. Below the threshold the counter is not touched, so progress is only visible
            // through the player records.
            if(stat >= _achievementThreshold)
            {
                _consoleAchievement.Achievements[_achievementIndex] = _achievementThreshold;
                UnlockAchievementIfReached();
            }       
        }

        /// <summary>
        /// Handles pitching-side achievements and counts only while the user's team is on defense,
        /// that is, for the user's own pitchers.
        /// </summary>
        public void OnPitchingStatUpdate(LineupCard.PitcherEntry pitcherEntry, PitchingResults.CumulativeStats stat)
        {
            if (!IsAchievementReached())
            {
                if (_achievementType == AchievementData.AchievementType.HitByPitch)
                {
                    if (_model.GetDefenseSide() == _teamSide)
                    {
                        if (stat == PitchingResults.CumulativeStats.HitByPitch)
                        {
                            _consoleAchievement.Achievements[_achievementIndex] += 1;
                            UnlockAchievementIfReached();
                        }
                    }
                }
                else if (_achievementType == AchievementData.AchievementType.StrikeOutsThrown)
                {
                    if (_model.GetDefenseSide() == _teamSide)
                    {
                        if (stat == PitchingResults.CumulativeStats.StrikeOut)
                        {
                            // Uses == 3, so only the third strikeout of a half inning adds one. A
                            // fourth strikeout in the same half inning adds nothing, and
                            // OnHalfInningChanged resets the count.
                            if (_isStrikeOutSide)
                            {
                                _strikeOutCount++;
                                if (_strikeOutCount == 3)
                                {
                                    _consoleAchievement.Achievements[_achievementIndex] += 1;
                                    UnlockAchievementIfReached();
                                }
                            }
                            else
                            {
                                if (_isSamePlayer == false)
                                {
                                    _consoleAchievement.Achievements[_achievementIndex] += 1;
                                    UnlockAchievementIfReached();
                                }
                                else
                                {
                                    // Passes qty 1 because one strikeout is being reported.
                                    OnUpdatePlayerStat(PlayerStats.eStats.StrikeOutsThrown, _model.GetDefenseSide(), pitcherEntry.PlayerData.Team, pitcherEntry.PlayerData.Id, 1);
                                }
                            }
                        }
                    }
                }
            }         
        }

        /// <summary>
        /// Grand slams use runnersOnBase from the event. ABPitchCount only records the event here,
        /// and OnBattingStatUpdate uses it later.
        /// </summary>
        public void OnOffenseEvent(eOffenseEvent offenseEvent, uint runnersOnBase)
        {
            if (!IsAchievementReached())
            {
                if (_achievementType == AchievementData.AchievementType.GrandSlam)
                {
                    if (offenseEvent == eOffenseEvent.HomeRun)
                    {
                        if (_model.GetOffenseSide() == _teamSide)
                        {
                            // Three or more runners on base at the moment of a home run counts as
                            // one grand slam.
                            if (runnersOnBase >= 3)
                            {
                                _consoleAchievement.Achievements[_achievementIndex]++;
                                UnlockAchievementIfReached();
                            }
                        }
                    }
                }
                else if (_achievementType == AchievementData.AchievementType.ABPitchCount)
                {
                    if (_model.GetOffenseSide() == _teamSide)
                    {
                        _atBatOffenseEvent = offenseEvent;
                    }
                }
            }
        }

        /// <summary>
        /// The win condition gates everything in this method, including streak resets. With
        /// MustWin.Yes, a loss skips the whole block and leaves the counter unchanged.
        /// </summary>
        public void OnGameOver(TeamSide winningTeamSide)
        {
            if (!IsAchievementReached())
            {
                if (_achievementMustWin == AchievementData.PlayGameCondition.MustWin.DoesNotMatter ||
                    (_achievementMustWin == AchievementData.PlayGameCondition.MustWin.Yes && winningTeamSide == _teamSide) ||
                    (_achievementMustWin == AchievementData.PlayGameCondition.MustWin.No && winningTeamSide != _teamSide))
                {
                    // FullGame achievements are evaluated only here. They report with
                    // isEndOfGameCheck set, so this is the point where their threshold can fire.
                    if (_achievementSpanTime == AchievementData.AchievementSpanTime.FullGame)
                    {
                        if (_achievementType == AchievementData.AchievementType.PlayAGame)
                        {
                            // Scans every player record of the user's team. Any nonzero strikeout
                            // total ends the scan and blocks the increment.
                            if (_noStrikeOutsRequired)
                            {
                                TeamPlayerStats teamStats = ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeamPlayerStats(_teamSide);
                                bool hasBatterStruckOut = false;
                                for(int statIndex = teamStats.PlayerStatRecords.Length, i = 0; i < statIndex; i++)
                                {
                                    if(teamStats.PlayerStatRecords[i].GetTotalStat(PlayerStats.eStats.StrikeOuts) != 0)
                                    {
                                        hasBatterStruckOut = true;
                                        break;
                                    }
                                }

                                if(!hasBatterStruckOut)
                                {
                                    // The game qualifies when it ended by mercy rule, or ended
                                    // normally with _model.Inning at 8 or more.
                                    if ( _model.GameOverType == BallGameModel.eGameOverType.MercyEnding || (_model.GameOverType == BallGameModel.eGameOverType.NormalEnding && _model.Inning >= 8) )
                                    {
                                        _consoleAchievement.Achievements[_achievementIndex]++;
                                        UnlockAchievementIfReached(true);
                                    }
                                }
                            }
                            else
                            {
                                // For FullGame PlayAGame without the strikeout rule, nothing
                                // increments here. It only reports if earlier events already
                                // brought the counter to the threshold.
                                UnlockAchievementIfReached(true);
                            }
                        }
                        else if(_achievementType == AchievementData.AchievementType.ScoreEveryInning)
                        {
                            // Starts from 0 on every call, so the result depends only on this
                            // game's inning-by-inning runs.
                            _consoleAchievement.Achievements[_achievementIndex] = 0;
                            if (_model.GameOverType != BallGameModel.eGameOverType.ForfeitEnding)
                            {
                                List<int> teamScore = ManagerSingleton<BallGameModel>.Instance.Score.GetDetailedTeamRuns(_teamSide);
                                // Inning + 1 >= 9 holds exactly when _model.Inning is 8 or more.
                                // Shorter games keep the counter at 0 and do not report.
                                if ((_model.Inning + 1) >= 9)
                                {
                                    bool completed = true;
                                    // Every entry in the team's per-inning runs must meet the
                                    // minimum. For example, with a minimum of 1, runs of [1, 0, 2,
                                    // ...] fail at the second entry. An empty list leaves
                                    // completed true.
                                    for (int i = 0; i < teamScore.Count; ++i)
                                    {
                                        if (teamScore[i] < _inningScoreThreshold)
                                        {
                                            completed = false;
                                            break;
                                        }
                                    }
                                    if (completed)
                                    {
                                        _consoleAchievement.Achievements[_achievementIndex] = _achievementThreshold;
                                    }
                                    UnlockAchievementIfReached(true);
                                }
                            }
                        }
                        else if(_achievementType == AchievementData.AchievementType.FinalScore)
                        {
                            // Total runs are compared against the achievement threshold itself.
                            // For example, with threshold 10, scoring 10 or more sets the counter
                            // to 10 and reports.
                            if(ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(_teamSide) >= _achievementThreshold)
                            {
                                _consoleAchievement.Achievements[_achievementIndex] = _achievementThreshold;
                                UnlockAchievementIfReached(true);
                            }
                        }
                        else
                        {
                            UnlockAchievementIfReached(true);
                        }
                    }
                    else
                    {
                        if(_achievementType == AchievementData.AchievementType.PlayAGame)
                        {
                            // A complete win needs a normal ending, a 9-inning game setup and
                            // exactly one pitcher used by the user's team.
                            if (_mustBeCompleteWin)
                            {
                                if (_model.GameOverType == BallGameModel.eGameOverType.NormalEnding && 
                                    _gameSetup.NbInnings == 9 && 
                                    _gameSetup.GetLineupCard(_teamSide).UsedPitchers.Count == 1)
                                {
                                    _consoleAchievement.Achievements[_achievementIndex] += 1;
                                    UnlockAchievementIfReached();
                                }
                            }
                            else if (_mustBeMercy)
                            {
                                if (_model.GameOverType == BallGameModel.eGameOverType.MercyEnding)
                                {
                                    _consoleAchievement.Achievements[_achievementIndex] += 1;
                                    UnlockAchievementIfReached();
                                }
                            }
                            else if( _noStrikeOutsRequired == false )
                            {
                                _consoleAchievement.Achievements[_achievementIndex] += 1;
                                UnlockAchievementIfReached();
                            }
                        }
                        else if (_achievementType == AchievementData.AchievementType.WinAllStarGame)
                        {
                            // Counts a win only when the user's winning side is an all-star team.
                            if (winningTeamSide == _teamSide && _gameSetup.GetTeam(winningTeamSide).IsAllStar() )
                            {
                                _consoleAchievement.Achievements[_achievementIndex] += 1;
                                UnlockAchievementIfReached();
                            }
                        }
                        else if (_achievementType == AchievementData.AchievementType.WalkOffHomeRun)
                        {
                            // Only the home side can win a game on a walk-off. The ball from the
                            // final play must also be a home run.
                            if (winningTeamSide == _teamSide && _teamSide == TeamSide.Home && _model.GameOverType == BallGameModel.eGameOverType.NormalEnding)
                            {
                                if (_model.IsBallHomeRun)
                                {
                                    _consoleAchievement.Achievements[_achievementIndex] += 1;
                                    UnlockAchievementIfReached();
                                }
                            }
                        }
                        else if (_achievementType == AchievementData.AchievementType.PlayInAllStadiums)
                        {
                            // The counter is used as a bit mask. Each home stadium sets bit
                            // (Stadium & 31), so stadium 5 sets the value 32. Repeat visits to a
                            // stadium change nothing, and reaching still compares the mask's
                            // integer value against the threshold.
                            _consoleAchievement.Achievements[_achievementIndex] |= 1 << ((int)ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(_gameSetup.GetTeam(TeamSide.Home)).Stadium & 31);
                            UnlockAchievementIfReached();
                        }
                        else if (_achievementType == AchievementData.AchievementType.SavesInARow)
                        {
                            // Consecutive-game streak: a win with a save pitcher adds one. A win
                            // without a save, or a loss, sets the streak back to 0.
                            if (winningTeamSide == _teamSide)
                            {
                                if (_model.SavePitcherId != -1)
                                {
                                    _consoleAchievement.Achievements[_achievementIndex] += 1;
                                    UnlockAchievementIfReached();
                                }
                                else
                                {
                                   _consoleAchievement.Achievements[_achievementIndex] = 0;
                                }
                            }
                            else
                            {
                                _consoleAchievement.Achievements[_achievementIndex] = 0;
                            }
                        }
                        else if (_achievementType == AchievementData.AchievementType.WinsInARow)
                        {
                            if (winningTeamSide == _teamSide)
                            {
                                if (_model.WinPitcherId != -1)
                                {
                                    LineupCard lineupCard = _gameSetup.GetLineupCard(_teamSide);
                                    // The win must go to the first pitcher in the user's
                                    // UsedPitchers list, so relief wins and losses break the
                                    // streak.
                                    if (_model.WinPitcherId == lineupCard.UsedPitchers[0].PlayerData.Id)
                                    {
                                        _consoleAchievement.Achievements[_achievementIndex] += 1;
                                        UnlockAchievementIfReached();
                                    }
                                    else
                                    {
                                        _consoleAchievement.Achievements[_achievementIndex] = 0;
                                    }
                                }
                                else
                                {
                                    _consoleAchievement.Achievements[_achievementIndex] = 0;
                                }
                            }
                            else
                            {
                                _consoleAchievement.Achievements[_achievementIndex] = 0;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs at the outro and only does postseason work once the user's World Series is
        /// complete. It always finishes by zeroing unreached Inning and Game span counters.
        /// </summary>
        public void OnOutroStarted()
        {
            if (!IsAchievementReached())
            {
                PostseasonSeries userSeries = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.Postseason.GetUserSeries();
                // Both the series level and completion are checked, so earlier rounds and
                // unfinished series fall through to the resets.
                if (userSeries.Level == ePostseasonLevel.WorldSeries && userSeries.IsComplete)
                {
                    if(_achievementType == AchievementData.AchievementType.WinWorldSeries)
                    {
                        if( userSeries.Winner == _gameSetup.GetTeam(_teamSide) )
                        {
                            // Any simulated game in the series blocks the achievement, even if the
                            // user's team won.
                            bool isWorldSeriesSimmed = false;

                            GameResult[] results = userSeries.GameResults;
                            for (int i = 0; i < results.Length; ++i)
                            {
                                if(results[i].WasGameSimmed)
                                {
                                    isWorldSeriesSimmed = true;
                                    break;
                                }
                            }

                            if (!isWorldSeriesSimmed)
                            {
                                _consoleAchievement.Achievements[_achievementIndex] += 1;
                                UnlockAchievementIfReached();
                            }
                        }
                    }
                    else if(_achievementType == AchievementData.AchievementType.SweepPostSeason)
                    {
                        // Collects every postseason series the user's team played. The sweep needs
                        // wins to equal games played in each one. If the list is empty, allWins
                        // stays true and the achievement is credited.
                        List<PostseasonSeries> seriesList = new List<PostseasonSeries>();
                        eTeam returnTeam = _gameSetup.GetTeam(_teamSide);
                        bool allWins = true;

                        userSeries.GetAllTeamSeries(returnTeam, seriesList);
                        for (int i = 0; i < seriesList.Count; i++)
                        {
                            PostseasonSeries series = seriesList[i];
                            if(series.GetWins(returnTeam) != series.GamesPlayed)
                            {
                                allWins = false;
                                break;
                            }
                        }

                        if(allWins)
                        {
                            _consoleAchievement.Achievements[_achievementIndex] += 1;
                            UnlockAchievementIfReached();
                        }
                    }

                    // After a completed World Series, unreached Season counters start again from
                    // 0.
                    if (!IsAchievementReached())
                    {
                        if(_achievementSpanTime == AchievementData.AchievementSpanTime.Season)
                        {
                            _consoleAchievement.Achievements[_achievementIndex] = 0;
                        }
                    }
                }

                ResetIfInningOrGameLengthAchievement();
            }
        }

        /// <summary>
        /// Clears all per-half-inning tracking: strikeout count, back-to-back record and last
        /// offense event. The Inning-span counter is also zeroed. None of this runs once the
        /// achievement is reached.
        /// </summary>
        public void OnHalfInningChanged()
        {
            if (!IsAchievementReached())
            {
                if (_achievementSpanTime == AchievementData.AchievementSpanTime.Inning)
                {
                    _consoleAchievement.Achievements[_achievementIndex] = 0;
                }
                _strikeOutCount = 0;
                _lastPlayerToHitHomeRun = -1;
                _lastHitWasHomeRun = false;
                _atBatOffenseEvent = eOffenseEvent.None;
            }
        }

        /// <summary>
        /// forcedSub is not consulted. The check looks at the opponent's lineup card.
        /// </summary>
        public void OnPitcherSub(bool forcedSub)
        {
            if (!IsAchievementReached())
            {
                if (_achievementType == AchievementData.AchievementType.KnockOutStarter)
                {
                    LineupCard lineup = _gameSetup.GetLineupCard(_teamSide.OtherSide());
                    // Exactly two pitchers used means this is the first substitution, so only the
                    // starter's removal counts and later changes do not.
                    bool bStarterRemoved = lineup.UsedPitchers.Count == 2;

                    // For example, with _inningThreshold 5, the removal counts while _model.Inning
                    // is 0 to 4.
                    if (bStarterRemoved == true && _model.Inning <= (_inningThreshold - 1))
                    {
                        _consoleAchievement.Achievements[_achievementIndex]++;
                        UnlockAchievementIfReached();
                    }
                }
            }
        }

        /// <summary>
        /// Takes no action, so no achievement progress depends on catches.
        /// </summary>
        public void OnBallCaught(Fielder receiver)
        {
        }

        /// <summary>
        /// Runs even after the achievement is reached, and only affects ABPitchCount. Fly-outs and
        /// strikeouts erase the recorded event, so those at bats do not count.
        /// </summary>
        public void OnOut( Runner runner, eOutType outType, int playOutCount )
        {
            if (_achievementType == AchievementData.AchievementType.ABPitchCount)
            {
                if (_model.GetOffenseSide() == _teamSide)
                {
                    if (outType == eOutType.FlyOut || outType == eOutType.StrikeOut)
                    {
                        _atBatOffenseEvent = eOffenseEvent.None;
                    }
                }
            }
        }

        /// <summary>
        /// Takes no action on its own; season progress is handled in OnOutroStarted and
        /// ResetIfNeeded.
        /// </summary>
        public void OnSeasonAchievementReached()
        {

        }

        /// <summary>
        /// Takes no action, so hit types do not feed any achievement here.
        /// </summary>
        public void OnBallHit(eHitType HitType)
        {
        }

        /// <summary>
        /// Takes no action; runs reach achievements through RBI stat updates and final scores
        /// instead.
        /// </summary>
        public void OnRunScored()
        {

        }

        /// <summary>
        /// Takes no action, so throws do not affect any achievement progress.
        /// </summary>
        public void OnBallThrownAttempt(Fielder thrower, Fielder receiver, eThrowType throwType, float catchTime)
        {
        }
    }
}
