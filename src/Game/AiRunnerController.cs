using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameFramework;
using System.Linq;

namespace Game
{
    /// <summary>
    /// AI baserunner controller. Each frame it weighs ball-arrival time against runner arrival time
    /// through ShouldRun, and turns those judgements into run, halfway, return or delayed
    /// turn-around orders.
    /// </summary>
    public class AiRunnerController : BaseRunnerController
    {
        /// <summary>
        /// -1 is the "not yet computed" sentinel. DelayedRunnerTurnAround compares against exactly
        /// -1.0f, so any reset must write that same value back.
        /// </summary>
        private float       _playTimeToTurnAround = -1;

        private bool        _shouldTurnAroundOnThrow;
        /// <summary>
        /// Stays false from the moment OnBallHit starts until the hit coroutine finishes. Until
        /// then ProcessRunnerDecisions treats the runner as ineligible, unless a steal is ongoing.
        /// </summary>
        private bool        _onHitProcessed;

        /// <summary>
        /// Holds the running hit coroutine so Dispose, Reset and OnInfieldFly can stop it. The
        /// coroutine clears it itself when it completes.
        /// </summary>
        private IEnumerator _ballHitCoroutineInst;

        // ---------------------------------------------------------------------

        public AiRunnerController(Runner runner) : base(runner)
        {
            // ProcessRunnerDecisions runs as a per-frame check for the whole life of the
            // controller. Unlike DelayedRunnerTurnAround, it is never removed here.
            RunnerPerFrameChecks.Add(ProcessRunnerDecisions);
        }

        // ---------------------------------------------------------------------

        public RunningConstants     Constants { get { return BallGameModel.Instance.RunningConstants; } }

        // ---------------------------------------------------------------------
        // ** BASIC CLASS METHODS
        // ---------------------------------------------------------------------

        public override void Dispose()
        {
            base.Dispose();

            if (_ballHitCoroutineInst != null)
            {
                // The coroutine runs on the model's MonoBehaviour, not on this object, so it
                // outlives the controller unless it is stopped here.
                BallGameModel.Instance.StopCoroutine(_ballHitCoroutineInst);
                _ballHitCoroutineInst = null;
            }
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);

            // advance during reaction
            if (BallGameModel.Instance.FieldingMode && Runner.ReactionDelay > 0)
            {
                // Counts down only while fielding mode is on. Outside fielding the delay stays
                // frozen, and OnBallHitCoroutine keeps waiting.
                Runner.ReactionDelay -= deltaTime;
            }
        }

        public override void Reset()
        {
            base.Reset();

            // Drops any pending turn-around, including its per-frame check, so nothing carries
            // over into the next play.
            ClearTurnAroundOnThrow();

            if (Runner.IsBatting)
            {
                // The batter reacts at once. Only runners already on base receive the
                // difficulty-based hit reaction delay.
                Runner.ReactionDelay = 0f;
            }
            else
            {
                Runner.ReactionDelay = BallGameModel.Instance.GetAiDifficultyValue(eDifficultyConstantType.eRunnerOnHitReactionDelay);
            }


            if (_ballHitCoroutineInst != null)
            {
                // A hit coroutine left over from the last play would otherwise go on issuing
                // orders after the reset.
                BallGameModel.Instance.StopCoroutine(_ballHitCoroutineInst);
                _ballHitCoroutineInst = null;
            }
        }

        // ---------------------------------------------------------------------
        // ** AI BEHAVIOR
        // ---------------------------------------------------------------------

        private void ClearTurnAroundOnThrow()
        {
            _shouldTurnAroundOnThrow = false;
            _playTimeToTurnAround = -1.0f;
            // Removing the check as well as the flag is required. If only the flag were cleared,
            // an already-scheduled turn-around would still fire.
            RunnerPerFrameChecks.Remove(DelayedRunnerTurnAround);
        }

        /// <summary>
        /// Classifies a runner's time lead at a base. Above safeLimit means run. Below outLimit
        /// means don't run. Anything in between also means run, but with closePlay set. For
        /// example, with safeLimit 0.5 and outLimit -0.2, a lead of 0.1 is a close play. A dead
        /// ball always gives false with closePlay false.
        /// </summary>
        private bool ShouldRun(float runnerLeadOnBall, bool useAdvancePlayTimings, out bool closePlay)
        {
            bool shouldRun = false;
            closePlay = false;
            
            if (!BallGameModel.Instance.IsBallDead)
            {
                // lookup related tuning values
                float safeLimit, outLimit;
                
                // Advance-play and close-play limits are separate difficulty tunings. Callers pass
                // false only when judging a turn-around on a throw.
                if (useAdvancePlayTimings)
                {
                    safeLimit = BallGameModel.Instance.GetAiDifficultyValue(eDifficultyConstantType.eAdvancePlaySafeLimit);
                    outLimit = BallGameModel.Instance.GetAiDifficultyValue(eDifficultyConstantType.eAdvancePlayOutLimit);
                }
                else
                {
                    safeLimit = BallGameModel.Instance.GetAiDifficultyValue(eDifficultyConstantType.eClosePlaySafeLimit);
                    outLimit = BallGameModel.Instance.GetAiDifficultyValue(eDifficultyConstantType.eClosePlayOutLimit);
                }
                                
                // decide if runner can reach base safely
                if (runnerLeadOnBall > safeLimit)
                {
                    shouldRun = true;
                }
                else if (runnerLeadOnBall < outLimit)
                {
                    shouldRun = false;
                }
                else
                {
                    closePlay = true;
                    shouldRun = true;
                }
            }

            return shouldRun;
        }

