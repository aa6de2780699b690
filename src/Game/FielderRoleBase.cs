/*
 * Turns BallGameModel events into movement and play actions for one fielder. Each action is stored
 * as the CurrentAction inherited from RoleBase and run every frame by Execute, which chooses AI or
 * user steering. RegisterDelegates and UnregisterDelegates attach and detach the same set of
 * handlers, so they must be called in pairs. Handlers share state kept on the fielder: the rundown
 * record in runDownCoverInfo, the best catch, and the shuffle-step aim point in the behaviour
 * tree, which SetAsBestCatcher writes and CatchBall reads. Playbook plays are looked up only for
 * fielders other than the best catcher.
 */
using System;
using System.Collections.Generic;
using GameFramework;

namespace Game
{
	public class FielderRoleBase : RoleBase<FielderAction>
	{
		/// <summary>
		/// The fielder this role steers; it is set once in the constructor and read by every
		/// handler.
		/// </summary>
		protected Fielder _fielder;

		/// <summary>
		/// Seconds left before _delay_action runs; -1 means no delayed call is pending.
		/// </summary>
		private float _delay = -1f;

		/// <summary>
		/// Call fired once when _delay counts down; set by OnBetweenHalfInningStarted.
		/// </summary>
		private System.Action _delay_action;

		protected FielderRoleBase(Fielder fielder)
		{
			this._fielder = fielder;
		}

		public override void Execute(float deltaTime)
		{
			if (this.CurrentAction != null)
			{
				// AI steering is used whenever the fielder is AI-driven, not focused, forced to
				// AI, or in assisted fielding. Only a focused, user-controlled fielder gets
				// ExecuteUser. The NoAIFielderReactionCheat flag freezes the AI branch and leaves
				// user control alone.
				if (this._fielder.FielderController.AiMode || !this._fielder.FielderController.FielderIsFocused || this._fielder.FielderController.ForceAIControll || this._fielder.FielderController.AssistedFielding)
				{
					if (!ManagerSingleton<BallGameModel>.Instance.NoAIFielderReactionCheat)
					{
						this.CurrentAction.ExecuteAI(deltaTime);
					}
				}
				else
				{
					this.CurrentAction.ExecuteUser(deltaTime);
				}
			}
			// The delay counts down by UnityEngine.Time.deltaTime, not by the deltaTime argument.
			// For example, a 0.5 s delay at 60 fps fires after about 30 frames. Resetting it to -1
			// before invoking makes it fire once. If _delay_action is null, the countdown stops
			// below the threshold and nothing is called.
			if (this._delay > 0.001f)
			{
				this._delay -= UnityEngine.Time.deltaTime;
				if (this._delay <= 0.001f && this._delay_action != null)
				{
					this._delay = -1f;
					this._delay_action.Invoke();
				}
			}
		}

		/// <summary>
		/// Each handler added here needs a matching removal in UnregisterDelegates. Subclasses call
		/// the base method first and then add their own handlers.
		/// </summary>
		protected override void RegisterDelegates()
		{
			ManagerSingleton<BallGameModel>.Instance.OnBallCaught += new Action<Fielder>(this.OnBallCaught);
			ManagerSingleton<BallGameModel>.Instance.OnBallHit += new Action<eHitType, eDefensePosition>(this.OnBallHit);
			ManagerSingleton<BallGameModel>.Instance.OnBallDead += new Action<eDeadBallType>(this.OnBallDead);
			ManagerSingleton<BallGameModel>.Instance.OnBallThrownAttempt += new BallGameModel.BallThrownAttempt(this.OnBallThrownAttempt);
			ManagerSingleton<BallGameModel>.Instance.OnBetweenHalfInningStarted += new Action(this.OnBetweenHalfInningStarted);
			ManagerSingleton<BallGameModel>.Instance.OnRunDownEnded += new Action<Runner>(this.OnRunDownEnded);
			ManagerSingleton<BallGameModel>.Instance.OnRunDownThrowPointReached += new Action<eBaseType, eBaseType>(this.OnRunDownThrowPointReached);
			ManagerSingleton<BallGameModel>.Instance.OnDefendBase += new Action<eDefensePosition, eBaseType>(this.OnDefendBase);
			ManagerSingleton<BallGameModel>.Instance.OnFocusedFielderChanged += new Action<Fielder>(this.OnFocusedFielderChanged);
			ManagerSingleton<BallGameModel>.Instance.OnOutroStarted += new Action(this.OnOutroStarted);
		}

