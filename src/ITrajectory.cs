/*
 * Trajectory contract: position, height, velocity and time queries over a flight, plus debug
 * drawing.
 */
using UnityEngine;

public interface ITrajectory
{
    eTrajectoryType GetTrajectoryType
    {
        get;
    }

    float GetDistance(float time);

    Vector2 GetPosition2D(float time);

    Vector3 GetPosition(float time);

    /// <summary>
    /// Methods that return bool hand their answer back through an out parameter.
    /// </summary>
    bool GetPositiontHeightAtXZ(Vector2 groundPos, out float result);

    Vector3 GetTangentialVelocity(float time);

    float GetMaxHeight();

    bool GetZPositionForAGivenX(float xPos, out float zPos);

    bool GetXPositionForAGivenZ(float zPos, out float xPos);

    float GetTimeForReachingDistanceX(float distanceX);

    float GetTimeForReachingDistanceZ(float distanceZ);

    /// <summary>
    /// Solve has two overloads: the height form fills two out solutions and returns a uint, and the
    /// distance form fills one and returns a bool.
    /// </summary>
    uint Solve(float height, out float solution1, out float solution2);

    bool Solve(float distance, out float solution);

    void DebugDraw(uint resolution);

    void DebugDraw(float startTime, float endTime, uint resolution);

    Vector2 HorizontalAcceleration { get; }
    Vector2 HorizontalVelocity { get; }

    float Duration { get; set; }

    bool IsDecelerating
    {
        get;
    }

    bool IsBarehandedCatchPossible
    {
        get;
    }

    float TimeAtVelocityZero
    {
        get;
    }

}
