/*
 * Drives an AI batter during a pitch: each Update shifts the batter sideways so a computed bat
 * sweet spot lines up with the ball's path, and once the pitch is close enough it makes a single
 * swing-or-take choice. Reset rolls the per-pitch randomness (a lateral position offset, the swing
 * lead time and a random batting input) and clears the decision, so it has to run before each
 * pitch. Swing odds come from where the projected pitch crosses a line through the strike zone,
 * blending player stats with difficulty factors. Tuning values are read live from the game model
 * singletons, and diagnostic values are written into the shared debug AiBatterInfo as they are
 * computed.
 */
using System;
using UnityEngine;
using GameFramework;
using Game.debug;

namespace Game
{
    public class BatterStrategy : IDisposable
    {
        /// <summary>
        /// Bat rotation rate in radians per second, set once in Init; GetSwingTime divides by it.
        /// </summary>
        private float        _angularVelocity;
        /// <summary>
        /// Horizontal point the batter tries to put on the ball's path; recomputed at the start of
        /// every Update.
        /// </summary>
        private Vector2      _sweetSpot;
        private Vector2      _pitchingRubberCenter;
        private Vector2      _homeplateCenter;
        /// <summary>
        /// Seconds from swing start to contact, rolled in Reset; Update subtracts it so the
        /// decision fires that much earlier.
        /// </summary>
        private float        _swingTime;

        public BatterStrategy( Runner batter ) { Init( batter ); }

        /// <summary>
        /// None means no choice has been made for the current pitch; Update only decides while it
        /// is None, and Reset puts it back.
        /// </summary>
        public enum eSwingDecision
        {
            None,
            Swing,
            Bunt,
            LetPass
        }

        public enum VerticalMovementType
        {
            NoMovement  = 0,
            Downward    = 1,
            Upward      = 2,
            Count       = 3      // Number of Movement Types we have
        }

        public eSwingDecision SwingDecision { get; private set; }
        /// <summary>
        /// Per-frame sideways step in XZ, capped by the batter's lateral speed; once the ball is
        /// too close to move, Update stops assigning it and it keeps its last value.
        /// </summary>
        public Vector3        BatterDisplacement { get; private set; }
        /// <summary>
        /// Set in Reset: x is -1, 0 or 1 and y is 0.
        /// </summary>
        public Vector2        BattingInput { get; private set; }

        private HitConstants  _hitConstants { get { return ManagerSingleton<HitQualityCalculator>.Instance.HitConstants; } }

        private void Init( Runner batter )
        {
            // Batter has to be set first because the properties read it, and AiBatterInfo has to
            // be replaced before Reset writes PositionOffset into it.
            Batter = batter;
            AiBatterInfo = new AiBatterInfo();
            // Example: a 90 degree coverage angle over a 0.1 to 0.4 second animation window gives
            // 1.571 / 0.3, about 5.24 rad/s.
            _angularVelocity = ManagerSingleton<BallGameModel>.Instance.SwingContext.SwingCoverageAngle * (float)Mathf.Deg2Rad / ( ManagerSingleton<BallGameModel>.Instance.SwingContext.SwingAnimEndDelay - ManagerSingleton<BallGameModel>.Instance.SwingContext.SwingAnimStartDelay );
            UpdateSweetSpot( BatterStrategy.eSwingDecision.None );
            Reset();
            AiBatterInfo.ZSwingPercent = StrikeZoneSwingProbability;
            AiBatterInfo.OSwingPercent = OutsideStrikeZoneSwingProbability;
            AiBatterInfo.AverageVerticalLaunchAngle = AIBatterConstants.VerticalMovementAverageAngle;

            // Rubber and plate are flattened to XZ so Update can measure pitch progress as a
            // ground distance.
            _pitchingRubberCenter = ManagerSingleton<BallGameModel>.Instance.GetFielderDefaultPosition( eDefensePosition.ke_Pitcher ).position.ToVector2XZ();
            _homeplateCenter      = SimMathConstants.HomePlatePosition.ToVector2XZ();
        }

        /// <summary>
        /// Backed by the debug singleton's batting info, so assigning here replaces the record
        /// every other reader sees; Dispose sets it to null.
        /// </summary>
        private AiBatterInfo AiBatterInfo
        {
            get { return Singleton<Game.debug.DebugInfo>.Instance.BattingInfo.AiBatterInfo; }
            set { Singleton<Game.debug.DebugInfo>.Instance.BattingInfo.AiBatterInfo = value; }
        }

        public void Dispose()
        {
            AiBatterInfo = null;
            Batter       = null;
        }

