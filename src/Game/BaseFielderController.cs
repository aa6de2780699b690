/*
 * Per-fielder control logic shared by the fielder controllers. Each Execute call does base
 * bookkeeping while the game is in Play: the fielder claims, takes over or releases entries in the
 * model's Bases table. Every Execute call also updates the fielder's near-fence flag from its
 * feeler colliders. Focus, forced-AI and assisted-fielding flags are set from outside and cleared
 * by Reset, which also runs from the constructor. The static helpers look at the fielders flagged
 * IsCutoff and compare a direct throw with a relay through a cutoff, using AnimationData release
 * points and TimingCache flight times.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameFramework;
using System.Linq;

namespace Game
{
    public abstract class BaseFielderController : IDisposable
    {
        public BaseFielderController(Fielder fielder)
        {
            Fielder = fielder;
            // Fielder must be assigned before this call, because Reset reads
            // Fielder.CurrentTouchingBase and may clear that base's DefendingFielder in the shared
            // model.
            Reset();
        }

        /// <summary>
        /// Compared with Fielder.DistanceFromFenceWithTwoCollider, in the same units; at or below
        /// this value a colliding fielder is flagged as near the fence.
        /// </summary>
        private static readonly float kLimitDistanceFromFence = 1.5f;

        protected Fielder Fielder { get; private set; }
        protected Baseball Baseball
        {
            // Read from the model singleton on every access rather than stored, so it always
            // reflects the model's current Baseball.
            get { return ManagerSingleton<BallGameModel>.Instance.Baseball; }
        }

        public bool FielderIsFocused
        {
            get;
            private set;
        }

        /// <summary>
        /// Changed only by ForceAIToControll, and set back to false by Reset.
        /// </summary>
        public bool ForceAIControll
        {
            get;
            private set;
        }

        public bool AssistedFielding
        {
            get;
            private set;
        }

        /// <summary>
        /// Publicly settable; Reset puts it back to 0.
        /// </summary>
        public float InputSpeed
        {
            get; set;
        }

        public virtual void Dispose() { }

        public virtual void Execute(float deltaTime)
        {
            // Base ownership is only reconciled during Play, but the fence check below runs on
            // every call whatever the game state.
            if (ManagerSingleton<BallGameModel>.Instance.State == eBallGameState.Play)
            {
                UpdateBase();
            }
            // The flag is only set when the distance is within the limit and only cleared when no
            // feeler collides. While a feeler still collides beyond the limit, the previous value
            // stays: a fielder flagged at 1.2 keeps true at 2.0 until its feelers stop colliding.
            if (Fielder.IsAnyTwoFeelerColliding || Fielder.IsAnySideFeelerColliding)
            {
                if (Fielder.DistanceFromFenceWithTwoCollider <= kLimitDistanceFromFence)
                {
                    Fielder.IsNearTheFence = true;
                }
            }
            else
            {
                Fielder.IsNearTheFence = false;
            }
        }

        /// <summary>
        /// Walks every base type from ke_FirstBase up to, but not including, ke_Count, and casts
        /// each one to an int to index Bases. This relies on those enum values being contiguous and
        /// matching the Bases array order.
        /// </summary>
        protected virtual void UpdateBase()
        {
            for (eBaseType i = eBaseType.ke_FirstBase; i < eBaseType.ke_Count; ++i)
            {
                bool isBaseCovered = Fielder.GetIsTouchingBase(i);
                // The fielder is touching base i but is not yet recorded on it. It claims an empty
                // base outright, or takes one held by a different defensive position only while it
                // has the ball.
                if (isBaseCovered && Fielder.CurrentTouchingBase != i)
                {
                    Fielder otherFielder = ManagerSingleton<BallGameModel>.Instance.Bases[(int)i].DefendingFielder;
                    if (otherFielder == null)
                    {
                        ManagerSingleton<BallGameModel>.Instance.Bases[(int)i].DefendingFielder = Fielder;
                        Fielder.CurrentTouchingBase = i;
                        ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.OnFielderTouchedCoveredBase(Fielder);
                    }
                    else if (otherFielder != null && otherFielder.DefensivePosition != Fielder.DefensivePosition && Fielder.HasBall)
                    {
                        // The displaced fielder's CurrentTouchingBase is cleared so that its
                        // record no longer points at a base it no longer owns.
                        otherFielder.CurrentTouchingBase = eBaseType.ke_None;
                        ManagerSingleton<BallGameModel>.Instance.Bases[(int)i].DefendingFielder = Fielder;
                        Fielder.CurrentTouchingBase = i;
                        ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.OnFielderTouchedCoveredBase(Fielder);
                    }
                }
                else if (!isBaseCovered && Fielder.CurrentTouchingBase == i)
                {
                    ManagerSingleton<BallGameModel>.Instance.Bases[(int)i].DefendingFielder = null;
                    Fielder.CurrentTouchingBase = eBaseType.ke_None;
                    Fielder.LastTouchingBase = i;
                }
                // LastTouchingBase is forgotten as soon as any fielder, this one or another,
                // defends that base again.
                if (Fielder.LastTouchingBase != eBaseType.ke_None && Fielder.LastTouchingBase == i && ManagerSingleton<BallGameModel>.Instance.Bases[(int)i].DefendingFielder != null)
                {
                    Fielder.LastTouchingBase = eBaseType.ke_None;
                }
                if (Fielder.AssignedBase != eBaseType.ke_None)
                {
                    // && binds tighter than ||, so the assignment is dropped when the fielder
                    // reaches its assigned base, or when a non-AI fielder is standing on no base
                    // at all.
                    if (Fielder.CurrentTouchingBase == Fielder.AssignedBase || !Fielder.IsAIControlled() && Fielder.CurrentTouchingBase == eBaseType.ke_None)
                    {
                        Fielder.AssignedBase = eBaseType.ke_None;
                    }
                }
            }
        }

        public virtual void OnBallCaught(Fielder fielder)
        {
        }

        /// <summary>
        /// Turns the fielder toward the pitcher's default spot before going idle, so it faces the
        /// infield after the catch.
        /// </summary>
        public virtual void OnBallCatchEnded()
        {
            ReorientFielderToPlay();
            Fielder.SetIdle();
        }

        public virtual void OnCatchFailed()
        {
        }

        /// <summary>
        /// Frees any base this fielder holds so the Bases table keeps no stale defender.
        /// AssistedFielding, LastTouchingBase and AssignedBase are left unchanged.
        /// </summary>
        public virtual void Reset()
        {
            eBaseType baseCoveredInQuestion = Fielder.CurrentTouchingBase;
            if (baseCoveredInQuestion != eBaseType.ke_None)
            {
                ManagerSingleton<BallGameModel>.Instance.Bases[(int)baseCoveredInQuestion].DefendingFielder = null;
                Fielder.CurrentTouchingBase = eBaseType.ke_None;
            }

            FielderIsFocused = false;
            ForceAIControll = false;
            InputSpeed = 0;
        }

        public void FocusedFielderChanged(Fielder bestCatcher)
        {           
            // A null bestCatcher, or fielder switching being disallowed, leaves the focus flag as
            // it was. Otherwise the fielder is focused exactly when its DefensivePosition matches
            // the best catcher's.
            if (bestCatcher != null && ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.AllowFielderSwitching == true)
            {
                if (Fielder.DefensivePosition == bestCatcher.DefensivePosition)
                {
                    FielderIsFocused = true;     
                }
                else
                {
                    FielderIsFocused = false;
                }
            }
        }

        public void ForceUnfocusFielder()
        {
            FielderIsFocused = false;            
        }

        public void ForceAIToControll(RBIAgent agent, bool forceAI)
        {
            // The call is ignored unless the agent is this controller's Fielder, so one broadcast
            // can target a single fielder among all controllers.
            if (agent != null && (agent == Fielder))
            {
                ForceAIControll = forceAI;
            }
        }

        public void SetAssistedFielding(bool assistedFielding)
        {
            AssistedFielding = assistedFielding;
        }

        void ReorientFielderToPlay()
        {
            // The direction runs from the fielder to the pitcher's default position and is
            // normalized, so only the turn direction reaches the orientation action.
            Vector3 pitcherPosition = ManagerSingleton<BallGameModel>.Instance.GetFielderDefaultPosition(eDefensePosition.ke_Pitcher).position;
            Vector3 deltaPosition = pitcherPosition - Fielder.GetPosition();
            deltaPosition.Normalize();
            Fielder.MechanicsHandler.GetMechanicMoveToPositionAndOrientation().ProccessOrientationAction(Fielder.transform.forward, deltaPosition, 0.25f);
        }

        /// <summary>
        /// Expects the list already ordered best first. It returns the first opportunity whose
        /// outcome is not close; if every outcome is close, it returns the first overall. An empty
        /// list makes the final index throw.
        /// </summary>
        protected static OutOpportunity GetBestOutOpportunity(List<OutOpportunity> orderedOpportunities)
        {
            List<OutOpportunity> easyOuts = FilterDifficultOuts(orderedOpportunities);
            if(easyOuts.Count > 0 )
            {
                return easyOuts[0];
            }
            else
            {
                return orderedOpportunities[0];
            }
        }

        protected static List<OutOpportunity> FilterDifficultOuts(List<OutOpportunity> outOpportunities)
        {
            // FindAll returns a new list in the original order, so the ordering the caller relies
            // on is kept.
            List<OutOpportunity> list = outOpportunities.FindAll(o => !o.OutcomeIsClose);
            return list;
        }

        /// <summary>
        /// Returns true only when relaying through a cutoff is chosen over a direct throw. Then
        /// cutoffFielder is set, shortestThrowTime is the relay total and catchPosition is the
        /// cutoff leg's catch spot. A false result leaves cutoffFielder null and the direct values
        /// in the outputs.
        /// </summary>
        public static bool GetFasterToCutoff(Fielder fielder, Vector2 throwerPos, Base targetBase, eThrowType throwType, 
                                                out float shortestThrowTime, out Fielder cutoffFielder, 
                                                out Vector3 catchPosition, float directThrowTime = 0f,
                                                bool useLeadingThrowCalc = false)
        {
            // Default catch position: the target base at the fielder's throw reception height. It
            // is overwritten when a throw time is computed below.
            Vector3 catchPos = targetBase.GetPosition().WithY(fielder.FielderConstants.ThrowReceptionHeight);
            catchPosition = catchPos;

            var cutOfFielders = ManagerSingleton<BallGameModel>.Instance.FielderCollection.FindAll(f => f.IsCutoff == true);
            if (throwType == eThrowType.None)
            {
                throwType = eThrowType.OutAttempt;
            }
            var directTime = directThrowTime;
            shortestThrowTime = directThrowTime;
            Vector2 thrownFromLocation = new Vector2();
            // A fielder that has not got the ball yet but has catches planned is treated as
            // throwing from its best catch position, not from where it stands now.
            if (fielder.HasCatches && fielder.HasBall == false)
            {
                thrownFromLocation = fielder.GetBestCatchPosition().ToVector2XZ();
            }
            else
            {
                thrownFromLocation = fielder.GetXZPosition();
            }
            AnimationData.Data throwData;
            var ballPos = AnimationData.GetBallPosAtThrow(fielder, catchPos.ToVector2XZ(), out throwData, thrownFromLocation);
            bool hasLofUnsafeTravelableToCatchPos = true;
            // A zero directThrowTime means the caller supplied none. The flight time is then
            // computed, and directTime adds throwData.EventTime, the release delay from the throw
            // animation. shortestThrowTime gets only the flight time, and the early returns below
            // report that value.
            if (directThrowTime == 0)
            {
                var throwTimeToCatchPos = TimingCache.ComputeThrowTime(fielder, ballPos.ToVector2XZ(), catchPos.ToVector2XZ(), out catchPosition, out hasLofUnsafeTravelableToCatchPos);
                shortestThrowTime = throwTimeToCatchPos;
                directTime = throwTimeToCatchPos + throwData.EventTime;
            }
            var validCutoffs = cutOfFielders != null && cutOfFielders.Count > 0;
            // No relay is considered for a fielder currently in the infield, for a position
            // ordered before ke_LeftField in eDefensePosition, or when no fielder is flagged as a
            // cutoff.
            if (fielder.IsCurrentlyInInfield() || fielder.DefensivePosition < eDefensePosition.ke_LeftField || !validCutoffs)
            {
                cutoffFielder = null;
                return false;
            }

            Vector3 cutoffCatchPosition;
            float throwTime;
            cutoffFielder = GetBestCutoff(fielder, throwerPos, targetBase, out throwTime, out cutoffCatchPosition, useLeadingThrowCalc);
            if (cutoffFielder == null)
            {
                return false;
            }
            // The direct throw wins only if it is strictly faster and its travel flag is true.
            // Direct 2.1 against relay 2.4 gives a direct throw and false. Direct 2.5 against 2.4,
            // or a false flag, keeps the relay.
            if (directTime < throwTime && hasLofUnsafeTravelableToCatchPos)
            {
                shortestThrowTime = directTime;
                cutoffFielder = null;
            }
            else
            {
                shortestThrowTime = throwTime;
                catchPosition = cutoffCatchPosition;
            }
            return (cutoffFielder != null);
        }

        /// <summary>
        /// Chooses the cutoff for a relay toward targetBase and outputs that relay's total time and
        /// catch spot. When there are no candidates, it returns null with a zero time and a default
        /// position.
        /// </summary>
        public static Fielder GetBestCutoff(Fielder thrower, Vector2 throwerPos, Base targetBase, out float totalThrowTime, out Vector3 catchPosition, bool useLeadingThrowCalc = false)
        {
            Vector3 catchPos = targetBase.GetPosition().WithY(thrower.FielderConstants.ThrowReceptionHeight);
            var cutOfFielders = ManagerSingleton<BallGameModel>.Instance.FielderCollection.FindAll(f => f.IsCutoff == true);
            for (int i = 0; i < cutOfFielders.Count; ++i)
            {
                // Drops cutoffs farther from the thrower than the target base is, using squared
                // lengths so no square root is needed. Thrower (0,0), base (30,0): a cutoff at
                // (20,10) gives 500 ≤ 900 and stays; one at (35,0) gives 1225 and is removed.
                if ((cutOfFielders[i].GetXZPosition() - throwerPos).sqrMagnitude > (throwerPos - catchPos.ToVector2XZ()).sqrMagnitude)
                {
                    cutOfFielders.RemoveAt(i);
                    // Stepping the index back after RemoveAt keeps the element that shifted into
                    // slot i from being skipped.
                    --i;
                }
            }
            if (cutOfFielders.Count > 0)
            {
                // A single remaining candidate is used whatever its relay time.
                if (cutOfFielders.Count == 1)
                {
                    totalThrowTime = GetThrowToCutoffThenToBaseTime(thrower, cutOfFielders[0], throwerPos, targetBase, out catchPosition, useLeadingThrowCalc);
                    return cutOfFielders[0];
                }
                else
                {
                    for (int i = 0; i < cutOfFielders.Count; ++i)
                    {
                        // A cutoff whose cutoff data names this target base is taken first,
                        // without comparing times.
                        if (cutOfFielders[i].FielderBT.GetCutoffData().BaseToCutoff == targetBase.BaseType)
                        {
                            totalThrowTime = GetThrowToCutoffThenToBaseTime(thrower, cutOfFielders[i], throwerPos, targetBase, out catchPosition, useLeadingThrowCalc);
                            return cutOfFielders[i];
                        }
                    }
                    // Otherwise the candidate with the smallest relay time wins, and ties keep the
                    // earlier one. catchPosition starts from candidate 0 and is replaced only when
                    // a faster candidate is found.
                    totalThrowTime = GetThrowToCutoffThenToBaseTime(thrower, cutOfFielders[0], throwerPos, targetBase, out catchPosition, useLeadingThrowCalc);
                    int cutoffFielderIndex = 0;
                    for (int j = 1; j < cutOfFielders.Count; ++j)
                    {
                        Vector3 tempCatchPosition;
                        float totalTimeTemp = GetThrowToCutoffThenToBaseTime(thrower, cutOfFielders[j], throwerPos, targetBase, out tempCatchPosition, useLeadingThrowCalc);
                        if (totalTimeTemp < totalThrowTime)
                        {
                            totalThrowTime = totalTimeTemp;
                            catchPosition = tempCatchPosition;
                            cutoffFielderIndex = j;
                        }
                    }
                    return cutOfFielders[cutoffFielderIndex];
                }
            }
            totalThrowTime = 0;
            catchPosition = default(Vector3);
            return null;
        }

        /// <summary>
        /// Estimates the time for a throw to the cutoff plus the cutoff's throw on to the base.
        /// catchPosition receives the catch spot from the second leg.
        /// </summary>
        public static float GetThrowToCutoffThenToBaseTime(Fielder fielder, Fielder cutoffFielder, Vector2 throwerPos, Base targetBase, out Vector3 catchPosition, bool useLeadingThrowCalc = false)
        {
            Vector3 catchPos = targetBase.GetPosition().WithY(fielder.FielderConstants.ThrowReceptionHeight);

            float newCatchTime = 0.0f;
            bool hasLeadingResult = false;
            AnimationData.Data catchData;

            Vector2 xzPos = cutoffFielder.GetXZPosition() - throwerPos;
            Vector2 basePos = targetBase.GetXZPosition() - throwerPos;
            // The cutoff's offset from the thrower goes through Vector2Ext.Project with the base's
            // offset; adding throwerPos back puts the result in field coordinates like throwerPos.
            Vector2 projectedVector = Vector2Ext.Project(xzPos, basePos);
            Vector2 relativeProjectVector = (projectedVector + throwerPos);

            Fielder relayer = cutoffFielder;
            var targetLocation = relativeProjectVector;
            if (useLeadingThrowCalc)
            {
                // The leading-throw computation may rewrite relayer and targetLocation by ref.
                // When it succeeds, its catch time and target replace the first-leg estimate
                // below.
                hasLeadingResult = ComputeThrowDataAction.ComputeLeadingThrow(fielder, ref relayer,
                ref targetLocation, targetBase, out newCatchTime, out catchData, useLeadingThrowCalc);
            }

            Vector3 interceptionFielderPos = relativeProjectVector.ToVector3XZ().WithY(fielder.FielderConstants.ThrowReceptionHeight);

            AnimationData.Data throwData;
            Vector3 fieldBallPosAtInter = AnimationData.GetBallPosAtThrow(fielder, interceptionFielderPos.ToVector2XZ(), out throwData, null);

            bool hasLofUnsafeTravelableToCatchPos;
            Vector3 interceptToCutoffCatchPos;
            float interceptToCutoffTime;
            // The first-leg time has three sources: a successful leading result, the projected
            // point when a leading throw was requested but failed, or the cutoff's actual position
            // when none was requested.
            if (hasLeadingResult)
            {
                interceptToCutoffTime = newCatchTime;
                interceptToCutoffCatchPos = targetLocation.ToVector3XZ();
            }
            else if(useLeadingThrowCalc)
            {
                interceptToCutoffTime = TimingCache.ComputeThrowTime(fielder, fieldBallPosAtInter.ToVector2XZ(), relativeProjectVector, out interceptToCutoffCatchPos, out hasLofUnsafeTravelableToCatchPos);
            }
            else
            {
                interceptToCutoffTime = TimingCache.ComputeThrowTime(fielder, fieldBallPosAtInter.ToVector2XZ(), cutoffFielder.GetXZPosition(), out interceptToCutoffCatchPos, out hasLofUnsafeTravelableToCatchPos);
            }
            bool hasLofUnsafeTravelable;
            Vector3 catchPos5;
            AnimationData.Data catchData5;
            // The second leg starts from where the cutoff receives the ball and aims at the base's
            // catch spot at reception height.
            Vector3 cutoffBallPosAtThrow = AnimationData.GetBallPosAtThrow(cutoffFielder, catchPos.ToVector2XZ(), out catchData5, interceptToCutoffCatchPos.ToVector2XZ());
            float cutoffToHomeThrowTime = TimingCache.ComputeThrowTime(cutoffFielder, cutoffBallPosAtThrow.ToVector2XZ(), catchPos.ToVector2XZ(), out catchPos5, out hasLofUnsafeTravelable);

            // The total is the second-leg flight, the first-leg time, a fixed relay allowance from
            // FielderConstants and the thrower's release EventTime. For example, 1.2 + 0.9 + 0.3 +
            // 0.4 gives 2.8. The cutoff's own release delay, held in catchData5, is not added.
            float totalTime = cutoffToHomeThrowTime + interceptToCutoffTime+ ManagerSingleton<BallGameModel>.Instance.FielderConstants.ThrowToCutoffTimeAddedValue;
            totalTime += throwData.EventTime;
            catchPosition = catchPos5;
            
            return totalTime;
        }

        /// <summary>
        /// With several cutoffs, the first active runner's target base decides: its veer target if
        /// it is veering, otherwise its next base.
        /// </summary>
        public static Fielder GetMostAdvancedCutoffForRunner()
        {
            List<Fielder> cutoffs = ManagerSingleton<BallGameModel>.Instance.FielderCollection.FindAll(x => x.IsCutoff == true);
            
            if (cutoffs.Count > 0)
            {
                if (cutoffs.Count == 1)
                {
                    return cutoffs[0];
                }
                else
                {
                    // The runner used is simply the first in ActiveRunners order.
                    List<Runner> primaryRunners = ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners.ToList();

                    if (primaryRunners.Count > 0)
                    {
                        Runner primaryRunner = primaryRunners.First();
                        eBaseType runnerBaseTarget = primaryRunner.NextBase.BaseType;
                        if (primaryRunner.IsVeering == true)
                        {
                            runnerBaseTarget = primaryRunner.VeerTargetBase.BaseType;
                        }

                        bool hasNextBase = false;
                        int fielderWithNextBaseIndex = 0;
                        for (int i = 0; i < cutoffs.Count; ++i)
                        {
                            eBaseType cutOfFielderBase = cutoffs[i].FielderBT.GetCutoffData().BaseToCutoff;
                            // An exact base match returns at once. Otherwise the first cutoff
                            // whose base is one enum value after the runner's target is remembered
                            // as a fallback.
                            if (runnerBaseTarget == cutOfFielderBase)
                            {
                                return cutoffs[i];
                            }
                            else if (hasNextBase == false && (cutOfFielderBase - runnerBaseTarget) == 1)
                            {
                                hasNextBase = true;
                                fielderWithNextBaseIndex = i;
                            }
                        }
                        if (hasNextBase == true)
                        {
                            return cutoffs[fielderWithNextBaseIndex];
                        }
                        // With neither an exact nor a next-base match, the choice falls back to
                        // the highest assigned base overall.
                        return GetMostAdvancedCutoff();
                    }
                    else
                    {
                        // No active runners: the first cutoff found is used.
                        return cutoffs[0];
                    }
                }
            }
            return null;
        }

        public static Fielder GetMostAdvancedCutoff()
        {
            List<Fielder> cutoffs = ManagerSingleton<BallGameModel>.Instance.FielderCollection.FindAll(x => x.IsCutoff == true);
            if (cutoffs.Count > 0)
            {
                if (cutoffs.Count == 1)
                {
                    return cutoffs[0];
                }
                else
                {
                    int mostAdvancedCutoffIndex = 0;
                    for (int j = 1; j < cutoffs.Count; ++j)
                    {
                        eBaseType cutOfFielderBase = cutoffs[j].FielderBT.GetCutoffData().BaseToCutoff;
                        // The highest BaseToCutoff enum value counts as most advanced; with equal
                        // values the earlier cutoff is kept.
                        if (cutOfFielderBase > cutoffs[mostAdvancedCutoffIndex].FielderBT.GetCutoffData().BaseToCutoff)
                        {
                            mostAdvancedCutoffIndex = j;
                        }
                    }
                    return cutoffs[mostAdvancedCutoffIndex];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the cutoff at the smallest straight-line XZ distance from throwerPos, or null
        /// when none is flagged. Ties keep the earlier fielder, since the comparison is strict.
        /// </summary>
        public static Fielder GetClosestCutoffToFielder(Vector2 throwerPos)
        {
            List<Fielder> cutOffFielders = ManagerSingleton<BallGameModel>.Instance.FielderCollection.FindAll(x => x.IsCutoff == true);
           
            int fielderIndex = -1;
           
            if (cutOffFielders.Count == 0)
            {
                return null;
            }
            else if (cutOffFielders.Count == 1)
            {
                fielderIndex = 0;
            }
            else if (cutOffFielders.Count > 1)
            {
                float dist0 = float.PositiveInfinity;
                float dist1 = 0;
                for (int i = 0; i < cutOffFielders.Count; ++i)
                {
                    dist1 = throwerPos.DistanceTo(cutOffFielders[i].GetXZPosition());                    
                    if (dist1 < dist0)
                    {
                        fielderIndex = i;
                        dist0 = dist1;
                    }
                }
            }
           
            return cutOffFielders[fielderIndex];
        }

        /// <summary>
        /// Scores each candidate by an estimated time: thrower-to-cutoff distance over the
        /// thrower's throw speed, plus, with relay timing, the cutoff-to-throwLocation distance
        /// over the cutoff's speed. Distances 30 and 20 at speed 25 score 1.2 + 0.8 = 2.0. The
        /// lowest score wins; an empty list gives null.
        /// </summary>
        public static Fielder GetClosestCutoffFielder(List<Fielder> cutoffFielders, Fielder thrower, Vector2 throwLocation, eThrowType throwType, bool useRelayTiming)
        {
            int index = -1;
            float totalDist = float.PositiveInfinity;
            float distanceToThrowLocation = 0;
            float distanceToThrowLocation2 = 0;
            float throwTime1 = 0;
            float throwTime2 = 0;
            for (int i = 0; i < cutoffFielders.Count; ++i)
            {
                distanceToThrowLocation = cutoffFielders[i].GetXZPosition().DistanceTo(thrower.GetXZPosition());
                distanceToThrowLocation2 = cutoffFielders[i].GetXZPosition().DistanceTo(throwLocation);

                float fielderThrowSpeed = thrower.GetCurrentThrowSpeed(throwType);
                // A throw speed of zero or less would divide badly, so the raw distance is used as
                // the score term instead.
                if (fielderThrowSpeed > 0)
                {
                    throwTime1 = distanceToThrowLocation / fielderThrowSpeed;
                }
                else
                {
                    throwTime1 = distanceToThrowLocation;
                }

                // Without relay timing, throwTime2 stays at its initial 0, so only the first leg
                // counts.
                if (useRelayTiming == true)
                {
                    fielderThrowSpeed = cutoffFielders[i].GetCurrentThrowSpeed(throwType);
                    if (fielderThrowSpeed > 0)
                    {
                        throwTime2 = distanceToThrowLocation2 / fielderThrowSpeed;
                    }
                    else
                    {
                        throwTime2 = distanceToThrowLocation2;
                    }
                }
                var totalDist2 = throwTime1 + throwTime2; // combo throw time sim
                if (totalDist2 < totalDist)
                {
                    totalDist = totalDist2;
                    index = i;
                }
            }
            if (index >= 0)
            {
                return cutoffFielders[index];
            }
            return null;
        }
    }
}
