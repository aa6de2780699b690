/*
 * Behavior-tree condition that decides, on each tick, whether the fielder should start a catch now
 * and, if so, builds a CatchData and stores it on the fielder's behavior tree. OnUpdate calls
 * CheckForSuccessfulCatch, which first runs GetCatchInRanges to filter the fielder's candidate
 * catches by timing, speed, reach, height and side into catchInRanges. It then runs GetBestCatch,
 * which scores those candidates with EvaluateIsNextFrameCloser and keeps the closest one that no
 * higher-SafestRisk candidate beats. The candidate lists and bestNullableDistRange are shared
 * instance state: they are rebuilt on every check and emptied by Reset. When no catch is started,
 * CheckForFailedCatch drops catches whose time has passed and may dispatch a catch-failed event
 * for the best catcher.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using System.Collections.Generic;
using GameFramework;
using GameFramework.Math.Float;
using System;

namespace Game
{
    [TaskDescription("Check if a catch is possible, if so store the CatchData. Also filter the catches and trigger the catch failed if no more catches are in there and the fielder was the bestcatcher")]
    [TaskCategory("Fielder/Conditions")]
    public class CanCatchBall : AbstractFielderConditional
    {
        /// <summary>
        /// One candidate catch paired with the animation chosen for it and the positions derived
        /// from that animation; the three distance fields stay at infinity until
        /// EvaluateIsNextFrameCloser fills them.
        /// </summary>
        private struct BestRangeAnimation
        {
            /// <summary>
            /// XZ distance the fielder would have to move to line the animation's catch joint up
            /// with the ball; -1 when no animation was found.
            /// </summary>
            public float DistFromBestAnimPosition;
            public eCatchHeight AdjustedCatchHeight;
            public AnimationData.Data AnimData;
            public CatchTypeRange Range;
            /// <summary>
            /// 0 selects the low-wall animation and 1 the high-wall one; -1 marks a candidate with
            /// no animation.
            /// </summary>
            public int AdjustedWallHeight;
            public Vector3 BallPosAtCatch;
            public Vector2 FielderPosForTheCatch;

            /// <summary>
            /// Signed gap between ball and fielder minus the animation radius; zero or negative
            /// means the ball is already inside the animation's reach.
            /// </summary>
            public float DistFromBall;
            public float AbsDistFromBall;
            public float AbsDistFromBallNextFrame;

            /// <summary>
            /// Picks the animation in three ways: wall catches use the wall-catch table; a
            /// shuffle-stepping fielder doing a middle, reaching, intentional-miss catch uses the
            /// named miss animation from the data of its current animator controller; every other
            /// catch uses the regular catch table.
            /// </summary>
            public BestRangeAnimation(Fielder fielder, CatchTypeRange range, eCatchHeight height, int wallHeight, Vector3 closestPointNow)
            {
                Baseball ball = ManagerSingleton<BallGameModel>.Instance.Baseball;
                Range = range;

                AbsDistFromBall = Mathf.Infinity;
                AbsDistFromBallNextFrame = Mathf.Infinity;
                DistFromBall = Mathf.Infinity;

                if (range.IsWallCatch)
                {
                    AnimData = AnimationData.GetWallCatchAnimData(fielder, range.CatchType, height, range.Side, range.Speed, wallHeight, range.WallDistance, range.WallCatchSide);
                }

                else
                {
                    if (fielder.IsShuffleStep && range.IntentionalMiss && height == eCatchHeight.Reaching && range.Side == eCatchSide.Middle)
                    {
                        AnimationData data = ManagerSingleton<AIManager>.Instance.GetDataForController(fielder.Mecanim.Animator.runtimeAnimatorController.ToString());
                        AnimData = data.GetAnimationData(MISSED_CATCH_FLY_BALL_ANIM_NAME);
                    }
                    else
                    {
                        AnimData = AnimationData.GetCatchAnimData(fielder, range.CatchType, height, range.Side, range.Speed, range.BareHanded);
                    }
                }

                // Without animation data the candidate gets sentinel values (-1 distances, None
                // height) and callers drop it by testing AnimData for null.
                if (this.AnimData != null)
                {
                    BallPosAtCatch = closestPointNow;

                    if (!FloatExt.AreEqual(BallPosAtCatch.x, closestPointNow.x, 0.001f) && !FloatExt.AreEqual(BallPosAtCatch.z, closestPointNow.y, 0.001f))
                    {
                        Debug.LogError("BallPosAtCatch != closestPointNow : BallPosAtCatch = " + BallPosAtCatch + " closestPointNow = " + closestPointNow + " Traj index  = " + range.TrajectoryIndex + " Traj type = " + ball.Trajectory.SubTrajectory[range.TrajectoryIndex]);
                    }

                    AdjustedCatchHeight = height;
                    AdjustedWallHeight = wallHeight;
                    // The fielder's target spot is worked out from the animation's catch joint
                    // placed at the ball position, so a longer-reaching animation lets the fielder
                    // stand farther away.
                    FielderPosForTheCatch = CatchSolver.GetFielderCatchPositionFromJoint(range.CatchType, AnimData, BallPosAtCatch, fielder.GetXZPosition());

                    DistFromBestAnimPosition = (FielderPosForTheCatch - fielder.GetXZPosition()).magnitude;
                }
                else
                {
                    BallPosAtCatch = Vector3.zero;
                    AdjustedCatchHeight = eCatchHeight.None;
                    AdjustedWallHeight = -1;
                    FielderPosForTheCatch = Vector2.zero;
                    DistFromBestAnimPosition = -1;
                }
            }

            /// <summary>
            /// With both distances at infinity this is false, so an unevaluated candidate never
            /// counts as getting closer.
            /// </summary>
            public bool IsCloserNextFrame { get { return AbsDistFromBallNextFrame < AbsDistFromBall; } }
        }

        /// <summary>
        /// Candidates that pass every check for the current frame; rebuilt on each
        /// CheckForSuccessfulCatch.
        /// </summary>
        private List<BestRangeAnimation> catchInRanges = new List<BestRangeAnimation>();
        /// <summary>
        /// Every candidate the fielder could still reach in time, whether or not it can start now;
        /// GetBestCatch uses it only to look for a safer alternative.
        /// </summary>
        private List<CatchTypeRange> possibleCatches = new List<CatchTypeRange>();
        /// <summary>
        /// Best candidate found in the current check; null when none qualified, and cleared again
        /// once a catch is committed.
        /// </summary>
        private BestRangeAnimation? bestNullableDistRange;
        private static readonly string MISSED_CATCH_FLY_BALL_ANIM_NAME = "Miss_CatchReach_UM";

        public override void OnStart()
        {
            base.OnStart();
        }

        /// <summary>
        /// Order matters: a fielder who already holds or is catching the ball fails first, an
        /// already stored CatchData short-circuits to Success, and a non-miss catch already made by
        /// anyone on the ball fails before any new evaluation.
        /// </summary>
        public override TaskStatus OnUpdate()
        {
            TaskStatus back = TaskStatus.Failure;

            if (_fielder.HasBall || _fielder.IsCatching)
            {
                return TaskStatus.Failure;
            }

            if (_fielder.FielderBT.GetCatchData() != null)
            {
                return TaskStatus.Success;
            }

            if (ManagerSingleton<BallGameModel>.Instance.Baseball != null && ManagerSingleton<BallGameModel>.Instance.Baseball.CatchData != null && !ManagerSingleton<BallGameModel>.Instance.Baseball.CatchData.MissCatch)
            {
                return TaskStatus.Failure;
            }

            // filter catch based on current pos if the ball is now landed
            if (ManagerSingleton<BallGameModel>.Instance.Baseball != null && ManagerSingleton<BallGameModel>.Instance.Baseball.Trajectory != null
                && ManagerSingleton<BallGameModel>.Instance.Baseball.CatchData == null && _fielder.Catches != null && _fielder.Catches.Count > 0 && !_fielder.IsCatching)
            {
                // May store CatchData on the behavior tree as a side effect, which makes later
                // ticks return Success through the GetCatchData check above.
                bool check = CheckForSuccessfulCatch(_fielder);

                // A comebacker catch keeps the task Running while no catch starts, so the tree
                // keeps re-evaluating instead of moving on.
                if (_fielder.HasComebackerCatch())
                {
                    back = TaskStatus.Running;
                }
                else
                {
                    back = TaskStatus.Failure;
                }

                if (check)
                {
                    return TaskStatus.Success;
                }

                else
                {
                    // Only reached when no catch was started this tick; lets the best catcher
                    // report a failure once its remaining catches have passed.
                    if (_fielder.HasCatches && !_fielder.IsCatching)
                    {
                        CheckForFailedCatch();
                    }
                }
            }
            return back;
        }

        /// <summary>
        /// Evaluates whether this catch animation will let the fielder arrive closer to the intercept point IN 1 FRAME
        /// </summary>
        private void EvaluateIsNextFrameCloser(ref BestRangeAnimation rangeAnim)
        {
            if (rangeAnim.AnimData == null)
            {
                return;
            }

            // Special case for a ball that terminates outside: a standing, jumping,
            // intentional-miss, non-wall catch still before its MaxTime is forced to distance 0
            // and "not closer next frame", so it ranks first and triggers immediately.
            if (ManagerSingleton<BallGameModel>.Instance.Baseball.Trajectory.TerminateOutside
                && rangeAnim.Range.Speed == eCatchRunSpeed.Stand && rangeAnim.Range.CatchType == eCatchType.Jumping
                && rangeAnim.Range.IntentionalMiss && !rangeAnim.Range.IsWallCatch
                && rangeAnim.Range.MaxTime > ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime)
            {
                rangeAnim.AbsDistFromBall = 0.0f;
                rangeAnim.AbsDistFromBallNextFrame = float.PositiveInfinity;
                return;
            }

            // The event time is added to both sample times so the comparison is made where the
            // ball will be when the animation's catch event fires, which favours animations that
            // arrive sooner.
            float eventTime = rangeAnim.AnimData.EventTime;
            float animationRadius = rangeAnim.AnimData.AnimationRadius3D;

            Vector2 fielderSimPos = _fielder.GetXZPosition();
            Baseball trackedBall = ManagerSingleton<BallGameModel>.Instance.Baseball;

            float timeInNextFrame = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime + ManagerSingleton<SimulationManager>.Instance.DeltaTimeAverage;
            float eventTimeNextFrame = timeInNextFrame + eventTime;

            // Ball position in its next frame
            Vector3 ballPosNextFrame = trackedBall.Trajectory.GetPosition(eventTimeNextFrame);

            // Ball position in the current frame. + Event time for the anim because we want anims that will arrive faster
            Vector3 ballPosNow = trackedBall.Trajectory.GetPosition(ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime + eventTime);

            // Fielder's predicted XZ position one average frame ahead, moving along the current
            // move direction at the current speed.
            Vector2 fielderSimPosNextFrame = fielderSimPos + _fielder.FielderBT.GetCurrentMoveDirection().normalized.ToVector2XZ() * MovementUtils.DistanceCoveredInTime(_fielder.MovingSpeed, ManagerSingleton<SimulationManager>.Instance.DeltaTimeAverage, _fielder.ActualMoveSpeed);

            Vector3 dirBallAndFielderNow = ballPosNow - _fielder.GetPosition().WithY(0);
            Vector3 dirBallAndFielderNextFrame = ballPosNextFrame - fielderSimPosNextFrame.ToVector3XZ();

            float distBallAndFielderNextFrame = dirBallAndFielderNextFrame.magnitude;
            float distBallAndFielderNow = dirBallAndFielderNow.magnitude;

            // Subtracting the animation radius measures the gap to the edge of the animation's
            // reach; e.g. a ball 3.5 away with a 1.2 radius gives 2.3, and if next frame gives 2.0
            // the fielder is still closing in, so the catch waits.
            float distFromBallNextFrame = distBallAndFielderNextFrame - animationRadius;
            float distFromBallNow = distBallAndFielderNow - animationRadius;

            rangeAnim.DistFromBall = distFromBallNow;

            if (distFromBallNow > 0)
            {
                rangeAnim.AbsDistFromBall = Mathf.Abs(distFromBallNow);
                rangeAnim.AbsDistFromBallNextFrame = Mathf.Abs(distFromBallNextFrame);
            }
            else
            {
                // Ball already inside reach: zero now and infinity next frame make
                // IsCloserNextFrame false, so CheckForSuccessfulCatch starts this catch at once.
                rangeAnim.AbsDistFromBall = 0.0f;
                rangeAnim.AbsDistFromBallNextFrame = Mathf.Infinity;
            }
        }

        /// <summary>
        /// Projects the fielder onto the XZ segment between the catch's min and max ball positions;
        /// within reachAtMax + 0.1 the catch counts as reachable outright, otherwise the fielder
        /// must be able to run the remaining distance before the max trigger time.
        /// </summary>
        private bool FielderWillBeInRangeOfCatch(CatchTypeRange myCatch)
        {
            float reachAtMin, reachAtMax;
            CatchSolver.GetCatchReachRange(myCatch.CatchType, myCatch.IntentionalMiss, _fielder.IsOutfielder(), out reachAtMin, out reachAtMax);

            Vector2 minDetailPosXZ = myCatch.MinDetail.BallPosition.ToVector2XZ();
            Vector2 maxDetailPosXZ = myCatch.MaxDetail.BallPosition.ToVector2XZ();
            LineSegment trajectory = new LineSegment(minDetailPosXZ, maxDetailPosXZ);
            Vector2 fielderPosXZ = _fielder.GetXZPosition();
            Vector2 closestPointOnTraj = trajectory.ClosestPoint(fielderPosXZ, 1e-05f);
            Vector2 fielderForwardXZ = _fielder.transform.forward.ToVector2XZ().normalized;

            Vector2 distExcludeMin = closestPointOnTraj - fielderPosXZ;
            float distClosestPointTraj = distExcludeMin.magnitude;
            float runUpTime = 0;

            // Example: closest point 6 away with reachAtMax 1.5 needs a run of 4.5, timed from the
            // fielder's current speed up to the max speed.
            if (distClosestPointTraj > reachAtMax + 0.1f)
            {
                float maxSpeed;
                // AI fielders are assumed to accelerate to their maximum speed, while
                // human-controlled ones keep their current speed.
                if (_fielder.IsAIControlled())
                {
                    maxSpeed = _fielder.MaxMovingSpeed;
                }
                else
                {
                    maxSpeed = _fielder.ActualMoveSpeed;
                }

                float speedAfterRunUp;
                MovementUtils.TimeToCoverDistance(_fielder.ActualMoveSpeed, maxSpeed, (distClosestPointTraj - reachAtMax), out runUpTime, out speedAfterRunUp);

                float dotForwardAndPoint = Vector2.Dot(fielderForwardXZ, distExcludeMin.normalized);

                // Besides the timing, the point must lie in front of the fielder (positive dot
                // with forward); a point behind is rejected even when there is time.
                if ((runUpTime + ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime).AreLessThanOrEqual(myCatch.MaxDetail.AnimTriggerTime, 0.001f) && dotForwardAndPoint > 0)
                {
                    return true;
                }

                return false;
            }
            return true;
        }

        /// <summary>
        /// A higher SafestRisk counts as better. For catches on trajectory index 0 only other
        /// index-0 candidates compete, with extra limits while shuffle stepping or standing on a
        /// ball that terminates outside; for other indices any candidate qualifies.
        /// </summary>
        private bool IsBetterCatchExist(CatchTypeRange currentCatch, List<CatchTypeRange> catches)
        {
            if (currentCatch.TrajectoryIndex == 0)
            {
                CatchTypeRange betterCatch = null;
                if (_fielder.IsShuffleStep)
                {
                    // While shuffle stepping, only a standing high catch on index 0 can replace
                    // the current one.
                    betterCatch = catches.Find(x => x.SafestRisk > currentCatch.SafestRisk && x.TrajectoryIndex == 0 && x.CatchHeight == eCatchHeight.High && x.Speed == eCatchRunSpeed.Stand);
                }
                else if (ManagerSingleton<BallGameModel>.Instance.Baseball.Trajectory.TerminateOutside
                    && eCatchRunSpeedExt.MoveSpeedToEnumSpeed(_fielder.ActualMoveSpeed) == eCatchRunSpeed.Stand
                    && currentCatch.Speed == eCatchRunSpeed.Stand)
                {
                    // Ball is terminating so should choose lowest risk allowed for standing
                    betterCatch = currentCatch.IntentionalMiss 
                        ? catches.Find(x => x.TrajectoryIndex == 0 && x.Speed == eCatchRunSpeed.Stand && !x.IntentionalMiss && x.SafestRisk > currentCatch.SafestRisk) 
                        : null;
                }
                else
                {
                    // Any candidate found here makes GetBestCatch skip the current one, even if
                    // that safer candidate cannot start this frame.
                    betterCatch = catches.Find(x => x.SafestRisk > currentCatch.SafestRisk && x.TrajectoryIndex == 0);
                }
                
                return betterCatch != null;
            }
            else
            {
                CatchTypeRange betterCatch = catches.Find(x => x.SafestRisk > currentCatch.SafestRisk);
                return betterCatch != null;
            }

        }

        /// <summary>
        /// Get Possible catches and then goes thru each Anim to check all constraints
        /// and then filling the catchInRanges list accordingly
        /// </summary>
        private void GetCatchInRanges()
        {
            // Both lists are rebuilt from scratch so candidates from earlier frames never carry
            // over.
            catchInRanges.Clear();
            possibleCatches.Clear();

            Baseball baseball = ManagerSingleton<BallGameModel>.Instance.Baseball;
            List<CatchTypeRange> Catches = _fielder.Catches;
            float lowWallMaxHeight = ManagerSingleton<BallGameModel>.Instance.FielderConstants.WallCatches.LowWallMaxHeight;

            float currentTimeNow = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
            float nextFrame = currentTimeNow + ManagerSingleton<SimulationManager>.Instance.DeltaTimeAverage;
            Vector2 fielderPosXZ = _fielder.GetXZPosition();
            float speed = _fielder.ActualMoveSpeed;
            // The fielder's real speed is bucketed into the same speed enum the candidates use, so
            // speeds can be matched exactly below.
            eCatchRunSpeed fielderCatchSpeed = eCatchRunSpeedExt.MoveSpeedToEnumSpeed(speed);

            // Walk is still treated as standing
            if (fielderCatchSpeed == eCatchRunSpeed.Walk)
            {
                fielderCatchSpeed = eCatchRunSpeed.Stand;
            }

            CatchTypeRange catchTypeRange = null;
            // Each candidate passes these filters in order: not fake or a dive on a foul ball, the
            // lead-throw shortcut, matching speed, trigger time reached, then reach, height and
            // side tests.
            for (int i = 0; i < Catches.Count; i++)
            {
                catchTypeRange = Catches[i];

                // Fake catches never start here, and diving is excluded on foul balls.
                if (catchTypeRange.CatchType == eCatchType.Fake || (catchTypeRange.CatchType == eCatchType.Diving && ManagerSingleton<BallGameModel>.Instance.IsBallFoul))
                {
                    continue;
                }

                //parse all catch and get possible catches, used later to check whether a better catch exists
                if (FielderWillBeInRangeOfCatch(catchTypeRange))
                {
                    // Recorded before any timing or speed filter, so possibleCatches can hold
                    // candidates that are skipped below.
                    possibleCatches.Add(catchTypeRange);
                }

                float animTriggerTime = catchTypeRange.MinDetail.AnimTriggerTime;
                float predictedReachEndTime = nextFrame + catchTypeRange.AnimationTime;

                // We need to make a separate check for lead throws because the catch height is pre determined
                if (catchTypeRange.IsLeadingThrow)
                {
                    // Lead throws bypass the height and reach tests: once their trigger time
                    // arrives they are added with a fixed Medium height and wall height 0.
                    if (currentTimeNow.AreGreaterThanOrEqual(animTriggerTime, 0.001f))
                    {
                        BestRangeAnimation rangeAnimation = new BestRangeAnimation(_fielder, catchTypeRange, eCatchHeight.Medium, 0, catchTypeRange.MinDetail.BallPosition.ToVector2XZ());
                        if (rangeAnimation.AnimData != null)
                        {
                            catchInRanges.Add(rangeAnimation);
                        }
                    }
                    continue;
                }

                // A speed mismatch disqualifies the candidate for AI fielders or moving catches; a
                // human fielder may still use a stationary catch at a different speed.
                if (fielderCatchSpeed != catchTypeRange.Speed && (_fielder.IsAIControlled() || catchTypeRange.MovingCatch))
                {
                    continue;
                }

                // The candidate cannot start before its earliest animation trigger time; 0.001 is
                // the comparison tolerance.
                if (!currentTimeNow.AreGreaterThanOrEqual(catchTypeRange.MinDetail.AnimTriggerTime, 0.001f))
                {
                    continue;
                }

                Vector3 ballPosAtEndTime = baseball.Trajectory.GetPosition(ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime + catchTypeRange.AnimationTime);
                // In our current catch reaching anims, for walk speeds we still use stand catch reaches
                float reachAtMin;
                float reachAtMax;

                CatchSolver.GetCatchReachRange(catchTypeRange.CatchType, catchTypeRange.IntentionalMiss, _fielder.IsOutfielder(), out reachAtMin, out reachAtMax);

                float heightMin;
                float heightMax;

                CatchSolver.GetCatchHeightRange(catchTypeRange.CatchType, catchTypeRange.IntentionalMiss, _fielder.IsOutfielder(), out heightMin, out heightMax);
                eCatchHeight expectedCatchHeight = eCatchHeight.Ground;
                // Bare-handed catches keep the Ground height; otherwise the height class comes
                // from the ball's height when the animation ends.
                if (!catchTypeRange.BareHanded)
                {
                    expectedCatchHeight = CatchSolver.GetClosestCatchHeight(ballPosAtEndTime.y,
                                                                                        catchTypeRange.CatchType,
                                                                                        catchTypeRange.IntentionalMiss,
                                                                                        _fielder.IsOutfielder());
                }

                int expectedWallCatchWallHeight = 1;

                // Wall catches keep their own height and derive the wall details from the first
                // fence event, writing them back into the shared CatchTypeRange object.
                if (catchTypeRange.IsWallCatch)
                {
                    expectedCatchHeight = catchTypeRange.CatchHeight;
                    // The fence height is rounded to one decimal, midpoints away from zero (e.g.
                    // 2.46 becomes 2.5), before it is compared with the low-wall limit.
                    float heightOfBallAtWall = (float)System.Math.Round((double)baseball.Trajectory.FirstFenceEvent.WallHeight, 1, System.MidpointRounding.AwayFromZero);
                    expectedWallCatchWallHeight = (heightOfBallAtWall <= lowWallMaxHeight) ? 0 : 1;

                    if (expectedWallCatchWallHeight == 0)
                    {
                        // Low walls use wall distance 3 when the fielder is moving and 0 when
                        // standing.
                        if (speed > 0)
                        {
                            catchTypeRange.WallDistance = 3;
                        }
                        else
                        {
                            catchTypeRange.WallDistance = 0;
                        }
                    }

                    Vector2 fencePos = baseball.Trajectory.FirstFenceEvent.BallPosition.ToVector2XZ();
                    Vector2 fenceNormal = baseball.Trajectory.FirstFenceEvent.Normal.ToVector2XZ();
                    Vector2 fielderPos = _fielder.GetXZPosition();

                    // The sign tells which side of the fence normal the fielder stands on; that
                    // side is mirrored below for left-handed throwers, so the catch side matches
                    // the glove hand.
                    float dir = MeshEdgesUtils.IsLeft(fencePos, fenceNormal, fielderPos);

                    if (dir < 0)
                    {
                        catchTypeRange.WallCatchSide = 1;
                    }
                    else
                    {
                        catchTypeRange.WallCatchSide = -1;
                    }

                    if (_fielder.PlayerData.ThrowSide == eHandedness.Left)
                    {
                        catchTypeRange.WallCatchSide *= -1;
                    }
                }

                Vector3 endTimePosition = baseball.Trajectory.GetPosition(predictedReachEndTime);
                Vector3 currBallPos = baseball.GetPosition();

                // When the ball will have moved to a later sub-trajectory by the predicted end
                // time, the current height is raised to the end height if that is higher and the
                // end height is set to 0, so the height test spans from ground level up to the
                // higher point.
                if (baseball.Trajectory.GetSubTrajectoryIndex(currentTimeNow) < baseball.Trajectory.GetSubTrajectoryIndex(predictedReachEndTime))
                {
                    if (endTimePosition.y > currBallPos.y)
                    {
                        currBallPos.y = endTimePosition.y;
                    }

                    endTimePosition.y = 0;
                }
                Vector2 endTimePosXZ = endTimePosition.ToVector2XZ();

                // Reach is tested from the fielder's predicted position one average frame ahead,
                // matching the look-ahead used by EvaluateIsNextFrameCloser.
                Vector2 fielderSimPosNextFrame = fielderPosXZ + _fielder.FielderBT.GetCurrentMoveDirection().normalized.
                    ToVector2XZ() * MovementUtils.DistanceCoveredInTime(_fielder.MovingSpeed, ManagerSingleton<SimulationManager>.Instance.DeltaTimeAverage, _fielder.ActualMoveSpeed);

                Vector2 catchPointAtMatchingDist;
                float fielderForwardBall;
                bool isWithinRangeCatchReach = TrajectoryUtil.IsWithinRangeReach(fielderSimPosNextFrame, baseball.GetXZPosition(), endTimePosXZ, reachAtMax,
                                                                                   _fielder.DebugCatches, out catchPointAtMatchingDist, out fielderForwardBall);

                Vector3 endTimeBallPos;

                // Running catches use the ball's actual position when the animation ends; standing
                // and walking catches use the matched reach point, lifted to the trajectory's
                // height there.
                if ((int)catchTypeRange.Speed > (int)eCatchRunSpeed.Walk)
                {
                    // To be more accurate, use the actual end time ball position since fielder will be running to a moving ball
                    endTimeBallPos = baseball.Trajectory.GetPosition(ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime + catchTypeRange.AnimationTime);
                }
                else
                {
                    endTimeBallPos = catchPointAtMatchingDist.ToVector3XZ().WithY(baseball.Trajectory.GetPositiontAtPosXZ(catchTypeRange.TrajectoryIndex, catchPointAtMatchingDist));
                }

                bool isWithinHeightReach = TrajectoryUtil.IsWithinHeightReach(currBallPos, endTimePosition, heightMin, heightMax, 0.1f,
                                                                                _fielder.DebugCatches);

                bool isOnTheSide = TrajectoryUtil.IsOnTheSide(_fielder.GetXZPosition(), _fielder.GetTransform().forward.ToVector2XZ(),
                    _fielder.GetTransform().right.ToVector2XZ().normalized, endTimeBallPos.ToVector2XZ(), (catchTypeRange.Side), reachAtMin, (catchTypeRange.IsCatchForThrow), _fielder.DebugCatches);

                // A fielder standing completely still always passes the side test for a standing
                // middle catch.
                if ((int)catchTypeRange.Speed == (int)eCatchRunSpeed.Stand && _fielder.ActualMoveSpeed == 0 && catchTypeRange.Side == eCatchSide.Middle)
                {
                    isOnTheSide = true;
                }

                if (isWithinHeightReach && isWithinRangeCatchReach && isOnTheSide)
                {

                    // if this is a diving catch there should be enough catch time before diving. If not this catch should be skipped as we have no time before diving
                    if (catchTypeRange.CatchType == eCatchType.Diving && !fielderForwardBall.AreGreaterThanOrEqual(reachAtMin, 0.001f))
                    {
                        continue;
                    }

                    BestRangeAnimation bestRangeAnimation = new BestRangeAnimation(_fielder, catchTypeRange, expectedCatchHeight, expectedWallCatchWallHeight, endTimeBallPos);

                    if (bestRangeAnimation.AnimData != null)
                    {
                        catchInRanges.Add(bestRangeAnimation);
                    }
                }
            }
        }

        /// <summary>
        /// Each candidate is evaluated on a local struct copy; that evaluated copy, not the list
        /// entry, is what gets stored as the best. Among candidates with no safer alternative, the
        /// one with the smallest AbsDistFromBall wins, and on ties the first one is kept.
        /// </summary>
        private void GetBestCatch()
        {
            for (int c = 0; c < catchInRanges.Count; c++)
            {
                BestRangeAnimation range = catchInRanges[c];
                CatchTypeRange catchTypeRange = range.Range;
                EvaluateIsNextFrameCloser(ref range);

                if (IsBetterCatchExist(catchTypeRange, possibleCatches))
                {
                    continue;
                }

                if (!bestNullableDistRange.HasValue)
                {
                    bestNullableDistRange = range;
                }

                if (range.AbsDistFromBall < bestNullableDistRange.Value.AbsDistFromBall)
                {
                    bestNullableDistRange = range;
                }
            }
        }

        /// <summary>
        /// Returns true only after committing a catch: it stores CatchData on the behavior tree,
        /// resets the fielder's catch list and records the chosen range. The parameter shadows the
        /// inherited field of the same name.
        /// </summary>
        public bool CheckForSuccessfulCatch(Fielder _fielder)
        {
            bestNullableDistRange = null;

            // Get and fill the catchInRanges list, Dist between animation position and ball, and set IsCatchable 
            // For all possible catches and check
            GetCatchInRanges();

            if (catchInRanges.Count > 0)
            {
                GetBestCatch();
            }

            if (bestNullableDistRange != null)
            {
                // The best candidate starts now if the ball is already inside its reach, or if
                // waiting one more frame would not bring the fielder closer; otherwise nothing is
                // committed this tick.
                if (bestNullableDistRange.Value.DistFromBall.AreLessThanOrEqual(0, 0.001f) || !bestNullableDistRange.Value.IsCloserNextFrame)
                {
                    BestRangeAnimation bestCatchTypeRangeByDistToAnim = bestNullableDistRange.Value;
                    CatchTypeRange catchTypeRange = bestCatchTypeRangeByDistToAnim.Range;
                    eCatchType catchType = catchTypeRange.CatchType;
                    AnimationData.Data animData = bestCatchTypeRangeByDistToAnim.AnimData;

                    float fielderMoveSpeedTemp = _fielder.ActualMoveSpeed;
                    float currentTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
                    eCatchRunSpeed fielderSpeedCategory = eCatchRunSpeedExt.MoveSpeedToEnumSpeed(fielderMoveSpeedTemp);

                    // If catching anim is standing and anim is being asked to start from running, stop the fielder
                    if (catchTypeRange.Speed == eCatchRunSpeed.Stand && fielderMoveSpeedTemp > 0)
                    {
                        fielderMoveSpeedTemp = 0;
                        _fielder.MovementManager.Stop();
                        _fielder.Stop();

                    }

                    // I dont want any side diving when standing on a running catch from jumping or awarding need to figure out a proper handling but thus is faster
                    // to resolve any catch issue
                    if (catchTypeRange.Speed == eCatchRunSpeed.Stand && fielderMoveSpeedTemp > 0 || catchType == eCatchType.Jumping)
                    {
                        // Forces the middle side for jumping catches; this writes to the shared
                        // CatchTypeRange, so the value stored later in CatchData reflects it.
                        catchTypeRange.Side = eCatchSide.Middle;
                    }

                    // An intentional-miss jump or reach whose height is valid only for misses is
                    // moved to a height valid for a normal catch, using the second height returned
                    // by GetCatchCatchHeights.
                    if (catchTypeRange.IntentionalMiss)
                    {
                        if (catchType == eCatchType.Jumping || catchType == eCatchType.Reaching)
                        {
                            if (CatchSolver.IsCatchHeightWithinRange(catchType, bestCatchTypeRangeByDistToAnim.AdjustedCatchHeight, catchTypeRange.IntentionalMiss))
                            {
                                if (!CatchSolver.IsCatchHeightWithinRange(catchType, bestCatchTypeRangeByDistToAnim.AdjustedCatchHeight, false))
                                {
                                    eCatchHeight ignoredCatchHeight;
                                    CatchSolver.GetCatchCatchHeights(catchType, false, out ignoredCatchHeight, out bestCatchTypeRangeByDistToAnim.AdjustedCatchHeight);
                                }
                            }
                        }
                    }

                    CatchData catchData = null;

                    float predictedReachEndTime = currentTime + catchTypeRange.AnimationTime;

                    // Ball and fielder positions are recomputed for the exact time the animation
                    // ends, replacing the values estimated while the candidates were filtered.
                    bestCatchTypeRangeByDistToAnim.BallPosAtCatch = ManagerSingleton<BallGameModel>.Instance.Baseball.Trajectory.GetPosition(predictedReachEndTime);
                    bestCatchTypeRangeByDistToAnim.FielderPosForTheCatch = CatchSolver.GetFielderCatchPositionFromJoint(catchType, animData, bestCatchTypeRangeByDistToAnim.BallPosAtCatch, _fielder.GetXZPosition());

                    // Lead throws end at the candidate's MinTime, and the fielder is placed
                    // AnimationRadiusXZ beyond the ball along the line from the fielder through
                    // the ball.
                    if (bestCatchTypeRangeByDistToAnim.Range.IsLeadingThrow)
                    {
                        predictedReachEndTime = catchTypeRange.MinTime;
                        Vector2 ballPosAtCatchXZ = bestCatchTypeRangeByDistToAnim.BallPosAtCatch.ToVector2XZ();
                        bestCatchTypeRangeByDistToAnim.FielderPosForTheCatch = ballPosAtCatchXZ + (ballPosAtCatchXZ - _fielder.GetXZPosition()).normalized * animData.AnimationRadiusXZ;
                    }

                    // Non-wall catches pass AnimationTime where wall catches pass the animation's
                    // EventTime; wall catches also carry the wall height, distance and side.
                    if (!catchTypeRange.IsWallCatch)
                    {
                        catchData = new CatchData(catchTypeRange.AnimationStateId, catchType,
                                              catchTypeRange.Side,
                                              bestCatchTypeRangeByDistToAnim.AdjustedCatchHeight,
                                              fielderSpeedCategory,
                                              predictedReachEndTime,
                                              catchTypeRange.AnimationTime,
                                              bestCatchTypeRangeByDistToAnim.BallPosAtCatch,
                                              bestCatchTypeRangeByDistToAnim.FielderPosForTheCatch,
                                              catchTypeRange.IntentionalMiss,
                                              catchTypeRange.BareHanded);
                    }
                    else
                    {
                        catchData = new CatchData(catchTypeRange.AnimationStateId, catchType,
                                              catchTypeRange.Side,
                                              bestCatchTypeRangeByDistToAnim.AdjustedCatchHeight,
                                              fielderSpeedCategory,
                                              predictedReachEndTime,
                                              animData.EventTime,
                                              bestCatchTypeRangeByDistToAnim.BallPosAtCatch,
                                              bestCatchTypeRangeByDistToAnim.FielderPosForTheCatch,
                                              catchTypeRange.IntentionalMiss,
                                              catchTypeRange.BareHanded,
                                              bestCatchTypeRangeByDistToAnim.AdjustedWallHeight,
                                              catchTypeRange.WallDistance,
                                              catchTypeRange.WallCatchSide);
                    }

                    catchData.IsLeadingThrow = catchTypeRange.IsLeadingThrow;
                    catchData.Stationnary = catchTypeRange.Stationnary;

                    // Errors are only rolled when the situation allows one; the cheat flag forces
                    // an error whenever it is possible.
                    if (ErrorPossible(_fielder, catchData) && (ManagerSingleton<BallGameModel>.Instance.AlwaysErrorCheat || ShouldFailCatch(_fielder, catchData)))
                    {
                        catchData.IsError = true;
                    }

                    // Clearing the candidate lets the next check start clean; the stored CatchData
                    // makes later ticks return Success directly.
                    bestNullableDistRange = null;
                    _fielder.FielderBT.SetCatchData(catchData);
                    _fielder.ResetCatches();
                    _fielder._bestCatchRange = catchTypeRange;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Runs only when the fielder's best catch exists and is not a chase. The trajectory index
        /// is read before filtering because filtering can remove that catch.
        /// </summary>
        private void CheckForFailedCatch()
        {
            bool hadCatch = _fielder.BestCatch != null && _fielder.BestCatch.CatchType != eCatchType.Chasing;
            if (!hadCatch)
            {
                return;
            }
            float time = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
            int bestCatchIndex = _fielder.BestCatch.TrajectoryIndex;

            _fielder.FilterPassedCatches(time);

            // Only the fielder recorded as best catcher (matched by defensive position) can report
            // the failure, and only while nobody has a CatchData on the ball.
            if (ManagerSingleton<BallGameModel>.Instance.Baseball.CatchData == null && ManagerSingleton<BallGameModel>.Instance.BestCatcher != null && ManagerSingleton<BallGameModel>.Instance.BestCatcher.DefensivePosition == _fielder.DefensivePosition)
            {
                // Fires when filtering left no catches, or left only a chase as the best catch.
                if ((!_fielder.HasCatches && hadCatch) || (_fielder.HasCatches && hadCatch && _fielder.BestCatch.CatchType == eCatchType.Chasing))
                {
                    ManagerSingleton<BallGameModel>.Instance.DispatchCatchFailed(_fielder, false, false, false, bestCatchIndex);
                }
            }
        }

        /// <summary>
        /// First roll: an integer from 0 to 99 above the fielder's FieldingAbility returns no
        /// error, so a higher ability makes this roll pass more often and reach the error check.
        /// </summary>
        static bool ShouldFailCatch(Fielder _fielder, CatchData _catchData)
        {
            int maxFieldingAbility = UnityEngine.Random.Range(0, 100);
            if (maxFieldingAbility > _fielder.FieldingAbility)
            {
                return false;
            }

            // The error chance depends on catch type, wall catch, running versus standing or
            // walking, and bare hands.
            float errorChance = ManagerSingleton<BallGameModel>.Instance.CatchErrorConstants.GetCatchTypeErrorChance(_fielder, _catchData.Type, _catchData.IsWallCatch, (int)_catchData.RunningSpeed > (int)eCatchRunSpeed.Walk, _catchData.IsBarehanded);
            float randomRate = ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextFloat();
            // we compute it first here since missed catches are also possible errors
            if (randomRate > errorChance)
            {
                return true;
            }

            if (_catchData.Type == eCatchType.Diving)
            {
                // Example: a diving miss rate of 20 gives a threshold of 0.8, so a roll above 0.8
                // turns the error into a full miss by setting MissCatch.
                float divingMissRate = 1 - ManagerSingleton<BallGameModel>.Instance.CatchErrorConstants.CatchTypeDivingMissRate / 100.0f;
                if (randomRate > divingMissRate)
                {
                    _catchData.MissCatch = true;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// An error needs a batted ball moving at least MinSpeedForCatchError, errors enabled by
        /// the dispatcher, a live ball, a catch that is neither a miss nor a chase, and a non-null
        /// trajectory.
        /// </summary>
        static bool ErrorPossible(Fielder _fielder, CatchData _catchData)
        {
            float currentPlayTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;

            Baseball ball = ManagerSingleton<BallGameModel>.Instance.Baseball;

            bool isBallFastEnough = (ball.Trajectory != null && ball.Trajectory.GetTangentialVelocity(currentPlayTime).magnitude >= _fielder.FielderConstants.MinSpeedForCatchError);

            return !_catchData.MissCatch 
                && isBallFastEnough
                && ball.IsHit
                && ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.CatchErrorAllowed 
                && !ManagerSingleton<BallGameModel>.Instance.IsBallDead
                && _catchData.Type != eCatchType.Chasing;
        }

        /// <summary>
        /// Drops every candidate and the chosen best so that no state from a previous play leaks
        /// into the next check.
        /// </summary>
        public void Reset()
        {
            bestNullableDistRange = null;
            catchInRanges.Clear();
            possibleCatches.Clear();
        }
    }
}
