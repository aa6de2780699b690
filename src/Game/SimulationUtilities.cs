/*
 * Forces the outcome of the user's next regular-season or postseason games from debug menu
 * entries, without playing them. Each simulate method reads the next game from the current
 * franchise season or the active postseason held by GlobalData. It applies a fixed score in the
 * chosen direction, then starts that season's SimToNextGame coroutine on SimulationDataManager.
 * The menu entries loop over these methods and end with OnSimulationFinished, which invalidates
 * the in-progress game, saves progress and calls the redraw action given to the constructor.
 */
using System.Collections.Generic;

namespace Game
{
    public class SimulationUtilities : global::DebuggableComponent 
    {
        /// <summary>
        /// Supplied by the owner and invoked by OnSimulationFinished after every debug menu action,
        /// so the view reflects the forced results.
        /// </summary>
        private System.Action _redrawView;

        public SimulationUtilities(System.Action redrawView)
        {
            _redrawView = redrawView;
        }

        /// <summary>
        /// Count is handled by neither simulate method. In SimPostSeasonMatch it falls into the
        /// same branch as ForceLose, and in SimulateRegularSeasonMatch it takes the else branch.
        /// </summary>
        public enum eSimResult
        {
            ForceWin,
            ForceLose,
            Count
        };

        /// <summary>
        /// Simulates the next user game repeatedly until only gamesToLeaveUnfinished games remain
        /// or, with stopBeforeAllStar, until the next game is the All Star game. The loop relies on
        /// each SimulateRegularSeasonMatch call increasing season.GamesPlayed. For example, with
        /// 162 scheduled games and 1 left unfinished, it stops at GamesPlayed 161.
        /// </summary>
        private void SimAllRegularSeasonMatchesExcept(eSimResult simResult = eSimResult.ForceWin, int gamesToLeaveUnfinished = 0, bool stopBeforeAllStar = false) 
        {
            Season season = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason;
            List<GameSchedule> scheduleList = season.UserSchedule;

            while (scheduleList.Count - gamesToLeaveUnfinished > season.GamesPlayed)
            {
                // GamesPlayed doubles as the index of the next unplayed game in the user's
                // schedule.
                GameSchedule checkSchedule = scheduleList[season.GamesPlayed];
                
                if (checkSchedule.IsAllStarGame && stopBeforeAllStar)
                {
                    // Game is All Star game and we're in stop mode
                    return;
                }
                //Simulate the match, 0 (Finish it) games to leave unfinished
                SimulateRegularSeasonMatch(simResult);         
            }        
        }

        /// <summary>
        /// Applies one forced result to the next game, and does nothing once the schedule minus
        /// gamesToLeaveUnfinished is used up. The score depends on both the user's side and the
        /// requested outcome. Home with ForceWin, or away with ForceLose, gives LWGameScore(2, 1,
        /// true); every other combination gives (1, 2, true).
        /// </summary>
        public void SimulateRegularSeasonMatch(eSimResult simResult = eSimResult.ForceWin, int gamesToLeaveUnfinished = 0)
        {
            Season season = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason;
            List<GameSchedule> scheduleList = season.UserSchedule;
            if (scheduleList.Count - gamesToLeaveUnfinished <= season.GamesPlayed)
            {
                return;
            }
            GameSchedule nextGame = scheduleList[season.GamesPlayed];
            TeamSide userSide = nextGame.GetPlayerSide(season.CurrentUserTeam);
            if ((userSide == TeamSide.Home && simResult == eSimResult.ForceWin)
                || (userSide == TeamSide.Away && simResult == eSimResult.ForceLose))
            {
                LWGameScore loseScore = new LWGameScore(2, 1, true);
                // The same score is applied to the season and to the franchise so the two stay in
                // step.
                season.ApplyUserGameResult(loseScore);
                ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.ApplyUserGameResult(loseScore);
            }
            else
            {

                LWGameScore winScore = new LWGameScore(1, 2, true);
                season.ApplyUserGameResult(winScore);
                ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.ApplyUserGameResult(winScore);
            }
            // The coroutine runs on the SimulationDataManager instance, so this method returns
            // before SimToNextGame finishes.
            ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(season.SimToNextGame());

        }
        /// <summary>
        /// Wins postseason games until IsLastPostSeasonGame reports true, leaving the final World
        /// Series game to be played. It relies on each forced win advancing the user series.
        /// </summary>
        private void WinAllPostSeasonGamesExceptLast()
        {
            while (!IsLastPostSeasonGame())
            {
                SimPostSeasonMatch(eSimResult.ForceWin);
            }
        }

