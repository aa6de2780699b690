/*
 * Builds the throw that a fielder's behavior tree is about to make. OnStart turns the pending
 * ThrowLocation and ThrowType on the fielder into a target point and a receiver. Where the
 * receiver is moving, it also works out a leading-throw catch point and time. It then checks
 * distances, picks throw animation data and stores everything as ThrowData on the fielder's
 * behavior tree. ComputeThrowLocation chooses the target by location kind, which can change other
 * fielders' movement, roles or throw requests, then hands off to ComputeLeadingThrow, which also
 * sets or clears the ball's WasOverThrown flag. OnUpdate only reports the result decided in
 * OnStart.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using GameFramework;
using UnityEngine;

namespace Game
{
    [TaskDescription("Compute throw information and set the data")]
    [TaskCategory("Fielder/Actions")]
    public class ComputeThrowDataAction : AbstractFielderAction
    {
        /// <summary>
        /// Distance along the thrower's XZ facing at which a fake throw's target point is placed.
        /// </summary>
        static readonly float FAKE_THROW_FORWARD_DISTANCE = 20.0f;
        /// <summary>
        /// Throw distances at or below this are rejected in OnStart, so a throw to the thrower's
        /// own spot makes the task fail.
        /// </summary>
        static readonly float MIN_DISTANCE_TO_THROW = 0.0001f;
        /// <summary>
        /// A receiver this close or closer to the thrower makes OnStart fail; with no receiver the
        /// distance stays infinite and the check passes.
        /// </summary>
        static readonly float MIN_THROWER_RECEIVER_DISTANCE = 2.0f;

        /// <summary>
        /// Decided once in OnStart and returned unchanged by every OnUpdate call.
        /// </summary>
        private TaskStatus _taskStatus;
        public override void OnStart()
        {
            base.OnStart();
            
            Baseball.eThrowTargetType targetType = Baseball.eThrowTargetType.None;
            Vector2 throwTarget = Vector2.zero;

            Fielder receiver = null;
            bool isLeadingThrow = false;
            // With no throw location requested, the task fails.
            _taskStatus = TaskStatus.Failure;
            if (_fielder.ThrowLocation != eThrowLocation.ke_None)
            {
                float leadingThrowCatchTime = 0.0f;
                // Starts at infinity so that a throw with no receiver, such as a fake throw, is
                // not blocked by the minimum receiver distance check.
                float distanceThrowerReceiver = float.PositiveInfinity;
                AnimationData.Data catchAnimData = null;

                // Must run before OutOpportunity is read below, because for a user-controlled
                // thrower it can replace the behavior tree's OutOpportunity with the one for the
                // chosen base.
                ComputeThrowLocation(_fielder.ThrowLocation, _fielder.ThrowType, out throwTarget, out targetType, out receiver, out isLeadingThrow, out leadingThrowCatchTime, out catchAnimData);

                // Calculate distance between thrower and receiver
                if (receiver != null)
                {
                    distanceThrowerReceiver = (_fielder.GetXZPosition() - receiver.GetXZPosition()).magnitude;
                }

                Fielder.eThrowDistance throwDistance;
                // throwDistance receives the distance category, which is used both in ThrowData
                // and as an animation condition.
                float throwDistanceRaw = _fielder.GetThrowDistance(_fielder.GetXZPosition(), throwTarget, out throwDistance);

                // All three must hold: a finite throw distance, one above MIN_DISTANCE_TO_THROW,
                // and a receiver, if any, further than MIN_THROWER_RECEIVER_DISTANCE. For example,
                // a receiver 1.5 units away fails the task.
                if (throwDistanceRaw < float.PositiveInfinity && throwDistanceRaw > MIN_DISTANCE_TO_THROW && distanceThrowerReceiver > MIN_THROWER_RECEIVER_DISTANCE)
                {
                    _taskStatus = TaskStatus.Success;

                    bool outcomeIsClose = false;
                    bool forceOut = false;
                    // Without an out opportunity, both flags stay false.
                    if (_fielder.FielderBT.OutOpportunity != null)
                    {
                        outcomeIsClose = _fielder.FielderBT.OutOpportunity.OutcomeIsClose;
                        forceOut = _fielder.FielderBT.OutOpportunity.ForceOut;
                    }

                    // Compute info to select throw animation
                    int idThrowTrajectory;
                    ThrowManager.ThrowAnimData throwAnim = ThrowManager.GetThrowData(_fielder, throwTarget, out idThrowTrajectory);
                    int throwAngle = ThrowManager.GetThrowAngle(_fielder, idThrowTrajectory, throwAnim);
                    string animatorControllerName = _fielder.Mecanim.Animator.runtimeAnimatorController.ToString();
                    AnimationData animDataForController = ManagerSingleton<AIManager>.Instance.GetDataForController(animatorControllerName);
                    // The distance category is cast to int so that it can be matched, together
                    // with running speed and angle, against the controller's transition conditions
                    // for the Throw group.
                    System.Collections.Generic.List<AnimationData.ConditionsInfo> conditionsForThrowDataSet = ThrowManager.GetTransitionConditionsValues(_fielder.GetiRunningSpeed(), (int)throwDistance, throwAngle);
                    var throwAnimData = AnimationData.GetAnimationData(animDataForController.ControllerType, animDataForController.DataList, conditionsForThrowDataSet, AnimationData.eAnimationGroups.Throw);

                    // Create throw data and assign to the fielder
                    ThrowData throwData = new ThrowData(throwTarget,
                                                        _fielder.ThrowLocation,
                                                        _fielder.ThrowType,
                                                        throwDistance,
                                                        targetType,
                                                        receiver,
                                                        outcomeIsClose,
                                                        forceOut,
                                                        leadingThrowCatchTime,
                                                        isLeadingThrow,
                                                        catchAnimData,
                                                        throwAnimData);

                    _fielder.FielderBT.SetThrowData(throwData);
                    // The request is cleared only on success, so a later start of this task fails
                    // unless a new ThrowLocation is set, while a rejected request stays pending.
                    _fielder.ThrowLocation = eThrowLocation.ke_None;
                    _fielder.ThrowType = eThrowType.None;
                }
                else
                {
                    _taskStatus = TaskStatus.Failure;
                }
            }
        }

        public override TaskStatus OnUpdate()
        {
            base.OnUpdate();

            return _taskStatus;
        }

        /// <summary>
        /// Sets every output to a default first, then picks target and receiver by location kind: a
        /// base, or a cutoff (real or fake). Any other location keeps the defaults. The
        /// leading-throw adjustment follows for everything except pick-offs and fake throws.
        /// </summary>
        void ComputeThrowLocation(eThrowLocation location, eThrowType throwType, out Vector2 throwTarget, out Baseball.eThrowTargetType targetType, out Fielder receiver, out bool isLeadingThrow, out float leadingThrowCatchTime, out AnimationData.Data catchAnimData)
        {
            leadingThrowCatchTime = 0.0f;
            targetType = Baseball.eThrowTargetType.None;
            receiver = null;
            throwTarget = Vector3.zero;
            isLeadingThrow = false;
            catchAnimData = null;
            Base baseToThrow = null;

            if (location.IsBase())
            {
                // Bases are indexed by the integer value of the base type.
                baseToThrow = ManagerSingleton<BallGameModel>.Instance.Bases[(int)location.GetBase()];

                targetType = Baseball.eThrowTargetType.Base;
                throwTarget = baseToThrow.GetXZPosition();

                Fielder fasterToCutoff = null;
                float distanceFromCutoff = 0.0f;
                Vector3 runnerPosOnFarArc;
                // When this returns true, the throw is relayed through fasterToCutoff instead of
                // going straight to the base.
                bool purelyOutOfDensityReasons = BaseFielderController.GetFasterToCutoff(_fielder, _fielder.GetPosition().ToVector2XZ(), ManagerSingleton<BallGameModel>.Instance.Bases[(int)location.GetBase()], _fielder.ThrowType, out distanceFromCutoff, out fasterToCutoff, out runnerPosOnFarArc);
                
                if (purelyOutOfDensityReasons)
                {
                    Vector2 throwVector = fasterToCutoff.GetXZPosition() - _fielder.GetXZPosition();
                    Vector2 throwVectorDirection = baseToThrow.GetXZPosition() - _fielder.GetXZPosition();

                    // Projecting the thrower-to-cutoff vector onto the thrower-to-base line gives
                    // the point on that line nearest the cutoff. For example, thrower (0,0), base
                    // (10,0) and cutoff (4,3) give (4,0).
                    Vector2 projectedVector = throwVector.Project(throwVectorDirection);

                    Vector2 fielderToMovePos = projectedVector + _fielder.GetXZPosition();                    
                    // The cutoff is sent to that point at full speed, and the point becomes the
                    // throw target.
                    fasterToCutoff.FielderBT.SetMovementToPosition(fielderToMovePos.ToVector3XZ());
                    fasterToCutoff.FielderBT.SetTargetMovingSpeed(fasterToCutoff.MaxMovingSpeed);
                    
                    throwTarget = fielderToMovePos;
                    // Clearing baseToThrow makes ComputeLeadingThrow apply the cutoff-distance
                    // over-throw test instead of the base-radius one.
                    baseToThrow = null;
                    receiver = fasterToCutoff;

                    // A cutoff not run by the AI is given the same base and an OutAttempt type, so
                    // this task run for that fielder would aim at the same base.
                    if (!receiver.FielderController.UserIsAI)
                    {
                        receiver.ThrowLocation = location;
                        receiver.ThrowType = eThrowType.OutAttempt;
                    }
                }

                // Reached for a direct throw to the base; the thrower is excluded from the
                // candidates by defensive position.
                if (receiver == null)
                {
                    var allOtherFielders = ManagerSingleton<BallGameModel>.Instance.FielderCollection.ToList().FindAll(x => x.DefensivePosition != _fielder.DefensivePosition);
                    receiver = GetAssignedOrClosestFielder(allOtherFielders, baseToThrow);

                    if (receiver != null)
                    {
                        if (!purelyOutOfDensityReasons)
                        {
                            // An AI thrower checks against its existing out opportunity list,
                            // while a user-controlled thrower rebuilds the list first.
                            if (_fielder.FielderController.AiMode)
                            {
                                _fielder.CheckWasFieldersChoice(_fielder.FielderBT.OutOpportunitiesList, location.GetBase());
                            }
                            else
                            {
                                // Look up the out opportunity for the target base so the out computations are correct
                                eBaseType targetBase = location.GetBase();
                                List<OutOpportunity> outOpportunitiesList = FindOutOpportunities.CreateOutOpportunities(_fielder);
                                // The first opportunity whose target base matches is kept; if none
                                // matches, the previous OutOpportunity stays in place.
                                for (int i = 0; i < outOpportunitiesList.Count; ++i)
                                {
                                    if (outOpportunitiesList[i].TargetBase.BaseType == targetBase)
                                    {
                                        _fielder.FielderBT.OutOpportunity = outOpportunitiesList[i];
                                        break;
                                    }
                                }
                                _fielder.CheckWasFieldersChoice(outOpportunitiesList, targetBase);
                            }
                        }
                    }
                }
            }
            else if (location == eThrowLocation.ke_Cutoff)
            {
                // A fake throw has no receiver and aims FAKE_THROW_FORWARD_DISTANCE ahead of the
                // thrower.
                if (throwType == eThrowType.FakeThrow)
                {
                    receiver = null;

                    var forward = _fielder.transform.forward;
                    var forwardXZ = forward.ToVector2XZ();

                    throwTarget = _fielder.GetXZPosition() + forwardXZ * FAKE_THROW_FORWARD_DISTANCE;
                }
                else
                {
                    // If no cutoff is found, the target stays at the origin and there is no
                    // receiver.
                    receiver = BaseFielderController.GetMostAdvancedCutoffForRunner();

                    if (receiver != null)
                    {
                        throwTarget = receiver.GetXZPosition();
                    }
                }
            }

            // Pick-offs and fake throws keep the target chosen above. Any other throw may be moved
            // to where a running receiver will meet the ball.
            if (!ManagerSingleton<BallGameModel>.Instance.PickOff && throwType != eThrowType.FakeThrow)
            {
                isLeadingThrow = ComputeLeadingThrow(_fielder, ref receiver, ref throwTarget, baseToThrow, out leadingThrowCatchTime, out catchAnimData);
            }
        }

        /// <summary>
        /// Moves throwTarget to where a moving receiver can catch the ball and returns whether a
        /// leading throw resulted. If overwriteMovement is true, the caller's throwTarget is used
        /// as the receiver's destination. The final target is then checked against the base or the
        /// cutoff, and WasOverThrown is set when it lies too far out. A base throw that lies too
        /// far out goes to the base itself, and the receiver is cleared.
        /// </summary>
        public static bool ComputeLeadingThrow(Fielder thrower, ref Fielder receiver, ref Vector2 throwTarget, Base baseToThrow, out float leadingThrowCatchTime, out AnimationData.Data catchAnimData, bool overwriteMovement = false)
        {
            leadingThrowCatchTime = 0.0f;
            bool isLeadingThrow = false;
            catchAnimData = null;

            // Cleared on every call, so the flag reflects only the latest computation.
            ManagerSingleton<BallGameModel>.Instance.Baseball.WasOverThrown = false;

            if (receiver != null)
            {
                // && binds tighter than ||, so overwriteMovement alone is enough to enter,
                // whatever the movement type.
                if (receiver.FielderBT.MovementType != eMovementType.None && receiver.FielderBT.MovementType != eMovementType.UserInput || overwriteMovement)
                {
                    if (!overwriteMovement)
                    {
                        // The receiver's current movement destination becomes the starting target.
                        throwTarget = Target(receiver);
                    }

                    AnimationData.Data animDataForThrow;
                    // Gets the ball's release point and the throw animation data, whose EventTime
                    // is added below as the delay before the ball leaves the hand.
                    Vector2 ballPosAtThrow = AnimationData.GetBallPosAtThrow(thrower, throwTarget, out animDataForThrow).ToVector2XZ();
                    float maxMoveSpeed = receiver.MaxMovingSpeed;
                    float currentMoveSpeed = receiver.FielderBT.GetCurrentMoveSpeed();

                    Vector2 receiverToTargetDir = throwTarget - receiver.GetXZPosition();
                    Vector2 receiverToTargetDirNormalized;
                    // For a receiver within 0.001 of the target, the direction falls back to its
                    // facing instead of normalizing a near-zero vector.
                    if (GameFramework.Math.Float.FloatExt.AreEqual(receiverToTargetDir.magnitude, 0.0f, 0.001f))
                    {
                        receiverToTargetDirNormalized = receiver.GetTransform_Forward();
                    }
                    else
                    {
                        receiverToTargetDirNormalized = receiverToTargetDir.normalized;
                    }
                    float receiverToTargetDist = receiverToTargetDir.magnitude;

                    float timeToTargetTarget;
                    float fasterTimeToTarget;
                    // Only the faster of the two times is used, as part of the catch deadline.
                    MovementUtils.TimeToCoverDistance(currentMoveSpeed, maxMoveSpeed, receiverToTargetDist, out timeToTargetTarget, out fasterTimeToTarget);

                    catchAnimData = AnimationData.GetCatchAnimData(receiver, eCatchHeight.Medium, eCatchRunSpeedExt.MoveSpeedToEnumSpeed(maxMoveSpeed));

                    float catchAnimTime = catchAnimData.EventTime;
                    float throwAnimTime = animDataForThrow.EventTime;

                    float reachXZ_start, reachXZ_end;
                    CatchSolver.GetCatchReachRange(eCatchType.General, false, receiver.IsOutfielder(), out reachXZ_start, out reachXZ_end);

                    float overrunCompensationDistance = 0.0f;
                    // Distance the receiver runs while the throw animation plays; the receiver's
                    // start point for the collision test is moved that far along its path.
                    overrunCompensationDistance = MovementUtils.DistanceCoveredInTime(maxMoveSpeed, throwAnimTime, receiver.ActualMoveSpeed);
                    Vector2 receiverPosDuringThrow = receiver.GetXZPosition() + (receiverToTargetDirNormalized * overrunCompensationDistance);

                    bool toCollisionIsEnd, fromCollisionIsStart;
                    // Solves for when a ball thrown at the thrower's OutAttempt speed from the
                    // release point comes within reachXZ_end of the receiver running at max speed
                    // from that shifted point.
                    var collisionsList = TrajectoryUtil.Get2DCollisionAcceleratedBaseballAcceleratedFielder(0f, catchAnimTime, float.PositiveInfinity,
                                                                               Vector2.zero, receiverToTargetDirNormalized * receiver.MaxMovingSpeed, receiverPosDuringThrow, 0.0f,
                                                                               thrower.GetCurrentThrowSpeed(eThrowType.OutAttempt), ballPosAtThrow, 0.0f, reachXZ_end,
                                                                               out toCollisionIsEnd, out fromCollisionIsStart);

                    if (collisionsList != null && collisionsList.Count > 0)
                    {
                        float catchTime = float.PositiveInfinity;
                        // Deadline: the receiver's time to reach the target plus its catch
                        // animation.
                        float targetTimeAndAnim = fasterTimeToTarget + catchAnimTime;

                        // The later edge of the first collision window is preferred, then the
                        // earlier one. For example, a target time of 1.5 plus a catch animation of
                        // 0.5 gives 2.0; a MaxTime of 1.2 plus a throw animation of 0.4 gives a
                        // catch time of 1.6, which fits.
                        if (collisionsList[0].MaxTime + throwAnimTime <= targetTimeAndAnim)
                        {
                            catchTime = collisionsList[0].MaxTime + throwAnimTime;
                        }
                        else if (collisionsList[0].MinTime + throwAnimTime <= targetTimeAndAnim)
                        {
                            catchTime = collisionsList[0].MinTime + throwAnimTime;
                        }

                        // If neither edge fits, catchTime stays infinite and the throw is not
                        // leading.
                        if (catchTime < targetTimeAndAnim)
                        {
                            float overrunDistance = MovementUtils.DistanceCoveredInTime(maxMoveSpeed, catchTime, receiver.ActualMoveSpeed);
                            Vector2 relativeOverrunPos = receiverToTargetDirNormalized * overrunDistance;
                            Vector2 overrunPos = receiver.GetXZPosition() + relativeOverrunPos;

                            // The target moves to the overrun point only when that point is not
                            // past the receiver's destination; otherwise the destination remains
                            // the target, but the throw still counts as leading.
                            if (GameFramework.Math.Float.FloatExt.AreLessThanOrEqual(overrunDistance, receiverToTargetDist, 0.001f))
                            {
                                throwTarget = overrunPos;
                            }

                            leadingThrowCatchTime = catchTime;
                            isLeadingThrow = true;
                        }
                    }
                }
                else
                {
                    // A stationary or user-steered receiver is thrown to where it stands.
                    throwTarget = receiver.GetXZPosition();
                }

                // Over-throw limit: the full radius around a base, or half of it around a cutoff
                // receiver.
                float distanceFromBaseMaxRadius = ManagerSingleton<BallGameModel>.Instance.FielderConstants.LeadingThrowDistanceFromBaseMaxRadius;
                if (baseToThrow != null)
                {
                    float distanceToBase = (baseToThrow.GetXZPosition() - throwTarget).magnitude;
                    // Too far from the base: the throw is flagged as over-thrown and falls back to
                    // the base itself, with no receiver and no leading throw.
                    if (distanceToBase > distanceFromBaseMaxRadius)
                    {
                        ManagerSingleton<BallGameModel>.Instance.Baseball.WasOverThrown = true;

                        throwTarget = baseToThrow.GetXZPosition();
                        receiver = null;
                        isLeadingThrow = false;
                    }
                }
                else
                {
                    float distanceToReceiver = (receiver.GetXZPosition() - throwTarget).magnitude;
                    // Without a base, only a cutoff receiver is checked, and only the flag is set;
                    // target and receiver are left as they are.
                    if (receiver.IsCutoff && distanceToReceiver > distanceFromBaseMaxRadius * 0.5f)
                    {
                        ManagerSingleton<BallGameModel>.Instance.Baseball.WasOverThrown = true;
                    }
                }
            }
            
            return isLeadingThrow;
        }

        /// <summary>
        /// Returns the XZ point the receiver is heading for: the followed transform's position, the
        /// target position, or its current position for any other movement type.
        /// </summary>
        public static Vector2 Target(Fielder receiver)
        {
            eMovementType movementType = receiver.FielderBT.MovementType;
            if (movementType == eMovementType.Transform)
            {
                Transform followTransform = receiver.FielderBT.GetMovementTargetObj();
                return followTransform.position.ToVector2XZ();
            }
            else if (movementType == eMovementType.Position)
            {
                Vector3 followPosition = receiver.FielderBT.GetMovementTargetPos();
                return followPosition.ToVector2XZ();
            }
            else
            {
                return receiver.GetXZPosition();
            }
        }

        /// <summary>
        /// Prefers a fielder already on or assigned to the base. If a different fielder is closest
        /// to the base, the first one's assignment and role are cleared, and the closest becomes
        /// the cover and is sent to the base at full speed. With no assigned fielder, the closest
        /// is returned with its role unchanged.
        /// </summary>
        Fielder GetAssignedOrClosestFielder(List<Fielder> allOtherFielders, Base baseToThrow)
        {
            // Find returns the first match, so when several fielders are assigned, the earliest in
            // the list is chosen.
            Fielder receiver = allOtherFielders.Find(x => x.CurrentTouchingBase == baseToThrow.BaseType || x.AssignedBase == baseToThrow.BaseType);
            Fielder receiver2 = FielderDispatcher.GetClosestFielderToBase(allOtherFielders, baseToThrow.BaseType);

            if (receiver != null)
            {
                // Fielders are compared by defensive position, not by reference.
                if (receiver.DefensivePosition != receiver2.DefensivePosition)
                {
                    receiver.AssignedBase = eBaseType.ke_None;
                    receiver.FielderBT.SetRole(eRole.None);
                    receiver.FielderRole.Reset();

                    receiver2.AssignedBase = baseToThrow.BaseType;
                    receiver2.FielderBT.SetRole(eRole.Cover);
                    receiver2.FielderBT.SetMovementToPosition(baseToThrow.GetPosition());
                    receiver2.FielderBT.SetTargetMovingSpeed(receiver2.MaxMovingSpeed);

                    receiver = receiver2;
                }
            }
            else
            {
                receiver = receiver2;
            }

            return receiver;
        }
    }
}
