/*
 * Models a ball in flight with gravity on the vertical axis and a constant horizontal acceleration
 * taken from an offset velocity, and answers position, velocity, height and time-of-arrival
 * queries for a given time or ground point. All queries evaluate the closed-form motion from the
 * values fixed in the constructor, so the object keeps no per-frame state. GetPosition is the core
 * evaluator and clamps height at the ball radius, and most other queries call it.
 * Time-for-distance queries solve quadratics through QuadraticEquation. The static helpers build
 * launch velocities for callers before a trajectory is constructed.
 */
using UnityEngine;


using GameFramework;
using GameFramework.Math.Float;

public class DynamicBallisitcTrajectory : ITrajectory
{
    public DynamicBallisitcTrajectory(Vector3 startPosition, Vector3 startVelocity, float gravity, Vector3 offsetVelocity)
    {
        // -1 marks the duration as unset until a caller assigns it; GetPositiontHeightAtXZ
        // compares solved times against this value, so with -1 no time passes its first range
        // test.
        Duration = -1;
        _startPosition = startPosition;
        _horizontalVelocity = startVelocity.ToVector2XZ();
        _startVerticalVelocity = startVelocity.y;
        _gravity = gravity;
        // Only the X offset is halved here; the Y offset is later added to the vertical start
        // velocity rather than used as an acceleration.
        _acceleration = new Vector3(offsetVelocity.x / 2.0f, offsetVelocity.y, offsetVelocity.z);
    }

    public float Duration { get; set; }

    public eTrajectoryType GetTrajectoryType { get { return eTrajectoryType.DynamicBallistic; } }

    public Vector2 HorizontalAcceleration
    {
        get { return _acceleration.ToVector2XZ(); }
    }

    public Vector2 HorizontalVelocity
    {
        get { return _horizontalVelocity; }
        private set { _horizontalVelocity = value; }
    }

    public Vector3 Acceleration
    {
        get { return _acceleration; }
        private set { _acceleration = value; }
    }

    public bool IsBarehandedCatchPossible { get { return false; } }

    /// <summary>
    /// Caps the vertical speed so the apex height v*v/(2g) does not exceed maxHeight, using the
    /// magnitude of gravity so either sign works; e.g. g=9.8, vy=20 gives h≈20.4, and with
    /// maxHeight 10 the new vy is sqrt(2*10*9.8)=14. Horizontal components are kept unchanged.
    /// </summary>
    public static Vector3 LimitToMaximumHeight(Vector3 startPosition, Vector3 velocity, float gravity, float maxHeight)
    {
        float g = Mathf.Abs(gravity);
        float y = velocity.y;
        float h = 0.5f * y * y / g;
        if (h > maxHeight)
        {
            y = Mathf.Sqrt(2.0f * maxHeight * g); // h = v*v / (2 * g)
        }
        return velocity.WithY(y);
    }

    /// <summary>
    /// Keeps the given horizontal velocity, takes flight time as horizontal distance over
    /// horizontal speed, and picks the vertical speed that lands on the target height at that time;
    /// e.g. 20 m at 10 m/s gives t=2, and with equal heights and gravity -9.8 the result is
    /// vy=(0+19.6)/2=9.8.
    /// </summary>
    public static Vector3 GetLaunchVelocity(Vector3 startPosition, Vector3 targetPosition, Vector2 horizontalVelocity, float gravity)
    {
        Vector2 horizontalTargetVector = (targetPosition - startPosition).ToVector2XZ();
        float time = horizontalTargetVector.magnitude / horizontalVelocity.magnitude;
        float verticalVelocity = (targetPosition.y - startPosition.y - 0.5f * gravity * (time * time)) / time;
        return horizontalVelocity.ToVector3XZ().WithY(verticalVelocity);
    }

