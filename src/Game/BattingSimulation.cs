/*
 * Decides, frame by frame, whether a swing or bunt meets a pitched ball by treating the bat and
 * the ball's recent travel as 2D segments in the XZ plane, and on contact launches the ball with a
 * computed quality, hit type, velocity, spin offset and start point. InitializeSwing records the
 * swing start time, angular speed and starting bat direction. UpdateSwingTime (swings) or
 * SetBuntAiming (bunts) moves the bat segment on and keeps the one before it, so the sweep between
 * them can be tested. UpdateSimulation checks the ball segment against both bat segments and then
 * stores the ball's position for the next frame. When batting practice is on, GameSetup's practice
 * values can replace each computed value; otherwise the computed values are written into them.
 */
using System;
using UnityEngine;
using GameFramework;
using GameFramework.Math.Float;
using com.adobe.mobile;

namespace Game
{
    /// <summary>
    /// Helper class to simplify the computation of the contact
    /// 2D segments and the baseball problem.
    /// Should be instantiated for the whole AB of the batter's runner.
    /// </summary>
    public class BattingSimulation
    {
        Baseball _baseball;
        Runner _runner;
        BatConstants.SwingType _swingType;
        IHitCalculator _hitCalculator;
        float _motionTime;
        Vector2 _segmentBegin;
        Vector2 _segmentEnd;
        /// <summary>
        /// Ball XZ position from the end of the previous UpdateSimulation call, or from
        /// InitializeSwing; together with the current position it forms the ball's trajectory
        /// segment.
        /// </summary>
        Vector2 _lastBallPosition;
        /// <summary>
        /// Bat segment from the previous update; with the current segment it bounds the area the
        /// bat swept in one step, and the timed GetBatSegment returns it once the swing passes its
        /// coverage angle.
        /// </summary>
        Vector2 _previousSegmentBegin;
        Vector2 _previousSegmentEnd;
        BattingDifficulty _difficulty;
        /// <summary>
        /// Play time when InitializeSwing ran; every swing time is measured from it rather than
        /// summed from delta times.
        /// </summary>
        float _swingStartTime;
        /// <summary>
        /// Bat direction at swing start, already rotated half the coverage angle back; the timed
        /// GetBatSegment rotates it further by the elapsed angle.
        /// </summary>
        Vector2 _initalBatSegment;
        HitDirection _aimedHitDirection = HitDirection.Middle;
        /// <summary>
        /// Radians per second, set by InitializeSwing as the coverage angle divided by the swing
        /// animation duration.
        /// </summary>
        float _angularVelocity;

        #region Public methods
        public BattingSimulation(Baseball baseball, Runner runner, BatConstants.SwingType swingType, BattingDifficulty dificulty)
        {
            _baseball = baseball;
            _runner = runner;
            _swingType = swingType;
            _difficulty = dificulty;

            // Any swing type other than Swing gets the bunt calculator.
            _hitCalculator = (swingType == BatConstants.SwingType.Swing) ?
                Singleton<SwingHitCalculator>.Instance as IHitCalculator :
                Singleton<BuntHitCalculator>.Instance as IHitCalculator;
        }

