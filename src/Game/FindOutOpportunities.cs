/*
 * Behavior-tree action that decides how a fielder holding the ball tries to make an out. OnUpdate
 * builds one OutOpportunity per eligible active runner through CreateOutOpportunities and
 * publishes the list to the fielder's behavior tree. TryOutOpportunity then picks one, weighing
 * the outs count, forced against non-forced runners, a possible double play and whether home plate
 * must be protected. ExecuteOutOpportunity stores that choice on FielderBT and turns it into a
 * throw target, a base-tagging dispatch or a tag movement target. When nothing is chosen,
 * ThrowBallAheadOfRunners throws toward the lead runner or a cutoff, and TagRundownThrowDecision
 * separately weighs rundown throws against a throw on the lead runner.
 */
using System.Collections.Generic;
using System.Linq;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using GameFramework;

namespace Game
{
    [TaskCategory("Fielder/Actions")]
    [TaskDescription("Compute throw information and set the data")]
    public class FindOutOpportunities : AbstractFielderAction
    {
        /// <summary>
        /// Rebuilt on each update. TryOutOpportunity and ProtectHomePlate sort it in place, so
        /// after a call its order is whatever the last sort left.
        /// </summary>
        protected List<OutOpportunity> ListOutOpportunities;

        public override void OnStart()
        {
            base.OnStart();
            // Created here so that the Clear in OnUpdate has a list to work on before the first
            // CreateOutOpportunities call.
            ListOutOpportunities = new List<OutOpportunity>();
        }

        public override TaskStatus OnUpdate()
        {
            base.OnUpdate();
            // If a throw was already chosen on an earlier tick, the task fails instead of deciding
            // again while that throw is pending.
            if (_fielder.FielderBT.OutOpportunity != null &&
                _fielder.FielderBT.OutOpportunity.OutType == OutOpportunity.eOutType.ThrowToBase)
            {
                return TaskStatus.Failure;
            }

            // Clear empties the previous list, which is the same instance published to FielderBT
            // on the last tick, before a fresh list replaces it.
            ListOutOpportunities.Clear();
            //populate opportunities
            ListOutOpportunities = CreateOutOpportunities(_fielder);
            //set the list of opportunities to the behavior tree variable
            _fielder.FielderBT.OutOpportunitiesList = ListOutOpportunities;

            return TryOutOpportunity();
        }

