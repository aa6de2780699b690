/*
 * Plays a fielder's throw as a behavior-tree action and launches the ball when the animation's
 * throw-ball event fires. OnUpdate waits for throw data, then subscribes to the throw-ball and
 * throw-ended events, advances the ThrowManager and reports Running. The throw-ball handler picks
 * the landing point and speed, launches the ball and dispatches the throw to the game model. The
 * throw-ended handler returns the fielder to locomotion. _throwData and _isFakeThrow carry state
 * from the first event to the second, and Reset unsubscribes the handlers and clears that state.
 */
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using Game.debug;
using GameFramework;
using UnityEngine;

namespace Game
{
    [TaskDescription("Play the throw animation")]
    [TaskCategory("Fielder/Animations")]
    public class ThrowAnimAction : AbstractFielderAction
    {
        #region Private Members
        /// <summary>
        /// Inactive after OnStart, Running once the throw is under way, Success when the throw-ball
        /// event fires, and Failure after Reset.
        /// </summary>
        private TaskStatus _taskStatus;
        /// <summary>
        /// Kept after the tree's throw data is cleared so the throw-ended handler can still face
        /// the fielder toward the throw target.
        /// </summary>
        private ThrowData _throwData;
        private bool _isFakeThrow = false;
        private DefAnimHelper.AnimType _throwAnimType;
        private ThrowManager _throwManager;

        #endregion Private Members
        #region Constructor / Destructor
        public ThrowAnimAction() : base() {}

        #endregion Constructor / Destructor
        #region Public Methods
        public override void OnAwake()
        {
            base.OnAwake();
            // One ThrowManager per task instance, bound to this fielder.
            _throwManager = new ThrowManager(_fielder);
        }

        public override void OnStart()
        {
            base.OnStart();
            _taskStatus = TaskStatus.Inactive;
            // Pickoff throws switch hands on the animation's switch-hands event.
            if (_fielder.IsPickoff)
            {
                _fielder.AnimationEventDispatcher.OnThrowSwitchHandsAnimEvent += OnThrowSwitchHands;
            }
        }

        /// <summary>
        /// The throw-ended handler is left subscribed while a pickoff is active in the game model;
        /// the other two handlers are always removed.
        /// </summary>
        public void Reset()
        {
            if (_fielder != null)
            {
                _fielder.AnimationEventDispatcher.OnThrowballAnimEvent -= OnThrowballAnimEvent;
                if (!ManagerSingleton<BallGameModel>.Instance.PickOff)
                {
                    _fielder.AnimationEventDispatcher.OnThrowEndedAnimEvent -= OnThrowEndedAnimEvent;
                }
                _fielder.AnimationEventDispatcher.OnThrowSwitchHandsAnimEvent -= OnThrowSwitchHands;
            }
            _isFakeThrow = false;
            _taskStatus = TaskStatus.Failure;
        }

        /// <summary>
        /// Each update sets root motion first, then starts the throw once; after that, Running or
        /// an absent throw data returns the status unchanged.
        /// </summary>
        public override TaskStatus OnUpdate()
        {
            // If not in fielding mode and not pickoff, return
            if (!ManagerSingleton<BallGameModel>.Instance.FieldingMode && 
                !ManagerSingleton<BallGameModel>.Instance.PickOff)
            {
                return TaskStatus.Failure;
            }
            
            // Check if the fielder is currently stepping/touching a base
            var isTouchingBase = _fielder.LastTouchingBase != eBaseType.ke_None 
                && _fielder.IsTouchingLocation(_fielder.LastTouchingBase.GetThrowLocation());
            
            // Enable root motion if not colliding and not touching a base
            _fielder.Mecanim.applyRootMotion = !_fielder.IsColliding && !isTouchingBase;
            
            // Return early if task is already running, no throw data exists or a throw is playing
            if (_taskStatus == TaskStatus.Running || 
                _fielder.FielderBT.GetThrowData() == null ||
                _fielder.IsAnimPlaying(DefAnimHelper.ThrowingTagHash))
            {
                return _taskStatus;
            }
            
            _fielder.AnimationEventDispatcher.OnThrowballAnimEvent += OnThrowballAnimEvent;
            _fielder.AnimationEventDispatcher.OnThrowEndedAnimEvent += OnThrowEndedAnimEvent;
            
            // UpdateThrow runs on this one update only; the animation events then move the throw
            // forward.
            _throwManager.UpdateThrow(ManagerSingleton<SimulationManager>.Instance.DeltaTime);
            _taskStatus = TaskStatus.Running;

            return _taskStatus;
        }
        