        /// <summary>
        /// Simulate the battning simulation.
        /// Should be called before UpdateSwingTime within the same game's
        /// frame.
        /// </summary>
        public bool UpdateSimulation(BatHitInfo debugInfo)
        {
            bool contact = false;

            // A runner who avoids the pitch or will be hit by it, or a swing outside its time
            // window, skips all contact work, but the last ball position below is still updated.
            if (!_runner.WillAvoidPitch() && !_runner.WillBeHitByPitch() &&
                IsAcceptableSwingTime())
            {
                Vector2 ballTrajectoryBegin;
                Vector2 ballTrajectoryEnd;
                // The ball segment runs between the current and last positions and is stretched at
                // its ends by a speed-based grace distance.
                GetBallSegmentWithGraceFactor(out ballTrajectoryBegin, out ballTrajectoryEnd);

                BallBatContact ballBatContact;

                contact = ManagerSingleton<HitQualityCalculator>.Instance.IsBallHit(
                // For computation purposes always replace begin and end.
                // but order matters because transition of hit type from
                // fly to grounder is due to offset velocity calculation.
                ballTrajectoryBegin, ballTrajectoryEnd,
                _segmentBegin, _segmentEnd,
                _previousSegmentBegin, _previousSegmentEnd,
                RunnerPosition,
                out ballBatContact);

                // With practice and forced hit velocity on, the geometric test is ignored, so any
                // hittable ball counts as hit; otherwise both the geometry and Hittable must
                // agree.
                if (ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPractice && ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticeForceHitVelocity)
                {
                    contact = _baseball.Hittable;
                }
                else
                {
                    contact &= _baseball.Hittable;
                }
                if (contact)
                {
                    // Contact changes the global time scale to the difficulty context's value.
                    Time.timeScale = ManagerSingleton<BallGameModel>.Instance.DifficultyContext.TimeScale;

                    Vector2 s1, e1, s2, e2;
                    GetRange(ballBatContact, out s1, out e1, out s2, out e2);

                    Vector2 contactPoint;
                    float ab, cd;
                    // contactPoint is where the infinite lines through the ball segment and the
                    // current bat segment cross, so it can lie outside either segment.
                    VectorTools.LinesIntersect(ballTrajectoryBegin, ballTrajectoryEnd - ballTrajectoryBegin,
                        _segmentBegin, _segmentEnd - _segmentBegin, out contactPoint, out ab, out cd);

                    HitQuality quality;
                    if (ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPractice && ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticeForceHitQuality)
                    {
                        quality = ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticeHitQuality;
                    }
                    else
                    {
                        quality = _hitCalculator.GetHitQuality(_baseball,
                        _runner, _segmentEnd - _segmentBegin,
                        contactPoint,
                        _segmentBegin, _segmentEnd);
                        // The computed quality is stored into the practice field even outside
                        // practice mode, so that field holds the last computed quality.
                        ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticeHitQuality = quality;
                    }


                    eHitType hitType;
                    if (ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPractice && ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticeForceHitType)
                    {
                        hitType = ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticeHitType;
                    }
                    else
                    {
                            hitType = _hitCalculator.GetHitType(_runner.PlayerData.BattingStats, quality, _runner);
                            ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticeHitType = hitType;
                    }

                    //Analytics
                    SendHitTypeAnalytics(hitType);
                    debugInfo.HitQuality = quality;
                    debugInfo.HitType = hitType;
                    
                    float vertAngle, horizAngle;
                    // Besides the velocity, this returns the horizontal and vertical launch angles
                    // that GetOffsetVelocity uses to choose curve and spin.
                    var v = _hitCalculator.GetHitVelocity(_baseball, _runner, _segmentBegin, _segmentEnd, quality, hitType, _aimedHitDirection, out horizAngle, out vertAngle, debugInfo);
                    var hitVelocity = new Vector3(v.x, v.y, v.z);
                    if (ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPractice && ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticeForceHitVelocity)
                    {
                        hitVelocity = ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticeHitVelocity;
                    }
                    else
                    {
                        ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticeHitVelocity = hitVelocity;
                    }

                   
                    var offsetVelocity = GetOffsetVelocity(_baseball, hitVelocity, _runner, vertAngle, horizAngle, hitType, quality);

                    // The launch point lies on the current bat segment, where the line through the
                    // ball along the horizontal hit direction crosses it.
                    var ballTrajectoryStartPosition = GetBallTrajectoryStartPosition(
                        _baseball.GetXZPosition(),
                        hitVelocity.ToVector2XZ(),
                        _segmentBegin, _segmentEnd);
                    // The ball keeps its current height; only X and Z move to the bat.
                    var hitPosition = new Vector3(
                        ballTrajectoryStartPosition.x,
                        _baseball.GetPosition().y,
                        ballTrajectoryStartPosition.y);

                    

                    // In practice mode each of start position and offset velocity is either forced
                    // from GameSetup or recorded to it on its own; outside practice both are
                    // always recorded.
                    if (ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPractice)
                    {
                        if (ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticeForceHitStartPos)
                        {
                            hitPosition = ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticeHitStartPos;
                        }
                        else
                        {
                            ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticeHitStartPos = hitPosition;
                        }
                        if (ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticeForceOffsetVelocity)
                        {
                            offsetVelocity = ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticeOffsetVelocity;
                        }
                        else
                        {
                            ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticeOffsetVelocity = offsetVelocity;
                        }
                    }
                    else
                    {
                        ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticeHitStartPos = hitPosition;
                        ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticeOffsetVelocity = offsetVelocity;
                    }

                    // The position is set before Hit, so the launch starts from the bat point
                    // instead of wherever the ball was this frame.
                    _baseball.SetPosition(hitPosition);
                    _baseball.Hit(hitVelocity, offsetVelocity, hitType);
                    
                }
            }

            // Stored on every call, hit or not, so the next call's ball segment covers just the
            // travel since this one.
            _lastBallPosition = BaseballPosition;

            return contact;
        }
        /// <summary>
        /// Builds an extra velocity made of a lateral curve part at right angles to the horizontal
        /// hit direction and a vertical spin part stored in Y. For example, with
        /// FullEffectiveCurveAngle 40 and horizAngle 10, incline is -10/20 = -0.5, the base lateral
        /// term is min(0.25 * LateralSpeed, 0.125), and BallSpinSpeed times -0.5 is added to it, so
        /// the sign of horizAngle sets the curve direction. Hit types other than the four checked
        /// below keep zero vertical spin.
        /// </summary>
        Vector3 GetOffsetVelocity(Baseball ball, Vector3 hitVelocity, Runner runner, float vertAngle, float horizAngle, eHitType hitType, HitQuality quality)
        {
            Vector2 hitVelocity2D = hitVelocity.ToVector2XZ();

            float backSpinVelocity = 0;

            //the max speed
            var maxLateralVelMagnitude = 0.25f * ball.LateralSpeed;
           
            //get a number 0-1 that starts from the horizontal angle where the full curve velocity comes until it goes to the limit (+1/-1)
            //if calculated horiz angle is higher than the diesered range the velocity will be 0 beyond 1 or -1
            var incline = ((-1f * horizAngle) / (ManagerSingleton<BallGameModel>.Instance.BallPhysicsContext.FullEffectiveCurveAngle / 2));
            
            //get the absolute value of the curve usefull for calculations sometimes
            var inclineAbs = Mathf.Abs(incline);

            //calculate the min velocity, increasing with hit angle with a factor that determines the full fade limit
            maxLateralVelMagnitude = Mathf.Min(maxLateralVelMagnitude, inclineAbs * 0.25f);
            // The first term is never negative; the second carries the sign of incline and so sets
            // which side the ball curves toward.
            var lateralSpinVelocity = maxLateralVelMagnitude + incline * ManagerSingleton<BallGameModel>.Instance.BallPhysicsContext.BallSpinSpeed;
            
            //If it is a groundball, then there's a chance it will be a topspin ground ball.  This is independent of the angle, but
            //defined only by the player spin attribute (average of pitcher spin attribute and batter spin attribute)
            if (hitType == eHitType.FastGroundBall ||
                hitType == eHitType.FlyBall ||
                hitType == eHitType.SlowGroundBall ||
                hitType == eHitType.PopUp)
            {
                // Vertical angles above the backspin threshold always give positive Y spin and
                // those below the topspin threshold always give negative; only angles in between
                // are decided by chance.
                if (vertAngle > ManagerSingleton<BallGameModel>.Instance.BallPhysicsContext.MinVerticalAngleBackSpin)
                {
                    //definite backspin, fly ball running into the wind
                    backSpinVelocity = ManagerSingleton<BallGameModel>.Instance.BallPhysicsContext.BackSpinVelocity;
                }
                else if (vertAngle < ManagerSingleton<BallGameModel>.Instance.BallPhysicsContext.MaxVerticalAngleFrontSpin)
                {
                    //definite topspin, ground ball with the wind
                    backSpinVelocity = -ManagerSingleton<BallGameModel>.Instance.BallPhysicsContext.FrontSpinVelocity;
                }
                else
                {
                    //argument between player's spin attributes and hitting skills determine probability of spin (0 - 1)
                    var batterSpinProb = runner.PlayerData.BattingStats.GetHitTypeProbability(hitType, quality);

                    var pitcherSpinProb = ManagerSingleton<BallGameModel>.Instance.GetCurrentPitcher().PitchingStats.GetHitTypeProbability(hitType);

                    // Averages the two probabilities and adds a tweak, e.g. batter 0.4, pitcher
                    // 0.6 and tweak 0.1 give 0.6, a 60% chance of spin; a sum of 1 or more always
                    // spins and 0 or less never does.
                    var combinedStatProbPercent = (batterSpinProb + pitcherSpinProb) / 2 + ManagerSingleton<BallGameModel>.Instance.BallPhysicsContext.SpinChanceTweak;

                    //view the combined probability as a fraction 0 - 1 of success
                    var randomProb = UnityEngine.Random.Range(0.0f, 1.0f);

                    if (randomProb < combinedStatProbPercent)
                    {
                        // The spin that wins the roll follows the hit type: ground balls get
                        // topspin, fly balls and pop-ups get backspin.
                        if (hitType == eHitType.FastGroundBall || hitType == eHitType.SlowGroundBall)
                        {
                            //topspin ground ball
                            backSpinVelocity = -ManagerSingleton<BallGameModel>.Instance.BallPhysicsContext.FrontSpinVelocity;
                        }
                        else
                        {
                            //backspin flyball
                            backSpinVelocity = ManagerSingleton<BallGameModel>.Instance.BallPhysicsContext.BackSpinVelocity;
                        }   
                    }
                }
            }

      

            //use the horizontal component of hit velocity to calculate 
            //a unit vector perpendicular to the inital velocity vector.
            //NOTE: Because hitVelocity.y is always 0, we can just flip x <=> z for the 
            //perpendicular normal.
            Vector3 offsetVectorNormalized = new Vector3(hitVelocity2D.y, 0.0f, -hitVelocity2D.x).normalized;
            // Only the lateral X and Z parts are scaled by LateralVelocityTweak; the spin in Y is
            // not. When the horizontal hit velocity is zero the normalized vector is zero, so
            // there is no lateral part.
            var offsetVelocity = new Vector3(lateralSpinVelocity * offsetVectorNormalized.x * ManagerSingleton<BallGameModel>.Instance.BallPhysicsContext.LateralVelocityTweak, backSpinVelocity, lateralSpinVelocity * offsetVectorNormalized.z * ManagerSingleton<BallGameModel>.Instance.BallPhysicsContext.LateralVelocityTweak);
            return offsetVelocity;
        }

