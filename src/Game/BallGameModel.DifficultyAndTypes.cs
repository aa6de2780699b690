/*
 * Reads AI difficulty tuning values for the current match, checks event subscriber counts outside
 * a game, and declares nested helper types, enums and delegate signatures shared by the rest of
 * BallGameModel. GetAiDifficultyValue picks a difficulty level (Medium in Ranked, otherwise the
 * main user's CPU option) and whether the relevant team is AI or user controlled, then reads one
 * field from the record _difficultyConstants returns for that pair. ValidateOutOfGame passes the
 * invocation list of each game event and private delegate to DebugUtilities with an expected count
 * of 1. The enums and delegates carry no state of their own.
 */
using UnityEngine;
using GameFramework;

namespace Game
{
	public partial class BallGameModel : ManagerSingleton<BallGameModel>, IStateSyncedObject
	{
		#region Difficulty Moddin

		/// <summary>
		/// Returns one tuning number for the requested constant type, or 1 when it cannot resolve
		/// one. The value depends on three inputs: the game mode, the main user's CPU difficulty
		/// option, and whether the side the constant belongs to is driven by AI or by a user.
		/// </summary>
		public float GetAiDifficultyValue(eDifficultyConstantType difficultyType)
		{
			// Read through the static GlobalData.Session, while the team users below come from the
			// GlobalData singleton's GameSetup. Only this main user is null-checked.
			User mainUser = GlobalData.Session.MainUser;

			// Both team users are fetched and dereferenced before the main-user check, so
			// GameSetup must supply a defense and an offense user whenever this method runs.
			User defenseUser = ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserDefense();
			User offenseUser = ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserOffense();

			// Only Device.Ai maps to AI, and every other device counts as User. Example: a human
			// fielding against a CPU batting team gives defenseControl User and offenseControl AI,
			// so pitching constants come from the User row and running constants from the AI row.
			eTeamControl defenseControl = defenseUser.Device == Device.Ai ? eTeamControl.AI : eTeamControl.User;
			eTeamControl offenseControl = offenseUser.Device == Device.Ai ? eTeamControl.AI : eTeamControl.User;

			if (mainUser != null)
			{
				// Medium is assigned before the branch and again inside the Ranked branch, so in
				// Ranked matches the player's CpuDifficulty option is never read.
				eAiDifficulty difficulty = eAiDifficulty.Medium;
				if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Ranked)
				{
					//in ranked matches, CPU always plays at medium difficulty
					difficulty = eAiDifficulty.Medium;
				}
				else
				{
					// Outside Ranked, the main user's own option decides the difficulty for both
					// teams.
					difficulty = mainUser.Options.CpuDifficulty;
				}

				// Each case picks which team's control to pass. Pitching, fielding and
				// throw-decision constants use defenseControl, and running, swing, steal and most
				// batting constants use offenseControl. eGlobalAiZoneFactor, although listed under
				// batting, reads the defense row. A type with no case falls through to the return
				// of 1 below.
				switch (difficultyType)
				{
					// Pitcher
					case eDifficultyConstantType.ePitcherReactionDelay:
					{
						// Every case calls GetCurrentDifficultyData again with the same pair, so
						// only the chosen field differs between cases.
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, defenseControl).PitcherReactionDelay;
					}

					// Fielder
					case eDifficultyConstantType.eGlobalAiFieldingReactionDelayFactor:
					{
						// The result is read from the defense team's record because fielding
						// reaction belongs to the team in the field.
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, defenseControl).GlobalAiFieldingReactionDelay;
					}
					case eDifficultyConstantType.eGlobalAiDivingCatchFactor:
					{
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, defenseControl).GlobalAiDivingCatchFactor;
					}
					case eDifficultyConstantType.eGlobalAiFieldingSpeedFactor:
					{
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, defenseControl).GlobalAiFieldingSpeedFactor;
					}
					case eDifficultyConstantType.eGlobalAiThrowingSpeedFactor:
					{
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, defenseControl).GlobalAiThrowingSpeedFactor;
					}

					// Runner
					case eDifficultyConstantType.eRunnerOnHitReactionDelay:
					{
						// Runner decision values sit in the nested AIRunnerDecisions block of the
						// offense record, unlike the flat fields such as running speed just below.
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, offenseControl).AIRunnerDecisions.OnHitReactionDelay;
					}
					case eDifficultyConstantType.eGlobalAiBaserunningSpeedFactor:
					{
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, offenseControl).GlobalAiRunningSpeedFactor;
					}
					case eDifficultyConstantType.eAdvancePlaySafeLimit:
					{
						// The four Advance/Close Safe/Out limits all come from the same
						// AIRunnerDecisions block, read for the batting team's control.
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, offenseControl).AIRunnerDecisions.AdvancePlaySafeLimit;
					}
					case eDifficultyConstantType.eAdvancePlayOutLimit:
					{
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, offenseControl).AIRunnerDecisions.AdvancePlayOutLimit;
					}
					case eDifficultyConstantType.eClosePlaySafeLimit:
					{
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, offenseControl).AIRunnerDecisions.ClosePlaySafeLimit;
					}
					case eDifficultyConstantType.eClosePlayOutLimit:
					{
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, offenseControl).AIRunnerDecisions.ClosePlayOutLimit;
					}
					case eDifficultyConstantType.eTurnAroundDelay:
					{
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, offenseControl).AIRunnerDecisions.TurnAroundDelay;
					}

					// Throws
					case eDifficultyConstantType.eOutOpportunityThrowToHomeCloseSafeTime:
					{
						// Throw-decision values sit in the nested ThrowDecisionInfo block and are
						// read for the fielding team, since the fielders make the throw.
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, defenseControl).ThrowDecisionInfo.OutOpportunityThrowToHomeCloseSafeTime;
					}
					case eDifficultyConstantType.eOutOpportunityThrowToHomeCloseOutTime:
					{
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, defenseControl).ThrowDecisionInfo.OutOpportunityThrowToHomeCloseOutTime;
					}
					case eDifficultyConstantType.eChanceOfThrowingToHomeOnCloseCalls:
					{
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, defenseControl).ThrowDecisionInfo.ChanceOfThrowingToHomeOnCloseCalls;
					}

					case eDifficultyConstantType.ePriorityToProtectHomePlateForThisManyLastInnings:
					{
						// Even this inning count is returned through the method's float return
						// type, so callers get it as a float.
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, defenseControl).ThrowDecisionInfo.PriorityToProtectHomePlateForThisManyLastInnings;
					}
			
					// Batting
					case eDifficultyConstantType.eGlobalAiZoneFactor:
					{
						// Read with defenseControl, not offenseControl as the neighbouring batting
						// cases use.
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, defenseControl).GlobalAiZoneFactor;
					}
					case eDifficultyConstantType.eGlobalAiZSwingFactor:
					{
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, offenseControl).GlobalAiZSwingFactor;
					}
					case eDifficultyConstantType.eGlobalAiOSwingFactor:
					{
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, offenseControl).GlobalAiOSwingFactor;
					}
					case eDifficultyConstantType.eGlobalAiSpeedOffBatFactor:
					{
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, offenseControl).GlobalAiSpeedOffBatFactor;
					}
					case eDifficultyConstantType.ePositioningOffsetStandardDeviation:
					{
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, offenseControl).PositioningOffsetStandardDeviation;
					}
					case eDifficultyConstantType.eSwingTimingOffsetStandardDeviation:
					{
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, offenseControl).SwingTimingOffsetStandardDeviation;
					}

					// Steal
					case eDifficultyConstantType.eRunnerStealJumpTimeQuickFactor:
					{
						// eRunnerStealJumpTimeQuickFactor maps to the StealJumpWindowQuick field,
						// and the Slow case below maps to StealJumpWindowSlow.
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, offenseControl).StealJumpWindowQuick;
					}
					case eDifficultyConstantType.eRunnerStealJumpTimeSlowFactor:
					{
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, offenseControl).StealJumpWindowSlow;
					}

					// Other
					case eDifficultyConstantType.ePitchToOppositeSidePourcentage:
					{
						// The pitch-selection values from here down, such as curve and speed
						// ranges, drop chance and double-curve chance, are all read for the
						// defense, which owns the pitcher.
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, defenseControl).PitchToOppositeSidePourcentage;
					}
					case eDifficultyConstantType.ePitchGlobalHardPourcentage:
					{
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, defenseControl).PitchGlobalHardPourcentage;
					}
					case eDifficultyConstantType.ePitcherStatsDividerToGetPourcentage:
					{
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, defenseControl).PitcherStatsDividerToGetPourcentage;
					}
					case eDifficultyConstantType.eBattingSweetspotModifier:
					{
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, offenseControl).BattingSweetspotModifier;
					}
					case eDifficultyConstantType.ePitchingCurveMin:
					{
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, defenseControl).PitchingCurveMin;
					}
					case eDifficultyConstantType.ePitchingCurveMax:
					{
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, defenseControl).PitchingCurveMax;
					}
					case eDifficultyConstantType.ePitchingSpeedMin:
					{
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, defenseControl).PitchingSpeedMin;
					}
					case eDifficultyConstantType.ePitchingSpeedMax:
					{
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, defenseControl).PitchingSpeedMax;
					}
					case eDifficultyConstantType.ePitchingDropChance:
					{
						// ePitchingDropChance maps to the PitchingDropPercent field.
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, defenseControl).PitchingDropPercent;
					}
					case eDifficultyConstantType.eThrowAccuracy:
					{
						// Throw accuracy belongs to fielding, so it uses the defense row even
						// though it sits among the pitching values.
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, defenseControl).FieldingThrowAccuracy;
					}
					case eDifficultyConstantType.eSwingGoodHitWindowTiming:
					{
						// Swing timing belongs to the batter, so this case switches back to
						// offenseControl.
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, offenseControl).SwingGoodHitWindowTiming;
					}
					case eDifficultyConstantType.eDoubleCurveChance:
					{
						return _difficultyConstants.GetCurrentDifficultyData(difficulty, defenseControl).PitchingDoubleCurveChance;
					}
				}
			}

			// Reached when there is no main user or when difficultyType has no case above. Callers
			// get 1 in both situations and cannot tell them apart from the return value.
			return 1;
		}

		#endregion

		/// <summary>
		/// Run outside a match. It hands each event's invocation list, and the lists of the private
		/// delegates, to DebugUtilities with an expected count of 1 and a name. Each field must
		/// hold a delegate here, because GetInvocationList is called on it directly. New events
		/// added to the class need a matching line here to be covered.
		/// </summary>
		public void ValidateOutOfGame()
		{
			DebugUtilities.ValidateDelegateRegistrationCount(OnFocusedFielderChanged.GetInvocationList(), 1, "OnFocusedFielderChanged");
			DebugUtilities.ValidateDelegateRegistrationCount(OnHalfInningOver.GetInvocationList(), 1, "OnHalfInningOver");
			DebugUtilities.ValidateDelegateRegistrationCount(OnHalfInningChanged.GetInvocationList(), 1, "OnHalfInningChanged");
			DebugUtilities.ValidateDelegateRegistrationCount(OnGameOver.GetInvocationList(), 1, "OnGameOver");
			DebugUtilities.ValidateDelegateRegistrationCount(OnPlayReset.GetInvocationList(), 1, "OnPlayReset");
			DebugUtilities.ValidateDelegateRegistrationCount(OnIntroStarted.GetInvocationList(), 1, "OnIntroStarted");
			DebugUtilities.ValidateDelegateRegistrationCount(OnOutroStarted.GetInvocationList(), 1, "OnOutroStarted");
			DebugUtilities.ValidateDelegateRegistrationCount(OnOutroDone.GetInvocationList(), 1, "OnOutroDone");
			DebugUtilities.ValidateDelegateRegistrationCount(OnPlayStarted.GetInvocationList(), 1, "OnPlayStarted");
			DebugUtilities.ValidateDelegateRegistrationCount(OnLeaveGame.GetInvocationList(), 1, "OnLeaveGame");
			DebugUtilities.ValidateDelegateRegistrationCount(OnOut.GetInvocationList(), 1, "OnOut");
			DebugUtilities.ValidateDelegateRegistrationCount(OnCatchFailed.GetInvocationList(), 1, "OnCatchFailed");
			// The label passed here is "OnRunnerReachedBase" while the field is
			// OnRunnerTouchedBase, so messages for this check carry the label, not the field name.
			DebugUtilities.ValidateDelegateRegistrationCount(OnRunnerTouchedBase.GetInvocationList(), 1, "OnRunnerReachedBase");
			DebugUtilities.ValidateDelegateRegistrationCount(OnBetweenHalfInningStarted.GetInvocationList(), 1, "OnBetweenHalfInningStarted");
			DebugUtilities.ValidateDelegateRegistrationCount(OnConsoleAchievementReached.GetInvocationList(), 1, "OnConsoleAchievementReached");
			DebugUtilities.ValidateDelegateRegistrationCount(OnSafeCall.GetInvocationList(), 1, "OnSafeCall");
			DebugUtilities.ValidateDelegateRegistrationCount(OnRunScored.GetInvocationList(), 1, "OnRunScored");
			DebugUtilities.ValidateDelegateRegistrationCount(OnStealAttempt.GetInvocationList(), 1, "OnStealAttempt");
			DebugUtilities.ValidateDelegateRegistrationCount(OnPitchMotionStarted.GetInvocationList(), 1, "OnPitchMotionStarted");
			DebugUtilities.ValidateDelegateRegistrationCount(OnPickOffIntent.GetInvocationList(), 1, "OnPickOffIntent");
			DebugUtilities.ValidateDelegateRegistrationCount(OnPickOffPerformed.GetInvocationList(), 1, "OnPickOffPerformed");
			DebugUtilities.ValidateDelegateRegistrationCount(OnBallDead.GetInvocationList(), 1, "OnBallDead");
			DebugUtilities.ValidateDelegateRegistrationCount(OnFoulTip.GetInvocationList(), 1, "OnFoulTip");
			DebugUtilities.ValidateDelegateRegistrationCount(OnBallHit.GetInvocationList(), 1, "OnBallHit");
			DebugUtilities.ValidateDelegateRegistrationCount(OnBallFellInPlay.GetInvocationList(), 1, "OnBallFellInPlay");
			DebugUtilities.ValidateDelegateRegistrationCount(OnBallThrownAttempt.GetInvocationList(), 1, "OnBallThrownAttempt");
			DebugUtilities.ValidateDelegateRegistrationCount(OnBallCaught.GetInvocationList(), 1, "OnBallCaught");
			DebugUtilities.ValidateDelegateRegistrationCount(OnBallCatchEnded.GetInvocationList(), 1, "OnBallCatchEnded");
			DebugUtilities.ValidateDelegateRegistrationCount(OnRunToNextBase.GetInvocationList(), 1, "OnRunToNextBase");
			DebugUtilities.ValidateDelegateRegistrationCount(OnReturnToPreviousBase.GetInvocationList(), 1, "OnReturnToPreviousBase");
			DebugUtilities.ValidateDelegateRegistrationCount(OnPitchCaught.GetInvocationList(), 1, "OnPitchCaught");
			DebugUtilities.ValidateDelegateRegistrationCount(OnPitchResult.GetInvocationList(), 1, "OnPitchResult");
			DebugUtilities.ValidateDelegateRegistrationCount(OnOffenseEvent.GetInvocationList(), 1, "OnOffenseEvent");
			DebugUtilities.ValidateDelegateRegistrationCount(OnForceAIControll.GetInvocationList(), 1, "OnForceAIControll");
			DebugUtilities.ValidateDelegateRegistrationCount(OnReleaseAIControll.GetInvocationList(), 1, "OnReleaseAIControll");
			DebugUtilities.ValidateDelegateRegistrationCount(OnSetAssistedFielding.GetInvocationList(), 1, "OnSetAssistedFielding");
			DebugUtilities.ValidateDelegateRegistrationCount(OnSetAutomaticFielding.GetInvocationList(), 1, "OnSetAutomaticFielding");
			DebugUtilities.ValidateDelegateRegistrationCount(OnPitch.GetInvocationList(), 1, "OnPitch");
			DebugUtilities.ValidateDelegateRegistrationCount(OnFieldingModeEnabled.GetInvocationList(), 1, "OnFieldingModeEnabled");

			// The checks from here down cover substitution, AI lineup selection and setup or
			// unsetup events, which are expected to have one subscriber each as well.
			DebugUtilities.ValidateDelegateRegistrationCount(OnPitcherSubstitution.GetInvocationList(), 1, "OnPitcherSubstitution");
			DebugUtilities.ValidateDelegateRegistrationCount(OnBatterSubstitution.GetInvocationList(), 1, "OnBatterSubstitution");
			DebugUtilities.ValidateDelegateRegistrationCount(OnSetupCompleted.GetInvocationList(), 1, "OnSetupCompleted");
			DebugUtilities.ValidateDelegateRegistrationCount(OnNeedToForcePitcherSelect.GetInvocationList(), 1, "OnNeedToForcePitcherSelect");
			DebugUtilities.ValidateDelegateRegistrationCount(OnForceAIPitcherSelect.GetInvocationList(), 1, "OnForceAIPitcherSelect");
			DebugUtilities.ValidateDelegateRegistrationCount(OnAiPitcherSelect.GetInvocationList(), 1, "OnAiPitcherSelect");
			DebugUtilities.ValidateDelegateRegistrationCount(OnAiBatterSelect.GetInvocationList(), 1, "OnAiBatterSelect");
			DebugUtilities.ValidateDelegateRegistrationCount(OnAiBatterReadyToListen.GetInvocationList(), 1, "OnAiBatterReadyToListen");
			DebugUtilities.ValidateDelegateRegistrationCount(OnUnsetupCompleted.GetInvocationList(), 1, "OnUnsetupCompleted");

			// The private delegate fields are checked the same way as the public events.
			DebugUtilities.ValidateDelegateRegistrationCount(_strikeCountDelegate.GetInvocationList(), 1, "_strikeCountDelegate");
			DebugUtilities.ValidateDelegateRegistrationCount(_onBallPitched.GetInvocationList(), 1, "_onBallPitched");
			DebugUtilities.ValidateDelegateRegistrationCount(_onBallThrown.GetInvocationList(), 1, "_onBallThrown");
			DebugUtilities.ValidateDelegateRegistrationCount(OnPitchStarted.GetInvocationList(), 1, "OnPitchStarted");
		}

		/// <summary>
		/// Carries two flags describing a play reset: whether a new half-inning starts and whether
		/// a new batter comes up. The setters are private, so the values are fixed once the
		/// constructor sets them.
		/// </summary>
		private class ResetPlayBarrierData
		{
			public ResetPlayBarrierData(bool newHalfInning, bool newBatter)
			{
				NewHalfInning = newHalfInning;
				NewBatter = newBatter;
			}

			public bool NewHalfInning { get; private set; }
			public bool NewBatter { get; private set; }
		}

		/// <summary>
		/// GameIsNotOver is 0, so an unset field of this enum reads as a game still in progress.
		/// The other members follow as 1 to 4.
		/// </summary>
		public enum eGameOverType
		{
			GameIsNotOver = 0,
			NormalEnding,
			MercyEnding,
			ForfeitEnding,
			QuitGame,
		}

		/// <summary>
		/// NotForfeit is -1, so the real reasons number from 0 and Count is 3, the number of real
		/// forfeit reasons (ExceedAutomaticPitchLimit 0, ExceedPauseTimerLimit 1, Disconnected 2).
		/// </summary>
		public enum eForfeitType
		{
			NotForfeit = -1,
			ExceedAutomaticPitchLimit,
			ExceedPauseTimerLimit,
			Disconnected,
			Count,
		}

		/// <summary>
		/// Signature for strike-count notifications. It carries the kind of change, whether it came
		/// from a foul, and the pitch that caused it.
		/// </summary>
		public delegate void StrikeCountDelegate(eStrikeCountChange change, bool foul, PitchData pitchData);

		public delegate void OnBallPitched();

		/// <summary>
		/// Signature for throw notifications that name where the ball was thrown and how.
		/// </summary>
		public delegate void OnBallThrown(eThrowLocation throwLocation, eThrowType throwType);

		public delegate void OnHomeRunSequence();
		/// <summary>
		/// Signature for a throw attempt between two fielders. catchTime is passed along so
		/// handlers know when the receiver is expected to catch.
		/// </summary>
		public delegate void BallThrownAttempt(Fielder thrower, Fielder receiver, eThrowType throwType, float catchTime);
		/// <summary>
		/// Signature for a missed catch. The three flags separate a scored error, a stunned
		/// fielder, and whether the ball was touched at all.
		/// </summary>
		public delegate void CatchFailed(Fielder failedCatcher, bool isError, bool isStunned, bool ballTouched);
		/// <summary>
		/// Signature for offense events. It passes the runner involved and the runners-on-base
		/// value as a uint, which cannot be negative.
		/// </summary>
		public delegate void OffenseEvent(eOffenseEvent offenseEvent, Runner runner, uint runnersOnBase);
	}
}
