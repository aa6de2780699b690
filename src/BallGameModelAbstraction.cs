using UnityEngine;
using Game;

/// <summary>
/// What the cameras ask of the ball game: where the ball is, where it first lands and where it
/// stops, how many runners are out, and whether a throw or an overthrow happened since the flags
/// were last cleared. A network observer simulates no trajectory, so for it the first bounce and
/// the stop point are the ones the host sent to the ball.
/// </summary>
public class BallGameModelAbstraction
{
    private bool _ballThrown = false;
    private bool _overthrown = false;
    private bool _watching = false;

    /// <summary>
    /// Horizontal direction of the ball at the last overthrow, unit length; the direction in front
    /// of home plate until an overthrow is seen.
    /// </summary>
    public Vector3 OverthrowDirection { get; private set; }

    public BallGameModelAbstraction()
    {
        OverthrowDirection = SimMathConstants.InFrontOfHomePlate;
    }

    private BallGameModel Model
    {
        get { return ManagerSingleton<BallGameModel>.Instance; }
    }

    public Vector3 GetBallPosition()
    {
        return Model.Baseball.GetPosition();
    }

    /// <summary>
    /// Where the ball's flight first meets the ground. False when the ball has no flight; the
    /// position is then the direction in front of home plate.
    /// </summary>
    public bool GetFirstBouncePosition(out Vector3 position)
    {
        Baseball ball = Model.Baseball;
        if (Model.IsNetworkObserver)
        {
            position = ball.NetworkFirstBounce;
            return Model.WasBallHit;
        }

        BaseballTrajectory trajectory = ball.Trajectory;
        if (trajectory == null || float.IsInfinity(trajectory.FirstBounceTime))
        {
            position = SimMathConstants.InFrontOfHomePlate;
            return false;
        }
        position = trajectory.GetPosition(trajectory.FirstBounceTime);
        return true;
    }

    /// <summary>
    /// True when the point where the ball comes to rest is no farther than the distance from home
    /// plate, on the ground. A ball with no flight rests where it is.
    /// </summary>
    public bool DoesBallStopWithinDistance(float distance)
    {
        Baseball ball = Model.Baseball;
        Vector3 stopPosition;
        if (Model.IsNetworkObserver)
        {
            stopPosition = ball.NetworkEndPosition;
        }
        else if (ball.Trajectory != null)
        {
            stopPosition = ball.Trajectory.GetEndPosition();
        }
        else
        {
            stopPosition = ball.GetPosition();
        }
        return GroundDistanceFromHomePlate(stopPosition) <= distance;
    }

    /// <summary>
    /// True once the ball is farther than the distance from home plate, on the ground.
    /// </summary>
    public bool BallPassedDistanceFromHomePlate(float distance)
    {
        return GroundDistanceFromHomePlate(GetBallPosition()) > distance;
    }

    /// <summary>
    /// More than one runner on the field, the batter-runner included.
    /// </summary>
    public bool ThereAreMultipleRunners()
    {
        return Model.RunnerCollection.ActiveRunners.Count > 1;
    }

    /// <summary>
    /// Starts recording throws and overthrows into the flags; the flags start cleared.
    /// </summary>
    public void StartWatching()
    {
        if (_watching)
        {
            return;
        }
        _watching = true;
        ClearFlags();
        Model.AddOnBallThrown(OnBallThrown);
        Model.OnOverthrow += OnOverthrow;
    }

    public void StopWatching()
    {
        if (!_watching)
        {
            return;
        }
        _watching = false;
        Model.RemoveOnBallThrown(OnBallThrown);
        Model.OnOverthrow -= OnOverthrow;
    }

    public void ClearFlags()
    {
        _ballThrown = false;
        _overthrown = false;
    }

    public bool CheckBallThrownAndClearFlag()
    {
        bool thrown = _ballThrown;
        _ballThrown = false;
        return thrown;
    }

    public bool CheckOverthrownAndClearFlag()
    {
        bool overthrown = _overthrown;
        _overthrown = false;
        return overthrown;
    }

    private void OnBallThrown(eThrowLocation throwLocation, eThrowType throwType)
    {
        _ballThrown = true;
    }

    private void OnOverthrow(eThrowLocation throwLocation, Vector3 ballVelocity)
    {
        _overthrown = true;
        Vector3 direction = new Vector3(ballVelocity.x, 0f, ballVelocity.z);
        if (direction.sqrMagnitude > 0f)
        {
            OverthrowDirection = direction.normalized;
        }
    }

    private static float GroundDistanceFromHomePlate(Vector3 position)
    {
        Vector3 offset = position - SimMathConstants.HomePlatePosition;
        offset.y = 0f;
        return offset.magnitude;
    }
}
