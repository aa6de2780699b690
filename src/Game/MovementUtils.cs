using GameFramework;
using GameFramework.Math.Float;
using UnityEngine;

namespace Game
{
    public static class MovementUtils
    {
        public static float AccelerateTime(float acceleration, float currentSpeed, float maxSpeed)
        {
            // Abs makes the result independent of whether speed rises or falls. A zero
            // acceleration gives infinity or NaN.
            return Mathf.Abs((maxSpeed - currentSpeed)/acceleration);
        }

        public static float AccelerateDistance(float acceleration, float currentSpeed, float maxSpeed)
        {
            // Uses the average speed over a linear change. For example, 2 to 6 at 4/s takes 1 s
            // and covers 4.
            return (currentSpeed + maxSpeed) / 2f * AccelerateTime(acceleration, currentSpeed, maxSpeed);
        }

        public static float GetTimeUntilSpeed(float startSpeed, float targetSpeed, float acceleration)
        {
            return Mathf.Abs((startSpeed - targetSpeed)/acceleration);
        }

        public static float GetDistance(float startSpeed, float acceleration, float time)
        {
            return startSpeed*time + 0.5f*acceleration*time*time;
        }

        public static float GetDistance(float constantSpeed, float time)
        {
            return constantSpeed*time;
        }

        public static float GetMaxSpeedToReachPositionRunning(Fielder fielder, float deltaTime)
        {
            FielderConstants constants = ManagerSingleton<BallGameModel>.Instance.FielderConstants;
            float actualMoveSpeed = fielder.MaxMovingSpeed;

            float acceleration = constants.FielderRunAcceleration;
            float actualSpeed = fielder.MovementManager.ActualMoveSpeed;
            // Speed after one more tick of acceleration, capped at the fielder's MaxMovingSpeed.
            actualMoveSpeed = actualSpeed + acceleration*deltaTime;
            return actualMoveSpeed > fielder.MaxMovingSpeed ? fielder.MaxMovingSpeed : actualMoveSpeed;
        }

        public static float DistanceCoveredInTime(float maxSpeed, float deltaTime, float actualSpeed)
        {
            float distance = 0.0f;
            // When already at maxSpeed, the acceleration phase is skipped and all of deltaTime
            // runs at constant speed. If deltaTime is shorter than the acceleration time, only
            // the part of the acceleration phase inside deltaTime is counted.
            if (!FloatExt.AreEqual(actualSpeed, maxSpeed, 0.001f))
            {
                FielderConstants constants = ManagerSingleton<BallGameModel>.Instance.FielderConstants;

                float acceleration = constants.FielderRunAcceleration;
                float accelerateTime = AccelerateTime(acceleration, actualSpeed, maxSpeed);
                if (deltaTime < accelerateTime)
                    return GetDistance(actualSpeed, Mathf.Sign(maxSpeed - actualSpeed) * Mathf.Abs(acceleration), deltaTime);
                distance = AccelerateDistance(acceleration, actualSpeed, maxSpeed);
                deltaTime -= accelerateTime;
            }
            distance += GetDistance(maxSpeed, deltaTime);

            return distance;
        }

        public static float GetSpeedAtTime(float actualSpeed, float acceleration, float time)
        {
            return actualSpeed + acceleration*time;
        }