        #endregion Public Methods
        #region Private Methods
        /// <summary>
        /// The handler removes itself first so the throw is launched once, then reads the throw
        /// data at the moment of release rather than when the throw started.
        /// </summary>
        private void OnThrowballAnimEvent(AnimationEvent animEvent)
        {
            _fielder.AnimationEventDispatcher.OnThrowballAnimEvent -= OnThrowballAnimEvent;
            _throwData = _fielder.FielderBT.GetThrowData();
            // A fake throw plays the animation but keeps the ball in hand and bHasBall set; the
            // task still succeeds and the throw data is cleared.
            _isFakeThrow = (_throwData != null && _throwData.ThrowType == eThrowType.FakeThrow);

            if (!_isFakeThrow)
            {
                ThrowBall();
                _fielder.Mecanim.SetBool(DefAnimHelper.bHasBallHash, false);
            }

            _taskStatus = TaskStatus.Success;
            _fielder.FielderBT.SetIsThrowComplete(true);
            _fielder.FielderBT.SetThrowData(null);
        }

        /// <summary>
        /// For a real throw by a non-pitcher, the fielder snaps to locomotion and turns toward the
        /// stored throw target; a fake throw only clears its flag, ready for the next throw.
        /// </summary>
        private void OnThrowEndedAnimEvent(AnimationEvent animEvent)
        {
            _fielder.AnimationEventDispatcher.OnThrowEndedAnimEvent -= OnThrowEndedAnimEvent;
            _fielder.Mecanim.applyRootMotion = false;
            _throwManager.IsAnimStarted = false;

            if (!_isFakeThrow)
            {
                if (!_fielder.IsPitching)
                {
                    _fielder.PlayAnim(DefAnimHelper.AnimType.LocomotionStateInstant);
                    _fielder.UpdateFaceTargetAfterThrow = (_throwData.ThrowTarget - _fielder.GetXZPosition()).ToVector3XZ();
                }
            }
            else
            {
                _isFakeThrow = false;
            }
        }

        /// <summary>
        /// The order matters: the thrown event is dispatched first, then the target and speed are
        /// computed, the ball is launched, and the landing time is solved from the new trajectory
        /// for the final attempt dispatch.
        /// </summary>
        private void ThrowBall()
        {
            ManagerSingleton<BallGameModel>.Instance.DispatchBallThrown(_throwData.ThrowLocation, _throwData.ThrowType);

            AttributeEditorContext attributeContext = ManagerSingleton<BallGameModel>.Instance.AttributeContext;
            Vector3 fromPos = ManagerSingleton<BallGameModel>.Instance.Baseball.GetPosition();
            Vector3 toPos = _throwData.ThrowTarget.ToVector3XZ();

            eCatchSide catchSide = eCatchSide.Middle;
            // Horizontal distance to the intended target, recomputed below when variability moves
            // the target.
            float throwDistance = fromPos.ToVector2XZ().DistanceTo(_throwData.ThrowTarget);

            // Only non-leading throws get random scatter and a catch side other than Middle;
            // leading throws keep their target and are raised to the reception height.
            if (!_throwData.IsLeadingThrow)
            {
                toPos = GetThrowVariability(toPos.ToVector2XZ(), fromPos.ToVector2XZ(), throwDistance, _throwData.ThrowLocation,
                    _throwData.OutcomeIsClose, _throwData.ForcedOut, out eThrowArea throwArea);
                catchSide = throwArea.GetThrowTargetSide();
                throwDistance = fromPos.ToVector2XZ().DistanceTo(toPos.ToVector2XZ());
            }
            else
            {
                toPos = toPos.WithY(_fielder.FielderConstants.ThrowReceptionHeight);
            }

            // Note: modify the throwSpeed based on attributes like throw distance, Catcher, etc.
            float throwSpeed = _fielder.ThrowSpeed;

            _fielder.SetIdle();

            // The speed is capped by the throw-distance type, and a catcher without a position
            // penalty then gets a multiplier applied after the cap.
            throwSpeed = Mathf.Min(throwSpeed, _fielder.FielderConstants.GetThrowDistanceMaxSpeed(_throwData.ThrowDistanceType));

            if (_fielder.DefensivePosition == eDefensePosition.ke_Catcher && !_fielder.HasDefensePositionPenalty())
            {
                throwSpeed *= _fielder.FielderConstants.CatcherThrowMultiplier;
            }

            // An active override replaces the computed speed after the cap and the multiplier. The
            // replacement comes from the attribute conversion or from a fixed value chosen by
            // role, in the order cutoff, then outfielder, then infielder.
            if (attributeContext.FielderThrowPowerOverride)
            {
                if (attributeContext.FielderThrowPowerUseAttribute)
                {
                    throwSpeed = attributeContext.ConvertFromThrowPowerAttribute(attributeContext.FielderThrowPowerAttribute);
                }
                else
                {
                    if(_fielder.IsCutoff)
                    {
                        throwSpeed = attributeContext.CutoffFielderThrowPowerValue;
                    }
                    else if(_fielder.IsOutfielder())
                    {
                        throwSpeed = attributeContext.OutFielderThrowPowerValue;
                    }
                    else
                    {
                        throwSpeed = attributeContext.InfielderThrowPowerValue;
                    }
                }
            }

            // Launch velocity comes from start, end, speed, gravity and the maximum throwing
            // angle.
            Vector3 velocity = BallisticTrajectory.GetLaunchVelocity(fromPos, toPos, throwSpeed, Physics.gravity.y, 
                _fielder.FielderConstants.MaxThrowingAngle);

            if (ManagerSingleton<ReplayManager>.Instance != null)
            {
                var playReplay = new KeyValuePair<string, object>(PlayReplay.ThrowLocationKey, toPos);
                var playReplay2 = new KeyValuePair<string, object>(PlayReplay.ThrowVelocityKey, velocity);
                ManagerSingleton<ReplayManager>.Instance.AddFielderRecord(_fielder, new EmptyAction(_fielder), 
                    ReplayManager.PlayerActionType.ThrowingInfo, extraInfo: new []{playReplay, playReplay2});
            }

            ManagerSingleton<BallGameModel>.Instance.Baseball.Throw(fromPos, velocity, toPos, 
                ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime, _throwData.ThrowLocation);
            
            CheckPickOffAttempt(_throwData.ThrowType, _throwData.ThrowLocation);

            float landingTime = 0f;
            ManagerSingleton<BallGameModel>.Instance.Baseball.Trajectory.Solve(throwDistance, out landingTime);
            // The landing time is clamped so it is never earlier than the trajectory's start time.
            if(landingTime < ManagerSingleton<BallGameModel>.Instance.Baseball.Trajectory.StartTime)
            {
                landingTime = ManagerSingleton<BallGameModel>.Instance.Baseball.Trajectory.StartTime;
            }

            ManagerSingleton<BallGameModel>.Instance.DispatchBallThrownAttempt(_fielder, _throwData.Receiver,
                _throwData.ThrowLocation, landingTime, _throwData.ThrowType, catchSide, _throwData.IsLeadingThrow, _throwData.CatchAnimData);
        }