		protected override void UnregisterDelegates()
		{
			ManagerSingleton<BallGameModel>.Instance.OnBallCaught -= new Action<Fielder>(this.OnBallCaught);
			ManagerSingleton<BallGameModel>.Instance.OnBallHit -= new Action<eHitType, eDefensePosition>(this.OnBallHit);
			ManagerSingleton<BallGameModel>.Instance.OnBallDead -= new Action<eDeadBallType>(this.OnBallDead);
			ManagerSingleton<BallGameModel>.Instance.OnBallThrownAttempt -= new BallGameModel.BallThrownAttempt(this.OnBallThrownAttempt);
			ManagerSingleton<BallGameModel>.Instance.OnBetweenHalfInningStarted -= new Action(this.OnBetweenHalfInningStarted);
			ManagerSingleton<BallGameModel>.Instance.OnRunDownEnded -= new Action<Runner>(this.OnRunDownEnded);
			ManagerSingleton<BallGameModel>.Instance.OnRunDownThrowPointReached -= new Action<eBaseType, eBaseType>(this.OnRunDownThrowPointReached);
			ManagerSingleton<BallGameModel>.Instance.OnDefendBase -= new Action<eDefensePosition, eBaseType>(this.OnDefendBase);
			ManagerSingleton<BallGameModel>.Instance.OnFocusedFielderChanged -= new Action<Fielder>(this.OnFocusedFielderChanged);
			ManagerSingleton<BallGameModel>.Instance.OnOutroStarted -= new Action(this.OnOutroStarted);
		}

		private void OnBallCaughtActionByOther()
		{
			this._fielder.ResetCatches();
		}

		private void OnBallHit(eHitType hitType, eDefensePosition bestCatcher)
		{
			this.AssignPlaybookActions(bestCatcher);
		}

		public void SetAsBestCatcher()
		{
			bool shuffleStepChosen = false;
			// A shuffle step is tried only for AI fielders, only when the ball's trajectory peaks
			// at or above ShuffleStep.TrajectoryMinHeight, and only when a high catch exists.
			if (this._fielder.IsAIControlled() && ManagerSingleton<BallGameModel>.Instance.Baseball.Trajectory.GetMaxHeight() >= ManagerSingleton<BallGameModel>.Instance.FielderConstants.ShuffleStep.TrajectoryMinHeight)
			{
				CatchDetails bestHighCatchDetails = this._fielder.GetBestHighCatchDetails();
				if (bestHighCatchDetails != null)
				{
					// Time still available is the catch animation trigger minus the current play
					// time minus an AI buffer. Example: a trigger at 3.0 s, play time 1.0 s and
					// buffer 0.2 s give 1.8 s.
					float timeBeforeCatchTrigger = bestHighCatchDetails.AnimTriggerTime - ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime - ManagerSingleton<BallGameModel>.Instance.FielderConstants.ShuffleStep.AiTimeBuffer;
					float bestCatchMovementSpeed = this._fielder.GetBestCatchMovementSpeed();
					MovementUtils.TimeToCoverDistance(this._fielder.ActualMoveSpeed, bestCatchMovementSpeed, Vector2Ext.DistanceTo(bestHighCatchDetails.FielderPosition, this._fielder.GetXZPosition()), out float speed, out float travelTime);
					// Slack is the spare time left after running to the catch point; with a 1.0 s
					// run, the example leaves 0.8 s.
					float slackTime = timeBeforeCatchTrigger - travelTime;
					if (slackTime > 0f && !this._fielder.BestCatch.Stationnary)
					{
						// Subtracts the time to brake to shuffle-step speed and to speed back up
						// from it. With shuffle speed 2 and both deceleration and acceleration at
						// 10, this costs 0.4 s and leaves 0.4 s.
						slackTime -= ManagerSingleton<BallGameModel>.Instance.AttributeContext.ShuffleStepMoveSpeed / ManagerSingleton<BallGameModel>.Instance.FielderConstants.FielderRunDeceleration + ManagerSingleton<BallGameModel>.Instance.AttributeContext.ShuffleStepMoveSpeed / ManagerSingleton<BallGameModel>.Instance.FielderConstants.FielderRunAcceleration;
						// Covers going out at run speed and coming back at shuffle speed: a run
						// speed of 6 over a shuffle speed of 2 gives a ratio of 4.
						float runOutAndBackRatio = 1f + bestCatchMovementSpeed / ManagerSingleton<BallGameModel>.Instance.AttributeContext.ShuffleStepMoveSpeed;
						// The radius is capped by ShuffleStep.Radius; in the example it is 6 × 0.4
						// / 4 = 0.6.
						float shuffleRadius = UnityEngine.Mathf.Min(ManagerSingleton<BallGameModel>.Instance.FielderConstants.ShuffleStep.Radius, bestCatchMovementSpeed * slackTime / runOutAndBackRatio);
						if (shuffleRadius > 0f)
						{
							shuffleStepChosen = true;
							// The direction is random, and the distance is drawn between
							// AiMaximumRadiusPercentage percent of the radius and the full radius.
							// At 50 percent and radius 0.6, that is 0.3 to 0.6.
							UnityEngine.Vector2 shuffleOffset = UnityEngine.Random.insideUnitCircle.normalized * UnityEngine.Random.Range(shuffleRadius * ManagerSingleton<BallGameModel>.Instance.FielderConstants.ShuffleStep.AiMaximumRadiusPercentage * 0.01f, shuffleRadius);
							this.CurrentAction = new FielderAction(this._fielder, (bestHighCatchDetails.FielderPosition + shuffleOffset).ToVector3XZ(), bestCatchMovementSpeed, CurrentAction_OnFinished);
							// The action walks to the offset point while the behaviour tree aims
							// at the true catch point. CatchBall later moves there at shuffle-step
							// speed because this aim point is non-zero.
							this._fielder.FielderBT.SetAimForShuffleStepDestination(bestHighCatchDetails.FielderPosition.ToVector3XZ());
						}
					}
				}
			}
			// Fallback for a moving catch without a shuffle step: the aim point is cleared to zero
			// so that CatchBall targets the best catch position instead.
			if (!shuffleStepChosen && !this._fielder.BestCatch.Stationnary)
			{
				this._fielder.FielderBT.SetAimForShuffleStepDestination(UnityEngine.Vector3.zero);
				this.CurrentAction = new FielderAction(this._fielder, this._fielder.CheckOutsideTrajPosition(this._fielder.GetBestCatchPosition()), this._fielder.GetBestCatchMovementSpeed(), CurrentAction_OnFinished);
			}
			// BallThrownAttempt turns avoidance back on for the thrower.
			this._fielder.DisableAvoidance();
		}