        public override bool ShouldSteal()
        {
            if (BallGameModel.Instance.AlwaysStealCheat)
            {
                return true;
            }
            else
            {
                float stealAttr = Runner.PlayerData.BattingStats.StealingAttribute;

                if (BallGameModel.Instance.AttributeContext.RunnerStealOverride)
                {
                    stealAttr = BallGameModel.Instance.AttributeContext.RunnerStealOverrideValue;
                }

                // The chance depends on the base being stolen as well as the attribute. The
                // attribute comes from the override when one is active.
                float stealChance = BallGameModel.Instance.AttributeContext.GetStealChance(stealAttr, Runner.NextBase.BaseType);
                float chance = ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextFloat();

                // NextFloat is compared with <=, so a stealChance of 0 can still succeed if the
                // roll is exactly 0, and a stealChance of 1 always succeeds.
                return chance <= stealChance;
            }
        }

        /// <summary>
        /// Picks throw animation data by the thrower's animator controller and throw distance,
        /// always using the Routine catch condition. The result's EventTime is added to throw times
        /// as the release delay.
        /// </summary>
        public static AnimationData.Data GetThrowDataForThrowTiming(Fielder thrower, Vector2 throwTarget)
        {
            int numberOfBasesToThrow;
            // Called for numberOfBasesToThrow, which the timing here never reads.
            ThrowManager.ThrowAnimData throwData = ThrowManager.GetThrowData(thrower, throwTarget, out numberOfBasesToThrow);

            Fielder.eThrowDistance throwDistance;
            thrower.GetThrowDistance(thrower.GetXZPosition(), throwTarget, out throwDistance);

            string throwerControllerName = thrower.Mecanim.Animator.runtimeAnimatorController.ToString();
            AnimationData GenericThrowData = ManagerSingleton<AIManager>.Instance.GetDataForController(throwerControllerName);
            List<AnimationData.ConditionsInfo> dataConditions = AnimationData.GetTransitionConditionsValues(0, (int)throwDistance, (int)eCatchType.General);

            AnimationData.Data throwAnimationData = AnimationData.GetAnimationData(GenericThrowData.ControllerType, GenericThrowData.DataList, dataConditions, AnimationData.eAnimationGroups.Throw);
            return throwAnimationData;
        }

        /// <summary>
        /// Seconds from now until the ball can be at targetBase once bestCatcher has it at
        /// catchPos. The cases are: the catcher is already on the base (0), a cover fielder is
        /// coming (a throw), or no separate cover fielder exists (the catcher runs it there).
        /// </summary>
        private static float GetArrivalTime(Base targetBase, Fielder bestCatcher, Vector2 catchPos)
        {
            float ballArrivalTimeAtBase = 0f;

            // A fielder already standing on the base means no travel at all, so this is taken as
            // the fastest possible arrival.
            if (bestCatcher.CurrentTouchingBase == targetBase.BaseType)
            {
                // simple logic for now, if a fielder is already touching the base, this is the fastest ball arrival time
                ballArrivalTimeAtBase = 0f;
            }
            else if (BallGameModel.Instance.FielderDispatcher.IsBaseCovered(targetBase.BaseType))
            {
                // a fielder should be running to cover the target base already, this time is probably good enough
                Vector3 coverPosition;
                AnimationData.Data throwAnimData = AiRunnerController.GetThrowDataForThrowTiming(bestCatcher, targetBase.GetXZPosition());
                ballArrivalTimeAtBase = OutOpportunity.GetThrowTimeAtLocation(bestCatcher, catchPos, throwAnimData, targetBase, out coverPosition) + throwAnimData.EventTime;
            }
            else
            {
                // let's find the closest fielder running to cover this base
                List<Fielder> fielders = ManagerSingleton<BallGameModel>.Instance.FielderCollection.ToList();
                Fielder bestFielder = FielderDispatcher.GetClosestFielderToBase(fielders, targetBase.BaseType);
                // If the nearest fielder to the base is the catcher himself, nobody else can
                // receive a throw, so the catcher's run time is used instead.
                if (bestFielder == null || bestFielder == bestCatcher)
                {
                    ballArrivalTimeAtBase = OutOpportunity.GetFielderRunTime(bestCatcher, catchPos, targetBase);
                }
                else
                {
                    AnimationData.Data throwAnimData = AiRunnerController.GetThrowDataForThrowTiming(bestCatcher, targetBase.GetXZPosition());
                    bool shouldAdjustAngle;
                    // A leading throw is aimed at where the moving cover fielder will be. The
                    // release delay from the animation is added on top.
                    ballArrivalTimeAtBase = OutOpportunity.CalculateLeadingThrowTimeToBase(bestCatcher, bestFielder, targetBase, out shouldAdjustAngle) + throwAnimData.EventTime;
                }
            }

            return ballArrivalTimeAtBase;
        }