        public static void DistanceCoveredInTime(float acceleration, float deceleration, float currentSpeed,
            float finalSpeed, float deltaTime, out float distanceWithoutDeceleration, out float distanceWithDeceleration)
        {
            // Acceleration is forced positive and deceleration negative, so the distance formulas
            // can add them straight into GetDistance whatever sign the caller used.
            if (acceleration < 0) acceleration *= -1;
            if (deceleration > 0) deceleration *= -1;

            float timeUntilMaximumSpeed = GetTimeUntilSpeed(currentSpeed, finalSpeed, acceleration);
            float timeUntilZero = GetTimeUntilSpeed(finalSpeed, 0f, deceleration);

            // This is negative when the window ends before maximum speed. The second difference is
            // negative when there is not also time to brake to zero. Together they pick one of
            // three cases below.
            float deltaTimeLessAcceleration = deltaTime - timeUntilMaximumSpeed;
            float deltaTimeLessAcceOffDeceleration = deltaTimeLessAcceleration - timeUntilZero;
            if (deltaTimeLessAcceleration <= 0f)
            {
                //This means that we hadn't finished accelerating, so the final speed will be less than max speeed
                distanceWithoutDeceleration = GetDistance(currentSpeed, acceleration, deltaTime);

                //Since its still accelerating at this point, it would follow a sinusoidal graph. Turn that into two concave downG graphs by using half the time
                //Then use X = start + accel*time formula to approx where the runner would be after half that time.. and decel to zero for the remaining
                float halfRunningTime = deltaTime/2.0f;
                // Splits the still-accelerating window in half: speed up for the first half, then
                // brake for the second. With currentSpeed 2, acceleration 4 and deltaTime 1 the
                // half-time speed is 2 + 4*0.5 = 4.
                float halfTimeSpeed = GetSpeedAtTime(currentSpeed, acceleration, halfRunningTime);
                // With the numbers above this gives 2*0.5 + 0.5*4*0.25 = 1.5 while speeding up,
                // plus 4*0.5 - 0.5*4*0.25 = 1.5 while braking, so 3 in all.
                distanceWithDeceleration = GetDistance(currentSpeed, acceleration, halfRunningTime) +
                                           GetDistance(halfTimeSpeed, deceleration, halfRunningTime);
            }
            else if (deltaTimeLessAcceOffDeceleration <= 0f)
            {
                //This means that we had some time to run at max speed (but not full time to slow down) 
                distanceWithoutDeceleration = GetDistance(currentSpeed, acceleration, timeUntilMaximumSpeed) +
                                              GetDistance(finalSpeed, deltaTimeLessAcceleration);

                //Since our time is shorter than our slow down time, our deceleration would happen from the point at which
                // delta time is equal to acceleration time
                float accelerationTimeForFullDeceleration = GetAccelerationTimeForFullDeceleration(acceleration,
                    deceleration, deltaTime, currentSpeed);
                // This is the speed at accelerationTimeForFullDeceleration, where braking begins.
                float speedAtFullStop = GetSpeedAtTime(currentSpeed, acceleration, accelerationTimeForFullDeceleration);
                distanceWithDeceleration = GetDistance(currentSpeed, acceleration, accelerationTimeForFullDeceleration) +
                                           GetDistance(speedAtFullStop, deceleration,
                                               deltaTime - accelerationTimeForFullDeceleration);
            }
            else
            {
                //This means we had plenty of time to do everything.
                distanceWithoutDeceleration = GetDistance(currentSpeed, acceleration, timeUntilMaximumSpeed) +
                                              GetDistance(finalSpeed, deltaTimeLessAcceleration);
                distanceWithDeceleration = GetDistance(currentSpeed, acceleration, timeUntilMaximumSpeed) +
                                           GetDistance(finalSpeed, deltaTimeLessAcceOffDeceleration) +
                                           GetDistance(finalSpeed, deceleration, timeUntilZero);
            }
        }

        public static float GetAccelerationTimeForFullDeceleration(float acceleration, float deceleration, float totalTime, float startingSpeed)
        {
            // Compares the magnitude of deceleration with acceleration, so callers may pass
            // deceleration with either sign.
            if (FloatExt.AreEqual(Mathf.Abs(deceleration), acceleration, 0.00001f))
            {
                return totalTime / 2.0f;
            }
            // Non-negative because of Abs. When the two rates match, the split falls back to half
            // of totalTime, since the denominator would be zero.
            return Mathf.Abs((deceleration * totalTime + 2 * startingSpeed) / (Mathf.Abs(deceleration) - acceleration));
        }