        /// <summary>
        /// Update the simulation
        /// </summary>
        /// <param name="deltaTime">Delta time.</param>
        public void UpdateSwingTime(float deltaTime)
        {
            _previousSegmentBegin = _segmentBegin;
            _previousSegmentEnd = _segmentEnd;

            _motionTime += deltaTime;

            GetBatSegment(out _segmentBegin, out _segmentEnd,
                ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime - _swingStartTime);

            _runner.SwingInfo.CurrentBatSegBegin = _segmentBegin;
            _runner.SwingInfo.CurrentBatSegEnd = _segmentEnd;
            _runner.SwingInfo.SwingTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime - _swingStartTime;
        }

        /// <summary>
        /// For bunts: the bat segment follows the runner's transforms with no time input, and the
        /// aim follows the input's sign once its magnitude passes the threshold, e.g. with
        /// threshold 0.2 an input of -0.5 aims Left, 0.5 Right and 0.1 Middle.
        /// </summary>
        public void SetBuntAiming(float buntInput)
        {
            _previousSegmentBegin = _segmentBegin;
            _previousSegmentEnd = _segmentEnd;

            GetBatSegment(out _segmentBegin, out _segmentEnd);

            // For bunting, imitate pushing the controller upwards
            // The higher the axis value the larger the ground speed
            _aimedHitDirection = HitDirection.Middle;
            if (Mathf.Abs(buntInput) > ManagerSingleton<BallGameModel>.Instance.BatConstants.ValidAnalogInputThreshold)
            {
                _aimedHitDirection = buntInput < 0.0f ? HitDirection.Left : HitDirection.Right;
            }
        }