        /// <summary>
        /// A single roll in [0, 2) chooses the path: up to 1 it takes the distance path with the
        /// roll unchanged, and above 1 it takes the accuracy path with 1 subtracted. For example,
        /// 1.4 goes to the accuracy path as 0.4. A close play that is not a forced out, with a
        /// throw location set, uses the close-out table on either path.
        /// </summary>
        private Vector3 GetThrowVariability(Vector2 throwPos, Vector2 initialPos, float throwDistance, eThrowLocation throwLocation,
            bool outcomeIsClose, bool forcedOut, out eThrowArea throwArea)
        {
            var accuracyRoll = UnityEngine.Random.Range(0, 2f);

            // Note: If the first roll fails accuracy, do remaining accuracy rolls
            if (accuracyRoll <= 1f)
            {
                var throwVariability = (outcomeIsClose && throwLocation != eThrowLocation.ke_None && !forcedOut) ? 
                    eThrowVariability.CloseOutFactor : eThrowVariability.DistanceFactor;
                return GetDistanceFactor(accuracyRoll, throwPos, initialPos, throwDistance, throwVariability, out throwArea);
            }
            else
            {
                accuracyRoll -= 1;
                var throwVariability = (outcomeIsClose && throwLocation != eThrowLocation.ke_None && !forcedOut) ? 
                    eThrowVariability.CloseOutFactor : eThrowVariability.AccuracyFactor;
                return GetAccuracyFactor(accuracyRoll, throwPos, initialPos, throwVariability, out throwArea);
            }
        }

        /// <summary>
        /// Beyond MaxThrowDistance the percent is 1, below MinThrowDistance it is 0, and in between
        /// it is the distance divided by the max rather than a min-to-max ratio; a percent of 0
        /// always takes the accurate branch, so the division never sees zero.
        /// </summary>
        private Vector3 GetDistanceFactor(float accuracyRoll, Vector2 throwPos, Vector2 initialPos, float throwDistance, 
            eThrowVariability throwVariability, out eThrowArea throwArea)
        {
            float throwDistancePercent;
            if (throwDistance < _fielder.FielderConstants.ThrowVariability.distanceFactor.MinThrowDistance)
            {
                throwDistancePercent = 0f;
            }
            else if (throwDistance > _fielder.FielderConstants.ThrowVariability.distanceFactor.MaxThrowDistance)
            {
                throwDistancePercent = 1f;
            }
            else
            {
                throwDistancePercent = throwDistance / _fielder.FielderConstants.ThrowVariability.distanceFactor.MaxThrowDistance;
            }

            if (accuracyRoll >= throwDistancePercent)
            {
                throwArea = GetAccurateThrowArea(throwVariability);
            }
            else
            {
                // The roll is rescaled to the inaccurate share: with a max of 60, a distance of 30
                // gives 0.5, and a roll of 0.3 becomes 0.6 for the area lookup.
                throwArea = GetThrowArea(accuracyRoll / throwDistancePercent, throwVariability);
            }
            return throwArea.UpdateTargetPosition(throwPos, initialPos);
        }

