using System.Collections.Generic;
using System.Linq;
using GameFramework;

namespace Game
{
    // controls AI pitcher substitution
    public class AIPitcherSubstitutionController
    {
        #region FIELDS
        /// <summary>
        /// Set while a substitution is pending so later play resets don't trigger another; only a
        /// non-forced OnPitcherSubstitution clears it.
        /// </summary>
        private bool _ignorePlayResetUntilPitcherSubstitution;
        #endregion // FIELDS

        #region PUBLIC
        /// <summary>
        /// Subscribes to model events in the constructor, so Dispose must be called to unsubscribe
        /// or the singleton keeps this instance alive.
        /// </summary>
        public AIPitcherSubstitutionController()
        {
            ManagerSingleton<BallGameModel>.Instance.OnPitcherSubstitution += OnPitcherSubstitution;
            ManagerSingleton<BallGameModel>.Instance.OnForceAIPitcherSelect += OnForceAIPitcherSelect;
            _ignorePlayResetUntilPitcherSubstitution = false;
        }

        public void Dispose()
        {
            ManagerSingleton<BallGameModel>.Instance.OnPitcherSubstitution -= OnPitcherSubstitution;
            ManagerSingleton<BallGameModel>.Instance.OnForceAIPitcherSelect -= OnForceAIPitcherSelect;
        }

        /// <summary>
        /// Returns true only when a substitute was dispatched; at most one AI sub is made per
        /// at-bat because WasAIPitcherSubMade blocks repeats.
        /// </summary>
        public bool OnReadyToSwitch()
        {
            if (_ignorePlayResetUntilPitcherSubstitution || ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.WasAIPitcherSubMade)
            {
                return false;
            }

            if (ShouldSubstitutePitcher())
            {
                return ComputePitcherWhichWillSubstitute(false);
            }

            return false;
        }
        #endregion // PUBLIC

        #region PRIVATE
        /// <summary>
        /// Inning is zero-based here, so 8 means the 9th; from the 9th on, a save situation prefers
        /// the closer when the lineup has one.
        /// </summary>
        private bool ComputePitcherWhichWillSubstitute(bool forcedSub)
        {
            if (ManagerSingleton<BallGameModel>.Instance.Inning >= 8 && IsSaveSituation())
            {
                // if close game and closer is able make sure he is in the game
                PlayerData closerData = ManagerSingleton<BallGameModel>.Instance.GetDefenseLineup().GetCloserPitcher();
                if (closerData != null)
                {
                    return SubForCloserPitcher(forcedSub);
                }

                return SubForReliefPitcher(forcedSub);
            }

            return SubForReliefPitcher(forcedSub);
        }

        /// <summary>
        /// A forced select ignores the ShouldSubstitutePitcher checks and, if nothing qualifies,
        /// still falls back to the first available pitcher.
        /// </summary>
        private void OnForceAIPitcherSelect()
        {
            ComputePitcherWhichWillSubstitute(true);
        }

        /// <summary>
        /// Forced substitutions leave the ignore flag as it is.
        /// </summary>
        private void OnPitcherSubstitution(bool forcedSubstitution)
        {
            if (!forcedSubstitution)
            {
                _ignorePlayResetUntilPitcherSubstitution = false;
            }
        }
        #endregion // PRIVATE

        #region REGULAR RELIEVER