        /// <summary>
        /// Calculate the grace factor for the ball trajectory segment points in the past
        /// </summary>
        /// <param name="begin">out parameter: Beginning position of segment.</param>
        /// <param name="end">out parameter: End position of segment.</param>
        void GetBallSegmentWithGraceFactor(out Vector2 begin, out Vector2 end)
        {
            float pitchSpeed = _baseball.PitchVelocity.magnitude;
            float factor = _swingDifficultySettings.GetContactGracePeriodFactor(_difficulty);
            // Half of pitch speed times the difficulty's grace factor; this distance is added
            // beyond each end of the ball segment.
            float graceFactor = pitchSpeed * factor / 2.0f;

            // The names are reversed against time: trajectoryEnd is the older position and
            // trajectoryBegin the current one.
            Vector2 trajectoryEnd = _lastBallPosition;
            Vector2 trajectoryBegin = BaseballPosition;

            Vector2 distance = trajectoryEnd - trajectoryBegin;
            float magnitude = distance.magnitude;
            // Example: current (0,0), last (0,2), grace 1 give magnitude 2 and ratio 1.5, so begin
            // becomes (0,3), one unit past the old position, and the forward end becomes (0,-1),
            // one unit past the current one. A ball that has not moved gets ratio 0 and a segment
            // that collapses onto its current position.
            float graceMagnitudeRatio = magnitude.AreEqual(0f) ? 0f :
                (graceFactor + magnitude) / magnitude;
            begin = distance * graceMagnitudeRatio + trajectoryBegin;
            if (IsForwardGraceFactorEnabled)
            {
                Vector2 backwardsDistance = trajectoryBegin - trajectoryEnd;
                end = backwardsDistance * graceMagnitudeRatio + trajectoryEnd;
            }
            else
            {
                end = trajectoryBegin;
            }
        }