		/// <summary>
		/// Same move as the SetAsBestCatcher fallback, but the shuffle-step aim point and avoidance
		/// are left as they are.
		/// </summary>
		public void MoveFielderToBestCatchPosition()
		{
			this.CurrentAction = new FielderAction(this._fielder, this._fielder.CheckOutsideTrajPosition(this._fielder.GetBestCatchPosition()), this._fielder.GetBestCatchMovementSpeed(), CurrentAction_OnFinished);
		}

		public void StartRunDownCover(UnityEngine.Vector3 coverPosition, eDefensePosition defencePosition)
		{
			// Replaces the action with rundown cover unless the fielder is catching and the
			// fielder's own CurrentAction (not this role's) is a throw, so a throw in progress is
			// not cut off.
			if (!this._fielder.IsCatching || this._fielder.CurrentAction == null || this._fielder.CurrentAction.ActionType != eActionType.ThrowBall)
			{
				this.CurrentAction = new RunDownCover(this._fielder, coverPosition, defencePosition);
			}
		}

		private void OnRunDownEnded(Runner runner)
		{
			// Only the fielder whose rundown targets the runner that just ended cancels; all other
			// fielders keep their state.
			if (this._fielder.runDownCoverInfo != null && this._fielder.runDownCoverInfo.RunDownTarget == runner)
			{
				this._fielder.CancelRundown();
			}
		}

		public void StartRundownTagRunner(eBaseType firstBase, eBaseType nextBase, Runner runner)
		{
			// Nothing happens if the fielder rejects the new rundown information.
			if (this._fielder.SetNewRundownInformation(firstBase, nextBase, runner))
			{
				runner.runDownCoverInfo.TaggingFielder = this._fielder;
				// The chase heads to the base the fielder is not standing on. If it touches
				// neither base, NextBase is left unchanged here.
				if (this._fielder.CurrentTouchingBase == firstBase)
				{
					this._fielder.runDownCoverInfo.NextBase = nextBase;
				}
				else if (this._fielder.CurrentTouchingBase == nextBase)
				{
					this._fielder.runDownCoverInfo.NextBase = firstBase;
				}
				// A fielder in mid-throw keeps its throw. Otherwise an AI fielder runs at the
				// runner's present position, the rundown starts, and positions are reassigned for
				// both ends.
				if (!this._fielder.IsThrowing)
				{
					if (this._fielder.IsAIControlled())
					{
						this.CurrentAction = new FielderAction(this._fielder, runner.GetPosition(), CurrentAction_OnFinished);
					}
					this._fielder.StartRundown();
					this.ReassignRundownPositions();
				}
			}
		}

		private void OnRunDownThrowPointReached(eBaseType fromBase, eBaseType targetBase)
		{
			// Arms a rundown throw only for an AI-controlled chaser that holds the ball, is not
			// already throwing, is heading for the base just reached, and cannot tag the runner
			// without throwing.
			if (this._fielder.IsChasingInRundown && this._fielder.HasBall && !this._fielder.IsThrowing && this._fielder.runDownCoverInfo.NextBase == targetBase && this._fielder.FielderController.UserIsAI && !TagCalculator.CanTagRunnerByNotThrowingToBaseInRundown(this._fielder, this._fielder.runDownCoverInfo.RunDownTarget))
			{
				eThrowLocation throwLocation = this._fielder.runDownCoverInfo.NextBase.GetThrowLocation();
				this._fielder.ThrowLocation = throwLocation;
				this._fielder.ThrowType = eThrowType.RunDownAttempt;
				this._fielder.CanThrowDuringRundown = true;
				// Clearing NextBase makes the NextBase == targetBase test fail on later calls, so
				// the same throw point does not re-arm the throw until NextBase is set again.
				this._fielder.runDownCoverInfo.NextBase = eBaseType.ke_None;
			}
		}