        // time for the ball to arrive at base including a throw, if there is one already
        public static float GetTimeForBallToArriveAtBase(Runner runner, eBaseType targetBase)
        {
            // Here we have the best catcher on the ball using best potential positions

            // Note - We both use the current position and target position to arrive at what fielder we chose for the play
            // but the best catcher is correct. If you remove the target position, you'll notice that many times,
            // the fielder who gets chosen is the total opposite of what will actually occur, burning quite a bit of CPU
            // cycles. This method has been tested over and over again and is the correct way to figure out "who" should
            // be chosen as the best "catcher" until the ball is actually touched.


            // However - that doesn't mean we don't use it for timing, so lets dig into it to figure
            // out the timing portion

            bool ballIsOwned = BallGameModel.Instance.Baseball.Owner != null;

            // ** CALCULATE WHAT TIME THE FIELDER WILL BE READY AT HIS CURRENT LOCATION

            Fielder bestCatcher = (ballIsOwned) ? BallGameModel.Instance.Baseball.Owner : BallGameModel.Instance.BestCatcher;
            // float.MaxValue with no catcher lets any fielder found below win the comparison.
            float bestCatchTime = (bestCatcher != null) ? ComputeTimeToCatchBall(bestCatcher) : float.MaxValue;

            // ** IF FIELDER IS ALREADY CATCHING THE BALL, THEN USE HIS BEST CATCH TIME

            if (bestCatcher != null && bestCatcher.IsCatching)
            {
                // An active catch has an exact CatchTime, which is preferred over the estimate. If
                // there is no catch data, the estimate stays.
                CatchData catchData = bestCatcher.FielderBT.GetCatchData();
                bestCatchTime = (catchData == null) ? bestCatchTime : catchData.CatchTime;
            }

            // ** IF BALL IS NOT OWNED AND NOT IN FLIGHT, THEN BETTER CALCULATIONS ARE NEEDED
            // ** SINCE THE FIELDERS CAN ALL COMBINE IN TARGETING TO CATCH THE BALL

            else if (!ballIsOwned)
            {
                // Important - if there isn't a catch in place, no target, no path and the ball isn't in play, then we can go
                // back in time and arrive at a better calculation for target catch time

                // Using a simple potential position test, we''ll grab the fielder with the best time
                // and grab back every bit of speed we can at this point in time

                if (!BallGameModel.Instance.Baseball.IsThrown || BallGameModel.Instance.Baseball.HasMissedThrowTarget)
                {
                    // If there isn't a best catcher yet, lets go find that first
                    if (bestCatcher == null)
                    {
                        // Falls back to whoever holds the best-catcher position. The loop that
                        // follows may still replace him.
                        bestCatcher = BallGameModel.Instance.FielderCollection.Find(f => f.DefensivePosition == BallGameModel.Instance.BestCatcherPosition);
                    }

                    // We'll loop through every fielder to see if we likely get a faster time or not
                    List<Fielder> fielders = BallGameModel.Instance.FielderCollection.ToList();
                    for (int i = 0; i < fielders.Count; ++i)
                    {
                        // If we've got a better time, then update best catcher and the time to catch
                        float timeToCatch = ComputeTimeToCatchBall(fielders[i]);
                        // Strict < keeps the earlier pick when times are equal.
                        if (timeToCatch < bestCatchTime)
                        {
                            bestCatchTime = timeToCatch;
                            bestCatcher = fielders[i];
                        }
                    }
                }
            }

            // ** TIME TO CALCULATE THE ARRIVAL TIME

            // With the bestCatcher chosen, we can grab the runner, and figure out what time the ball should be
            // arriving at that base.

            // Grab our base
            Base aBase = BallGameModel.Instance.Bases[(int)targetBase];

            float ballArrivalTimeAtBase = 0f;


            // If the ball is owned, we can do a better arrival calculation
            if (ballIsOwned || BallGameModel.Instance.Baseball.Trajectory == null)
            {
                // bestCatcher must not be null here, since it is dereferenced without a check.
                ballArrivalTimeAtBase = GetArrivalTime(aBase, bestCatcher, bestCatcher.GetXZPosition());
            }

            // ** CASE WHERE BALL IS IN FLIGHT, LETS USE ITS TRAJECTORY
            else
            {
                // Check if the ball has a catch attached, then we recalculate the fielders
                // catch time from actual catch data if its available

                if (bestCatcher != null && bestCatcher.IsCatching)
                {
                    CatchData catchData = bestCatcher.FielderBT.GetCatchData();
                    bestCatchTime = (catchData == null) ? bestCatchTime : catchData.CatchTime;
                }

                // If there is no current "catcher" of the ball, but the ball hasn't been thrown yet, then we can update
                // our best catcher to better figure out who will catch the ball and give an accurate time
                else if (!BallGameModel.Instance.Baseball.IsThrown)
                {
                    // Let's grab the fielder with the best time to catch the ball, and go with him
                    // IF the bestcatch time is before the current 'fielder' catch time

                    // If there isn't a best catcher yet, lets go find that first
                    if (bestCatcher == null)
                    {
                        bestCatcher = BallGameModel.Instance.FielderCollection.Find(f => f.DefensivePosition == BallGameModel.Instance.BestCatcherPosition);
                    }

                    // Only fielders that already have catches are considered. They are sorted by
                    // BestCatchTime, but the loop below still checks every one, so the order only
                    // decides ties.
                    List<Fielder> fielders = BallGameModel.Instance.FielderCollection.FindAll(delegate(Fielder f) { return f.HasCatches == true; });
                    fielders.Sort(delegate(Fielder fielderA, Fielder fielderB) { return fielderA.BestCatchTime.CompareTo(fielderB.BestCatchTime); });

                    // We'll loop through every fielder to see if we likely get a faster time or not
                    for (int i = 0; i < fielders.Count; ++i)
                    {
                        float timeToCatch = ComputeTimeToCatchBall(fielders[i]);
                        if (timeToCatch < bestCatchTime)
                        {
                            bestCatcher = fielders[i];
                            bestCatchTime = timeToCatch;
                        }
                    }
                }
                
                // So now, the catch time, vs our current time both are relative times to the world count up.  Lets alleviate that
                // by subtracting our current time from the catch time to get a delta time (time delta is still the same, since the count ups started at any given time would
                // cause the delta to always be the same)
                ballArrivalTimeAtBase = (bestCatchTime - ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime); 

                // Grab the best catch position as a Vector2
                Vector2 basePos = GameFramework.Vector3Ext.ToVector2XZ(bestCatcher.GetBestCatchPosition());

                // Now, if our current position is NOT within a certain distance to our needed base cover area, then we have to figure out what time
                // we'll be in that position



                if (!bestCatcher.IsInCoverEnterRadius(basePos, targetBase))
                {
                    ballArrivalTimeAtBase += GetArrivalTime(aBase, bestCatcher, GameFramework.Vector3Ext.ToVector2XZ(bestCatcher.GetBestCatchPosition()));
                }
            }

            return ballArrivalTimeAtBase;
        }