        /// <summary>
        /// Picks a reliever by stamina, roster size, score and innings left, then dispatches it;
        /// returns false only when nothing qualifies and the sub isn't forced.
        /// </summary>
        private bool SubForReliefPitcher(bool forcedSub)
        {
            // get your current lineup state
            LineupCard lineupCard = ManagerSingleton<BallGameModel>.Instance.GetDefenseLineup();
            TeamSide defenseSide = ManagerSingleton<BallGameModel>.Instance.GetDefenseSide();

            // update the score 
            int scoreDifference = ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(defenseSide.OtherSide()) -
                                ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(defenseSide);

            // get the current inning number
            int inningCount = (int)ManagerSingleton<BallGameModel>.Instance.Inning;

            // get number of innings left
            int numberOfInningsLeft = 9 - inningCount;
            // Extra innings would give zero or a negative count, so it is floored at 1.
            if (numberOfInningsLeft < 1)
            {
                numberOfInningsLeft = 1;
            }

            // All-star teams and non-season modes read stats from the game setup; Franchise and
            // Postseason read them from the active season.
            TeamPlayerStats fieldStats = ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeam(defenseSide).IsAllStar() ? ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeamPlayerStats(defenseSide) : ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Franchise || ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Postseason ? ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason.GetTeamPlayerStatsForTeam(ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeam(defenseSide)) : ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeamPlayerStats(defenseSide);

            // pick the first pitcher available for substitution
            PlayerData subPitcher = null;

            List<RBITeam.PitcherInfo> aceStarters = lineupCard.GetAvailablePitchers();
            // "starters" holds every available pitcher above the stamina threshold, not just
            // rotation starters.
            List<RBITeam.PitcherInfo> starters = PitcherSubstitutionUtility.FilterPitchersByStaminaThreshold(aceStarters, lineupCard, fieldStats);

            // take out any starters, this is mainly for 16 man teams since we won't take anyone from the starters
            List<RBITeam.PitcherInfo> reliefingPitchers =
                PitcherSubstitutionUtility.FilterPitchersByPredicate(aceStarters, item => item.RotationPosition == -1);
            // On 16-man rosters rotation starters may relieve, so the stamina-filtered list, or
            // every available pitcher when none qualifies, replaces the bullpen-only list.
            if (ManagerSingleton<GlobalData>.Instance.RosterSize == 16)
            {
                reliefingPitchers = starters.Count > 0 ? starters : aceStarters;
            }

            // With nobody rested enough, the best of the bullpen list is picked regardless of
            // stamina.
            if (starters.Count == 0)
            {
                subPitcher = PitcherSubstitutionUtility.SelectFinalPitcher(reliefingPitchers, fieldStats, lineupCard.RosterType, numberOfInningsLeft, scoreDifference, false);

                if (subPitcher != null)
                {
                    PitcherSubstitutionUtility.PrintPitcherSubDebugInfo("There was no pitcher in our list that met the stamina requirements to be eligable for substitution, pitcher with id: " + subPitcher.Id + " is the best pitcher for substituion");
                }
                else
                {
                    PitcherSubstitutionUtility.PrintPitcherSubDebugInfo("No valid pitcher for substitution");
                }
            }
            else
            {
                // On 25-man rosters rested rotation starters are dropped so only relievers are
                // considered.
                if (ManagerSingleton<GlobalData>.Instance.RosterSize == 25)
                {
                    starters = PitcherSubstitutionUtility.FilterPitchersByPredicate(starters, item => item.RotationPosition == -1);
                }

                if (starters.Count > 0)
                {
                    // attempt to make a pitching substitution
                   subPitcher = PitcherSubstitutionUtility.SelectSubstitutePitcher(starters, reliefingPitchers, defenseSide, lineupCard.RosterType, fieldStats, scoreDifference, inningCount, false);
                }
            }

            // now grab the actual player data object from the roster based on the id returned from
            // the process above
            if (subPitcher != null)
            {
                ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.WasAIPitcherSubMade = true;

                // dispatch the selection
                ManagerSingleton<BallGameModel>.Instance.DispatchOnAiPitcherSelect(subPitcher);
                return true;
            }

            // Forced subs must always produce a pitcher; this takes index 0 of the available list,
            // which assumes that list is non-empty.
            if (forcedSub)
            {
                ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.WasAIPitcherSubMade = true;
                PlayerData subPitcherData = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(lineupCard.RosterType).GetPlayer(lineupCard.GetAvailablePitchers()[0].PlayerId);
                ManagerSingleton<BallGameModel>.Instance.DispatchOnAiPitcherSelect(subPitcherData);
                return true;
            }


            return false;
        }

        #endregion // REGULAR RELIEVER

        #region CLOSER PITCHER

        /// <summary>
        /// Brings the closer in only if his saved stamina exceeds the minimum percent, otherwise
        /// falls back to a reliever.
        /// </summary>
        private bool SubForCloserPitcher(bool forcedSub)
        {
            PlayerData closerPitcher = ManagerSingleton<BallGameModel>.Instance.GetDefenseLineup().GetCloserPitcher();
            if (closerPitcher != null)
            {
                // check for absolutely normal stamina 
                PlayerStats stats = ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeamPlayerStats(ManagerSingleton<BallGameModel>.Instance.GetDefenseSide()).GetPlayerStatsRecord(closerPitcher.Id);
                // E.g. 60 of 80 stamina is 75 percent, compared against
                // SubPitcherMinStaminaPercent.
                if (stats.SavedStamina / stats.MaxStamina * 100 > ManagerSingleton<BallGameModel>.Instance.AttributeContext.SubPitcherMinStaminaPercent)
                {
                    ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.WasAIPitcherSubMade = true;
                    ManagerSingleton<BallGameModel>.Instance.DispatchOnAiPitcherSelect(closerPitcher);
                    return true;
                }
                else
                {
                    return SubForReliefPitcher(forcedSub);
                }
            }
            else
            {
                if (forcedSub)
                {
                    return SubForReliefPitcher(forcedSub);
                }
                return false;
            }
        }

        #endregion // CLOSER PITCHER

        #region SHOULD SUBSTITUTE