        /// <summary>
        /// Recomputes a bat segment (timed for swings, from transforms for bunts) and reports
        /// whether the bat points to one side of the XZ projection of the right batter box, using
        /// the sign of the 2D cross product; parallel counts as enabled.
        /// </summary>
        bool IsForwardGraceFactorEnabled
        {
            get
            {
                Vector2 begin;
                Vector2 end;

                if (_swingType == BatConstants.SwingType.Bunt)
                {
                    GetBatSegment(out begin, out end);
                }
                else
                {
                    GetBatSegment(out begin, out end, ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime - _swingStartTime);
                }

                Vector2 batSegmentDirection = end - begin;

                Vector2 batBoxHitDirection = ManagerSingleton<BallGameModel>.Instance.BatterBoxes.Right.ToVector2XZ();
                return Vector2Ext.Cross(batBoxHitDirection, batSegmentDirection) >= 0f;
            }
        }

        /// <summary>
        /// Returns the point along the ball's velocity vector closest to the batSegment
        /// If the beginning or end point of the ball trayectory segment does not intersect with
        /// the bat segment, then return the begin or end point, depending on which one was closest
        /// </summary>
        /// <returns>The ball trajectory start position.</returns>
        /// <param name="ballPosition">Ball position.</param>
        /// <param name="velocity">Velocity.</param>
        /// <param name="batBegin">Bat begin.</param>
        /// <param name="batEnd">Bat end.</param>
        Vector2 GetBallTrajectoryStartPosition(Vector2 ballPosition, Vector2 velocity, Vector2 batBegin, Vector2 batEnd)
        {
            // Parameter that connects two intersecting vectors
            float travel, tBatSegment;

            Vector2 positionPoint;
            VectorTools.LinesIntersect(ballPosition, velocity,
                                        batBegin, batEnd - batBegin,
                                        out positionPoint,
                                        out travel, out tBatSegment);

            if (tBatSegment < 0)
            {
                positionPoint = batBegin;
            }
            else if (tBatSegment > 1)
            {
                positionPoint = batEnd;
            }

            return positionPoint;
        }

        /// <summary>
        /// Computes the bat segment by taking instantly its
        /// angular position (from the runner transform) and coverage angle.
        /// Gets the contact point as the first segment point.
        /// </summary>
        /// <param name="batBegin">out parameter: The beginning of the segment as the base of the bat.</param>
        /// <param name="batEnd">out parameter: The end of the segment as the result of the expression
        /// <c>GetContactPoint() + direction * BatConstants.bateLength</c></param>
        void GetBatSegment(out Vector2 batBegin, out Vector2 batEnd)
        {
            Vector2 batStart = _runner.BaseballBatStart.transform.position.ToVector2XZ();
            var armRadius = ManagerSingleton<BallGameModel>.Instance.BatConstants.GetArmRadius(_swingType);
            Vector2 direction = -_runner.BaseballBat.transform.up.ToVector2XZ().normalized;
            Vector2 toward = _runner.BattingRighHanded ? _runner.transform.right.ToVector2XZ().normalized : -_runner.transform.right.ToVector2XZ().normalized;
            var begin = batStart + toward * (ManagerSingleton<BallGameModel>.Instance.BatConstants.BatHandleLength + armRadius);
            batBegin = begin;
            batEnd = batBegin + (direction * ManagerSingleton<BallGameModel>.Instance.BatConstants.BatLength);
        }