        /// <summary>
        /// Returns an absolute play time, not a duration. A pending non-chasing catch in the future
        /// keeps its scheduled time. Otherwise the time is run time to the catch spot plus catch
        /// animation time, plus the current play time.
        /// </summary>
        private static float ComputeTimeToCatchBall(Fielder fielder)
        {
            float arrivalTime;
            // Chasing catches and catch times already in the past are recomputed from distance,
            // because their stored time can't be used.
            if (fielder.BestCatchType != eCatchType.Chasing && 
                fielder.BestCatchTime > ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime)
            {
                arrivalTime = fielder.BestCatchTime;
            }
            else
            {
                float maxSpeed;
                MovementUtils.TimeToCoverDistance(fielder.ActualMoveSpeed, fielder.MaxMovingSpeed,
                    (fielder.GetXZPosition() - fielder.GetBestCatchPosition().ToVector2XZ()).magnitude, 
                    out arrivalTime, out maxSpeed);

                arrivalTime += ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime + fielder.BestCatch.AnimationTime;
            }

            return arrivalTime;
        }

        public override void OnApproachBase()
        {
            base.OnApproachBase();

            ClearTurnAroundOnThrow();
        }

        public override void OnBallCaught(Fielder ballCatcher, bool isFlyBall)
        {
            base.OnBallCaught(ballCatcher, isFlyBall);

            // Once the ball is caught, the infield-fly status no longer applies.
            Runner.StatusFlags.ClearFlag(FrameworkStatusFlags.FrameworkStatus.IsInfieldFlyout);
        }

        /// <summary>
        /// True when the best catch comes before the ball falls in play, allowing the padding
        /// margin. This requires a hit, and BestCatcher must not be null.
        /// </summary>
        private bool IsAirCatch()
        {
            //grab the time instance the ball will bounce
            return BallGameModel.Instance.WasBallHit &&
                BallGameModel.Instance.BestCatcher.BestCatchTime - BallGameModel.Instance.RunningConstants.FlyBallCaughtTimePaddingValue < BallGameModel.Instance.Baseball.BounceDetector.FellInPlayTime;
        }

        public override void OnBallHit(eHitType hitType)
        {
            // Blocks ProcessRunnerDecisions until the coroutine below has made its first-reaction
            // choice.
            _onHitProcessed = false;

            _ballHitCoroutineInst = OnBallHitCoroutine(hitType);
            BallGameModel.Instance.StartCoroutine(_ballHitCoroutineInst);
        }

