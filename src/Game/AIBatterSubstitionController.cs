using System;

namespace Game
{
    /// <summary>
    /// The constructor subscribes to a singleton event, so Dispose must be called or the handler
    /// keeps firing and the instance stays referenced.
    /// </summary>
    public class AIBatterSubstitionController
    {
		public AIBatterSubstitionController()
		{
			ManagerSingleton<BallGameModel>.Instance.OnAiBatterReadyToListen += OnAiBatterReadyToListen;
		}

		public bool ForceSubstitution { set; get; }

		private void OnAiBatterReadyToListen()
		{
			//Only want to attempt to pinch hit at the pinch batter has made his first at-bat
			if (ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.WasPinchHitMade)
				return;

			if (ManagerSingleton<BallGameModel>.Instance.CurrentBatter != null)
			{
				if (ShouldSubstituteBatter() == true)
				{
					LineupCard awayLineup = ManagerSingleton<BallGameModel>.Instance.GetOffenseLineup();
					// Substitutes only when at least one spare pitcher and one spare batter
					// remain.
					if ((awayLineup.GetAvailablePitchers().Count > 0) && (awayLineup.GetAvailableBatters().Count > 0))
					{
						//Check to make sure that there is a better batter available
						PlayerData playerToBat = ComputeBatterWhichWillSubstitute();
						if (playerToBat != null)
						{
							// The flag is set before dispatch so a re-entrant event cannot
							// substitute again.
							ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.WasPinchHitMade = true;
							ManagerSingleton<BallGameModel>.Instance.DispatchOnAiBatterSelect(playerToBat);
						}
					}
				}
			}
		}

		private bool ShouldSubstituteBatter()
		{
			//Debug stuff.  A hack way of pinch hitting on demand.
			if (ForceSubstitution == true)
			{
				ForceSubstitution = false;
				return true;
			}

			bool doSubstitution = false;
			TeamSide teamSide = ManagerSingleton<BallGameModel>.Instance.GetOffenseSide();
			LineupCard awayLineup = ManagerSingleton<BallGameModel>.Instance.GetOffenseLineup();
			// Offense runs minus defense runs; a negative value means the batting side trails.
			int lead = ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(teamSide) - ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(teamSide.OtherSide());

			if (ManagerSingleton<BallGameModel>.Instance.CurrentBatter.PlayerData.NaturalPosition.IsPitcher() == true)
			{
				// Inning looks zero-based, since the debug text prints Inning + 1: 6 is the 7th
				// inning.
				if ((ManagerSingleton<BallGameModel>.Instance.Inning >= 6) && (lead < 0)) // AI Team trailing
				{
					// A 16-player roster needs one spare pitcher from Inning 8, or two spare
					// pitchers earlier.
					if (ManagerSingleton<GlobalData>.Instance.RosterSize == 16) // Classic Modes
					{
						if( (ManagerSingleton<BallGameModel>.Instance.Inning >= 8) && (awayLineup.GetAvailablePitchers().Count >= 1) )
						{
							UpdatePitcherSubDebugInfo("Classic Roster - DO SUB\n9th+ inning and have available pitcher."); //HACK
							doSubstitution = true;
						}
						else if(awayLineup.GetAvailablePitchers().Count >= 2)
						{
							UpdatePitcherSubDebugInfo("Classic Roster - DO SUB\n7th or 8th inning with 2 or more available pitchers."); //HACK
							doSubstitution = true;
						}
					}
					else // Non-Classic Modes
					{
						if (awayLineup.GetAvailablePitchers().Count >= 1)
						{
							UpdatePitcherSubDebugInfo("Full Roster - DO SUB\n7th+ inning and have available pitcher."); //HACK
							doSubstitution = true;
						}
						else
						{
							int numPitchersAvailable = awayLineup.GetAvailablePitchers().Count;
							UpdatePitcherSubDebugInfo("Full Roster - NO SUB\n7th+ inning and have " + numPitchersAvailable + " available pitchers."); //HACK
						}
					}
				}
				else
				{
					UpdatePitcherSubDebugInfo("NO SUB\nInning: " + (ManagerSingleton<BallGameModel>.Instance.Inning + 1) + "\nBatting Team Lead: " + lead); //HACK
				}
			}
			else
			{
				// A non-pitcher is replaced only from Inning 8 on, when trailing, and when a home
				// run would leave the team at most one run behind. Example: down 3 with 2 runners
				// gives -1, which qualifies.
				if ((ManagerSingleton<BallGameModel>.Instance.Inning >= 8) && (lead < 0) &&
				    ((lead + ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners.Count) >= -1)) // AI Team trailing, 
				{
					// If the current batter is the last pinch hitter in the rotation, then ensure that the pitcher
					// will get one more at-bat later.
					if (awayLineup.GetAvailableBatters().Count == 1)
					{
						// Look ahead the remaining batters this inning and ensure that the pitcher will get an
						// at-bat this last inning.
						int outsLeftInInning = 3 - ManagerSingleton<BallGameModel>.Instance.Outs;
						if (outsLeftInInning > 0) // There must be at least one opportunity to get another at-bat this inning
						{
							var batterIndex = ManagerSingleton<BallGameModel>.Instance.GetTeamBatterIndex(teamSide);
							var pitcherWillGetAtBat = false;
							// Checks as many upcoming batters as there are outs left. The index
							// wraps from 9 back to 0.
							for (var nextBatterIndex = 0; nextBatterIndex < outsLeftInInning; ++nextBatterIndex)
							{
								++batterIndex;
								if (batterIndex == 9) // See GameConstants.numBattersInLineup
								{
									batterIndex = 0;
								}
								var nextBatter = awayLineup.GetCurrentBatterEntry(batterIndex);
								if (nextBatter.PlayerData.NaturalPosition.IsPitcher())
								{
									pitcherWillGetAtBat = true;
									break;
								}
							}

							if (pitcherWillGetAtBat == false)
							{
								UpdatePitcherSubDebugInfo("SUB\nLast pinch hitter\nPitcher not within the next " + outsLeftInInning + " batters"); //HACK
								doSubstitution = true;
							}
						}
						else // Game just has to end without pitcher getting an at-bat
						{
							UpdatePitcherSubDebugInfo("SUB\nLast pinch hitter\nNo remaining outs this inning for pitcher to get at bat"); //HACK
							doSubstitution = true;
						}
					}
					else
					{
						UpdatePitcherSubDebugInfo("SUB\nNot last pinch hitter"); //HACK
						doSubstitution = true;
					}
				}
				else
				{
					//HACK - Provide some debug info
					UpdatePitcherSubDebugInfo("NO SUB\nInning: " + (ManagerSingleton<BallGameModel>.Instance.Inning + 1) + "\nBatting team lead: " + lead +
					                          "\nRuns diff if HR: " + (lead + ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners.Count)); //HACK
				}
			}

			return (doSubstitution);
		}