        /// <summary>
        /// True only in the World Series once GamesPlayed reaches WinsNeeded minus one. If
        /// WinsNeeded returned 4, this would be true from GamesPlayed 3 onward.
        /// </summary>
        private bool IsLastPostSeasonGame()
        {
            Postseason postseason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActivePostseason;
            if (postseason.GetUserSeries().Level != ePostseasonLevel.WorldSeries)
            {
                //Not the final series
                return false;
            }

            if (postseason.GetUserSeries().GamesPlayed < (postseason.GetUserSeries().Level.WinsNeeded() - 1))
            {
                //WorldSeries, but the user still require some games
                return false;
            }
            else
            {
                return true;
            }
        }

        public void SimPostSeasonMatch(eSimResult simResult = eSimResult.ForceWin)
        {
            Postseason postseason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActivePostseason;
            PostseasonSeries userSeries = postseason.GetUserSeries();
            // With no user series, or with the user eliminated, isHomeTeam is false. Otherwise the
            // home team is looked up for game index GamesPlayed and compared with the user's team.
            bool isHomeTeam = userSeries != null && !postseason.IsUserEliminated ? userSeries.GetTeam(TeamSide.Home, userSeries.GamesPlayed) == postseason.CurrentUserTeam : false;
            if (simResult == eSimResult.ForceWin)
            {
                // The forced win and the forced loss mirror each other: the side flag is negated
                // and the two score arguments are swapped.
                postseason.ApplyUserGameResult(new GameResult(isHomeTeam, 1, 0, true));
            }
            else
            {
                postseason.ApplyUserGameResult(new GameResult(!isHomeTeam, 0, 1, true));
            }
            ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(postseason.SimToNextGame());
        }

        /// <summary>
        /// Called at the end of each debug action, after the simulation coroutines are started. It
        /// clears the active in-progress game, persists progress and refreshes the view.
        /// </summary>
        public void OnSimulationFinished()
        {
            ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveGameInProgress.IsDataValid = false;
            ManagerSingleton<GlobalData>.Instance.Session.MainUser.SaveGameProgressData();
            _redrawView();
        }

        //=====================================================================
        // DEBUG MENU
        //=====================================================================

        /////////////////////////////////////////////////
        //General
        /////////////////////////////////////////////////
        [GameFramework.debug.DebugMenuInvoke("Win All Except World Series")]
        private void WinAllExceptWorldSeries()
        {
            // Regular-season games are forced only in Franchise mode; the postseason step runs in
            // every mode.
            if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Franchise)
            {
                SimAllRegularSeasonMatchesExcept();
            }
            WinAllPostSeasonGamesExceptLast();
            OnSimulationFinished();
        }
        [GameFramework.debug.DebugMenuInvoke("Win Next")]
        private void WinNextGame()
        {
            Season season = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason;
            eGameMode gameMode = ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode;
            // The regular season is simulated while the franchise season is incomplete. Otherwise,
            // or in any other game mode, the postseason path is used.
            if (gameMode == eGameMode.Franchise && !season.Completed)
            {
                SimulateRegularSeasonMatch();
            }
            else
            {
                SimPostSeasonMatch();
            }
            OnSimulationFinished();
        }
        [GameFramework.debug.DebugMenuInvoke("Lose Next")]
        private void LoseNextGame()
        {
            Season season = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason;
            eGameMode gameMode = ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode;
            if (gameMode == eGameMode.Franchise && !season.Completed)
            {
                SimulateRegularSeasonMatch(eSimResult.ForceLose);
            }
            else
            {
                SimPostSeasonMatch(eSimResult.ForceLose);
            }
            OnSimulationFinished();
        }
        [GameFramework.debug.DebugMenuInvoke("Win Until AllStar")]
        private void WinUntilAllStarGame()
        {
            // Stops before the All Star game; no game mode check is made here.
            SimAllRegularSeasonMatchesExcept(eSimResult.ForceWin, 0, true);
            OnSimulationFinished();
        }
        [GameFramework.debug.DebugMenuInvoke("Win All Except Last Reg Season")]
        private void WinAllExceptLastRegSeason()
        {
            // Leaves exactly one regular-season game unplayed.
            SimAllRegularSeasonMatchesExcept(eSimResult.ForceWin, 1, false);
            OnSimulationFinished();
        }

        [GameFramework.debug.DebugMenuInvoke("Lose All Except Last Reg Season")]
        private void LooseAllExceptLastRegSeason()
        {
            SimAllRegularSeasonMatchesExcept(eSimResult.ForceLose, 1, false);
            OnSimulationFinished();
        }

        /// <summary>
        /// Name of the debug menu page that groups the DebugMenuInvoke entries above.
        /// </summary>
        protected override string GetDebugPageName()
        {
            return "Simulation";
        }
    }
}
