/*
 * Curves a computer pitcher's ball by scheduling timed lateral accelerations. InitiatePitching
 * measures the sideways gap between the strike-zone point set by the rubber ratio and the chosen
 * target. It then queues one trigger, or an alternating series for a double curve, timed to end as
 * the ball arrives. BallController.Update calls GetLateralAcceleration each frame, which drops
 * expired triggers and applies the front one while its window is open.
 */
using System.Collections.Generic;
using UnityEngine;
using GameFramework;

namespace Game
{
    public class AiBallController : BallController
    {
        #region NESTED TYPES

        /// <summary>
        /// A window of play time, on the CurrentPlayTime clock, during which the ball gets a fixed
        /// lateral acceleration; the start is inclusive and the end exclusive.
        /// </summary>
        public struct CurveTrigger
        {
            public CurveTrigger(float startTime, float endTime, float acceleration)
                : this()
            {
                StartTime = startTime;
                EndTime = endTime;
                Acceleration = acceleration;
            }

            public float StartTime { get; private set; }
            public float EndTime { get; private set; }
            public float Acceleration { get; private set; }
        }

        #endregion // NESTED TYPES

        #region FIELDS

        private Queue<CurveTrigger> _curveTriggers;

        #endregion // FIELDS

        #region INIT & DISPOSE

        public AiBallController()
        {
            _curveTriggers = new Queue<CurveTrigger>();
        }

        public override void Dispose()
        {
            if (_curveTriggers != null)
            {
                _curveTriggers.Clear();
                _curveTriggers = null;
            }

            base.Dispose();
        }

        #endregion // INIT & DISPOSE
        
        #region CONTROLLER CODE
        protected override float GetLateralAcceleration(float deltaTime)
        {
            float currentTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;

            if (!ManagerSingleton<BallGameModel>.Instance.AlwaysPitchStraight)
            {
                // First pop all expired triggers off the stack
                while (_curveTriggers.Count > 0 && currentTime >= _curveTriggers.Peek().EndTime)
                {
                    _curveTriggers.Dequeue();
                }

                if (_curveTriggers.Count > 0)
                {
                    // Only the front trigger is tested; before its window opens, the ball travels
                    // straight that frame.
                    CurveTrigger curveTrigger = _curveTriggers.Peek();
                    if (currentTime >= curveTrigger.StartTime && currentTime < curveTrigger.EndTime)
                    {
                        return curveTrigger.Acceleration;
                    }
                }
            }

            return 0.0f;
        }

        public override void InitiatePitching()
        {
            AiPitchData aiPitchData = Baseball.PitchData as AiPitchData;

            GameFramework.DebugExt.DrawPoint(aiPitchData.PitchTarget.ToVector3XZ().WithY(Baseball.TargetBallHeight), 2.0f, Color.cyan, 4.0f);
            if (aiPitchData.DoubleCurve)
            {
                InitiateDoubleCurvePitch(aiPitchData);
            }
            else
            {
                // ballStart is where the pitch would cross the zone from its rubber ratio alone;
                // the curve has to cover the sideways gap from there to the target.
                Vector2 ballTarget = aiPitchData.PitchTarget;
                Vector2 ballStart = BallController.GetTargetForRubberRatio(Baseball.PitchRubberRatio);
                Vector2 startTargetToEnd = ballTarget - ballStart;

                // Only the part of the gap along the pitch's right axis is curved. The flight time
                // computed next is the horizontal distance from release to ballStart divided by
                // horizontal speed.
                float horizontalDisplacement = (startTargetToEnd.Project(Baseball.PitchRight.ToVector2XZ())).magnitude;
                
                // Get frame count (or time) from release point to ball target
                float totalTimeToReach = (Baseball.PitchReleasePoint.ToVector2XZ() - ballStart).magnitude / Baseball.PitchVelocity.ToVector2XZ().magnitude;
                // The sign of the 2D cross product with the horizontal velocity tells which side
                // of the flight path the target lies on.
                bool accelRight = startTargetToEnd.Cross(Baseball.PitchVelocity.ToVector2XZ()) < 0.0f;
                float accel = aiPitchData.GetLateralAcceleration
                    (accelRight, false, ManagerSingleton<PitchCalculator>.Instance.PitchConstants);

                float timeToAccelerate;
                // Check against divide by zero
                if (accel > 0)
                {
                    // From d = ½·a·t² with no starting lateral speed: a 0.3 m drift at 15 m/s²
                    // gives t = sqrt(0.6 / 15) = 0.2 s.
                    timeToAccelerate = Mathf.Sqrt(2.0f * horizontalDisplacement / accel);

                    if (!accelRight)
                    {
                        accel = -accel;
                    }
                }
                else
                {
                    timeToAccelerate = 0.0f;
                }

                float currentTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;

                _curveTriggers.Clear();

                // The window ends as the ball reaches the zone and starts timeToAccelerate
                // earlier. If that exceeds the flight time, the start is already past and the push
                // applies from the first frame. A zero timeToAccelerate makes the trigger expire
                // at once.
                _curveTriggers.Enqueue(new CurveTrigger(currentTime + totalTimeToReach - timeToAccelerate, currentTime + totalTimeToReach, accel));
            }
        }