		public void ReassignRundownPositions()
		{
			// Any missing link in the chain from fielder to runner to the runner's rundown record
			// cancels the rundown instead of dispatching.
			if (this._fielder.runDownCoverInfo == null || this._fielder.runDownCoverInfo.RunDownTarget == null || this._fielder.runDownCoverInfo.RunDownTarget.runDownCoverInfo == null)
			{
				this._fielder.CancelRundown();
			}
			else
			{
				Runner runDownTarget = this._fielder.runDownCoverInfo.RunDownTarget;
				eBaseType startBase = runDownTarget.runDownCoverInfo.StartBase;
				eBaseType nextBase = runDownTarget.runDownCoverInfo.NextBase;
				// Positions are assigned for both directions of the rundown: start to next, and
				// next to start.
				ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.AssignRundownPositions(startBase, nextBase, runDownTarget);
				ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.AssignRundownPositions(nextBase, startBase, runDownTarget);
			}
		}

		public void ReturnToRunDownCover()
		{
			// Drops any pending throw and gives up the assigned base. The base's defender is
			// cleared only when it is this fielder, so another fielder's claim is kept.
			this._fielder.ThrowLocation = eThrowLocation.ke_None;
			this._fielder.ThrowType = eThrowType.None;
			if (this._fielder.AssignedBase != eBaseType.ke_None)
			{
				int assignedBaseArrayIndex = (int)this._fielder.AssignedBase;
				if (ManagerSingleton<BallGameModel>.Instance.Bases[assignedBaseArrayIndex].DefendingFielder != null && ManagerSingleton<BallGameModel>.Instance.Bases[assignedBaseArrayIndex].DefendingFielder.DefensivePosition == this._fielder.DefensivePosition)
				{
					ManagerSingleton<BallGameModel>.Instance.Bases[assignedBaseArrayIndex].DefendingFielder = null;
				}
				this._fielder.AssignedBase = eBaseType.ke_None;
			}
			if (this._fielder.runDownCoverInfo != null)
			{
				// Idles the fielder, then has both ends of the rundown reassigned.
				this._fielder.ForceIdle();
				this.ReassignRundownPositions();
			}
		}

		private void OnBallCaught(Fielder fielder)
		{
			// Reacts only when this fielder made the catch while covering a rundown.
			if (fielder == this._fielder && this._fielder.IsCoveringRunDown)
			{
				this.ChaseRunnerWhenCatchBall();
			}
		}

		private void ChaseRunnerWhenCatchBall()
		{
			if (this._fielder.runDownCoverInfo != null)
			{
				// A lead forced out takes priority and ends the rundown.
				if (this._fielder.FielderController.CheckForLeadForcedOutBeforeRundown())
				{
					this._fielder.CancelRundown();
				}
				else if (this._fielder.runDownCoverInfo.RunDownTarget != null && this._fielder.runDownCoverInfo.RunDownTarget.runDownCoverInfo != null)
				{
					eBaseType startBase = this._fielder.runDownCoverInfo.RunDownTarget.runDownCoverInfo.StartBase;
					eBaseType nextBase = this._fielder.runDownCoverInfo.RunDownTarget.runDownCoverInfo.NextBase;
					Base startBaseObject = ManagerSingleton<BallGameModel>.Instance.Bases[(int)startBase];
					Base nextBaseObject = ManagerSingleton<BallGameModel>.Instance.Bases[(int)nextBase];
					// Squared distances give the same comparison without square roots.
					float sqrDistanceToStartBase = (startBaseObject.GetXZPosition() - this._fielder.GetXZPosition()).sqrMagnitude;
					float sqrDistanceToNextBase = (nextBaseObject.GetXZPosition() - this._fielder.GetXZPosition()).sqrMagnitude;
					// The chase goes to the farther base, and ties go to nextBase. Example: a
					// fielder 5 m from start and 20 m from next compares 25 with 400, so NextBase
					// becomes nextBase.
					if (sqrDistanceToStartBase > sqrDistanceToNextBase)
					{
						this._fielder.runDownCoverInfo.NextBase = startBase;
					}
					else
					{
						this._fielder.runDownCoverInfo.NextBase = nextBase;
					}
					Base lastRunnerBase;
					Base runnerNextBase;
					bool crossedThrowLimit = this._fielder.runDownCoverInfo.RunDownTarget.HasCrossedRundownThrowLimit(out lastRunnerBase, out runnerNextBase);
					// An AI fielder that holds the ball with the runner past the throw limit, is
					// outside the cover radius of the runner's next base, and is heading to
					// nextBase throws at once through OnRunDownThrowPointReached, which applies
					// its own further checks. In every other case the chase starts.
					if (this._fielder.FielderController.UserIsAI && crossedThrowLimit && this._fielder.IsChasingInRundown && !this._fielder.IsInCoverEnterRadius(runnerNextBase.BaseType) && this._fielder.HasBall && !this._fielder.IsThrowing && this._fielder.runDownCoverInfo.NextBase == nextBase)
					{
						this.OnRunDownThrowPointReached(startBase, nextBase);
					}
					else
					{
						this._fielder.StartRundown();
					}
					this.ReassignRundownPositions();
				}
				else
				{
					this._fielder.CancelRundown();
				}
			}
		}