        /// <summary>
        /// Works out a pivot by rotating the bat and runner positions 45 degrees about up, taking
        /// the bat's X with the runner's Z, and rotating back. The bat turns at _angularVelocity,
        /// signed by handedness. Example: coverage 180 and an animation lasting 0.3 s give about
        /// 10.47 rad/s, so at 0.15 s the angle is 90 degrees and in range, while at 0.35 s it is
        /// 210 degrees and the previous segment is returned, which holds the bat at its last
        /// in-range pose.
        /// </summary>
        void GetBatSegment(out Vector2 batBegin, out Vector2 batEnd, float swingTime)
        {
            //We modified the pos. X and z to match the angle of the anim
            var angleNatural = 45f;
            Quaternion q = Quaternion.AngleAxis(angleNatural, Vector3.up);
            Vector3 batPosition = _runner.BaseballBatStart.transform.position;
            Vector3 runnerPosition = _runner.transform.position;

            batPosition = q * batPosition;
            runnerPosition = q * runnerPosition;

            var load = new Vector3(batPosition.x, 0, runnerPosition.z);
            q = Quaternion.AngleAxis(-angleNatural, Vector3.up);

            load = q * load;
            
            float angle;
            if (_runner.BattingRighHanded)
            {
                angle = _angularVelocity * swingTime;
            }
            else
            {
                angle = -(_angularVelocity * swingTime);
            }

            if (Mathf.Abs(angle * Mathf.Rad2Deg) <= ManagerSingleton<BallGameModel>.Instance.SwingContext.SwingCoverageAngle)
            {
                Vector2 coverage = _initalBatSegment.RotateRadians(angle);
                // Handle length separates the pivot from the segment start, and bat length
                // separates start from end, both along the rotated direction.
                batBegin = load.ToVector2XZ() + (coverage.normalized * ManagerSingleton<BallGameModel>.Instance.BatConstants.BatHandleLength);
                batEnd = batBegin + (coverage.normalized * ManagerSingleton<BallGameModel>.Instance.BatConstants.BatLength);
            }
            else
            {
                batBegin = _previousSegmentBegin;
                batEnd = _previousSegmentEnd;
            }
        }
        #endregion
        #region Private methods
        /// <summary>
        /// Blends two segments with one random factor in [0,1]: both ends are interpolated, and the
        /// length runs from the shorter segment's length at 0 to the longer one's at 1, whichever
        /// segment that is. If the blended segment is shorter than 0.001, the first segment is
        /// returned unchanged.
        /// </summary>
        void GetRandomSegment(Vector2 firstSegmentBegin,
                              Vector2 firstSegmentEnd,
                              Vector2 secondSegmentBegin,
                              Vector2 secondSegmentEnd,
                              out Vector2 randomSegmentBegin,
                              out Vector2 randomSegmentEnd)
        {
            var factor = UnityEngine.Random.Range(0.0f, 1.0f);
            randomSegmentBegin = (secondSegmentBegin - firstSegmentBegin) * factor + firstSegmentBegin;
            randomSegmentEnd = (secondSegmentEnd - firstSegmentEnd) * factor + firstSegmentEnd;

            Vector2 tmp = randomSegmentEnd - randomSegmentBegin;
            if (tmp.sqrMagnitude < 0.000001f)
            {
                randomSegmentBegin = firstSegmentBegin;
                randomSegmentEnd = firstSegmentEnd;
                return;
            }
            Vector2 first = firstSegmentEnd - firstSegmentBegin;
            float magnitudeFirst = first.magnitude;

            Vector2 second = secondSegmentEnd - secondSegmentBegin;
            float magnitudeSecond = second.magnitude;

            float magnitude = Mathf.Abs(magnitudeSecond - magnitudeFirst) * factor + Mathf.Min(magnitudeFirst, magnitudeSecond);
            
            tmp = tmp * magnitude / tmp.magnitude;
            randomSegmentEnd = randomSegmentBegin + tmp;
        }
        /// <summary>
        /// Rebuilds a bat segment aimed at a point and turned about the spot where the lines of the
        /// two given segments cross. It keeps the first segment's distance from that spot and its
        /// length. Example: crossing (0,0), first segment (1,0)-(3,0) and point (0,5) give
        /// (0,1)-(0,3). When the lines do not intersect, the first segment is copied.
        /// </summary>
        void GetSegmentFromPoint(Vector2 firstSegmentBegin,
                                 Vector2 firstSegmentEnd,
                                 Vector2 secondSegmentBegin,
                                 Vector2 secondSegmentEnd,
                         Vector2 point,
                         out Vector2 segmentBegin,
                         out Vector2 segmentEnd)
        {
            // We'll use the ball trayectory and the middle bat one.

            // Test if segmens intersect
            Vector2 dir;
            float t1, t0;
            // The first out value receives the crossing point, not a direction.
            bool intersects = VectorTools.LinesIntersect(firstSegmentBegin, firstSegmentEnd - firstSegmentBegin,
                secondSegmentBegin, secondSegmentEnd - secondSegmentBegin,
                out dir, out t1, out t0);
            if (intersects)
            {
                // ∣B∣ = t1•∣d1∣
                float armRadius = (firstSegmentBegin - dir).magnitude;
                float segmentLength = (firstSegmentEnd - firstSegmentBegin).magnitude;
                segmentBegin = (point - dir).normalized * armRadius + dir;
                segmentEnd = (point - dir).normalized * (armRadius + segmentLength) + dir;
            }
            else
            {
                segmentBegin = firstSegmentBegin;
                segmentEnd = firstSegmentEnd;
            }
        }

