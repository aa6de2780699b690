using System;
using Game;
using UnityEngine;
using GameFramework;
using GameFramework.Math.Float;

/// <summary>
/// Constant horizontal velocity on the XZ plane plus constant vertical acceleration. Gravity is
/// signed, and negative pulls downward. Positions never go below the ball radius.
/// </summary>
public class BallisticTrajectory : ITrajectory
{
    public BallisticTrajectory(Vector3 startPosition, Vector3 startVelocity, float gravity)
    {
        // -1 until a caller sets it. GetPositiontHeightAtXZ measures against this window.
        Duration = -1f;

        _startPosition = startPosition;
        HorizontalVelocity = startVelocity.ToVector2XZ();
        _startVerticalVelocity = startVelocity.y;
        _gravity = gravity;
    }

    public float Duration{ get; set; }

    public eTrajectoryType GetTrajectoryType
    {
        get{ return eTrajectoryType.Ballistic;}
    }

    public Vector2 HorizontalAcceleration
    {
        get{ return Vector2.zero;}
    }

    public Vector2 HorizontalVelocity
    {
        get{ return _horizontalVelocity;}
        private set{ _horizontalVelocity = value;}
    }

    public bool IsBarehandedCatchPossible
    {
        get{ return false;}
    }

    private Vector2 _horizontalVelocity;
    private Vector3 _startPosition;
    private float _gravity;
    private float _startVerticalVelocity;


    /// <summary>
    /// Return a velocity vector that respects the maximum design height a pitch object can have
    /// </summary>
    public static Vector3 LimitToMaximumHeight(Vector3 startPosition, Vector3 velocity, float gravity, float maxHeight)
    {
        // Uses the magnitude of gravity, so either sign convention works. Heights are relative to
        // the start point, and only y is changed.
        var g = Mathf.Abs(gravity);
        var actualVerticalVelocity = velocity.y;
        // h = vy^2 / (2g). For example, vy = 10 and g = 9.8 give about 5.1. A cap of 3 then gives
        // vy = sqrt(58.8), about 7.67.
        var maxReachableHeight = 0.5f*actualVerticalVelocity*actualVerticalVelocity/g;

        if (maxReachableHeight > maxHeight)
        {
            actualVerticalVelocity = Mathf.Sqrt(2*maxHeight*g);
        }

        return velocity.WithY(actualVerticalVelocity);
    }

    /// <summary>
    /// Compute launch velocity given an horizontal velocity
    /// </summary>
    public static Vector3 GetLaunchVelocity(Vector3 startPosition, Vector3 targetPosition,
        Vector2 horizontalVelocity, float gravity)
    {
        // Only the magnitude of horizontalVelocity sets the flight time, and its direction is used
        // as given. A zero horizontal speed divides by zero.
        var horizontalDiff = (targetPosition - startPosition).ToVector2XZ();
        var horizontalTime = horizontalDiff.magnitude/horizontalVelocity.magnitude;

        // Solves dy = vy t + 0.5 g t^2 for vy. For example, dy = 0, g = -10 and t = 2 give vy =
        // 10.
        var numerator = (targetPosition.y - startPosition.y - 0.5f*gravity*horizontalTime*horizontalTime);
        var verticalVelocity = numerator/horizontalTime;

        return horizontalVelocity.ToVector3XZ().WithY(verticalVelocity);
    }


    /// <summary>
    /// Compute a launch velocity given the max speed of the object, its gravity, and the maximum angle to throw the ball
    /// </summary>
    public static Vector3 GetLaunchVelocity(Vector3 startPosition, Vector3 targetPosition, float maxSpeed,
        float gravity, float maxThrowingAngle)
    {
        // Aims the horizontal part at the target and always uses the full maxSpeed, split between
        // vertical and horizontal by the launch angle.
        var groundDir = targetPosition.ToVector2XZ() - startPosition.ToVector2XZ();
        var groundDistance = VectorTools.DistanceBetween_XZ(targetPosition, startPosition);
        groundDir.Normalize();

        var arcAngle = GetLaunchAngle(groundDistance, targetPosition.y - startPosition.y, gravity, maxSpeed,
            maxThrowingAngle);

        var verticalVelocity = Mathf.Sin(arcAngle)*maxSpeed;
        var horizontalVelocity = Mathf.Cos(arcAngle)*maxSpeed;
        var horizontalVelocity2D = groundDir*horizontalVelocity;

        return new Vector3(horizontalVelocity2D.x, verticalVelocity, horizontalVelocity2D.y);
    }