		public void AssignPlaybookActions(eDefensePosition bestCatcher)
		{
			// The best catcher is handled by SetAsBestCatcher; every other fielder takes its part
			// in the playbook play.
			if (bestCatcher != this._fielder.DefensivePosition)
			{
				this.DoDefensivePlaybookPlay(bestCatcher);
			}
		}

		private void OnBallDead(eDeadBallType type)
		{
			// A dead ball ends whatever action is running.
			this.CurrentAction_OnFinished();
		}

		private void FinishThrow()
		{
			// Clears the throw state and ends the action. It then releases the assigned base only
			// if the fielder is not standing on it, clearing the base's defender only when that
			// defender is this fielder.
			this._fielder.ThrowType = eThrowType.None;
			this._fielder.ThrowLocation = eThrowLocation.ke_None;
			this.CurrentAction_OnFinished();
			if (this._fielder.AssignedBase != eBaseType.ke_None && !this._fielder.IsTouchingLocation(this._fielder.AssignedBase.GetThrowLocation()))
			{
				int assignedBaseArrayIndex = (int)this._fielder.AssignedBase;
				this._fielder.AssignedBase = eBaseType.ke_None;
				if (ManagerSingleton<BallGameModel>.Instance.Bases[assignedBaseArrayIndex].DefendingFielder != null && ManagerSingleton<BallGameModel>.Instance.Bases[assignedBaseArrayIndex].DefendingFielder.DefensivePosition == this._fielder.DefensivePosition)
				{
					ManagerSingleton<BallGameModel>.Instance.Bases[assignedBaseArrayIndex].DefendingFielder = null;
				}
			}
			// The dispatcher then fills any base left without a defender.
			ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.ForceCoverUncoveredBases();
		}

		protected eDefensePosition GetClosestFielderForPickoff(eThrowLocation throwLocation)
		{
			// Maps a pick-off location to the fielder who should take it. First and third go to
			// their basemen; second goes to whichever of the second baseman and shortstop stands
			// closer; anything else gives ke_None.
			switch (throwLocation)
			{
			case eThrowLocation.ke_FirstBase:
				return eDefensePosition.ke_FirstBase;
			case eThrowLocation.ke_SecondBase:
			{
				// list[0] and list[1] are indexed below, so both positions must be present;
				// Bases[1] is taken as second base.
				List<Fielder> list = ManagerSingleton<BallGameModel>.Instance.FielderCollection.FindAll((Fielder x) => x.DefensivePosition == eDefensePosition.ke_SecondBase || x.DefensivePosition == eDefensePosition.ke_Shortstop);
				Fielder secondBaseman = null;
				Fielder shortstop = null;
				Base secondBase = ManagerSingleton<BallGameModel>.Instance.Bases[1];
				if (list[0].DefensivePosition == eDefensePosition.ke_SecondBase)
				{
					secondBaseman = list[0];
					shortstop = list[1];
				}
				else
				{
					secondBaseman = list[1];
					shortstop = list[0];
				}
				float secondBasemanDistance = UnityEngine.Vector2.Distance(secondBase.GetXZPosition(), secondBaseman.GetXZPosition());
				float shortstopDistance = UnityEngine.Vector2.Distance(secondBase.GetXZPosition(), shortstop.GetXZPosition());
				// Ties go to the second baseman.
				return (secondBasemanDistance <= shortstopDistance) ? eDefensePosition.ke_SecondBase : eDefensePosition.ke_Shortstop;
			}
			case eThrowLocation.ke_ThirdBase:
				return eDefensePosition.ke_ThirdBase;
			default:
				return eDefensePosition.ke_None;
			}
		}

		private void OnBallThrownAttempt(Fielder thrower, Fielder receiver, eThrowType throwType, float catchTime)
		{
			// Network observers skip the reaction. The arguments are reordered from the event's
			// (type, time) to the method's (time, type).
			if (!ManagerSingleton<BallGameModel>.Instance.IsNetworkObserver)
			{
				this.BallThrownAttempt(thrower, receiver, catchTime, throwType);
			}
		}

