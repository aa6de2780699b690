/*
 * Decides on each update whether a fielder holding the ball can tag the nearest runner who is
 * neither batting, safe nor out, and which tag animation to use. OnAwake squares the configured
 * tag radii and loads the Tag-group animation entries for the fielder's animator controller, with
 * absorb entries sorted first. OnUpdate filters those entries by base-tag availability, run speed,
 * distance to the runner's predicted position and runner movement, then ranks the survivors and
 * stores the winner on FielderBT. Once a choice is stored, later updates succeed at once, so the
 * decision holds for as long as FielderBT keeps it.
 */
namespace Game
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BehaviorDesigner.Runtime.Tasks;
    using GameFramework;
    using GameFramework.Math.Float;
    using UnityEngine;

    [TaskDescription("Check if fielder can tag a runner")]
    [TaskCategory("Fielder/Conditionals")]
    public class CanFielderTagRunner : AbstractFielderConditional
    {
        #region Public Method Declarations

        public override void OnAwake()
        {
            base.OnAwake();

            // The radii are squared once here so OnUpdate can compare them with the squared
            // distances from SqrDistanceTo without taking a square root; for example, a
            // SlideTagRadius of 1.5 becomes 2.25.
            _slideTagRadiusSqr = ManagerSingleton<BallGameModel>.Instance.FielderConstants.SlideTagRadius * ManagerSingleton<BallGameModel>.Instance.FielderConstants.SlideTagRadius;
            _baseTagRadiusSqr = ManagerSingleton<BallGameModel>.Instance.FielderConstants.BaseTagRadius * ManagerSingleton<BallGameModel>.Instance.FielderConstants.BaseTagRadius;
            _absorbTagRadiusSqr = ManagerSingleton<BallGameModel>.Instance.FielderConstants.AbsorbTagRadius * ManagerSingleton<BallGameModel>.Instance.FielderConstants.AbsorbTagRadius;

            // If any link in this chain is missing, _tagData stays null and OnUpdate returns
            // Failure unless tag data was already set.
            if (_fielder != null && _fielder.Mecanim != null && _fielder.Mecanim.Animator != null && _fielder.Mecanim.Animator.runtimeAnimatorController != null)
            {
                var controllerName = _fielder.Mecanim.Animator.runtimeAnimatorController.ToString();
                var ad = ManagerSingleton<AIManager>.Instance.GetDataForController(controllerName);
                // The controller's name selects its animation data, and only entries in the Tag
                // group are kept as candidates.
                _tagData = ad.DataList.FindAll(x => x.Group == AnimationData.eAnimationGroups.Tag);
                // Sorting moves every entry whose Id contains "Absorb" ahead of the rest;
                // List.Sort is not stable, so the order among the remaining entries may change.
                _tagData.Sort(SortTagData);
            }
        }

        public override TaskStatus OnUpdate()
        {
            // A tag that is already chosen stays in force: the task keeps succeeding without
            // re-evaluating, and CanFielderThrowBall fails while this data is set.
            if (_fielder.FielderBT.GetTagData() != null)
            {
                return TaskStatus.Success;
            }

            // No tag is attempted without candidate animations or during a dead ball.
            if (_tagData == null || ManagerSingleton<BallGameModel>.Instance.DeadBallType != eDeadBallType.None)
            {
                return TaskStatus.Failure;
            }

            if (_fielder.HasBall && ManagerSingleton<BallGameModel>.Instance.FieldingMode)
            {
                var runners = ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners.ToList();
                // Runners that are batting are not included.
                var activeRunners = runners.FindAll(x => x.IsBatting == false && x.IsSafeAtCurrentBase == false && x.OutReason == eOutType.None);
                if (activeRunners != null && activeRunners.Count > 0)
                {
                    // Only the runner nearest the fielder is considered; other runners within
                    // reach are ignored for this update.
                    var closestRunner = RunnerDispatcher.GetClosestRunnerToFielder(activeRunners, _fielder);
                    if (closestRunner != null)
                    {
                        var usedIds = new List<string>();
                        TagData bestTag = null;
                        // The fielder's current speed mapped to an animation run level; each
                        // candidate must be authored for exactly this level.
                        var runAnimLevel = _fielder.MoveSpeedToAnimRunSpeed();

                        var canUseBaseTags = CanUseBaseTags();
                        // While base tags are available only base tags may be used, and they need
                        // the fielder touching a base, so a fielder off a base at that moment
                        // cannot tag at all.
                        if (canUseBaseTags && _fielder.CurrentTouchingBase == eBaseType.ke_None)
                        {
                            return TaskStatus.Failure;
                        }

                        for (var i = 0; i < _tagData.Count; ++i)
                        {
                            var data = _tagData[i];
                            // Add unique targets only
                            if (!usedIds.Contains(data.Id))
                            {
                                // The Id is recorded before the checks below, so only the first
                                // entry with a given Id is ever evaluated, even when that entry is
                                // then rejected.
                                usedIds.Add(data.Id);

                                // Kinds come from the Id: "Absorb" anywhere, "Base_" as a prefix,
                                // and "Low" anywhere counts as sliding only when the entry is not
                                // a base tag; one Id can be both absorb and sliding.
                                var absorbTag = data.Id.Contains(kAbsorbTag);
                                var baseTag = data.Id.StartsWith(kBaseTag);
                                var slidingTag = baseTag == false && data.Id.Contains(kLowTag);

                                // Determine using a base tag based on whether or not they are out of an allowable animation state 
                                if ((baseTag && !canUseBaseTags) || (canUseBaseTags && !baseTag))
                                {
                                    continue;
                                }

                                // The entry's iRunningSpeed condition threshold must equal the
                                // fielder's run level, so entries authored for any other level are
                                // skipped.
                                var runSpeedCondition = data.conditionsList.Find(x => x.Parameter == "iRunningSpeed");
                                var runSpeedThreshold = runSpeedCondition.Threshold;
                                if (runSpeedThreshold != runAnimLevel.AnimValue())
                                {
                                    continue;
                                }

                                // Reach limit, squared: sliding tags use the slide radius, base
                                // tags the base radius, absorb tags the absorb radius, and any
                                // other tag its own AnimationRadiusXZ squared (2 gives 4). Because
                                // sliding excludes base tags, a base Id that contains "Low" uses
                                // the base radius.
                                var maxDis = float.PositiveInfinity;
                                if (slidingTag)
                                {
                                    maxDis = _slideTagRadiusSqr;
                                }
                                else
                                if (baseTag)
                                {
                                    maxDis = _baseTagRadiusSqr;
                                }
                                else
                                if (absorbTag)
                                {
                                    maxDis = _absorbTagRadiusSqr;
                                }
                                else
                                {
                                    maxDis = _tagData[i].AnimationRadiusXZ * _tagData[i].AnimationRadiusXZ;
                                }
                                // Reach is measured against the runner's position predicted for
                                // the entry's EventTime, not where the runner is now.
                                var futureRunnerPos = closestRunner.GetFuturePosition(data.EventTime);
                                var posToRunner = futureRunnerPos.SqrDistanceTo(_fielder.GetXZPosition());

                                // Check whether we are being overly generous over distance vs duration
                                var defenderArmLength = ManagerSingleton<BallGameModel>.Instance.AnimationConstants.SlideDistance -
                                                        ManagerSingleton<BallGameModel>.Instance.AnimationConstants.SlideDistanceDelta;
                                // The runner counts as able to slide if already sliding, or if not
                                // veering, not heading for home plate and predicted within the
                                // reduced slide distance of the next base; SlideDistance 3 and
                                // delta 0.5 give 2.5, compared squared as 6.25.
                                var posToBase =  futureRunnerPos.SqrDistanceTo(closestRunner.NextBase.GetXZPosition());
                                var runnerCanSlide = closestRunner.IsSliding;
                                if (!runnerCanSlide)
                                {
                                    runnerCanSlide = !closestRunner.IsVeering && closestRunner.NextBase.BaseType != eBaseType.ke_HomePlate && posToBase < defenderArmLength * defenderArmLength;
                                }
                                // Absorb tags need the fielder at jog level or faster, the runner
                                // moving without sliding, and GetIsAbsorbTag's angle test to pass.
                                var canRunAtRunner = _fielder.MoveSpeedToAnimRunSpeed().AnimValue() >= eCatchRunSpeed.Jog.AnimValue();
                                var isMovingForward = closestRunner.IsMoving && closestRunner.IsSliding == false;
                                var isRunningAtRunner  = canRunAtRunner && isMovingForward && GetIsAbsorbTag(_fielder.GetXZPosition(), closestRunner.GetXZPosition(), closestRunner.GetRunningDirection());
                                Vector2 fielderToRunnerDir;
                                // Sliding and base tags face the runner's current position, while
                                // other tags face the predicted one; if the two points coincide,
                                // normalized yields a zero vector.
                                if (slidingTag || baseTag)
                                {
                                    fielderToRunnerDir =
                                        (closestRunner.GetXZPosition() - _fielder.GetXZPosition()).normalized;
                                }
                                else
                                {
                                    fielderToRunnerDir =
                                        (futureRunnerPos - _fielder.GetXZPosition()).normalized;
                                }

                                // The tolerance still admits a distance that lands on the limit
                                // despite float rounding.
                                if (posToRunner < maxDis || posToRunner.AreEqual(maxDis, 1e-5f))
                                {
                                    // Absorb entries need the runner coming at the fielder,
                                    // sliding entries need a runner able to slide, and plain
                                    // entries need nothing more.
                                    if (((absorbTag && isRunningAtRunner) || (slidingTag && runnerCanSlide) || (!slidingTag && !absorbTag)))
                                    {
                                        // A sliding tag outranks an absorb tag, which outranks a
                                        // plain tag; a plain tag replaces only another plain tag.
                                        // Only the branch for a sliding tag over a non-sliding one
                                        // passes absorbTag instead of isRunningAtRunner.
                                        if (bestTag == null)
                                        {
                                            // A later entry of equal rank never replaces the
                                            // current best, so the earliest qualifying entry of
                                            // each rank in _tagData order wins.
                                            bestTag = new TagData(slidingTag, isRunningAtRunner, baseTag, fielderToRunnerDir, runAnimLevel, closestRunner, data);
                                        }
                                        else
                                        if (slidingTag && bestTag.IsSlidingTag == false)
                                        {
                                            bestTag = new TagData(slidingTag, absorbTag, baseTag, fielderToRunnerDir, runAnimLevel, closestRunner, data);
                                        }
                                        else
                                        if (absorbTag && bestTag.IsAbsorbTag == false && bestTag.IsSlidingTag == false)
                                        {
                                            bestTag = new TagData(slidingTag, isRunningAtRunner, baseTag, fielderToRunnerDir, runAnimLevel, closestRunner, data);
                                        }
                                        else
                                        if (!slidingTag && !absorbTag && bestTag.IsSlidingTag == false && bestTag.IsAbsorbTag == false)
                                        {
                                            bestTag = new TagData(slidingTag, isRunningAtRunner, baseTag, fielderToRunnerDir, runAnimLevel, closestRunner, data);
                                        }
                                    }
                                }
                            }
                        }

                        // If nothing qualified, the task falls through to Failure and tries again
                        // on the next update.
                        if (bestTag != null)
                        {
                            _fielder.FielderBT.SetTagData(bestTag);
                            return TaskStatus.Success;
                        }   
                    }
                }
            }

            return TaskStatus.Failure;
        }
        #endregion

        #region Local Method Declarations
        /// <summary>
        /// Measures the unsigned angle (0 to 180 degrees) between the fielder-to-runner vector and
        /// the runner's direction. At 0 the runner heads straight away from the fielder and at 180
        /// straight at it, so with a minimum of 120 only roughly head-on approaches qualify.
        /// </summary>
        bool GetIsAbsorbTag(Vector2 fielderPos, Vector2 runnerPos, Vector3 runnerDir)
        {
            var angleToCatch = Vector2.Angle(runnerPos - fielderPos, runnerDir);
            var ownerIsMoving = angleToCatch >= ManagerSingleton<BallGameModel>.Instance.AnimationConstants.AbsorbTagMinAngle;
            return ownerIsMoving;
        }
        #endregion

        #region Private Member Declarations
        /// <summary>
        /// Substrings matched against animation Ids and transition names to classify the tag kinds.
        /// </summary>
        const string kAbsorbTag = "Absorb";
        const string kLowTag = "Low";
        const string kBaseTag = "Base_";
        /// <summary>
        /// Candidate tag animations; null until OnAwake finds an animator controller.
        /// </summary>
        List<AnimationData.Data> _tagData;
        float _slideTagRadiusSqr;
        float _baseTagRadiusSqr;
        float _absorbTagRadiusSqr;

        /// <summary>
        /// Comparer for List.Sort that ranks Ids containing "Absorb" before all others and treats
        /// every other pair as equal.
        /// </summary>
        static int SortTagData(AnimationData.Data a, AnimationData.Data b)
        {
            if (a.Id.Contains(kAbsorbTag) && b.Id.Contains(kAbsorbTag))
            {
                return 0;
            }

            if (a.Id.Contains(kAbsorbTag))
            {
                return -1;
            }

            if (b.Id.Contains(kAbsorbTag))
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Base tags are allowed only while the fielder is catching, before the throw transition is
        /// ready, and while the catch root-motion state on layer 0 still has an unexpired
        /// transition whose name contains "Base_".
        /// </summary>
        private bool CanUseBaseTags()
        {
            bool returnValue = false;
            if (_fielder.IsCatching)
            {
                if (!_fielder.FielderBT.IsThrowTransitionReady())
                {
                    var currentAnimStateInfo = _fielder.Mecanim.GetCurrentAnimatorStateInfo(0);
                    // During a crossfade the current state may already be leaving the catch state,
                    // so the next state is checked instead.
                    if(currentAnimStateInfo.tagHash != DefAnimHelper.CatchRootMotionHash)
                    {
                        currentAnimStateInfo = _fielder.Mecanim.GetNextAnimatorStateInfo(0);
                    }

                    if(currentAnimStateInfo.tagHash != DefAnimHelper.CatchRootMotionHash)
                    {
                        return false;
                    }

                    List<ControllerTreeCache.TransitionCache> transCache = null;

                    // The cached controller tree supplies the matched state's outgoing
                    // transitions; an unknown state hash leaves transCache null and the result
                    // false.
                    var state = ManagerSingleton<PlayerFactory>.Instance.DefAnimControllerCache.GetState(currentAnimStateInfo.nameHash);
                    if (state != null)
                    {
                        transCache = ManagerSingleton<PlayerFactory>.Instance.DefAnimControllerCache.GetState(currentAnimStateInfo.nameHash).Transitions;
                    }

                    if (transCache != null) 
                    {
                        var currentState = currentAnimStateInfo.normalizedTime;
                        foreach (var t in transCache)
                        {
                            var baseTag  = t.Name.Contains(kBaseTag);
                            // An exit time of -1 marks a transition that has none; otherwise a
                            // base transition counts while the state's normalized time is still
                            // below it, such as 0.4 against an exit time of 0.6.
                            if(baseTag && t.ExitTime != -1 && currentState < t.ExitTime)
                            {
                                returnValue = true;
                            }
                        }
                    }
                }
            }

            return returnValue;
        }
        #endregion
    }
}