        public static void GetMovementAccelerationTime(Fielder fielder, out float accelerationTime, out float decelerationTime)
        {
            FielderConstants constants = ManagerSingleton<BallGameModel>.Instance.FielderConstants;
            float fieldingSpeed = fielder.GetFieldingSpeed(false);

            float acceleration = constants.FielderRunAcceleration;
            // Deceleration uses the run acceleration constant, not FielderRunDeceleration, so both
            // times here assume the same rate.
            float deceleration = constants.FielderRunAcceleration;
            accelerationTime = MovementUtils.GetTimeUntilSpeed(fielder.ActualMoveSpeed, fieldingSpeed, acceleration);
            decelerationTime = MovementUtils.GetTimeUntilSpeed(fieldingSpeed, 0f, deceleration);

        }

        public static void DistanceCoveredInTime(float actualSpeed, float maxMovementSpeed, float deltaTime,
            out float distanceWithoutDeceleration, out float distanceWithDeceleration)
        {
            FielderConstants constants = ManagerSingleton<BallGameModel>.Instance.FielderConstants;
            float acceleration = constants.FielderRunAcceleration;
            // Like GetMovementAccelerationTime, this uses FielderRunAcceleration for braking as
            // well. The other TimeToCoverDistance overload uses FielderRunDeceleration.
            float deceleration = constants.FielderRunAcceleration;
            DistanceCoveredInTime(acceleration, deceleration, actualSpeed, maxMovementSpeed, deltaTime, out distanceWithoutDeceleration, out distanceWithDeceleration);
        }

        public static void TimeToCoverDistance(float acceleration, float deceleration, float actualSpeed,
            float maxSpeed, float distance, out float runningCatchTime, out float standingCatchTime)
        {
            // A fielder who cannot move never reaches a point more than 0.1 away, so both times
            // are infinite. This check runs before sign normalisation and before the zero-distance
            // case.
            if (FloatExt.AreEqual(maxSpeed, 0f, 0.001f) && distance > 0.1f)
            {
                runningCatchTime = Mathf.Infinity;
                standingCatchTime = Mathf.Infinity;
                return;
            }
            if (acceleration < 0) acceleration *= -1;
            if (deceleration > 0) deceleration *= -1;

            if (FloatExt.AreLessThanOrEqual(distance, Mathf.Epsilon, 0.001f))
            {
                standingCatchTime = 0f;
                runningCatchTime = 0f;
            }
            else
            {
                float distanceTraveledBeforeMaxSpeed = acceleration > 0f ? AccelerateDistance(acceleration, actualSpeed, maxSpeed) : 0f;
                // AccelerateDistance takes Abs of the time, so the negative deceleration still
                // gives a positive braking distance.
                float distanceTraveledBeforeZeroSpeed = Mathf.Abs(deceleration) > 0f ? AccelerateDistance(deceleration, maxSpeed, 0f) : 0f;

                //Running Catch Time
                if (distanceTraveledBeforeMaxSpeed <= distance)
                {
                    float timeUntilSpeedIsMax = AccelerateTime(acceleration, actualSpeed, maxSpeed);
                    // Accelerate to maxSpeed, then cover the rest at constant speed. Example: 0 to
                    // 5 at 5/s covers 2.5 in 1 s, so 10 needs 1 + 7.5/5 = 2.5 s.
                    runningCatchTime = timeUntilSpeedIsMax + (distance - distanceTraveledBeforeMaxSpeed) / maxSpeed;
                }
                else
                {
                    float largDSqrt = Mathf.Abs(Mathf.Sqrt(actualSpeed*actualSpeed + 2*acceleration*distance));
                    // Solves d = v*t + a*t^2/2 for t in the form 2d/(v + sqrt(v^2 + 2ad)), which
                    // stays finite when acceleration is zero.
                    runningCatchTime = (2f*distance)/ (actualSpeed + largDSqrt);
                }

                //Standing Catch Time
                if (distanceTraveledBeforeMaxSpeed + distanceTraveledBeforeZeroSpeed <= distance)
                {
                    float accelTime = acceleration > 0 ? AccelerateTime(acceleration, actualSpeed, maxSpeed) : 0f;
                    float decelTime = Mathf.Abs(deceleration) > 0 ? AccelerateTime(deceleration, maxSpeed, 0f) : 0f;
                    standingCatchTime = accelTime + decelTime + (distance - (distanceTraveledBeforeMaxSpeed + distanceTraveledBeforeZeroSpeed))/maxSpeed;
                }
                else
                {
                    // Distance at which to switch from speeding up to braking so the fielder stops
                    // exactly at the target. The minus sign on deceleration keeps the denominator
                    // positive.
                    float standingDeceleration = (-2f*deceleration*distance - actualSpeed*actualSpeed)/(2f*(acceleration - deceleration));
                    if (standingDeceleration < 0f)
                    {
                        //This means that we couldn't stop by the end of the distance. So if we were to catch it perfectly, theres 
                        //no deceleration to compute and the catch time is arribitrary
                        standingCatchTime = Mathf.Abs(deceleration) > 0f ? AccelerateTime(deceleration, actualSpeed, 0f) : 0f;
                    }
                    else
                    {
                        float largeStandingDeceleration =
                            Mathf.Abs(Mathf.Sqrt(actualSpeed*actualSpeed + 2*acceleration*standingDeceleration));
                        // The peak speed cannot exceed maxSpeed even when the switch point would
                        // allow more.
                        largeStandingDeceleration = Mathf.Min(largeStandingDeceleration, maxSpeed);
                        float standingDeceleationTimeAccel = acceleration > 0f
                            ? (largeStandingDeceleration - actualSpeed)/acceleration
                            : 0f;
                        float standingDecelerationTimeDecel = Mathf.Abs(deceleration) > 0f
                            ? (largeStandingDeceleration)/Mathf.Abs(deceleration)
                            : 0f;
                        standingCatchTime = standingDeceleationTimeAccel + standingDecelerationTimeDecel;
                    }
                }
            }
        }