		private void DoDefensivePlaybookPlay(eDefensePosition playLocation)
		{
			RunnersOnBase runnersOnBase = ManagerSingleton<BallGameModel>.Instance.RunnerDispatcher.GetRunnersOnBase();
			PlayLocation playbookLocation = DefensivePlaybookContext.FromDefensePositon(playLocation);
			// The play is chosen by where the ball is going (the best catcher's position), the
			// runners on base and the ball's landing side. With no play, the current action simply
			// ends.
			PlaybookPlay playbookPlay = ManagerSingleton<BallGameModel>.Instance.DefensivePlaybookContext.PlaybookCollection.Get(playbookLocation, runnersOnBase, ManagerSingleton<BallGameModel>.Instance.Baseball.LandingSide);
			if (playbookPlay != null)
			{
				PlayLocation fielderLocation = DefensivePlaybookContext.FromDefensePositon(this._fielder.DefensivePosition);
				// This fielder's own entry in the play supplies its actions.
				PlaybookActionCollection fielderActions = playbookPlay.Fielders.Find((PlayBookFielder x) => x.FielderPosition == fielderLocation).FielderActions;
				List<FielderAction> roleActions = new List<FielderAction>();
				// On an extreme foul no action is assigned, and the current one is left as it is.
				if (!ManagerSingleton<BallGameModel>.Instance.IsExtremeFoul)
				{
					if (fielderActions.Actions.Count > 0)
					{
						// Every listed action is converted, and each conversion sets the
						// behaviour-tree role. The role left set is therefore the last action's,
						// while only the first becomes CurrentAction.
						fielderActions.Actions.ForEach(delegate(PlaybookAction playbookAction)
						{
							roleActions.Add(this.ToFielderRoleAction(this._fielder, playLocation, playbookAction));
						});
					}
					else
					{
						// An empty action list clears catches and the role; the empty result below
						// then ends the current action.
						this._fielder.ResetCatches();
						this._fielder.FielderBT.SetRole(eRole.None);
					}
					if (roleActions.Count > 0)
					{
						this.CurrentAction = roleActions[0];
						if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
						{
						}
						// A Cutoff converts to null, which leaves CurrentAction null with the
						// behaviour tree's cutoff data in charge. Otherwise the play location and
						// finish callback are attached here, because MoveTo and Cover actions are
						// built without one.
						if (this.CurrentAction != null)
						{
							this.CurrentAction.PlayLocation = playLocation;
							this.CurrentAction.SetOnFinishedCallback(CurrentAction_OnFinished);
						}
					}
					else
					{
						this.CurrentAction_OnFinished();
					}
				}
			}
			else
			{
				this.CurrentAction_OnFinished();
			}
		}

		private FielderAction ToFielderRoleAction(Fielder fielder, eDefensePosition playLocation, PlaybookAction playbookAction)
		{
			FielderAction result = null;
			// Every case except Support resets catches, and every case sets the behaviour-tree
			// role. Action types not listed return null.
			switch (playbookAction.ActionType)
			{
			case ActionTypes.MoveTo:
			{
				FielderAction fielderAction = null;
				if (playbookAction.IsUsingBaseToMove)
				{
					fielderAction = new FielderAction(fielder, playbookAction.BaseToMove, null);
					fielder.FielderBT.SetRole(eRole.MoveToBase);
				}
				else
				{
					fielderAction = new FielderAction(fielder, playbookAction.MoveTarget, null);
					fielder.FielderBT.SetRole(eRole.None);
				}
				fielder.ResetCatches();
				result = fielderAction;
				break;
			}
			case ActionTypes.Cover:
			{
				Cover coverAction = new Cover(fielder, playbookAction.CoverLocation, playbookAction.CoverDistance, null);
				fielder.ResetCatches();
				fielder.FielderBT.SetRole(eRole.Cover);
				result = coverAction;
				break;
			}
			// Cutoff returns no action; the base and distance go to the behaviour tree instead.
			case ActionTypes.Cutoff:
			{
				CutoffData cutoffData = new CutoffData(playbookAction.CutoffBase, playbookAction.CutoffDistance);
				cutoffData.PlayLocation = playLocation;
				fielder.ResetCatches();
				fielder.FielderBT.SetCutoffData(cutoffData);
				fielder.FielderBT.SetRole(eRole.Cutoff);
				break;
			}
			case ActionTypes.Support:
				fielder.FielderBT.SetRole(eRole.Support);
				// Support moves to the best catch position with the finish callback already set.
				result = new FielderAction(fielder, fielder.GetBestCatchPosition(), fielder.GetBestCatchMovementSpeed(), CurrentAction_OnFinished);
				break;
			}
			return result;
		}