        /// <summary>
        /// For each contact case, picks the two bat segments that bound the contact: the current
        /// and previous segments themselves, or segments rebuilt toward the current and/or last
        /// ball positions. Any other case returns all zero vectors.
        /// </summary>
        void GetRange(BallBatContact ballBatContact,
                      out Vector2 firstSegmentBegin,
                      out Vector2 firstSegmentEnd,
                      out Vector2 secondSegmentBegin,
                      out Vector2 secondSegmentEnd)
        {
            switch (ballBatContact)
            {
                case BallBatContact.OverlapsCurrentAndLast:
                    firstSegmentBegin = _segmentBegin;
                    firstSegmentEnd = _segmentEnd;
                    secondSegmentBegin = _previousSegmentBegin;
                    secondSegmentEnd = _previousSegmentEnd;
                    break;
                case BallBatContact.InBetween:
                    // We need to find a time in the bat segment timeline
                    // that corresponds to the time the ball was last checked
                    // and the current time for the ball.
                    GetSegmentFromPoint(_segmentBegin, _segmentEnd,
                        _previousSegmentBegin, _previousSegmentEnd,
                        BaseballPosition,
                        out firstSegmentBegin, out firstSegmentEnd);
                    GetSegmentFromPoint(_segmentBegin, _segmentEnd,
                        _previousSegmentBegin, _previousSegmentEnd,
                        _lastBallPosition,
                        out secondSegmentBegin, out secondSegmentEnd);
                    break;
                case BallBatContact.OverlapsCurrent:
                    firstSegmentBegin = _segmentBegin;
                    firstSegmentEnd = _segmentEnd;
                    // We need to find a time in the bat segment timeline
                    // that corresponds to the time the ball was last checked,
                    // or pitch time.
                    GetSegmentFromPoint(_segmentBegin, _segmentEnd,
                        _previousSegmentBegin, _previousSegmentEnd,
                        BaseballPosition,
                        out secondSegmentBegin, out secondSegmentEnd);
                    break;
                case BallBatContact.OverlapsLast:
                    // We need to find a time in the bat segment timeline
                    // that corresponds to the time that corresponds to
                    // the time the ball was last checked (pitch time).
                    GetSegmentFromPoint(_segmentBegin, _segmentEnd,
                        _previousSegmentBegin, _previousSegmentEnd,
                        _lastBallPosition,
                        out firstSegmentBegin, out firstSegmentEnd);
                    secondSegmentBegin = _previousSegmentBegin;
                    secondSegmentEnd = _previousSegmentEnd;
                    break;
                default:
                    firstSegmentBegin = Vector2.zero;
                    firstSegmentEnd = Vector2.zero;
                    secondSegmentBegin = Vector2.zero;
                    secondSegmentEnd = Vector2.zero;
                    break;
            }
        }

        /// <summary>
        /// Sends an Adobe Mobile action named "Hit Type: " plus the enum name, only when the
        /// offensive user is not on the AI device.
        /// </summary>
        private void SendHitTypeAnalytics(eHitType hitType)
        {
            GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;
            PlayingUser offensiveUser = gameSetup.GetPlayingUserOffense();
            User user = gameSetup.GetUser(offensiveUser);
            if (user.Device != Device.Ai)
                com.adobe.mobile.ADBMobile.TrackAction("Hit Type: " + Enum.GetName(typeof(eHitType), hitType), null);
        }

        #endregion

        #region Private properties

        private Vector2 BaseballPosition
        {
            get { return _baseball.GetXZPosition(); }
        }

        private Vector2 RunnerPosition
        {
            get { return _runner.GetXZPosition(); }
        }

        SwingDifficultySettings _swingDifficultySettings
        {
            get { return ManagerSingleton<HitQualityCalculator>.Instance.HitConstants.SwingConstants.SwingDifficultySettings; }
        }
        #endregion
        #region Public properties
        public HitDirection AimedHitDirection
        {
            get { return _aimedHitDirection;}
        }
        #endregion

