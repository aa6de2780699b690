/*
 * Decides whether a foul ball counts as an extreme foul. It must not bounce inside and must land
 * outside a wedge around the direction in front of home plate. Its first bounce must also lie
 * farther than a threshold from the fence point on the same ray from the field center. When a play
 * is extreme, the caller's action timers are started and ReadyToEndPlay stays false until all of
 * them finish; Update ticks those timers and draws optional debug lines.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
  public class ExtremeFoulDetector : MonoBehaviour
  {
    // Inspector gadget crap
    [SerializeField] private Vector3 _centerOfField;
    /// <summary>
    /// Compared squared against the bounce-to-fence distance, so 13 means 169 in squared units.
    /// </summary>
    [SerializeField] private float _extremeDistanceThreshold = 13f;
    /// <summary>
    /// Full width of the excluded wedge in degrees; half lies on each side of the front-of-home
    /// direction.
    /// </summary>
    [SerializeField] private float _exclusionAngle;

    [SerializeField] private bool _drawHitDebugging;
    [SerializeField] private bool _drawExclusionAngle;
    [SerializeField] private bool _drawRegionPreview;

    [SerializeField] private Color _centerOfFieldToWallColor;
    [SerializeField] private Color _thresholdIndicatorColor;
    [SerializeField] private Color _offsetFromWallColor;
    [SerializeField] private Color _exclusionAngleDebugColor;
    [SerializeField] private Color _thresholdRegionColor;

    private bool _extremeFoulJustHit;
    private Vector3 _firstBouncePoint;
    private Vector3 _wallIntersectionPoint;
    
    /// <summary>
    /// Replaced by the caller's list on each check, so this component ticks whatever timers were
    /// passed last.
    /// </summary>
    private List<ActionTimer> _actionTimers = new List<ActionTimer>();

    /// <summary>
    /// Set only once a hit has passed the bounce and angle tests, so Update draws hit lines just
    /// for those.
    /// </summary>
    private bool _canDrawHitDebugging;
    
    private bool _playIsExtremeFoul;

    /// <summary>
    /// Flattening the center height matches the 0.1 height given to bounce points, keeping
    /// direction vectors horizontal.
    /// </summary>
    private void Awake()
    {
      // It's not representing any sort of height
      _centerOfField.y = 0.1f;
    }

    public bool PlayIsExtremeFoul { get { return _playIsExtremeFoul; } }

    public void ResetFlags()
    {
      _playIsExtremeFoul = false;
    }

    /// <summary>
    /// Timers start only for an extreme foul; otherwise they are stored but not started.
    /// </summary>
    public void CheckForExtremeFoulAndSetFlags(Baseball baseball, List<ActionTimer> actionTimers)
    {
      _actionTimers = actionTimers;
      _playIsExtremeFoul = IsExtremeFoul(baseball);
      
      if (_playIsExtremeFoul)
      {
        foreach (var actionTimer in _actionTimers)
        {
          actionTimer.Start();
        }
      }
    }

    public bool ReadyToEndPlay
    {
      get
      {
        // With no extreme foul, or an empty timer list, the play is ready at once.
        if (_playIsExtremeFoul)
        {
          foreach (var actionTimer in _actionTimers)
          {
            if (!actionTimer.IsFinished)
            {
              return false;
            }
          }
        }
        
        return true;
      }
    }

    private bool IsExtremeFoul(Baseball baseball)
    {
      _canDrawHitDebugging = false;

      if (baseball.FoulTrigger != eFoulTrigger.None)
      {
        var ballTrajectory = baseball.Trajectory;

        // We don't want to count ground balls
        if (ballTrajectory.BounceInside)
        { return false; }

        // Sampled at the first bounce time and then flattened to the same 0.1 height.
        _firstBouncePoint = ballTrajectory.GetPosition(ballTrajectory.FirstBounceTime);

        // It's not representing any sort of height
        _firstBouncePoint.y = 0.1f;

        var inFrontOfHomePlateDirection = SimMathConstants.InFrontOfHomePlate;
        inFrontOfHomePlateDirection.y = 0.1f;

        // Angle between the front-of-home direction and the bounce point seen from the world
        // origin. Example: with an exclusion angle of 60, a bounce 20 degrees off that direction
        // is rejected and one 40 degrees off goes on.
        var angleFromInFrontOfHome = Vector3.Angle(inFrontOfHomePlateDirection, _firstBouncePoint.normalized);

        // We don't want anything that gets close to center field
        if (angleFromInFrontOfHome < _exclusionAngle/2)
        { return false; }

        _canDrawHitDebugging = true;

        RaycastHit hit;
        
        var directionFromCenterOfFieldToWall = (_firstBouncePoint - _centerOfField).normalized;

        // Casts from the field center toward the bounce in the horizontal plane, up to 800 units;
        // with no fence hit the play is not extreme.
        var mapHasFences = FenceUtils.CastFence(_centerOfField, new Vector2(directionFromCenterOfFieldToWall.x, directionFromCenterOfFieldToWall.z), out hit, 800f);

        if (mapHasFences)
        {
          _wallIntersectionPoint = hit.point;

          // Example: a fence hit 15 units from the bounce gives 225, above 169 for a threshold of
          // 13, so the foul is extreme.
          var distanceFromWallAndGroundBall = (_wallIntersectionPoint - _firstBouncePoint).sqrMagnitude;
          var distanceThresholdSquared = _extremeDistanceThreshold * _extremeDistanceThreshold;

          if (distanceFromWallAndGroundBall > distanceThresholdSquared)
          {
            return true;
          }
        }
      }

      return false;
    }

    private void Update()
    {
      const float fenceRaycastDistance = 800f;

      // This makes it really easy to see where the angle cuts off on the outfield wall
      if (_drawExclusionAngle)
      {
        // We divide by two because we're literally cutting the angle into two rotations
        var halfAngle = _exclusionAngle / 2;

        var angleLineRotation = SimMathConstants.InFrontOfHomePlate * fenceRaycastDistance;
        
        Debug.DrawLine(Vector3.zero, Quaternion.Euler(0, -halfAngle, 0) * angleLineRotation, _exclusionAngleDebugColor, 0f, false);

        Debug.DrawLine(Vector3.zero, Quaternion.Euler(0, halfAngle, 0) * angleLineRotation, _exclusionAngleDebugColor, 0f, false);
      }

      // This raycasts everywhere and shows you exactly where the threshold is
      if (_drawRegionPreview)
      {
        // Casts one ray per degree, 360 per frame, marking the threshold distance beyond each
        // fence hit.
        for (var degrees = 0; degrees < 360; degrees++)
        {
          var rotation = Quaternion.Euler(0, degrees, 0) * Vector3.forward;

          RaycastHit hit;

          if (FenceUtils.CastFence(_centerOfField, new Vector2(rotation.x, rotation.z), out hit, fenceRaycastDistance))
          {
            Debug.DrawLine(hit.point, hit.point + rotation * _extremeDistanceThreshold, _thresholdRegionColor, 0f, false);
          }
        }
      }

      // This only fires for hits that, well, hit the wall at some point
      if (_drawHitDebugging && _canDrawHitDebugging)
      {
        var directionFromCenterOfFieldToWall = (_firstBouncePoint - _centerOfField).normalized;

        Debug.DrawLine(_centerOfField, _wallIntersectionPoint, _centerOfFieldToWallColor, 0f, false);

        Debug.DrawLine(_wallIntersectionPoint, _wallIntersectionPoint + directionFromCenterOfFieldToWall * _extremeDistanceThreshold, _thresholdIndicatorColor, 0f, false);

        Debug.DrawLine(_firstBouncePoint, _wallIntersectionPoint, _offsetFromWallColor, 0f, false);
      }

      // Timers advance every frame here with Time.deltaTime.
      foreach (var actionTimer in _actionTimers)
      {
        actionTimer.Execute(Time.deltaTime);
      }
    }
  }
}