    /// <summary>
    /// Picks a horizontal velocity that covers the distance in minTime, capped at maxSpeed, or uses
    /// maxSpeed outright when minTime is not positive; e.g. 30 m with minTime 2 asks for 15 m/s, a
    /// cap of 12 lowers it, and the flight time becomes 2.5 s.
    /// </summary>
    public static Vector3 GetLaunchVelocity(Vector3 startPosition, Vector3 targetPosition, float minTime, float maxSpeed, float gravity)
    {
        Vector2 horizontalTargetVector = (targetPosition - startPosition).ToVector2XZ();
        Vector2 horizontalVelocity;
        if (minTime > 0.0f)
        {
            horizontalVelocity = horizontalTargetVector / minTime;
            if (horizontalVelocity.sqrMagnitude > maxSpeed * maxSpeed)
            {
                horizontalVelocity = horizontalTargetVector.normalized * maxSpeed;
            }
        }
        else
        {
            horizontalVelocity = horizontalTargetVector.normalized * maxSpeed;
        }
        float time = horizontalTargetVector.magnitude / horizontalVelocity.magnitude;
        float verticalVelocity = (targetPosition.y - startPosition.y - 0.5f * gravity * (time * time)) / time;
        // The 2D velocity's y component is the world Z axis, so it goes into the third slot.
        return new Vector3(horizontalVelocity.x, verticalVelocity, horizontalVelocity.y);
    }

    /// <summary>
    /// Straight-line horizontal distance from the start, including the effect of horizontal
    /// acceleration.
    /// </summary>
    public float GetDistance(float time)
    {
        return Vector2.Distance(GetPosition(time).ToVector2XZ(), _startPosition.ToVector2XZ());
    }

    public Vector2 GetPosition2D(float time)
    {
        // Horizontal position is start + v*t + 0.5*a*t*t on X and Z.
        Vector2 horizontalDisplacement = _horizontalVelocity * time;
        Vector2 accelerationDisplacement = horizontalDisplacement + 0.5f * _acceleration.ToVector2XZ() * time * time;
        horizontalDisplacement = accelerationDisplacement;
        Vector2 position = _startPosition.ToVector2XZ() + horizontalDisplacement;
        return position;
    }

    /// <summary>
    /// Builds 0.5*a*t*t + v*t - (position - start) and solves it against result; callers use only
    /// the out roots and discard the returned count.
    /// </summary>
    private int GetSolution(float acceleration, float startVelocity, float position, float startPos, float result, out float sol1, out float sol2)
    {
        float A = 0.5f * acceleration;
        float B = startVelocity;
        float C = -(position - startPos);

        QuadraticEquation quad = new QuadraticEquation(A, B, C);
        uint solutions = quad.Solve(result, out sol1, out sol2);
        return (int)solutions;
    }