        #region Private static methods
        /// <summary>
        /// Keeps a vertical angle at least 0.001 rad from plus or minus pi/2, on the side and with
        /// the sign it had, e.g. 1.5705 becomes about 1.5698; angles farther away are returned
        /// unchanged.
        /// </summary>
        public static float AvoidCompletelyVerticalAngle(float radianVerticalAngle)
        {
            float tmp = Mathf.PI / 2.0f;
            float abs = Mathf.Abs(radianVerticalAngle);
            if (abs.AreEqual(tmp, 0.001f))
            {
                if (abs >= tmp)
                {
                    abs = tmp + 0.001f;
                }
                else
                {
                    abs = tmp - 0.001f;
                }
            }
            return Mathf.Sign(radianVerticalAngle) * abs;
        }
        /// <summary>
        /// Sets up a swing and must run before any UpdateSwingTime call, since it sets the start
        /// time, angular speed and starting direction. The swing animation duration must be
        /// non-zero, as it divides the coverage angle.
        /// </summary>
        public void InitializeSwing()
        {
            _lastBallPosition = BaseballPosition;
            _motionTime = 0;

            _swingStartTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;

            var swingCoverageAngle = ManagerSingleton<BallGameModel>.Instance.SwingContext.SwingCoverageAngle;
            var swingAnimStartDelay = ManagerSingleton<BallGameModel>.Instance.SwingContext.SwingAnimStartDelay;
            var swingAnimEndDelay = ManagerSingleton<BallGameModel>.Instance.SwingContext.SwingAnimEndDelay;
            var swingAnimDuration = swingAnimEndDelay - swingAnimStartDelay;

            _angularVelocity = swingCoverageAngle * Mathf.Deg2Rad / swingAnimDuration;

            Vector2 b = _runner.BaseballBatStart.transform.position.ToVector2XZ();
            Vector2 toward = _runner.BattingRighHanded ? _runner.transform.right.ToVector2XZ().normalized : -_runner.transform.right.ToVector2XZ().normalized;
            b += toward * ManagerSingleton<BallGameModel>.Instance.BatConstants.BatHandleLength;
            // The bat line starts pointing straight along toward and is turned back half the
            // coverage angle, opposite the sign the timed update uses, so at half the coverage it
            // points along toward again.
            Vector2 end = b + (toward * ManagerSingleton<BallGameModel>.Instance.BatConstants.BatLength);
            if (_runner.BattingRighHanded)
            {
                _initalBatSegment = (end - b).RotateRadians(-1 * (swingCoverageAngle * Mathf.Deg2Rad) / 2);
            }
            else
            {
                _initalBatSegment = (end - b).RotateRadians((swingCoverageAngle * Mathf.Deg2Rad) / 2);
            }

            // The segment at time zero is also copied into the previous segment, so the first
            // sweep has no area.
            GetBatSegment(out _segmentBegin, out _segmentEnd, 0);

            _previousSegmentBegin = _segmentBegin;
            _previousSegmentEnd = _segmentEnd;

            // Replaces any earlier SwingInfo and marks the runner as swinging.
            _runner.SwingInfo = new SwingInfo();
            _runner.SwingInfo.CurrentBatSegBegin = _segmentBegin;
            _runner.SwingInfo.CurrentBatSegEnd = _segmentEnd;
            _runner.SwingInfo.SwingTime = 0;
            _runner.SwingInfo.IsSwinging = true;
        }
        #endregion

        /// <summary>
        /// Swings are accepted between start + SwingAnimStartDelay and start + SwingAnimEndDelay,
        /// ends included, e.g. start 10.0 with delays 0.1 and 0.4 gives 10.1 to 10.4; bunts defer
        /// to CanHitWithBunt, and any other type is accepted.
        /// </summary>
        public bool IsAcceptableSwingTime()
        {
            var imSwinging = true;
            if (_swingType == BatConstants.SwingType.Swing)
            {
                imSwinging = (
                        ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime >= _swingStartTime + ManagerSingleton<BallGameModel>.Instance.SwingContext.SwingAnimStartDelay &&
                        ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime <= _swingStartTime + ManagerSingleton<BallGameModel>.Instance.SwingContext.SwingAnimEndDelay
                    );
            }
            else if (_swingType == BatConstants.SwingType.Bunt)
            {
                return _runner.CanHitWithBunt;
            }
            return imSwinging;
        }
    }
}