		private void ReturnToDugout()
		{
			this._fielder.SetShuffleStep(false);
			this._fielder.ResetCatches();
			// Speed starts as a random value between 4 and the fielder's fielding speed. An
			// elevated pitcher uses 5, and anyone holding the ball uses 7, which wins because it
			// is applied last.
			float movementSpeed = UnityEngine.Random.Range(4f, this._fielder.GetFieldingSpeed(false));
			if (this._fielder.IsPitcher())
			{
				// The pitcher is reset and switched to the fielder behaviour tree before it walks
				// off.
				this._fielder.PitcherBT.ResetPitcher();
				this._fielder.EnableBT(eBTType.Fielder, true);
				// A pitcher above ground level (Y over 0.001) is blended down to zero while
				// moving.
				if (this._fielder.GetPosition().y > 0.001f)
				{
					this._fielder.BlendYToZero = true;
					movementSpeed = 5f;
				}
				// Starts a loaded or empty-handed locomotion animation unless a running state is
				// already playing.
				if (!this._fielder.IsAnimPlaying(CommonAnimHelper.RunningStateTagHash))
				{
					if (this._fielder.HasBall)
					{
						this._fielder.PlayAnim(DefAnimHelper.AnimType.LoadedLocomotionState);
					}
					else
					{
						this._fielder.PlayAnim(DefAnimHelper.AnimType.LocomotionState);
					}
				}
			}
			if (this._fielder.HasBall)
			{
				movementSpeed = 7f;
			}
			// The target is the dugout for the fielder's team side; arriving there calls
			// ReturnToDugoutAction_OnFinished.
			UnityEngine.Vector3 actionTarget = ManagerSingleton<BallGameModel>.Instance.Dugouts[this._fielder.TeamSide];
			this.CurrentAction = new FielderAction(this._fielder, actionTarget, movementSpeed, ReturnToDugoutAction_OnFinished);
			this._fielder.CurrentBT.SetAIVariable(true);
		}

		public void StopMovement()
		{
			// Runs the action's finish callback without clearing CurrentAction itself. With no
			// action or no callback, nothing happens.
			if (this.CurrentAction != null && this.CurrentAction.OnFinishedCallback != null)
			{
				this.CurrentAction.OnFinishedCallback();
			}
		}

		private void OnBetweenHalfInningStarted()
		{
			// Ends the current action now and schedules ReturnToDugout after a random delay of up
			// to ReturnToDugoutDelayMax. Execute counts this delay down, so fielders leave at
			// different times.
			this.CurrentAction_OnFinished();
			this._delay = UnityEngine.Random.Range(0f, this._fielder.FielderConstants.ReturnToDugoutDelayMax);
			this._delay_action = new System.Action(this.ReturnToDugout);
		}

		private void OnOutroStarted()
		{
			// The outro skips the delay and sends the fielder to the dugout at once.
			this.CurrentAction_OnFinished();
			this.ReturnToDugout();
		}

		protected void ReturnToDugoutAction_OnFinished()
		{
			// On arrival the action is dropped and the fielder is lowered by 100 units on Y.
			this.CurrentAction = null;
			this._fielder.SetPosition(new UnityEngine.Vector3(this._fielder.GetPosition().x, this._fielder.GetPosition().y - 100f, this._fielder.GetPosition().z));
		}

		protected virtual void BallThrownAttempt(Fielder thrower, Fielder receiver, float ballTravelTime, eThrowType throwType)
		{
			// There are three cases. The receiver moves to its best catch unless that catch is
			// stationary or a leading throw. The thrower, if on a base, may be sent back to it.
			// Any other fielder with a Cover action retargets it to the receiver's position. A
			// null receiver skips all three.
			if (receiver != null)
			{
				if (receiver.DefensivePosition == this._fielder.DefensivePosition)
				{
					if (!this._fielder.BestCatch.Stationnary && !this._fielder.BestCatch.IsLeadingThrow)
					{
						this.CurrentAction = new FielderAction(this._fielder, this._fielder.GetBestCatchPosition(), this._fielder.GetBestCatchMovementSpeed(), CurrentAction_OnFinished);
					}
				}
				else if (thrower.DefensivePosition == this._fielder.DefensivePosition && this._fielder.CurrentTouchingBase != eBaseType.ke_None)
				{
					if (FielderDispatcher.ShouldFielderMoveBackToBase(this._fielder, this._fielder.CurrentTouchingBase))
					{
						this.OnDefendBase(this._fielder.DefensivePosition, this._fielder.CurrentTouchingBase);
					}
				}
				else
				{
					Cover cover = this.CurrentAction as Cover;
					if (cover != null)
					{
						cover.PlayLocation = receiver.DefensivePosition;
					}
				}
			}
			// The thrower's avoidance is turned back on in every case, reversing any
			// DisableAvoidance from SetAsBestCatcher or CatchBall.
			thrower.EnableAvoidance();
		}