		/// <summary>
		/// Score = average power × 0.33 + contact × 0.66, truncated to int. Bench batters get their
		/// power multiplied by 1 + the first at-bat bonus. Example: power 60, 70, 80 with contact
		/// 80 gives 23.1 + 52.8 = 75.
		/// </summary>
		private PlayerData ComputeBatterWhichWillSubstitute()
		{
			PlayerData bestBatter = null;
			LineupCard awayLineup = ManagerSingleton<BallGameModel>.Instance.GetOffenseLineup();

			float firstAtBatPwrBonus = 1.0f + ManagerSingleton<HitQualityCalculator>.Instance.HitConstants.SwingConstants.PinchHitterFirstAtBatPowerBonus;
			PlayerData batterMostly = ManagerSingleton<BallGameModel>.Instance.CurrentBatter.PlayerData;
			float batPow = (batterMostly.BattingStats.GetStat(eStats.Pwr_Pull, true) + 
			                batterMostly.BattingStats.GetStat(eStats.Pwr_Center, true) +
			                batterMostly.BattingStats.GetStat(eStats.Pwr_Opp, true));
			int aggBatMostly = (int)((batPow / 3.0f) * 0.33f + (batterMostly.BattingStats.GetStat(eStats.Contact, true) * 0.66f));
			
			PlayerData bestAvailableBatter = null;
			// Starting at 0 means a bench batter scoring 0 is never chosen.
			int aggBatBest = 0;
			foreach (var availableBatter in awayLineup.GetAvailableBatters())
			{
				batPow = (availableBatter.BattingStats.GetStat(eStats.Pwr_Pull, true) + 
				          availableBatter.BattingStats.GetStat(eStats.Pwr_Center, true) +
				          availableBatter.BattingStats.GetStat(eStats.Pwr_Opp, true));
				int aggBatAvailable = (int)((batPow / 3.0f) * firstAtBatPwrBonus * 0.33f + (availableBatter.BattingStats.GetStat(eStats.Contact, true) * 0.66f));
				
				if(aggBatAvailable > aggBatBest)
				{
					aggBatBest = aggBatAvailable;
					bestAvailableBatter = availableBatter;
				}
			}

			//BattingImporvement - minimum aggregate gain to require to take pinch hit action
			//This is to stop mere aggregate improvments from taking place if there is no meaningful improvement
			if(bestAvailableBatter != null && ((aggBatBest - aggBatMostly) >= ManagerSingleton<BallGameModel>.Instance.AttributeContext.PinchHitterMinAggregateImprovement))
			{
				bestBatter = bestAvailableBatter;
			}

			return bestBatter;
		}

		public void Dispose()
		{
			ManagerSingleton<BallGameModel>.Instance.OnAiBatterReadyToListen -= OnAiBatterReadyToListen;
		}

		private void UpdatePitcherSubDebugInfo(string debugInfo)
		{
			if (ManagerSingleton<BallGameModel>.Instance.ShowPitcherSubDebugInfo && UIScreenFactory.HUDMenuViewInstance != null)
			{
				UIScreenFactory.HUDMenuViewInstance.SetDebugSubPitcherText(debugInfo);
			}
		}
    }
}