    // for any given velocity, there is only a certain launch angle that will hit our target. Since we want  
    // the ball to take the upwards arcing path, we return that launch angle.
    private static float GetLaunchAngle(float distanceX, float distanceY, float gravity, float speed,
        float maxThrowingAngle)
    {
        var maxAngleInRadians = maxThrowingAngle*Mathf.Deg2Rad;

        if (gravity < 0f)
        {
            gravity = -gravity;
        }

        // This is the radicand of tan t = (v^2 +- sqrt(v^4 - g(g x^2 + 2 y v^2))) / (g x).
        var insideTheRadical = speed*speed*speed*speed - gravity*(gravity*distanceX*distanceX + 2.0f*distanceY*speed*speed);

        if (insideTheRadical < 0.0f)
        {
            // A negative radicand means the target is out of reach at this speed, so the maximum
            // angle is used.
            return maxAngleInRadians;
        }

        var v2 = speed*speed;
        // Takes the minus root, which is the smaller of the two angles that hit the target. For
        // example, v = 10, g = 10, x = 10 and y = 0 give 45 degrees.
        var root = v2 - Mathf.Sqrt(insideTheRadical);
        var theAngle = Mathf.Atan(root / (gravity * distanceX));

        if (theAngle > maxAngleInRadians)
        {
            return maxAngleInRadians;
        }
        return theAngle;
    }

    public float GetDistance(float time)
    {
        return HorizontalVelocity.magnitude*time;
    }

    public Vector2 GetPosition2D(float time)
    {
        var displacement = HorizontalVelocity*time;
        var landingPosition = _startPosition.ToVector2XZ() + displacement;
        return landingPosition;
    }

    public bool GetPositiontHeightAtXZ(Vector2 groundPos, out float result)
    {
        var ballToVelocityX = HorizontalVelocity.x;
        // This is the time at which x reaches groundPos.x, or z reaches groundPos.y when x does not move.
        var endHeight = ballToVelocityX != 0f
            ? (groundPos.x - _startPosition.x)/ballToVelocityX
            : (groundPos.y - _startPosition.z)/HorizontalVelocity.y;

        // It's okay to have endHeight being a couple centimeters larger/smaller than computed due to rounding errors
        if (endHeight.AreGreaterThanOrEqual(0f, 0.1f) && endHeight.AreLessThanOrEqual(Duration, 0.1f))
        {
            result = GetPosition(endHeight).y;
            return true;
        }

        // Outside the flight window, this reports resting height. Both branches return true.
        result = Baseball.kBallRadius;
        return true;
    }

    /// <summary>
    /// Return the position of the trajectory based at a certain time
    /// </summary>
    public Vector3 GetPosition(float time)
    {
        // x = x0 + bt
        var displacement = HorizontalVelocity*time;

        // y = y0 + bt + at^2
        var offsetHeight = _startVerticalVelocity*time + 0.5f*_gravity*(time*time);

        var result = _startPosition + displacement.ToVector3XZ();
        result.y += offsetHeight;

        // Ensure that the ball never goes below the surface
        if (result.y < Baseball.kBallRadius)
        {
            result.y = Baseball.kBallRadius;
        }

        return result;
    }

    /// <summary>
    /// Return the tangential velocity at a given time t
    /// </summary>
    public Vector3 GetTangentialVelocity(float time)
    {
        // The vertical derivative vy + g t. Unlike GetPosition, it is not clamped after landing.
        var directionY = _startVerticalVelocity + _gravity*time;
        var result = HorizontalVelocity.ToVector3XZ();
        result.y = directionY;
        return result;
    }