        /// <summary>
        /// The accuracy share is the fielder's throw accuracy stat as a fraction times the AI
        /// difficulty value; rolls inside it are accurate, and the rest are rescaled to [0, 1) for
        /// the area lookup.
        /// </summary>
        private Vector3 GetAccuracyFactor(float accuracyRoll, Vector2 throwPos, Vector2 initialPos, 
            eThrowVariability throwVariability, out eThrowArea throwArea)
        {
            PlayerData playerData = _fielder.PlayerData;
            FieldingStats fieldingStats = playerData.FieldingStats;
            float throwingAccuracyMultiplier = fieldingStats.FieldingThrowAccuracy / 100f * ManagerSingleton<BallGameModel>.Instance.GetAiDifficultyValue(eDifficultyConstantType.eThrowAccuracy);

            if (accuracyRoll <= throwingAccuracyMultiplier)
            {
                throwArea = GetAccurateThrowArea(throwVariability);
            }
            else
            {
                // For example, accuracy 80 with a difficulty value of 1 gives 0.8, and a roll of
                // 0.9 becomes (0.9 - 0.8) / 0.2 = 0.5; any share of 1 or more sends every roll
                // below 1 to the accurate branch.
                throwArea = GetThrowArea((accuracyRoll - throwingAccuracyMultiplier) / (1 - throwingAccuracyMultiplier), throwVariability);
            }
            return throwArea.UpdateTargetPosition(throwPos, initialPos);
        }

        /// <summary>
        /// Walks the first twelve throw areas and adds up the chance each one has in the selected
        /// table, returning the first area whose running total exceeds the roll. With chances of
        /// 0.1 and 0.2, a roll of 0.25 gives area 1. ChestCenter is returned if the total never
        /// exceeds the roll.
        /// </summary>
        private eThrowArea GetThrowArea(float rollValue, eThrowVariability throwVariability)
        {
            float chance = 0;
            for (int i = 0; i < 12; i++)
            {
                switch(throwVariability)
                {
                    case eThrowVariability.DistanceFactor: chance += ((eThrowArea)i).GetDistanceChance(); break;
                    case eThrowVariability.AccuracyFactor: chance += ((eThrowArea)i).GetAccuracyChance(); break;
                    case eThrowVariability.CloseOutFactor: chance += ((eThrowArea)i).GetCloseOutChance(); break;
                    default: chance += ((eThrowArea)i).GetDistanceChance(); break;
                }

                if (rollValue < chance)
                {
                    return (eThrowArea)i;
                }
            }
            return eThrowArea.ChestCenter;
        }

        /// <summary>
        /// Returns the first of the first twelve areas whose chance in the selected table is above
        /// 1, or ChestCenter if there is none.
        /// </summary>
        private eThrowArea GetAccurateThrowArea(eThrowVariability throwVariability)
        {
            for (int i = 0; i < 12; i++)
            {
                switch (throwVariability)
                {
                    case eThrowVariability.DistanceFactor: if(((eThrowArea)i).GetDistanceChance() > 1f) { return (eThrowArea)i; } break;
                    case eThrowVariability.AccuracyFactor: if(((eThrowArea)i).GetAccuracyChance() > 1f) { return (eThrowArea)i; } break;
                    case eThrowVariability.CloseOutFactor: if(((eThrowArea)i).GetCloseOutChance() > 1f) { return (eThrowArea)i; } break;
                    default: if(((eThrowArea)i).GetDistanceChance() > 1f) { return (eThrowArea)i; } break;
                }
            }
            return eThrowArea.ChestCenter;
        }

        /// <summary>
        /// Only pickoff throws report a pickoff to the game model, with the base they were thrown
        /// to.
        /// </summary>
        private void CheckPickOffAttempt(eThrowType throwType, eThrowLocation throwLocation)
        {
            if (throwType == eThrowType.PickOff)
            {
                ManagerSingleton<BallGameModel>.Instance.DispatchPickOffPerformed(throwLocation);
            }
        }

        /// <summary>
        /// Self-removing, so a pickoff switches hands once per subscription made in OnStart.
        /// </summary>
        private void OnThrowSwitchHands(AnimationEvent animationEvent)
        {
            _fielder.AnimationEventDispatcher.OnThrowSwitchHandsAnimEvent -= OnThrowSwitchHands;
            ManagerSingleton<BallGameModel>.Instance.Baseball.SwitchHands();
        }

        #endregion Private Methods
    }
}