    /// <summary>
    /// Solves along X, or along Z when X does not move, with zero as the right-hand value. A time before the start
    /// returns the start height, and a time after Duration returns ball-radius height.
    /// </summary>
    public bool GetPositiontHeightAtXZ(Vector2 groundPos, out float result)
    {
        result = 0.0f;
        float solution1, solution2;

        // With neither velocity nor acceleration on X, the X equation has no time in it, so the Z
        // axis is solved instead; groundPos.y holds the Z coordinate.
        if (_horizontalVelocity.x == 0.0f && _acceleration.x == 0.0f)
        {
            GetSolution(_acceleration.z, _horizontalVelocity.y, groundPos.y, _startPosition.z, 0.0f, out solution1, out solution2);
        }
        else
        {
            GetSolution(_acceleration.x, _horizontalVelocity.x, groundPos.x, _startPosition.x, 0.0f, out solution1, out solution2);
        }

        // The 0.1 tolerance lets a root slightly before zero or slightly past Duration still count
        // as inside the flight.
        const float epsilon = 0.1f;
        if (solution1.AreGreaterThanOrEqual(0f, epsilon) && solution1.AreLessThanOrEqual(Duration, epsilon))
        {
            result = GetPosition(solution1).y;
            return true;
        }
        else if (solution1 < 0.0f)
        {
            result = _startPosition.y;
            return true;
        }
        else if (solution1 > Duration)
        {
            result = (float)Game.Baseball.kBallRadius;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Vertical motion uses (vy + offset y)*t + 0.5*g*t*t, so gravity is expected negative for a
    /// falling ball; the result never goes below the ball radius.
    /// </summary>
    public Vector3 GetPosition(float time)
    {
        Vector2 horizontalDisplacement = _horizontalVelocity * time;
        Vector2 accelerationDisplacement = horizontalDisplacement + 0.5f * _acceleration.ToVector2XZ() * time * time;
        horizontalDisplacement = accelerationDisplacement;
        float verticalDisplacement = (_startVerticalVelocity + _acceleration.y) * time + 0.5f * _gravity * (time * time);

        Vector3 position = _startPosition + horizontalDisplacement.ToVector3XZ();
        position.y += verticalDisplacement;

        if (position.y < Game.Baseball.kBallRadius)
        {
            position.y = (float)Game.Baseball.kBallRadius;
        }
        return position;
    }

    /// <summary>
    /// The horizontal direction is that of the displacement from the start, not of the derivative,
    /// and its length is the initial horizontal speed; at time zero the displacement is zero and
    /// normalizing it yields a zero vector.
    /// </summary>
    public Vector3 GetTangentialVelocity(float time)
    {
        Vector2 horizontalDisplacement = _horizontalVelocity * time;
        Vector2 accelerationDisplacement = horizontalDisplacement + 0.5f * _acceleration.ToVector2XZ() * time * time;
        horizontalDisplacement = accelerationDisplacement;
        float verticalVelocity = _startVerticalVelocity + _acceleration.y + _gravity * time;

        Vector3 velocity = (_horizontalVelocity.magnitude * horizontalDisplacement.normalized).ToVector3XZ();
        velocity.y = verticalVelocity;
        return velocity;
    }

    /// <summary>
    /// Direction comes from the positions 0.1 s apart, magnitude from the initial horizontal speed,
    /// and the vertical part from the analytic derivative.
    /// </summary>
    public Vector3 GetInstantaneousVelocity(float time)
    {
        Vector3 previousPos = GetPosition(time - 0.1f);
        Vector3 currentPos = GetPosition(time);
        Vector3 diff = currentPos - previousPos;

        // make sure it has the right magnitude as well as direction.
        Vector3 approxVelocity = (_horizontalVelocity.magnitude * (diff.ToVector2XZ().normalized)).ToVector3XZ()
            .WithY(_startVerticalVelocity + _acceleration.y + _gravity * time);

        return approxVelocity;
    }

    /// <summary>
    /// Non-positive gravity means the ball falls back, so the apex is where (vy + offset y) + g*t
    /// reaches zero; e.g. 9.8 and -9.8 give t=1. Positive gravity never turns the ball around and
    /// returns infinity.
    /// </summary>
    public float GetMaxHeight()
    {
        if (_gravity <= 0.0f)
        {
            if (_startVerticalVelocity <= 0.0f)
            {
                return _startPosition.y;
            }
            // t > 0
            // v(t) = Vot - gravt = 0
            // => 0 = t (Vo - gravity) => t = 0 or t = Vo / gravity
            float time = (_startVerticalVelocity + _acceleration.y) / -_gravity;
            return GetPosition(time).y;
        }
        else
        {
            return float.PositiveInfinity;
        }
    }

    /// <summary>
    /// Converts the absolute X into a displacement from the start before solving for time; a
    /// negative time means X is never reached and the method reports false.
    /// </summary>
    public bool GetZPositionForAGivenX(float xPos, out float zPos)
    {
        float time = GetTimeForReachingDistanceX(xPos - _startPosition.x);
        if (time >= 0.0f)
        {
            zPos = GetPosition(time).z;
            return true;
        }
        else
        {
            zPos = 0.0f;
            return false;
        }
    }

    public bool GetXPositionForAGivenZ(float zPos, out float xPos)
    {
        float time = GetTimeForReachingDistanceZ(zPos - _startPosition.z);
        if (time >= 0.0f)
        {
            xPos = GetPosition(time).x;
            return true;
        }
        else
        {
            xPos = 0.0f;
            return false;
        }
    }


    /// <summary>
    /// Solves 0.5*ax*t*t + vx*t - d = 0 and returns the second root written by Solve, or -1 when
    /// there is no root.
    /// </summary>
    public float GetTimeForReachingDistanceX(float distanceX)
    {
        float A = 0.5f * _acceleration.x;
        float B = _horizontalVelocity.x;
        float C = -distanceX;

        QuadraticEquation quad = new QuadraticEquation(A, B, C);
        float solution2;
        float solution1;
        uint solutions = quad.Solve(0.0f, out solution2, out solution1);
        if (solutions > 0)
        {
            return solution1;
        }
        return -1;
    }

    public float GetTimeForReachingDistanceZ(float distanceZ)
    {
        // Uses 0.5 as on the X axis, matching GetPosition.
        float A = 0.5f * _acceleration.z;
        float B = _horizontalVelocity.y;
        float C = -distanceZ;

        QuadraticEquation quad = new QuadraticEquation(A, B, C);
        float solution2;
        float solution1;
        uint solutions = quad.Solve(0.0f, out solution2, out solution1);
        if (solutions > 0)
        {
            return solution1;
        }
        return -1;
    }

    /// <summary>
    /// Sets up the height polynomial 0.5*g*t*t + (vy + offset y)*t + y0 and hands y as the
    /// right-hand value, so the roots are the times at height y.
    /// </summary>
    public uint Solve(float y, out float solution1, out float solution2)
    {
        QuadraticEquation quad = new QuadraticEquation(0.5f * _gravity, _startVerticalVelocity + _acceleration.y, _startPosition.y);

        return quad.Solve(y, out solution1, out solution2);
    }

    /// <summary>
    /// Divides by the initial horizontal speed only, ignoring horizontal acceleration; zero speed
    /// reports false.
    /// </summary>
    public bool Solve(float distance, out float solution)
    {
        float horizontalSpeed = _horizontalVelocity.magnitude;
        if (horizontalSpeed == 0.0f)
        {
            solution = 0.0f;
            return false;
        }
        solution = distance / horizontalSpeed;
        return true;
    }

    /// <summary>
    /// Draws only when the height equation against zero has two roots, spanning the flight between
    /// them.
    /// </summary>
    public void DebugDraw(uint resolution)
    {
        float startTime = 0.0f;
        float endTime = 0.0f;

        if (Solve(0.0f, out startTime, out endTime) == 2)
        {
            DebugDraw(startTime, endTime, resolution);
        }
    }

    /// <summary>
    /// Splits the interval into resolution straight segments and clamps the start to time zero; a
    /// resolution of zero draws nothing.
    /// </summary>
    public void DebugDraw(float startTime, float endTime, uint resolution)
    {
        startTime = Mathf.Max(0.0f, startTime);
        float increment = (endTime - startTime) / resolution;
        for (uint i = 0; i < resolution; i++)
        {
            Debug.DrawLine(GetPosition(startTime + i * increment), GetPosition(startTime + (i + 1) * increment), Color.magenta);
        }
    }

    public bool IsDecelerating { get { return false; } }

    public float TimeAtVelocityZero { get { return float.PositiveInfinity; } }

    private Vector3 _startPosition;
    private float _gravity;
    private Vector2 _horizontalVelocity;
    /// <summary>
    /// X is half the offset X, Y is added to vertical velocity, Z is the offset Z.
    /// </summary>
    private Vector3 _acceleration;
    private float _startVerticalVelocity;
}