        private void InitiateDoubleCurvePitch(AiPitchData aiPitchData)
        {
            Vector2 ballTarget = aiPitchData.PitchTarget;
            Vector2 ballStart = BallController.GetTargetForRubberRatio(Baseball.PitchRubberRatio);
            Vector2 startTargetToEnd = ballTarget - ballStart;

            float horizontalDisplacement = (startTargetToEnd.Project(Baseball.PitchRight.ToVector2XZ())).magnitude;

            // Get frame count (or time) from release point to ball target
            float totalTimeToReach = (Baseball.PitchReleasePoint.ToVector2XZ() - ballStart).magnitude / Baseball.PitchVelocity.ToVector2XZ().magnitude;
            bool accelRight = startTargetToEnd.Cross(Baseball.PitchVelocity.ToVector2XZ()) < 0.0f;
            float accel = aiPitchData.GetLateralAcceleration
                (accelRight, false, ManagerSingleton<PitchCalculator>.Instance.PitchConstants);
            
            int curveSegments = ManagerSingleton<PitchCalculator>.Instance.PitchConstants.DoubleCurveConstants.CurveSegments;
            float totalCurveMultiplier = ManagerSingleton<PitchCalculator>.Instance.PitchConstants.DoubleCurveConstants.CurveMultiplier;

            accel *= (float)totalCurveMultiplier;

            // With an even count each segment covers half the drift. For two segments, +a for t
            // then −a for t moves ½at² + ½at² = at². Since t = sqrt(d/a), that equals the full
            // drift d, with no sideways speed left.
            if (curveSegments%2 == 0)
            {
                horizontalDisplacement /= 2.0f;
            }
            float timePerCurveSegment = 0;
            // Check against divide by zero
            if (accel > 0)
            {
                // If accel is not positive this stays 0, every segment has zero length and the
                // curve is effectively skipped.
                timePerCurveSegment = Mathf.Sqrt(2.0f * horizontalDisplacement / accel);

                if (!accelRight)
                {
                    accel = -accel;
                }
            }

            float currentTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;

            
            float firstSegmentStartTime = 0;

            // When all segments fit in the flight they are placed so the last ends as the ball
            // arrives; otherwise they start now and run past arrival.
            if (timePerCurveSegment * curveSegments <= totalTimeToReach)
            {
                firstSegmentStartTime = currentTime + (totalTimeToReach - (curveSegments * timePerCurveSegment));
            }
            else
            {
                firstSegmentStartTime = currentTime;
            }

            float startTime = firstSegmentStartTime;
            float sign = 1.0f;
            float linearMultiplier = 1.0f;
            _curveTriggers.Clear();
            for (int i = 0; i < curveSegments; i++)
            {

                // For a multiple of four, every segment from the third on is halved; the
                // multiplier is never set back to 1 inside the loop.
                if (curveSegments % 4 == 0)
                {
                    if (i >= 2)
                    {
                        linearMultiplier = 0.5f;
                    }
                }

                _curveTriggers.Enqueue(new CurveTrigger(startTime, startTime + timePerCurveSegment, (accel * sign * linearMultiplier)));
                startTime += timePerCurveSegment;

                // The sign flips only after even indices, giving +, −, −, +, +, − and so on. With
                // four segments the accelerations are a, −a, −0.5a, +0.5a.
                if (i % 2 == 0)
                {
                    sign *= -1.0f;
                }
            }
        }

        #endregion
    }
}