        /// <summary>
        /// Chooses one opportunity and executes it. With two outs, a force out wins, then the lead
        /// non-forced runner. With fewer outs, the order is a double play, then home-plate
        /// protection, then a tag on the first active runner, then force outs, then a
        /// tag-versus-throw comparison. Every branch ends in ExecuteOutOpportunity or
        /// ThrowBallAheadOfRunners.
        /// </summary>
        TaskStatus TryOutOpportunity()
        {
            if (ListOutOpportunities.Count > 0)
            {
                var ballGameModel = ManagerSingleton<BallGameModel>.Instance;
                // With two outs any single out ends the inning, so no double play is looked for.
                if(ballGameModel.Outs == 2 )
                {
                    //look for forceOut
                    var forcedOuts = GetForcedOutOpportunities(ListOutOpportunities);
                    if (forcedOuts.Count > 0)
                    {
                        forcedOuts.Sort(OutOpportunity.CompareRunnerLead);

                        // When the lead forced runner's play is close, the forced list is
                        // re-sorted by CompareOutLead and its new first entry is taken instead.
                        if(forcedOuts[0].OutcomeIsClose)
                        {
                            forcedOuts.Sort(OutOpportunity.CompareOutLead);
                        }

                        return ExecuteOutOpportunity(forcedOuts[0]);
                    }

                    // else look for NON forceOut
                    var nonForcedOuts = GetNonForcedOutOpportunities(ListOutOpportunities);
                    if (nonForcedOuts.Count > 0)
                    {
                        nonForcedOuts.Sort(OutOpportunity.CompareRunnerLead);
                        return ExecuteOutOpportunity(nonForcedOuts[0]);
                    }
                    else
                    {
                        // Non-empty list but no forced or non-forced entry left, so the fallback
                        // throw is used.
                        return ThrowBallAheadOfRunners(); //chasing after home plate, no outs, start chasing down runner
                    }
                }
                else
                {   

                    //look for forceOut
                    var forcedOuts = GetForcedOutOpportunities(ListOutOpportunities);
                    // DoublePlayOpportunity sorts forcedOuts in place and returns the first out of
                    // a workable pair, or null.
                    var doublePlayOut = DoublePlayOpportunity(forcedOuts);
                    if (doublePlayOut != null)
                    {
                        // Outs is neither 2 nor 1 here. A runner heading home then overrides the
                        // double play, but only when the opportunity sorted first by starting base
                        // targets home plate; otherwise the double play's first out stands.
                        if (ProtectHomePlate() && ManagerSingleton<BallGameModel>.Instance.Outs != 1)
                        {
                            ListOutOpportunities.Sort(OutOpportunity.CompareRunnerStartBase);
                            if (ListOutOpportunities[0].TargetBase.BaseType == eBaseType.ke_HomePlate)
                            {
                                return ExecuteOutOpportunity(ListOutOpportunities[0]);
                            }
                        }

                        return ExecuteOutOpportunity(doublePlayOut);
                    }
                    else
                    {
                        // When ProtectHomePlate returns true it has already checked that the first
                        // opportunity by starting base targets the runner heading home, so that
                        // one is executed.
                        if (ProtectHomePlate())
                        {
                            ListOutOpportunities.Sort(OutOpportunity.CompareRunnerStartBase);
                            return ExecuteOutOpportunity(ListOutOpportunities[0]);
                        }
                        else
                        {
                            ListOutOpportunities.Sort(OutOpportunity.CompareRunnerStartBase);
                            // The tag subset includes RunToBase entries. If its first entry by
                            // starting base belongs to the first active runner, the first entry of
                            // the full sorted list is executed.
                            var sortedListTag = GetTagOutOpportunities(ListOutOpportunities);
                            if (sortedListTag.Count > 0)
                            {
                                // look for closest Tag
                                sortedListTag.Sort(OutOpportunity.CompareRunnerStartBase);
                                if (sortedListTag[0].TargetRunner == ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners.First())
                                {
                                    return ExecuteOutOpportunity(ListOutOpportunities[0]);
                                }
                            }

                            //look for forceOut    
                            forcedOuts = GetForcedOutOpportunities(ListOutOpportunities);
                            if (forcedOuts.Count > 0)
                            {
                                forcedOuts.Sort(OutOpportunity.CompareRunnerLead);
                                return ExecuteOutOpportunity(forcedOuts[0]);
                            }
                            else
                            {
                                // else look for NON forceOut
                                var nonForcedOuts = GetNonForcedOutOpportunities(ListOutOpportunities);
                                if (nonForcedOuts.Count > 0)
                                {
                                    // Splits the non-forced entries into tag-style (TagRunner or
                                    // RunToBase) and throw outs.
                                    var tagOut = GetTagOutOpportunities(nonForcedOuts);
                                    var throwOut = GetThrowOutOpportunities(nonForcedOuts);
                                    if (tagOut.Count > 0 && throwOut.Count > 0)
                                    {
                                        tagOut.Sort(OutOpportunity.CompareRunnerLead);
                                        throwOut.Sort(OutOpportunity.CompareRunnerLead);
                                        // Both kinds exist, so each kind's lead-runner candidate
                                        // is compared by OutTime. The smaller time wins, and a tie
                                        // goes to the throw.
                                        if (tagOut[0].OutTime < throwOut[0].OutTime)
                                        {
                                            //check benefits of tagging vs throwing
                                            return ExecuteOutOpportunity(tagOut[0]);
                                        }
                                        else
                                        {
                                            return ExecuteOutOpportunity(throwOut[0]);
                                        }
                                    }
                                    else if (tagOut.Count > 0)
                                    {
                                        tagOut.Sort(OutOpportunity.CompareRunnerLead);
                                        return ExecuteOutOpportunity(tagOut[0]);
                                    }
                                    else
                                    {
                                        // nonForcedOuts is non-empty and tagOut is empty, so only
                                        // throw outs remain here; they are ordered by starting
                                        // base rather than by lead.
                                        throwOut.Sort(OutOpportunity.CompareRunnerStartBase);
                                        return ExecuteOutOpportunity(throwOut[0]);
                                    }

                                }
                                else
                                {
                                    return ThrowBallAheadOfRunners(); //chasing after home plate, no outs, start chasing down runner
                                }

                            }
                        }

                    }

                }
            }
            else
            {
                // No opportunity at all, so the fallback throw ahead of the runners is used.
                return ThrowBallAheadOfRunners(); //chasing after home plate with no outs, start chasing down runner
            }
        }