		private void OnDefendBase(eDefensePosition fielder, eBaseType baseType)
		{
			// Ignored for other positions and while this fielder is catching.
			if (fielder == this._fielder.DefensivePosition && !this._fielder.IsCatching)
			{
				this.CurrentAction = new FielderAction(this._fielder, baseType.GetThrowLocation(), CurrentAction_OnFinished);
			}
		}

		private void OnFocusedFielderChanged(Fielder nextFielder)
		{
			this.DoFocusedFielderChanged(nextFielder);
		}

		protected void DoPickOffIntent(eThrowLocation loc)
		{
			// Only fielders whose position maps to a base act.
			if (this._fielder.DefensivePosition.GetThrowLocation().IsBase())
			{
				// The second baseman and shortstop both receive the intent, but only the one
				// closer to second base goes there. Any other base fielder covers its own base.
				if (this._fielder.DefensivePosition == eDefensePosition.ke_SecondBase || this._fielder.DefensivePosition == eDefensePosition.ke_Shortstop)
				{
					eDefensePosition closestFielderForPickoff = this.GetClosestFielderForPickoff(this._fielder.DefensivePosition.GetThrowLocation());
					if (this._fielder.DefensivePosition == closestFielderForPickoff)
					{
						this.CurrentAction = new FielderAction(this._fielder, eThrowLocation.ke_SecondBase, CurrentAction_OnFinished);
					}
				}
				else
				{
					this.CurrentAction = new FielderAction(this._fielder, this._fielder.DefensivePosition.GetThrowLocation(), CurrentAction_OnFinished);
				}
			}
		}

		protected void DoFocusedFielderChanged(Fielder nextFielder)
		{
			// Every role receives this event, but only the fielder matching nextFielder acts, and
			// only in fielding mode, without the ball and when not catching.
			if (ManagerSingleton<BallGameModel>.Instance.FieldingMode && nextFielder != null && this._fielder.DefensivePosition == nextFielder.DefensivePosition && !this._fielder.HasBall && !this._fielder.IsCatching)
			{
				// Catches are recalculated for a user-controlled, unassisted fielder only before
				// the ball has been caught (CatchCount 0).
				if (!nextFielder.FielderController.UserIsAI && !nextFielder.FielderController.AssistedFielding && ManagerSingleton<BallGameModel>.Instance.Baseball.CatchCount == 0)
				{
					nextFielder.RecalculateCatches();
				}
				// An AI-controlled fielder with catches moves to the best one.
				if (this._fielder.HasCatches && this._fielder.IsAIControlled())
				{
					this.CurrentAction = new FielderAction(this._fielder, this._fielder.GetBestCatchPosition(), this._fielder.GetBestCatchMovementSpeed(), CurrentAction_OnFinished);
				}
			}
		}

		public bool CatchBall()
		{
			// Returns false when there are no catches or the best catch is stationary; otherwise
			// it sets up the move and returns true.
			if (this._fielder.HasCatches && !this._fielder.BestCatch.Stationnary)
			{
				float speed = this._fielder.MaxMovingSpeed;
				UnityEngine.Vector3 aimForShuffleStepDestination = this._fielder.FielderBT.GetAimForShuffleStepDestination();
				UnityEngine.Vector3 planePosition;
				// A non-zero aim point from SetAsBestCatcher means shuffle-stepping to it at
				// ShuffleStepMoveSpeed. Otherwise the fielder heads for the best catch on the
				// ground plane, at best-catch speed for AI and at MaxMovingSpeed for users.
				if (!aimForShuffleStepDestination.IsZero())
				{
					planePosition = aimForShuffleStepDestination;
					this._fielder.SetShuffleStep(true);
					speed = ManagerSingleton<BallGameModel>.Instance.AttributeContext.ShuffleStepMoveSpeed;
				}
				else
				{
					planePosition = this._fielder.GetBestCatchPosition().WithY(0f);
					this._fielder.SetShuffleStep(false);
					if (this._fielder.IsAIControlled())
					{
						speed = this._fielder.GetBestCatchMovementSpeed();
					}
				}
				// The action is rebuilt only when none exists or when a plain FielderAction points
				// somewhere else in XZ, so repeated calls do not restart the same move. Other
				// action types are kept.
				if (this.CurrentAction == null || (this.CurrentAction.ActionType == eActionType.FielderAction && this.CurrentAction.ActionTarget != planePosition.ToVector2XZ()))
				{
					this.CurrentAction = new FielderAction(this._fielder, this._fielder.CheckOutsideTrajPosition(planePosition), speed, CurrentAction_OnFinished);
				}
				this._fielder.DisableAvoidance();
				return true;
			}
			return false;
		}
	}
}