        private IEnumerator OnBallHitCoroutine(eHitType hitType)
        {
            // Holds the decision until the per-frame Update countdown in fielding mode ends the
            // reaction delay.
            while (Runner.ReactionDelay > 0)
            {
                yield return null; //wait till reaction is over
            }

            // With one out left, a caught fly ends the half-inning, so tagging up brings no
            // benefit and runners just go.
            bool oneOutRemaining = BallGameModel.Instance.OutsRemainingInHalfInning == 1;

            if (!Runner.IsBatter)
            {
                bool airCatch = IsAirCatch();
                if (airCatch)
                {
                    if (BallGameModel.Instance.IsBallFoul || BallGameModel.Instance.IsFoulTipOrPossibleFoulTip)
                    {
                        // Sometimes the runner moves due to animation lag, go back in this case
                        ReturnToPreviousBase(Runner.CurrentBase.Type);
                    }
                    else if (oneOutRemaining)
                    {
                        RunToNextBase();
                    }
                    else
                    {
                        float ballArrivalTime = GetArrivalTime(Runner.NextBase, BallGameModel.Instance.BestCatcher, BallGameModel.Instance.BestCatcher.GetBestCatchPosition().ToVector2XZ());
                        if (Runner.StealAttempt)
                        {
                            // A steal is cancelled on a fly, and the runner settles at the halfway
                            // spot instead.
                            Runner.StealAttempt = false;
                            Runner.IsStealing = false;
                            HalfwayRun();
                        }
                        else
                        {
                            float runnerLeadAtBase = Runner.GetRunnerLeadAtBase(Runner.NextBase, Runner.IsForcedOut, ballArrivalTime, Runner.CurrentBase.RunnerPosition.ToVector2XZ());

                            bool closePlay;
                            bool shouldReachNextBaseSafely = ShouldRun(runnerLeadAtBase, true, out closePlay);

                            // Is there another runner trailing us who is halfway running right now
                            List<Runner> activeRunnersWithoutBatter = BallGameModel.Instance.RunnerCollection.ActiveRunnersWithoutBatter.ToList();
                            bool nextBaseRunnerIsHalfwayRunning = false;
                            // The lead runner has nobody ahead of him. Trailing runners check
                            // whether the runner on their next base is waiting halfway.
                            if (Runner != activeRunnersWithoutBatter.First())
                            {
                                for (int i = 0; i < activeRunnersWithoutBatter.Count; i++)
                                {
                                    if (activeRunnersWithoutBatter[i] != null && activeRunnersWithoutBatter[i].CurrentBase == Runner.NextBase && activeRunnersWithoutBatter[i].IsHalfwayRunning)
                                    {
                                        nextBaseRunnerIsHalfwayRunning = true;
                                        break;
                                    }
                                }
                            }

                            // A safe advance after the catch means staying on base to tag up. If
                            // the runner ahead is halfway, that base may not be free, so the
                            // runner goes halfway instead.
                            if (shouldReachNextBaseSafely && !nextBaseRunnerIsHalfwayRunning)
                            {
                                ReturnToPreviousBase(Runner.CurrentBase.Type);
                            }
                            else
                            {
                                // Negated lead gives how far behind the runner is. Within the
                                // margin, a random roll above ErrorOfErrroPercentage decides
                                // whether to go halfway. Otherwise the runner stays put.
                                float runToSegMarginOfError = -runnerLeadAtBase;
                                if (runToSegMarginOfError <= BallGameModel.Instance.RunningConstants.HalfwayRunner.MarginOfError)
                                {
                                    if (UnityEngine.Random.value * 100 > BallGameModel.Instance.RunningConstants.HalfwayRunner.ErrorOfErrroPercentage)
                                    {
                                        HalfwayRun();
                                    }
                                }
                                else
                                {
                                    HalfwayRun();
                                }
                            }
                        }
                    }
                }
            }

            //mark the operation done
            _onHitProcessed = true;

            _ballHitCoroutineInst = null;

            yield break;
        }

        public override void OnBallTouchedGround()
        {
            Runner.StatusFlags.ClearFlag(FrameworkStatusFlags.FrameworkStatus.IsInfieldFlyout); // air catch is now a ground ball
        }

        public override void OnPickOff()
        {
            if(Runner.TargetBase == null)
            {
                ReturnToPreviousBase(Runner.CurrentBase.Type);

                return;
            }
        }

        public override void OnRunnerReachedHalfWayToTarget()
        {
            // Fires at the midpoint of a run and checks whether a second base can also be taken
            // safely. Steals are excluded.
            if (!Runner.IsStealing && CanRunDouble())
            {
                // If you're a flashy veerAgainst type, you want to let the behavior tree decide what you should do next
                // by not doing any logic here

                // We don't increment targetbase by veering a runner unless they need to get touched by a relay throw at home
                if (Runner.IsVeering)
                {
                    VeerAroundBase veerBase = Runner.CurrentAction as VeerAroundBase;
                    // A veering runner whose target is home is sent on with RunToNextBase. Any
                    // other veer just moves its own base targets forward.
                    if (veerBase != null && Runner.TargetBase.Type != eThrowLocation.ke_HomePlate)
                    {
                        veerBase.IncrementBaseTargets();
                    }
                    else
                    {
                        RunToNextBase(steal: false, inputDriven: false, veer: true);
                    }
                }
                else
                {
                    RunToNextBase(steal: false, inputDriven: false, veer: true);
                }
            }
        }