        /// <summary>
        /// Decides whether to pull the current pitcher; it is only evaluated on a 0-0 count.
        /// </summary>
        private bool ShouldSubstitutePitcher()
        {            
            // suppose to sub only on the start of a batter
            if (ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.Balls != 0 ||
                ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.Strikes != 0)
            {
                return false;
            }

            // get your current lineup state
            LineupCard lineupData = ManagerSingleton<BallGameModel>.Instance.GetDefenseLineup();

            // what pitcher is currently in the game
            LineupCard.PitcherEntry startingPitcherData = lineupData.UsedPitchers[0];

            // what is the current pitcher ID
            Fielder currentFielder = ManagerSingleton<BallGameModel>.Instance.GetFielder(eDefensePosition.ke_Pitcher);

            bool startingPitcherHasPitched = false;
            if (currentFielder.PlayerData.Id == startingPitcherData.PlayerData.Id)
            {
                startingPitcherHasPitched = true;
            }

            TeamSide defenseSide = ManagerSingleton<BallGameModel>.Instance.GetDefenseSide();

            PlayerStats stats = ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeamPlayerStats(defenseSide).GetPlayerStatsRecord(currentFielder.PlayerData.Id);

            // if we're in a game where the starter is throwing a no-hitter with a lead then
            // always return false so he continues to pitch
            if (startingPitcherHasPitched && 
                stats.GetTotalStat(PlayerStats.eStats.HitsAgainst) == 0 &&
                (ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(defenseSide) - 
                    ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(defenseSide.OtherSide())) > 0)
            {
                PitcherSubstitutionUtility.UpdatePitcherSubDebugInfo("Starter is working on a no-hitter");
                return false;
            }

            // if we're in a game where the starter is throwing a shutout then
            // always return false so he continues to pitch
            if (startingPitcherHasPitched &&
                ManagerSingleton<BallGameModel>.Instance.Inning == 8 && 
                ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(defenseSide.OtherSide()) == 0)
            {
                PitcherSubstitutionUtility.UpdatePitcherSubDebugInfo("Starter has a shutout in the 9th");
                return false;
            }

            // if we are on the 9th inning and it is a save situation then bring in the closer
            // (but first check if he exists)
            if (ManagerSingleton<BallGameModel>.Instance.Inning == 8 &&
                IsSaveSituation())
            {
                // first check if the closer exists & is destinated to pitch this game
                if (lineupData.GetCloserPitcher() != null)
                {
                    PitcherSubstitutionUtility.UpdatePitcherSubDebugInfo("9th and SAVE SITUATION\nTime to bring in the closer");
                    return true;
                }
                else
                {
                    // find the player id of the closer
                    int closerId = -1;
                    for (int i = 0; i < lineupData.TeamRosterData.Pitchers.Count; ++i)
                    {
                        if (lineupData.TeamRosterData.Pitchers[i].RotationPosition == RBITeam.kCloserPitcherRotationPosition)
                        {
                            closerId = lineupData.TeamRosterData.Pitchers[i].PlayerId;
                            break;
                        }
                    }

                    // check if this id is already used
                    if (closerId == currentFielder.PlayerData.Id)
                    {
                        PitcherSubstitutionUtility.UpdatePitcherSubDebugInfo("9th and SAVE SITUATION\nCloser currently pitching");
                        return false;
                    }
                    else
                    {
                        PitcherSubstitutionUtility.UpdatePitcherSubDebugInfo("9th and SAVE SITUATION\nCloser not available");
                        return true;
                    }
                }
            }

            // we need to calculate some kind of value associated with the current RAT level
            // if the value is high then this pitcher is good and we shouldn't make a substitution
            // some variables we need: pitchers stamina, and his RAT for the day
            int earnedRunsRecord = ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeamPlayerStats(ManagerSingleton<GlobalData>.Instance.GameSetup.GetDefenseTeamSide()).GetPlayerStatsRecord(currentFielder.PlayerData.Id).GetTotalStat(PlayerStats.eStats.EarnedRuns);
            // Falls back to a stamina and earned-run based judgement for every other situation.
            return PitcherSubstitutionUtility.ShouldPitcherSubstituteBasedOnRAT(currentFielder.GamePlayerData.Stamina, stats.MaxStamina, earnedRunsRecord);
        }

        /// <summary>
        /// Defense must lead; a lead of 1-3 with no outs counts, as does a lead no larger than
        /// runners on base plus one.
        /// </summary>
        private bool IsSaveSituation()
        {
            // for a save situation the defense must lead and either:
            //  - 1 to 3 run game with no outs
            //  - tying run on base, in box or on deck

            bool saveSituation = false;
            TeamSide defenseSide = ManagerSingleton<BallGameModel>.Instance.GetDefenseSide();
            int runDiff = ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(defenseSide) - 
                            ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(defenseSide.OtherSide());
            
            if (runDiff > 0)
            {
                // check for 1-3 lead with no outs
                if ((ManagerSingleton<BallGameModel>.Instance.Outs == 0 && runDiff <= 3) ||
                    // check for tying run on base, in box or on deck
                    (runDiff <= ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners.Count + 1))
                {
                    saveSituation = true;
                }
            }

            return saveSituation;
        }
        #endregion // SHOULD SUBSTITUTE
    }
}
