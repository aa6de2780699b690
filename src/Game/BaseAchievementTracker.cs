/*
 * Base for achievement trackers that listen to game-model and main-user lineup events through
 * empty virtual handlers that subclasses override. The constructor subscribes fourteen handlers
 * and Dispose removes the same fourteen, so a tracker that is never disposed stays referenced by
 * the model's events and keeps being called. Helper properties resolve the model, the main user,
 * the main user's side and the opposing lineup card, and all of them are recomputed on every
 * access.
 */
using System;

namespace Game
{
    ///<summary>Don't use this class as a base for AchievementTrackers, use DefensiveAchievementTracker or BaserunningAchievementTracker </summary>
    public class BaseAchievementTracker : IDisposable
    {
        public const int kRunnerOnBaseForGrandSlam = 3;

        protected BallGameModel _model { get { return ManagerSingleton<BallGameModel>.Instance; } }
        protected User _mainUser { get { return ManagerSingleton<GlobalData>.Instance.Session.MainUser; } }
        
        //0 = Home; 1 = Away
        protected TeamSide _teamSide
        {
            get 
            {
                User homeUser = ManagerSingleton<GlobalData>.Instance.GameSetup.GetUser(TeamSide.Home);
                // Casting both sides to object forces a reference comparison and bypasses any
                // overloaded ==; whenever the main user is not the home user, including when
                // neither side holds it, the result is Away.
                return (object)homeUser == (object)_mainUser ? TeamSide.Home : TeamSide.Away;
            }
        }
        //0 = Home; 1 = Away
        protected TeamSide _opposingTeamSide
        {
            get { return _teamSide == TeamSide.Home ? TeamSide.Away : TeamSide.Home ; }
        }

        protected LineupCard _opposingTeamLineupCard
		{
            // Picks the card opposite the main user's side; for example, a main user at home gives
            // AwayLineupCard.
            get { return _opposingTeamSide == TeamSide.Home ? _model.HomeLineupCard : _model.AwayLineupCard; }
		}

        public BaseAchievementTracker()
        {
            // The two stat events are attached to the main user's card as fetched now; Dispose
            // detaches from whatever MainUserLineupCard returns at that time, so that card must
            // not change in between.
            _model.MainUserLineupCard.OnBattingStatUpdate += OnBattingStatUpdate;
            _model.MainUserLineupCard.OnPitchingStatUpdate += OnPitchingStatUpdate;
            _model.OnOffenseEvent += OnOffenseEvent;
            _model.OnRunScored += OnRunScored;
            _model.OnGameOver += OnGameOverPatch;
            _model.OnHalfInningOver += OnHalfInningOver;
            _model.OnHalfInningChanged += OnHalfInningChanged;
            _model.OnBallCaught += OnBallCaught;
            _model.OnOut += OnOut;
            _model.OnRestoreInProgressGame += OnRestoreInProgressGame;
            _model.OnBallHit += OnBallHit;
            _model.OnBallThrownAttempt += OnBallThrownAttempt;
            _model.OnOutroStarted += OnOutroStarted;
            _model.OnPitcherSubstitution += OnPitcherSub;
        }

        /// <summary>
        /// An override that skips base.Dispose leaves all fourteen subscriptions in place.
        /// </summary>
        public virtual void Dispose()
        {
            _model.MainUserLineupCard.OnBattingStatUpdate -= OnBattingStatUpdate;
            _model.MainUserLineupCard.OnPitchingStatUpdate -= OnPitchingStatUpdate;
            _model.OnOffenseEvent -= OnOffenseEvent;
            _model.OnRunScored -= OnRunScored;
            _model.OnGameOver -= OnGameOverPatch;
            _model.OnHalfInningOver -= OnHalfInningOver;
            _model.OnHalfInningChanged -= OnHalfInningChanged;
            _model.OnBallCaught -= OnBallCaught;
            _model.OnOut -= OnOut;
            _model.OnRestoreInProgressGame -= OnRestoreInProgressGame;
            _model.OnBallHit -= OnBallHit;
            _model.OnBallThrownAttempt -= OnBallThrownAttempt;
            _model.OnOutroStarted -= OnOutroStarted;
            _model.OnPitcherSubstitution -= OnPitcherSub;
        }
        protected virtual void OnOffenseEvent(eOffenseEvent offenseEvent, Runner runner, uint runnersOnBase) { }
        /// <summary>
        /// Adapts the model's two-argument game-over event to the one-argument virtual, dropping
        /// the forfeit type.
        /// </summary>
        private void OnGameOverPatch(TeamSide teamSide, BallGameModel.eForfeitType forfeitType)
        {
            OnGameOver(teamSide);
        }
        protected virtual void OnGameOver(TeamSide teamSide) { }
        protected virtual void OnHalfInningOver() { }
        protected virtual void OnHalfInningChanged() { }
        protected virtual void OnBattingStatUpdate(LineupCard.BatterEntry batterEntry, BattingResults.CumulativeStats stat, int qty) { }
        protected virtual void OnPitchingStatUpdate(LineupCard.PitcherEntry pitcherEntry, PitchingResults.CumulativeStats stat, int qty) { }
        protected virtual void OnRunScored(int qty) { }
        protected virtual void OnBallHit(eHitType hitType, eDefensePosition bestCatcher) { }
        protected virtual void OnOut(Runner runner, eOutType outType, int playOutCount) { }
        /// <summary>
        /// Not subscribed in the constructor, so it runs only when something calls it directly.
        /// </summary>
        protected virtual void OnSeasonAchievementReached(eTeam team) { }
        protected virtual void OnRestoreInProgressGame() { }
        protected virtual void OnBallThrownAttempt(Fielder thrower, Fielder receiver, eThrowType throwType, float catchTime) { }
        protected virtual void OnBallCaught(Fielder receiver) { }
        protected virtual void OnOutroStarted() { }
        protected virtual void OnPitcherSub(bool forcedSub) { }
    }
}