        /// <summary>
        /// True only if both the next base and the one after it are open, the runner is not
        /// returning, and both legs clear ShouldRun. The first leg must also not be a close play.
        /// </summary>
        private bool CanRunDouble()
        {
            bool canRun = false;

            // Relies on eBaseType values being in order around the bases. Home is excluded because
            // there is no base after it.
            eBaseType nextBaseType = Runner.NextBase.BaseType + 1;
            bool validXbaseMove = Runner.NextBase.BaseType != eBaseType.ke_HomePlate;
            bool isXBaseEmpty = BallGameModel.Instance.RunnerDispatcher.IsBaseOpen(Runner, Runner.NextBase.BaseType);
            bool isXPlus1BaseEmpty = BallGameModel.Instance.RunnerDispatcher.IsBaseOpen(Runner, nextBaseType);
            if (!Runner.IsReturningToBase && validXbaseMove && isXBaseEmpty && isXPlus1BaseEmpty)
            {
                Base nextbase = BallGameModel.Instance.Bases[(int)nextBaseType];

                float ballTimeToCurrent = GetTimeForBallToArriveAtBase(Runner, Runner.NextBase.BaseType);
                bool forcedOutToNextBase = Runner.ForcedBaseType == Runner.NextBase.BaseType;
                float runnerToCurrentBaseTime = OutOpportunity.GetRunnerToBaseTime(Runner, Runner.NextBase);
                float runnerLeadCurrentBase = Runner.GetRunnerLeadAtBase(Runner.NextBase, forcedOutToNextBase, ballTimeToCurrent, runnerToCurrentBaseTime);

                //track whether or not a runner should try to advance
                bool closePlay;
                bool shouldRunSafelyCurrentBase = ShouldRun(runnerLeadCurrentBase, true, out closePlay);

                if (shouldRunSafelyCurrentBase && !closePlay)
                {
                    if (!forcedOutToNextBase)
                    {
                        // Unforced bases need a tag, so the longest pre-tag animation time is
                        // taken off the lead.
                        runnerLeadCurrentBase -= DefAnimHelper.MaxPreTagAnimationTime;
                    }

                    float ballTimeToNext = GetTimeForBallToArriveAtBase(Runner, nextbase.BaseType);
                    //double base time includes the runner getting to first base, because there is a change in direction
                    float runnerToNextBaseTime = OutOpportunity.GetRunnerToBaseTime(Runner, nextbase, Runner.NextBase.GetXZPosition()) + runnerToCurrentBaseTime;

                    float runnerLeadNextBase = Runner.GetRunnerLeadAtBase(nextbase, false, ballTimeToNext, runnerToNextBaseTime);

                    bool nextBaseCloseplay;
                    canRun = ShouldRun(runnerLeadNextBase, true, out nextBaseCloseplay);
                }
            }


            return canRun;
        }

        /// <summary>
        /// Moves the runner partway toward the next base, only as far as lets him get back before
        /// the ball reaches his current base. The fastest of a throw or the catcher running there
        /// sets the limit, minus a safety time.
        /// </summary>
        private void HalfwayRun()
        {
            Vector3 throwTarget;
            Vector3 currentBaseCenter = Runner.CurrentBase.GetCenterOfBase();
            Vector3 nextBaseCenter = Runner.NextBase.GetCenterOfBase();
            Vector3 baseToBsaeVector = (nextBaseCenter - currentBaseCenter);
            float throwTimeToCurrentBase = OutOpportunity.GetThrowTimeWithThrowAnimTime(BallGameModel.Instance.BestCatcher, BallGameModel.Instance.BestCatcher.GetBestCatchPosition().ToVector2XZ(), Runner.CurrentBase, out throwTarget);
            float runTimeToCurrentBase = OutOpportunity.GetFielderRunTime(BallGameModel.Instance.BestCatcher, BallGameModel.Instance.BestCatcher.GetBestCatchPosition().ToVector2XZ(), Runner.CurrentBase);
            float fielderToCurrentBaseTime = Mathf.Min(throwTimeToCurrentBase, runTimeToCurrentBase);
            fielderToCurrentBaseTime -= BallGameModel.Instance.RunningConstants.HalfwayRunner.TimeOfArrivalBeforeThrow;

            if (BallGameModel.Instance.Baseball.FoulTrigger != eFoulTrigger.TouchGroundFenceOrOutOfPlay)
            {
                if (fielderToCurrentBaseTime > 0)
                {
                    // Distance is clamped to the full base path, so the target never passes the
                    // next base.
                    float runnerTravelDistance = Mathf.Min(fielderToCurrentBaseTime * Runner.BaserunningSpeed, baseToBsaeVector.magnitude);
                    Runner.HalfwayRunTarget = (currentBaseCenter + baseToBsaeVector.normalized * runnerTravelDistance).ToVector2XZ();

                    //check to make sure our target is actually in our base to base path still
                    if (Vector2.Dot(baseToBsaeVector.ToVector2XZ(), Runner.HalfwayRunTarget - Runner.GetXZPosition()) < 0f)
                    {
                        Runner.HalfwayRunTarget = Runner.HALFWAY_RUN_TARGET_INVALID;
                        ReturnToPreviousBase(Runner.CurrentBase.Type);
                        return;
                    }

                    RunToNextBase();
                }
                else
                {
                    ReturnToPreviousBase(Runner.CurrentBase.Type);
                }
            }
            else
            {
                // The ball went out of play or foul. Runners return unless an infield fly was
                // called, in which case OnInfieldFly handles them.
                if (!BallGameModel.Instance.InfieldFlyCalled)
                {
                    ReturnToPreviousBase(Runner.CurrentBase.Type);
                }
            }
        }

        public override void OnBallThrown(eThrowLocation throwLocation, eThrowType throwType)
        {
            // Turn-around is armed by ProcessRunnerDecisions and only starts once a throw is
            // actually made.
            if (_shouldTurnAroundOnThrow)
            {
                _shouldTurnAroundOnThrow = false;
                RunnerPerFrameChecks.Add(DelayedRunnerTurnAround);
            }
        }