    /// <summary>
    /// Return the maximum height this trajectory can go
    /// </summary>
    public float GetMaxHeight()
    {
        // A positive gravity is treated as never peaking.
        if (_gravity <= 0.0f)
        {
            // Ball going upwards, solve for v0^2 = -2gd
            if (_startVerticalVelocity <= 0.0f)
            {
                return _startPosition.y;
            }
            // The start height plus the rise above it, as the downward case and the callers'
            // catch limits are heights above the ground. For example, y0 = 1, vy = 10 and g = -10
            // give 6.
            return _startPosition.y + (_startVerticalVelocity*_startVerticalVelocity)/(2*-_gravity);
        }

        // This ball is accelerating and will continue to go up for ever and ever
        return float.PositiveInfinity;

    }

    public bool GetZPositionForAGivenX(float xPos, out float zPos)
    {
        var time = GetTimeForReachingDistanceX(xPos);
        // A negative time, including the -1 returned for zero x velocity, counts as unreachable
        // and gives false with zPos set to 0.
        if (time >= 0f)
        {
            zPos = GetPosition(time).z;
            return true;
        }

        zPos = 0f;
        return false;
    }

    public bool GetXPositionForAGivenZ(float zPos, out float xPos)
    {
        var time = GetTimeForReachingDistanceZ(zPos);
        if (time >= 0f)
        {
            xPos = GetPosition(time).x;
            return true;
        }
        xPos = 0f;
        return false;
    }

    public float GetTimeForReachingDistanceX(float distanceX)
    {
        // -1 means the axis has no velocity, so the time is unknown.
        var rtn = -1f;
        if (_horizontalVelocity.x != 0f)
        {
            rtn = distanceX/_horizontalVelocity.x;
        }
        return rtn;
    }

    public float GetTimeForReachingDistanceZ(float distanceZ)
    {
        var rtn = -1f;
        if (_horizontalVelocity.y != 0f)
        {
            rtn = distanceZ/_horizontalVelocity.y;
        }
        return rtn;
    }

    public uint Solve(float y, out float solution1, out float solution2)
    {
        // Solves 0.5 g t^2 + vy t + y0 = y, returning times in ascending order. Unlike
        // GetPosition, this height is not clamped.
        var equation = new QuadraticEquation(0.5f*_gravity, _startVerticalVelocity, _startPosition.y);
        return equation.Solve(y, out solution1, out solution2);
    }

    public bool Solve(float distance, out float solution)
    {
        // Finds the time to cover a horizontal distance. A zero speed gives false.
        var speed = HorizontalVelocity.magnitude;
        if (speed == 0.0f)
        {
            solution = 0.0f;
            return false;
        }

        solution = distance/speed;
        return true;
    }

    /// <summary>
    /// Debug purpose only, displays the trajectory path from the start
    /// </summary>
    public void DebugDraw(uint resolution)
    {
        var time0 = 0.0f;
        var time1 = 0.0f;
        // Draws from launch until the height returns to zero, but only when there are two
        // crossings.
        if (Solve(0, out time0, out time1) == 2)
        {
            DebugDraw(time0, time1, resolution);
        }
    }

    /// <summary>
    /// Debug purpose only, displays the trajectory path for a specific moment
    /// </summary>
    public void DebugDraw(float startTime, float endTime, uint resolution)
    {
        // Clamps a negative first root to zero so drawing starts at launch. A resolution of zero
        // draws nothing.
        startTime = Mathf.Max(0, startTime);

        var timeIncrement = (endTime-startTime) / resolution;

        for (uint i = 0; i < resolution; ++i)
        {
            Debug.DrawLine(GetPosition(startTime + i*timeIncrement), GetPosition(startTime + (i + 1)*timeIncrement), Color.red);
        }
    }

    public bool IsDecelerating
    {
        get{ return false;}
    }

    public float TimeAtVelocityZero
    {
        get{ return float.PositiveInfinity;}
    }
}