        public static void TimeToCoverDistance(float actualSpeed, float maxSpeed, float distance,
            out float runningCatchTime, out float standingCatchTime)
        {
            FielderConstants constants = ManagerSingleton<BallGameModel>.Instance.FielderConstants;
            float acceleration = constants.FielderRunAcceleration;
            float deceleration = constants.FielderRunDeceleration;
            TimeToCoverDistance(acceleration, deceleration, actualSpeed, maxSpeed, distance, out runningCatchTime, out standingCatchTime);
        }

        public static float GetMinimumCatchRangeMovementTime(Fielder fielder, Vector2 catchPositionMin, Vector2 catchPositionMax, float catchRange)
        {
            LineSegment lineSeg = new LineSegment(catchPositionMin, catchPositionMax);
            Vector2 pos = fielder.GetXZPosition();

            const float kUpdateMotionPossibiltyEpsilon = .00001f;
            Vector2 fielderDir = fielder.transform.forward.ToVector2XZ().normalized;
            //This is fun. By doing this, we're saying that we don't want to compute a new
            //interception point for each update. But if it turns out that the ball travels
            //much much faster than a fielder could ever run to that point, we adjust by 
            //Moving the fielder's position forward one 'update tick' to get the results
            //we want
            float x = ManagerSingleton<SimulationManager>.Instance.DeltaTimeAverage * fielder.MaxMovingSpeed;
            // Projects the fielder one average tick ahead along their facing, so the interception
            // point does not need recomputing every update.
            pos += fielderDir * x;

            Vector2 closestPoint = lineSeg.ClosestPoint(pos, kUpdateMotionPossibiltyEpsilon);
            // The catch range is subtracted, so anything within reach gives a zero or negative
            // distance, and the function returns 0.
            float distance = (closestPoint - pos).magnitude - catchRange;

            float runningCatchTime = 0f;
            if (distance > 0.1f)
            {
                float maxCatchSpeed = fielder.MaxMovingSpeed;
                float standingCatchTime;
                TimeToCoverDistance(fielder.ActualMoveSpeed, maxCatchSpeed, distance, out runningCatchTime, out standingCatchTime);
            }
            return runningCatchTime;
        }
    }
}