        public override void OnInfieldFly()
        {
            //if a runner is on base and there's a ball hit to the outfield with no catches
            //and an IF is called, then this is called on every runner who's not on base
            //for the moment i'm going to assume this is ONLY called when the ball is in the 
            //infield 
            if (!Runner.IsBatter)
            {
                //stop the coroutine if its still running
                if (_ballHitCoroutineInst != null)
                {
                    // Stops the hit coroutine first so it cannot send the runner forward again
                    // after this return.
                    BallGameModel.Instance.StopCoroutine(_ballHitCoroutineInst);
                    _ballHitCoroutineInst = null;
                }

                ReturnToPreviousBase(Runner.CurrentBase.Type);
                
                Runner.StatusFlags.SetFlag(FrameworkStatusFlags.FrameworkStatus.IsInfieldFlyout);
            }
        }

        /// <summary>
        /// Per-frame check. On its first run with a trajectory it computes the play time at which
        /// the throw has covered eTurnAroundDelay's share of its length. Once that time is reached,
        /// the runner reverses direction and the check removes itself.
        /// </summary>
        private void DelayedRunnerTurnAround()
        {
            if (BallGameModel.Instance.Baseball.Trajectory != null)
            {
                if (_playTimeToTurnAround == -1.0f)
                {
                    float trajectoryLength = BallGameModel.Instance.Baseball.Trajectory.GetStartPosition().DistanceTo(BallGameModel.Instance.Baseball.ThrowTarget);
                    float thresholdPercent = BallGameModel.Instance.GetAiDifficultyValue(eDifficultyConstantType.eTurnAroundDelay);
                    // give us a minimum play time delay, this seems to make the runner moves somewhat natural
                    float remainingTravelDistance = trajectoryLength * thresholdPercent;

                    // at this point, the decision has been to turnaround, lets determine how long it will take for the proper distance to be traveled
                    BallGameModel.Instance.Baseball.Trajectory.SubTrajectory[0].Solve(remainingTravelDistance, out _playTimeToTurnAround);
                }
                else
                {
                    // time to turn around
                    if (ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime >= _playTimeToTurnAround)
                    {
                        // A runner already approaching a base is left alone, but the check is
                        // still removed.
                        if (!Runner.IsApprochingBase)
                        {
                            if (Runner.TargetBase == Runner.CurrentBase)
                            {
                                RunToNextBase();
                            }
                            else
                            {
                                ReturnToPreviousBase(Runner.CurrentBase.Type);
                            }
                        }

                        RunnerPerFrameChecks.Remove(DelayedRunnerTurnAround);
                    }
                }
            }

        }


        protected override void RunToNextBase(bool inputDriven = false, bool steal = false, bool veer = false)
        {
            base.RunToNextBase(inputDriven, steal, veer);

            // Any run or return order replaces a pending turn-around.
            ClearTurnAroundOnThrow();
        }

        protected override void ReturnToPreviousBase(eThrowLocation location, bool inputDriven = false)
        {
            base.ReturnToPreviousBase(location, inputDriven);

            ClearTurnAroundOnThrow();
        }