        /// <summary>
        /// Sorts forcedOuts by starting base and tests each pair (i before j). The first out's
        /// time, plus CatchAnimTime when it is a throw, is added to the relay throw time to j's
        /// base; if the total beats j's runner, out i is returned. Example: OutTime 1.2 s +
        /// CatchAnimTime 0.3 s + throwTime 1.0 s = 2.5 s, which passes only when TimeRunnerToBase
        /// exceeds 2.5 s. Returns null with fewer than two forced outs or no fitting pair.
        /// </summary>
        OutOpportunity DoublePlayOpportunity(List<OutOpportunity> forcedOuts)
        {
            if (forcedOuts.Count > 1)
            {
                var ballGameModel = ManagerSingleton<BallGameModel>.Instance;
                forcedOuts.Sort(OutOpportunity.CompareRunnerStartBase);
                var fielderDispatcher = ballGameModel.FielderDispatcher;

                for (var i = 0; i < forcedOuts.Count - 1; i++)
                {
                    var firstOutTime = forcedOuts[i].OutTime;
                    if (forcedOuts[i].OutType == OutOpportunity.eOutType.ThrowToBase)
                    {
                        firstOutTime += forcedOuts[i].CatchAnimTime;
                    }
                    for (var j = i + 1; j < forcedOuts.Count; j++)
                    {
                        if (i != j)
                        {
                            //Check if second out can be executed faster than the first out
                            //get the throw time of the secondOut and add it to it the outTime of the firstOut
                            //if the second out has access to close a DP
                            var secondouFielder = fielderDispatcher.GetFielderTouchingTheBase(forcedOuts[i].TargetBase.BaseType);

                            if (secondouFielder == null)
                            {
                                // Otherwise the fielder closest to that base is used, excluding
                                // the one making the first out. If there is none, this pair is
                                // skipped.
                                var filteredFielders =
                                    ManagerSingleton<BallGameModel>.Instance.FielderCollection.ToList().FindAll(x => x.DefensivePosition != forcedOuts[i].Fielder.DefensivePosition);
                                secondouFielder = FielderDispatcher.GetClosestFielderToBase(filteredFielders,
                                    forcedOuts[i].TargetBase.BaseType);

                                if (secondouFielder == null)
                                {
                                    continue;
                                }
                            }

                            Vector3 throwVelocity;
                            //it will calculate the time to throw from the secondou fielder to the target from the first CurrentFirstoutOpportunity
                            var throwTime = OutOpportunity.GetThrowTimeWithThrowAnimTime(secondouFielder, forcedOuts[j].TargetBase, out throwVelocity);
                            // Strictly less: a relay that arrives at the same moment as the runner
                            // does not count as a double play.
                            if (firstOutTime + throwTime < forcedOuts[j].TimeRunnerToBase)
                            {
                                return forcedOuts[i];
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Stores the choice on FielderBT before acting, and OnUpdate reads it on later ticks. Only
        /// ThrowToBase reports Success; RunToBase, TagRunner and any other type return Failure.
        /// </summary>
        private TaskStatus ExecuteOutOpportunity(OutOpportunity outOpportunity)
        {
            _fielder.FielderBT.OutOpportunity = outOpportunity;

            switch (outOpportunity.OutType)
            {
                case OutOpportunity.eOutType.ThrowToBase:
                    ThrowToBase(outOpportunity);
                    return TaskStatus.Success;
                case OutOpportunity.eOutType.RunToBase:
                    RunToBase(outOpportunity);
                    return TaskStatus.Failure;
                case OutOpportunity.eOutType.TagRunner:
                    // A tag only sets the movement target to the tag position; no movement step
                    // happens in this method.
                    _fielder.MovementManager.Target = outOpportunity.Tag.TagPosition;
                    return TaskStatus.Failure;
            }

            return TaskStatus.Failure;
        }

        /// <summary>
        /// Returns true only when opportunities exist, the game is within the last innings set by
        /// AI difficulty, the score is tied or the fielding team leads by one, and the first
        /// opportunity by starting base targets the runner whose next base is home. On a close play
        /// it still returns false when the random draw exceeds eChanceOfThrowingToHomeOnCloseCalls.
        /// As a side effect it sorts ListOutOpportunities by starting base.
        /// </summary>
        bool ProtectHomePlate()
        {
            var ballGameModel = ManagerSingleton<BallGameModel>.Instance;
            // Inning is zero-based. Example: with 9 innings and a difficulty value of 2,
            // protection is active from the 8th inning (Inning 7) onward.
            if (ListOutOpportunities.Count > 0 && ballGameModel.Inning + 1 > ManagerSingleton<GlobalData>.Instance.GameSetup.NbInnings- ballGameModel.GetAiDifficultyValue(eDifficultyConstantType.ePriorityToProtectHomePlateForThisManyLastInnings))
            {
                if (ballGameModel.IsScoreTied || ballGameModel.IsFieldingTeamWinningByOne)
                {
                    ListOutOpportunities.Sort(OutOpportunity.CompareRunnerStartBase);
                    var leadRunner = ballGameModel.RunnerDispatcher.GetRunnerWithNextBase(eBaseType.ke_HomePlate);
                    if (leadRunner != null && leadRunner == ListOutOpportunities[0].TargetRunner)
                    {
                        if (ListOutOpportunities[0].OutcomeIsClose &&
                            Random.Range(0f, 1f) > ballGameModel.GetAiDifficultyValue(eDifficultyConstantType.eChanceOfThrowingToHomeOnCloseCalls))
                        {
                            return false;
                        }
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Sets only the throw location and type; this method starts no throw itself.
        /// </summary>
        private void ThrowToBase(OutOpportunity outOpportunity)
        {
            _fielder.ThrowLocation = outOpportunity.TargetBase.Type;

            _fielder.ThrowType = eThrowType.OutAttempt;
        }

        private void RunToBase(OutOpportunity outOpportunity)
        {
            // Fielder's choice is checked against the full opportunity list before the fielder is
            // dispatched to tag the base.
            _fielder.CheckWasFieldersChoice(ListOutOpportunities, outOpportunity.TargetBase.Type.GetBase());
            ManagerSingleton<BallGameModel>.Instance.DispatchFielderTagBase(_fielder, outOpportunity.TargetBase.Type);
        }

        List<OutOpportunity> GetForcedOutOpportunities(List<OutOpportunity> outOpportunities)
        {
            // This filter and the next one split the list by ForceOut; FindAll keeps the input
            // order in both.
            return outOpportunities.FindAll(x => x.ForceOut == true);
        }

        List<OutOpportunity> GetNonForcedOutOpportunities(List<OutOpportunity> outOpportunities)
        {
            return outOpportunities.FindAll(x => x.ForceOut == false);
        }

        List<OutOpportunity> GetTagOutOpportunities(List<OutOpportunity> outOpportunities)
        {
            // RunToBase is grouped with TagRunner, since neither needs a throw.
            return outOpportunities.FindAll(x => x.OutType == OutOpportunity.eOutType.TagRunner || x.OutType == OutOpportunity.eOutType.RunToBase);
        }

        List<OutOpportunity> GetThrowOutOpportunities(List<OutOpportunity> outOpportunities)
        {
            return outOpportunities.FindAll(x => x.OutType == OutOpportunity.eOutType.ThrowToBase);
        }


        /// <summary>
        /// Takes the first entry that is not a close call from a list the caller has already
        /// ordered, falling back to the first entry overall. The list must not be empty, or the
        /// fallback index throws.
        /// </summary>
        protected static OutOpportunity GetBestOutOpportunity(List<OutOpportunity> orderedOpportunities)
        {
            OutOpportunity bestOpportunity;

            List<OutOpportunity> outsWithFewerCloseCalls = FilterDifficultOuts(orderedOpportunities);
            if (outsWithFewerCloseCalls.Count > 0)
            {
                bestOpportunity = outsWithFewerCloseCalls[0];
            }
            else
            {
                bestOpportunity = orderedOpportunities[0];
            }

            return bestOpportunity;
        }

        protected static List<OutOpportunity> FilterDifficultOuts(List<OutOpportunity> outOpportunities)
        {
            List<OutOpportunity> outsWithFewerCloseCalls = outOpportunities.FindAll(o => !o.OutcomeIsClose);
            return outsWithFewerCloseCalls;
        }

        /// <summary>
        /// Fallback when no opportunity was chosen. An outfield cutoff jogs toward home until it
        /// reaches the infield radius. Another outfielder throws ahead of the lead runner and
        /// returns Success, picking a base or the cutoff. An infield cutoff only turns to face
        /// home. Any other case returns Failure.
        /// </summary>
        TaskStatus ThrowBallAheadOfRunners(bool includeCutoff = false)
        {
            eBaseType bestBaseType = eBaseType.ke_None;
            var activeRunners = ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners.ToList();
            Runner leadingRunner = null;
            if (!_fielder.IsCurrentlyInInfield()) { // the fielder is in outfield throw the ball directly to first wisely
                if (_fielder.IsCutoff) {
                    // cutoff leave the infield situation
                    var infieldRadius =ManagerSingleton<BallGameModel>.Instance.InfieldFlyRuleConstants.InfieldRadius;
                    // Remaining distance to the infield: the fielder's XZ distance from the origin
                    // minus the radius. Example: at 40 with a radius of 29, the target is 11 units
                    // toward home.
                    var vectorToLeaveTheInfield = _fielder.GetXZPosition().magnitude - infieldRadius;

                    var homePosition = ManagerSingleton<BallGameModel>.Instance.DefenseDefaultPositions[0].position.ToVector2XZ();
                    var normalizedVector = (homePosition - _fielder.GetXZPosition());
                    var moveTarget = _fielder.GetXZPosition() + normalizedVector.normalized * vectorToLeaveTheInfield;

                    _fielder.FielderBT.SetMovementToPosition(moveTarget.ToVector3XZ());
                    _fielder.FielderBT.SetTargetMovingSpeed(_fielder.AnimRunSpeedToMaxMoveSpeed(eCatchRunSpeed.Jog));
                    //idle or back to position
                    leadingRunner = null;
                    bestBaseType = eBaseType.ke_None;
                } else {
                    // dispatch the leading runner
                    if (activeRunners.Count > 0)
                    {
                        leadingRunner = activeRunners.First();
                        if (leadingRunner != null)
                        {
                            if (ManagerSingleton<BallGameModel>.Instance.IsThereACutoffFielder())
                            {                                
                                // Aims at the runner's TargetBase when it lies beyond his next
                                // base in enum order, else at the next base.
                                var target = (leadingRunner.TargetBase != null && leadingRunner.TargetBase.BaseType > leadingRunner.NextBase.BaseType) ? leadingRunner.TargetBase : leadingRunner.NextBase;
                                var cutoffFielders = ManagerSingleton<BallGameModel>.Instance.FielderCollection.FindAll(x => x.IsCutoff == true);
                                var cutoffFielder = BaseFielderController.GetClosestCutoffFielder(cutoffFielders, _fielder, Vector3.zero, eThrowType.OutAttempt,
                                                                                    false);
                                // Squared distances keep the same order as real ones. The ball
                                // goes straight to the base when the base is nearer than the
                                // closest cutoff fielder.
                                var vectorInBetween = cutoffFielder.GetXZPosition().SqrDistanceTo(_fielder.GetXZPosition());
                                var vectorInBetween2 = target.GetXZPosition().SqrDistanceTo(_fielder.GetXZPosition());
                                if (vectorInBetween2 < vectorInBetween) {
                                    _fielder.ThrowLocation = target.BaseType.GetThrowLocation();
                                }  else {
                                    _fielder.ThrowLocation = eThrowLocation.ke_Cutoff;
                                }
                              
                            }
                            else if (leadingRunner.IsSafeAtCurrentBase)
                            {
                                // A runner safe at his base has the throw aimed at the base he
                                // would advance to. The cast maps base-type values directly onto
                                // throw-location values.
                                _fielder.ThrowLocation = (eThrowLocation)leadingRunner.NextBase.BaseType;
                            }
                            else if (leadingRunner.NextBase.BaseType == eBaseType.ke_HomePlate)
                            {
                                // With the lead runner heading home, the throw follows the second
                                // runner: to his next base if he is safe, else one base beyond it,
                                // found by adding one to the base type.
                                if (activeRunners.Count > 1)
                                {
                                    var followingRunner = activeRunners[1];
                                    if (followingRunner.IsSafeAtCurrentBase)
                                    {
                                        _fielder.ThrowLocation = (eThrowLocation)followingRunner.NextBase.BaseType;
                                    }
                                    else
                                    {
                                        _fielder.ThrowLocation = (eThrowLocation)(followingRunner.NextBase.BaseType + 1);
                                    }
                                }
                                else
                                {
                                    _fielder.ThrowLocation = (eThrowLocation)leadingRunner.NextBase.BaseType;
                                }
                            }
                            else
                            {
                                // Otherwise the throw goes one base ahead of the lead runner's
                                // next base.
                                _fielder.ThrowLocation = (eThrowLocation)(leadingRunner.NextBase.BaseType + 1);
                            }

                            _fielder.ThrowType = eThrowType.OutAttempt;
                            // The recorded opportunity always names the lead runner's next base,
                            // even when the throw location is a cutoff or a base further on.
                            var outOpportunity = new OutOpportunity(leadingRunner, _fielder, leadingRunner.NextBase.BaseType, OutOpportunity.eOutType.ThrowToBase);
                            _fielder.FielderBT.OutOpportunity = outOpportunity;
                            return TaskStatus.Success;
                        }
                    }
                }
            } else {
                //the fielder is in infield just go there
                leadingRunner = null;
                bestBaseType = eBaseType.ke_None;

                if(_fielder.IsCutoff){
                  var moveTarget =  ManagerSingleton<BallGameModel>.Instance.DefenseDefaultPositions[0].position;
                  var vectorToLeaveTheInfield = moveTarget - _fielder.GetPosition();
                  vectorToLeaveTheInfield.Normalize();
                  _fielder.FaceDirection_XZ(vectorToLeaveTheInfield);
                }
            }

            if (leadingRunner != null && bestBaseType != eBaseType.ke_None && bestBaseType.GetDefensivePosition() != _fielder.DefensivePosition)
            {

                var outOpportunity = new OutOpportunity(leadingRunner, _fielder, bestBaseType, OutOpportunity.eOutType.ThrowToBase);
                return ExecuteOutOpportunity(outOpportunity);
            }

            return TaskStatus.Failure;
        }

        /// <summary>
        /// Builds an opportunity for each active runner still in play (no awarded base, a target
        /// base, not heading to the dugout, not out) or forced on a batted ball. It is kept only
        /// when ComputeOutNow yields an out type and the runner is not safe at his current base.
        /// Order follows ActiveRunners.
        /// </summary>
        public static List<OutOpportunity> CreateOutOpportunities(Fielder fielder)
        {
            var outOpportunities = new List<OutOpportunity>();
            var activeRunners = ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners;

            foreach (var runner in activeRunners)   
            {
                if ((runner.AwardedBaseType == eBaseType.ke_None &&
                    runner.TargetBase != null &&
                     runner.RunningMode != Runner.eRunningMode.Dugout &&
                     runner.OutReason == eOutType.None) ||
                    (runner.ForcedBaseType != eBaseType.ke_None && ManagerSingleton<BallGameModel>.Instance.WasBallHit))
                {
                    var outOpportunity = new OutOpportunity(runner, fielder);
                    outOpportunity.ComputeOutNow();

                    if (outOpportunity.OutType != OutOpportunity.eOutType.None && !outOpportunity.TargetRunner.IsSafeAtCurrentBase)
                    {
                        outOpportunities.Add(outOpportunity);
                    }
                }
            }

            return outOpportunities;
        }        
        
        
        /// <summary>
        /// During a rundown, decides whether to throw. A combination throw (to the rundown's next
        /// base, then relayed to the lead runner's base) and a direct throw to the lead runner's
        /// base are each compared with the lead runner's time to base. Returns Failure when there
        /// is no thrower, the lead runner is the one being chased, he has no target base, or nobody
        /// covers that base.
        /// </summary>
        public TaskStatus TagRundownThrowDecision()
        {
            var runnerBeingTagged = _fielder.runDownCoverInfo.RunDownTarget;

            Fielder thrower = null;

            thrower = FielderDispatcher.GetClosestFielderToABaseForThrow(_fielder, _fielder.runDownCoverInfo.NextBase);


            if (thrower == null)
            {
                return TaskStatus.Failure;
            }

            // getting which runner may be running in the moment
            var Runners = ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners;
            var leadRunner = Runners.First();


            var currentTagOutOpportunityLead =
                new OutOpportunity(runnerBeingTagged, _fielder, _fielder.runDownCoverInfo.NextBase,
                    OutOpportunity.eOutType.ThrowToBase);
            currentTagOutOpportunityLead.ComputeOutNow();

            // if lead runner opportunities are promising enough to throw him the ball

            if (leadRunner != null && leadRunner != runnerBeingTagged)
            {
                if (leadRunner.TargetBaseLocation != eThrowLocation.ke_None)
                {
                    var leadTargetBase = leadRunner.TargetBase;
                    var leadTargetBaseType = leadTargetBase.BaseType;
                    var leadTargetFielder = ManagerSingleton<BallGameModel>.Instance.FielderCollection.Find(fielder =>
                        fielder.IsTouchingLocation(leadTargetBase.BaseType.GetThrowLocation()));
                    if (leadTargetFielder == null)
                    {
                        return TaskStatus.Failure;
                    }

                    var currentTagThrowActionOpportunityLead = new OutOpportunity(leadRunner, _fielder,
                        leadTargetBaseType, OutOpportunity.eOutType.ThrowToBase);

                    currentTagThrowActionOpportunityLead.ComputeOutNow();

                    var leadThrowActionCorrectThrower = new OutOpportunity(leadRunner, thrower, leadTargetBaseType,
                        OutOpportunity.eOutType.ThrowToBase);
                    leadThrowActionCorrectThrower.ComputeOutNow();

                    var rundownOutOppportunity = new RunDownOutOpportunity(leadRunner, leadTargetFielder,
                        leadTargetBaseType,
                        ManagerSingleton<BallGameModel>.Instance.RunDownContext
                            .DistancePercentToTriggerLeadRundownThrow);
                    rundownOutOppportunity.ComputeOutNow();

                    // Combination time: this fielder to the rundown's next base, plus the closest
                    // fielder there throwing on to the lead runner's base, plus
                    // RunDownContext.TimeAddedToComboThrows.
                    var fielderRundownthrowTime = currentTagOutOpportunityLead.TimeFielderThrowToBase +
                                                  leadThrowActionCorrectThrower.TimeFielderThrowToBase +
                                                  ManagerSingleton<BallGameModel>.Instance.RunDownContext
                                                      .TimeAddedToComboThrows;
                    var fielderLeadThrowTime = currentTagThrowActionOpportunityLead.TimeFielderThrowToBase;
                    var LeadRunnerThrowTime = currentTagThrowActionOpportunityLead.TimeRunnerToBase;
                    var LeadRunnerThrowTimeWithCatcherThrowing = rundownOutOppportunity.TimeRunnerToBase;

                    // if a already triggered run down obstacle will not be taken into account
                    if (LeadRunnerThrowTimeWithCatcherThrowing <= 0 &&
                        fielderLeadThrowTime > LeadRunnerThrowTimeWithCatcherThrowing)
                    {
                        // if rundown throw is faster than the lead throw, do run down throw
                        if (fielderRundownthrowTime < LeadRunnerThrowTime)
                        {
                            _fielder.ForceIdle();
                            return ExecuteOutOpportunity(currentTagOutOpportunityLead);
                        }
                        else if (fielderLeadThrowTime < LeadRunnerThrowTime)
                        {
                            // The direct throw to the lead runner ends the rundown first.
                            _fielder.CancelRundown();
                            _fielder.ForceIdle();
                            return ExecuteOutOpportunity(currentTagThrowActionOpportunityLead);
                        }
                        else
                        {
                            return TaskStatus.Failure;
                        }
                    }
                    else
                    {
                        return TaskStatus.Failure;
                    }
                }
                else
                {
                    return TaskStatus.Failure;
                }
            }

            return TaskStatus.Failure;
        }
    }
}