        public void Update( float deltaTime )
        {
            Baseball baseball = ManagerSingleton<BallGameModel>.Instance.Baseball;
            UpdateSweetSpot( SwingDecision );

            // Time until the swing has to start, e.g. 0.30 s until the ball reaches the sweet spot
            // minus a 0.15 s swing time leaves 0.15 s.
            float timeToImpact  = GetTimeToImpact(Batter.GetXZPosition(), _sweetSpot, baseball) - _swingTime;     // switch to time until contact.
            float totalTimeToImpact = GetTimeToImpact(Batter.GetXZPosition(), _sweetSpot, baseball);

            // Lateral adjustment stops once the ball is less than SwingMovementDelay seconds away,
            // so the batter is set before swinging.
            if ((totalTimeToImpact >= ManagerSingleton<BallGameModel>.Instance.SwingContext.SwingMovementDelay))
            {
                BatterDisplacement = GetBatterLateralDisplacement(baseball, deltaTime).ToVector3XZ();
            }

            // The decision is made at most once per pitch; after it is set, only the sweet spot
            // and displacement keep updating.
            if (ManagerSingleton<BallGameModel>.Instance.WasBallPitched && SwingDecision == eSwingDecision.None)
            {
                // Forced batting practice sets the choice at once without waiting for timing; the
                // cast maps by integer value, so the practice enum's values have to line up with
                // eSwingDecision.
                if ( ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPractice && ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticeForceHitVelocity )
                {
                    SwingDecision = (BatterStrategy.eSwingDecision)ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticeAISwingState;
                }
                else
                {
                    float totalHitZoneDistance = _pitchingRubberCenter.DistanceTo(_homeplateCenter);
                    float distanceToBall       = _pitchingRubberCenter.DistanceTo(baseball.GetXZPosition());

                    // Fraction of the rubber-to-plate distance the ball has covered, e.g. 14 m of
                    // 18.44 m gives about 0.76.
                    float percentOfHitZone     = distanceToBall / totalHitZoneDistance;

                    // Decide only when the swing must start now and the ball is far enough along;
                    // until then SwingDecision stays None and the check repeats next frame.
                    if (timeToImpact <= 0 && percentOfHitZone >= _hitConstants.SwingConstants.SwingWaitMinDistance)
                    {
                        if (ManagerSingleton<BallGameModel>.Instance.BatterNoSwing)
                        {
                            SwingDecision = eSwingDecision.LetPass;
                        }
                        else if (ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPractice && ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticeAISwingState != eBattingPracticeAISwingDecision.AiDecision)
                        {
                            SwingDecision = (BatterStrategy.eSwingDecision)ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticeAISwingState;
                        }
                        else
                        {
                            SwingDecision = GetSwingDecision(baseball);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// During an actual swing the spot lies on the current bat segment at
        /// DistanceQualityMiddlePositionRatio of its length; otherwise it is projected from the
        /// batter's position toward the bat side.
        /// </summary>
        private void UpdateSweetSpot( BatterStrategy.eSwingDecision swingDecision )
        {
            if (swingDecision == BatterStrategy.eSwingDecision.Swing && Batter.SwingInfo != null && Batter.SwingInfo.IsSwinging)
            {
                Vector2 swingDirection = Batter.SwingInfo.CurrentBatSegEnd - Batter.SwingInfo.CurrentBatSegBegin;
                _sweetSpot = Batter.SwingInfo.CurrentBatSegBegin + (swingDirection.normalized * (swingDirection.magnitude * _hitConstants.SwingConstants.DistanceQualityMiddlePositionRatio));
            }
            else
            {
                Vector2 currentPosition = Batter.transform.position.ToVector2XZ();
                // The transform's right axis is the bat side for a right-handed batter and is
                // negated for a left-handed stance.
                Vector2 batToRightVector = ( Batter.BattingRighHanded ) ? Batter.transform.right.ToVector2XZ().normalized : -Batter.transform.right.ToVector2XZ().normalized;
                // Distance from the body is handle length plus the given fraction of the bat, e.g.
                // 0.1 + 0.8 * 0.5 = 0.5 m.
                _sweetSpot = currentPosition + batToRightVector * ( ManagerSingleton<BallGameModel>.Instance.BatConstants.BatLength * _hitConstants.SwingConstants.DistanceQualityMiddlePositionRatio + ManagerSingleton<BallGameModel>.Instance.BatConstants.BatHandleLength);
            }
        }

        /// <summary>
        /// Rolls the per-pitch randomness and clears the decision; it writes PositionOffset, so
        /// AiBatterInfo has to be set before the call.
        /// </summary>
        public void Reset()
        {
            // Uniform offset within one standard deviation; GetBatterLateralDisplacement adds it
            // to the aim so the batter stands slightly off the ideal spot.
            float positionOffset     = UnityEngine.Random.Range(-PositionStandardDeviation, PositionStandardDeviation);

            float maxOffset          = 2 * PositionStandardDeviation;
            positionOffset           = Mathf.Clamp(positionOffset, -maxOffset, maxOffset);
            // With AI modifications off, swing time is the fixed half-window from GetSwingTime;
            // otherwise a dice roll (Unity's integer Random.Range excludes the maximum) and the
            // Contact stat pick a timing band.
            if( ManagerSingleton<BallGameModel>.Instance.SwingContext.DisableAiModifications )
            {
                _swingTime = GetSwingTime( BatConstants.SwingType.Swing );
            }
            else
            {
                int diceRoll   = UnityEngine.Random.Range( ManagerSingleton<BallGameModel>.Instance.SwingContext.MinimumDiceRoll, ManagerSingleton<BallGameModel>.Instance.SwingContext.MaximumDiceRoll );
                _swingTime = ManagerSingleton<BallGameModel>.Instance.SwingContext.GetTimingFromBandSize( diceRoll, Batter.PlayerData.BattingStats.GetStat( eStats.Contact, true ) );
            }

            BatterDisplacement = Vector3.zero;
            SwingDecision      = eSwingDecision.None;

            float batterInputRandFloat = ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextGlobalFloat();
            // Maps the roll to -1 at or below 0.6, 0 up to 0.7 and 1 above, e.g. 0.65 gives 0.
            batterInputRandFloat = (batterInputRandFloat <= 0.6f) ? -1.0f : (batterInputRandFloat <= 0.7f) ? 0.0f : 1.0f;
            BattingInput = new Vector2( batterInputRandFloat, 0.0f );
            AiBatterInfo.PositionOffset = positionOffset;
        }

        /// <summary>
        /// Returns LetPass when the projected path misses the hit zone segment, and in that case
        /// leaves AiBatterInfo.SwingPercent unchanged.
        /// </summary>
        private eSwingDecision GetSwingDecision(Baseball baseball)
        {
            Vector2 ballXZ         = baseball.GetPosition().ToVector2XZ();
            var velVerticalShape   = baseball.LateralSpeed * baseball.PitchRight;
            // End point 100 seconds along pitch velocity plus the lateral break, giving a long
            // segment for the intersection test.
            Vector2 ballEnd        = ((baseball.PitchVelocity + velVerticalShape) * 100f + baseball.transform.position).ToVector2XZ();
            BatterStrategy.eSwingDecision final = BatterStrategy.eSwingDecision.LetPass;


            Vector2 intersectionPoint;
            float TimeForSelf, TimeForBall;
            // The hit zone is the segment through the strike zone centre along its right axis,
            // reaching OutOfRangeSwingDistance to each side.
            if (VectorTools.LinesIntersect(ballXZ, ballEnd - ballXZ, HitZoneStart, HitZoneEnd - HitZoneStart, out intersectionPoint, out TimeForSelf, out TimeForBall))
            {
                // Only the sideways offset of the crossing from the zone centre matters, so the
                // difference is projected onto the zone's right axis.
                Vector2 distanceVector      = (intersectionPoint - StrikeZonePosition).Project(StrikeZoneRight);
                float distance              = distanceVector.magnitude;

                float swingProbability      = GetSwingProbability(distance);
                float randomValue           = ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextGlobalFloat();

                // Swings when the roll is at or below the probability, e.g. 0.42 against 0.45.
                if (randomValue <= swingProbability)
                {
                    final = eSwingDecision.Swing;
                }

                AiBatterInfo.SwingPercent   = swingProbability;
            }

            return final;
        }

        /// <summary>
        /// Piecewise linear in the offset: modZProb at the centre falling to zProb at
        /// ZSwingDistance, then to the outside rate at OSwingDistance, then to 0 at
        /// OutOfRangeSwingDistance and beyond. With Z 0.25 m, O 0.5 m, zProb 0.6 and outside 0.3,
        /// an offset of 0.375 m gives 0.5 * 0.3 + 0.3 = 0.45.
        /// </summary>
        private float GetSwingProbability(float distance)
        {
            // Reading these properties also writes the difficulty-scaled percentages into
            // AiBatterInfo.
            float swingProbability      = OutsideStrikeZoneSwingProbability;
            float zProb                 = StrikeZoneSwingProbability;
            var batEntry                = Batter.LineupEntry as LineupCard.BatterEntry;

            float batterZProb           = batEntry.PlayerData.BattingStats.StrikeZoneSwingProbability;
            float returnSwing           = 0.0f;
            if (distance <= ZSwingDistance) //Still Within the Strike Zone
            {
                AiBatterInfo.StrikeZone = "ZSwing";

                float modFactor        = ManagerSingleton<BallGameModel>.Instance.AIBatterConstants.ZProbabilityFactor;
                float modZProb         = batterZProb * modFactor;

                // Blends from the batter's raw strike-zone rate times ZProbabilityFactor at the
                // centre to the difficulty-scaled rate at the zone edge.
                returnSwing             = (1 - distance / ZSwingDistance) * (modZProb - zProb) + zProb;
            }
            else if (distance <= OSwingDistance)
            {
                AiBatterInfo.StrikeZone = "OSwing";

                float realDist         = distance - ZSwingDistance;
                returnSwing             = (1 - realDist / (OSwingDistance - ZSwingDistance)) * (zProb - swingProbability) + swingProbability;
            }
            else if (distance < OutOfRangeSwingDistance)
            {
                AiBatterInfo.StrikeZone = "Out Of Range";

                float realDist         = distance - OSwingDistance;
                // An offset exactly at OutOfRangeSwingDistance skips this branch and returns 0,
                // the same value this ramp reaches at its end.
                returnSwing             = (1 - realDist / (OutOfRangeSwingDistance - OSwingDistance)) * (swingProbability);
            }
            else
            {
                returnSwing             = 0.0f;
            }

            return returnSwing;
        }

        private Vector2 GetBatterLateralDisplacement(Baseball baseball, float deltaTime)
        {
            // No step is returned once the ball is behind the batter's facing.
            bool isFacingForward = Vector2.Dot(Batter.transform.forward.ToVector2XZ(), baseball.transform.position.ToVector2XZ() - Batter.transform.position.ToVector2XZ()) > 0;

            if (isFacingForward)
            {
                Vector2 ballPosition = baseball.GetXZPosition();
                Vector2 distanceToSweetSpot = ballPosition - _sweetSpot;

                Vector2 batToRightVector = ( Batter.BattingRighHanded ) ? Batter.transform.right.ToVector2XZ().normalized : -Batter.transform.right.ToVector2XZ().normalized;
                float angleBetween = Vector2.Angle(batToRightVector, distanceToSweetSpot);
                // Cosine times length is the signed projection onto the bat side, negative when
                // the ball is nearer the body than the sweet spot.
                float distanceX = Mathf.Cos(angleBetween * Mathf.Deg2Rad) * distanceToSweetSpot.magnitude;

                float movementMagnitude = distanceX + AiBatterInfo.PositionOffset;

                Vector2 movement = movementMagnitude * batToRightVector;

                // Caps the step at speed times deltaTime, e.g. 1 m/s over 0.02 s allows 0.02 m
                // this frame.
                if (Mathf.Abs(movement.magnitude) > Batter.BatterLateralMovementSpeed * deltaTime)
                {
                    movement = Batter.BatterLateralMovementSpeed * deltaTime * movement.normalized;
                }

                return movement;
            }

            return new Vector2(0, 0);
        }

        /// <summary>
        /// Intersects the ball's horizontal path along pitch velocity with the line from the batter
        /// toward the impact point, then divides the ball's distance to that crossing by pitch
        /// speed, e.g. 9 m at 40 m/s is 0.225 s.
        /// </summary>
        private static float GetTimeToImpact(Vector2 batterPosition, Vector2 impactPosition, Baseball baseball)
        {
            Vector2 intersectionPoint;
            Vector2 distanceDirection   = (impactPosition - batterPosition).normalized;

            VectorTools.LineIntersectionPoint( baseball.GetXZPosition(), baseball.GetXZPosition() + baseball.PitchVelocity.ToVector2XZ().normalized * 100, batterPosition, distanceDirection * 100, out intersectionPoint);

            float distanceToBall        = (intersectionPoint - baseball.GetXZPosition()).magnitude;

            float timeToImpact          = distanceToBall / baseball.PitchData.Speed;

            return timeToImpact;
        }

        /// <summary>
        /// Half the coverage angle at the Init angular velocity equals half the swing animation
        /// window, e.g. 0.15 s for a 0.1 to 0.4 s window; bunts use a fixed delay instead.
        /// </summary>
        private float GetSwingTime( BatConstants.SwingType swingType )
        {
            float returnVal = 0;
            if( swingType == BatConstants.SwingType.Bunt )
            {
                return ManagerSingleton<BallGameModel>.Instance.AIBatterConstants.BuntAnimationTimeDelay;
            }
            returnVal = ( ManagerSingleton<BallGameModel>.Instance.SwingContext.SwingCoverageAngle / 2.0f ) * ( float ) Mathf.Deg2Rad / _angularVelocity;
            return returnVal;
        }

        #region properties
        /// <summary>
        /// Half-length vector of the hit zone; HitZoneStart and HitZoneEnd sit at plus and minus it
        /// around the strike zone centre.
        /// </summary>
        private Vector2 RelativeHitZoneStart                    { get { return StrikeZoneRight * OutOfRangeSwingDistance; } }
        /// <summary>
        /// The AI distance constants are in inches and converted to meters here.
        /// </summary>
        private float ZSwingDistance                            { get { return ManagerSingleton<BallGameModel>.Instance.AIBatterConstants.ZSwingDistance * ConversionUtils.kInchToMeter; } }
        private float OSwingDistance                            { get { return ManagerSingleton<BallGameModel>.Instance.AIBatterConstants.OSwingDistance * ConversionUtils.kInchToMeter; } }
        private float StrikeZoneSwingProbability
        {
            get
            {
                var batEntry            = Batter.LineupEntry as LineupCard.BatterEntry;
                float zSwingPercent     = batEntry.PlayerData.BattingStats.StrikeZoneSwingProbability;
                zSwingPercent           *= ManagerSingleton<BallGameModel>.Instance.GetAiDifficultyValue( eDifficultyConstantType.eGlobalAiZSwingFactor );
                AiBatterInfo.ZSwingPercent = zSwingPercent;
                return zSwingPercent;
            }
        }
        private float OutsideStrikeZoneSwingProbability
        {
            get
            {
                var batEntry            = Batter.LineupEntry as LineupCard.BatterEntry;
                float oSwingPercent     = batEntry.PlayerData.BattingStats.OutsideStrikeZoneSwingProbability;
                oSwingPercent           *= ManagerSingleton<BallGameModel>.Instance.GetAiDifficultyValue( eDifficultyConstantType.eGlobalAiOSwingFactor );
                AiBatterInfo.OSwingPercent  = oSwingPercent;
                return oSwingPercent;
            }
        }
        private float OutOfRangeSwingDistance                   { get { return ManagerSingleton<BallGameModel>.Instance.AIBatterConstants.OutOfRangeSwingDistance * ConversionUtils.kInchToMeter; } }
        private Vector2 StrikeZonePosition                      { get { return ManagerSingleton<BallGameModel>.Instance.StrikeZoneCollider.transform.position.ToVector2XZ(); } }
        private Vector2 StrikeZoneRight                         { get { return ManagerSingleton<BallGameModel>.Instance.StrikeZoneCollider.transform.right.ToVector2XZ(); } }
        private Vector2 HitZoneStart                            { get { return RelativeHitZoneStart + StrikeZonePosition; } }
        private Vector2 HitZoneEnd                              { get { return (RelativeHitZoneStart * (-1)) + StrikeZonePosition; } }
        /// <summary>
        /// Scales with 100 / Contact - 1, so Contact 50 gives factor 1, Contact 25 gives 3 and
        /// Contact 100 gives 0, meaning no offset.
        /// </summary>
        private float PositionStandardDeviation                 { get { return ((100f / Batter.PlayerData.BattingStats.GetStat(eStats.Contact, true)) - 1) * AIBatterConstants.ContactSkillStandardDeviation * ManagerSingleton<BallGameModel>.Instance.GetAiDifficultyValue( eDifficultyConstantType.ePositioningOffsetStandardDeviation ) * ConversionUtils.kInchToMeter; } }
        private float TimingStandardDeviation                   { get { return 1f / Batter.PlayerData.BattingStats.GetStat(eStats.Contact, true) * AIBatterConstants.TimingStandardDeviation * ManagerSingleton<BallGameModel>.Instance.GetAiDifficultyValue( eDifficultyConstantType.eSwingTimingOffsetStandardDeviation ); } }
        private Runner Batter                                   { get; set; }
        private LineupCard.BatterEntry BatterEntry              { get { return Batter.LineupEntry as LineupCard.BatterEntry; } }
        private AIBatterConstants AIBatterConstants             { get { return ManagerSingleton<BallGameModel>.Instance.AIBatterConstants; } }
        #endregion
    }
}