        public override void OnStandingAtBase(Base safeBase)
        {
            base.OnStandingAtBase(safeBase);

            ClearTurnAroundOnThrow();
        }
        private void ProcessRunnerDecisions()
        {
            //standing on base, eligible to continue, waiting for play to evolve
            //target base is currentBase nextBase is what you're able to run to 
            bool isXBaseEmpty = BallGameModel.Instance.RunnerDispatcher.IsBaseOpen(Runner, Runner.NextBase.BaseType);
            bool willbeAirCatch = BallGameModel.Instance.FieldingMode && IsAirCatch();
            // Every term must hold for any decision to be made: the reaction is done, the hit is
            // processed or a steal is on, the ball is live and fair, there is no third-out air
            // catch, no throw is still on its way to its target, and the runner is free to act.
            bool iseligible =  Runner.ReactionDelay <= 0 &&
                (_onHitProcessed || BallGameModel.Instance.StealAttemptOngoing) &&
                BallGameModel.Instance.FieldingMode &&
                !BallGameModel.Instance.IsBallHomeRun &&
                !Runner.IsWaitingForCatch &&
                !(willbeAirCatch && BallGameModel.Instance.OutsRemainingInHalfInning == 1) && //no one runs on 3rd out
                !BallGameModel.Instance.IsBallFoul &&	//if the ball is foul dont do anything
                BallGameModel.Instance.Baseball.FoulTrigger != eFoulTrigger.TouchGroundFenceOrOutOfPlay &&
                !(BallGameModel.Instance.Baseball.IsThrown && !BallGameModel.Instance.Baseball.HasMissedThrowTarget) &&
                !(Runner.IsApprochingBase && !Runner.CanContinueDuringApproach()) &&
                (Runner.IsInMotion || 
                 (Runner.IsStandingAtCurrentBase && isXBaseEmpty) || 
                 Runner.IsLeadingOff ||
                 Runner.IsHalfwayRunning);

            if (iseligible)
            {
                Fielder ballOwner = BallGameModel.Instance.Baseball.Owner;

                //Handle forced condition dominates all other states
                if (Runner.IsForcedOut)
                {
                    ClearTurnAroundOnThrow();

                    //I am forced and did not reach a legal target yet, figure our why
                    if (Runner.TargetBase == null || (Runner.TargetBase.BaseType != Runner.ForcedBaseType ))
                    {
                        bool ranToForcedBase = false;

                        //I'm actively searching for a base and the one I'm looking at is where I ned to be
                        if (Runner.NextBase.BaseType == Runner.ForcedBaseType)
                        {
                            // A forced runner waits on a likely air catch unless the ball has
                            // landed or one out remains.
                            if (BallGameModel.Instance.Baseball.BounceDetector.FellInPlay || BallGameModel.Instance.OutsRemainingInHalfInning == 1 || !willbeAirCatch)
                            {
                                RunToNextBase();
                                ranToForcedBase = true;
                            }
                        }
                        //If my are forced to run and the fielder is touching my target base, then This is incorrect
                        //when targetbase == current I am touching a guy, and he has the ball.
                        if (!ranToForcedBase && Runner.TargetBase != null && Runner.TargetBase.BaseType != Runner.CurrentBase.BaseType)
                        {
                            ReturnToPreviousBase(Runner.CurrentBase.Type);
                        }

                        // possibly put this elsewhere, but if in battingpractice or no end to inning, allow runners to be unforced
                        if (ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPractice || BallGameModel.Instance.NoEndHalfInning)
                        {
                            // With no forced outs possible, the base the runner is heading for
                            // becomes his start base, so he is no longer forced from the old one.
                            if (Runner.TargetBase != null && Runner.TargetBase.BaseType != Runner.ForcedBaseType)
                            {
                                Runner.StartBase = Runner.TargetBase;
                            }
                        }
                    }
                    else if (!Runner.IsRunning || Runner.IsHalfwayRunning)
                    {
                        RunToNextBase();
                    }
                }
                else if (ballOwner != null && (ballOwner.CurrentTouchingBase == Runner.NextBase.BaseType || ballOwner.CurrentTouchingBase == Runner.CurrentBase.BaseType))
                {
                    ClearTurnAroundOnThrow();

                    if (Runner.IsRunning && !Runner.IsForcedOut && !Runner.IsApprochingBase)
                    {
                        //start running towards a base a fielder is touching but ignore this error if we're not running cause 
                        //we're getting the air catch out
                        if (Runner.TargetBase == Runner.CurrentBase && Runner.TargetBase.BaseType == ballOwner.CurrentTouchingBase)
                        {
                            RunToNextBase();
                        }
                        //don't arrive at a base a fielder is touching
                        else if (Runner.TargetBase == Runner.NextBase && Runner.TargetBase.BaseType == ballOwner.CurrentTouchingBase)
                        {
                            ReturnToPreviousBase(Runner.CurrentBase.Type);
                        }
                    }
                }
                else if (isXBaseEmpty || Runner.TargetBase != Runner.CurrentBase)
                {
                    //If the ball is not owned then lets compute if we are only able to get one more base
                    if (Runner.IsInRunDown)
                    {
                        //If a throw is visible turn around needs a stallabout before turning around
                        _shouldTurnAroundOnThrow = true;
                    }
                    else
                    {
                        float ballTimeToNext = GetTimeForBallToArriveAtBase(Runner, Runner.NextBase.BaseType);
                        float runnerLeadNextBase = Runner.GetRunnerLeadAtBase(Runner.NextBase, Runner.IsForcedOut, ballTimeToNext);

                        bool runCloseplay;
                        bool xBaseIsEmpty = BallGameModel.Instance.RunnerDispatcher.IsBaseOpen(Runner, Runner.NextBase.BaseType);
                        bool shouldRunNextBase = xBaseIsEmpty && ShouldRun(runnerLeadNextBase, true, out runCloseplay);
                        // Uses the stricter close-play limits. A running runner who wouldn't make
                        // the base under those limits is armed to turn back on the next throw.
                        _shouldTurnAroundOnThrow = Runner.IsRunning && !Runner.IsApprochingBase && !ShouldRun(runnerLeadNextBase, false, out runCloseplay);


                        if (shouldRunNextBase)
                        {
                            //see if the target base is what we want to directly decide -- eligibility should account for additional needed bases to pass given the approach
                            if ((Runner.TargetBase == Runner.CurrentBase ||
                                Runner.IsStandingAtCurrentBase ||
                                Runner.IsTouchingCurrentBase ||
                                Runner.IsLeadingOff||
                                Runner.IsHalfwayRunning))
                            {
                                RunToNextBase();
                            }
                        }
                        // Approach mode is excluded, since the approach decides whether the runner
                        // continues.
                        if (!shouldRunNextBase && Runner.TargetBase != Runner.CurrentBase && Runner.RunningMode != Runner.eRunningMode.ApproachBase)
                        {
                            ReturnToPreviousBase(Runner.CurrentBase.Type);
                        }
                    }
                }


                //IF I'm an AI and the user is attempting to do work, then I'll cease if ALL of the following are true
                //1. User is holding down some runner button
                //2. I'm still eligible to do a reaction -run/return
                //3. I haven't already done work for this hit
                if (Runner.RunnerController.IsUserControllable) { Runner.RunnerController.OverrideAi(); }
            }
        }
    }
}
