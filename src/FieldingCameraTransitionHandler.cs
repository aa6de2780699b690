/*
 * Drives the fielding camera through a small state machine with outfield, fading-to-infield,
 * infield, foul and overthrow states, and places the camera from the constants of the current
 * state. Initialize picks the starting state from where the ball first bounced and whether it
 * stops within the infield threshold, then starts the model watching. After that,
 * OverrideCameraSettingsWithEditorValues advances the state and places the camera on each call,
 * and Done stops the watching. During the fade, three linear curves and an ease-in-out curve blend
 * outfield values toward infield values into a scratch constants object that exists from Awake to
 * OnDestroy.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class FieldingCameraTransitionHandler : MonoBehaviour
{
    [SerializeField]
    private FieldingCameraConstants _overthrowCameraConstants;

    [SerializeField]
    private FieldingCameraConstants _outfieldCameraConstants;

    [SerializeField]
    private FieldingCameraConstants _infieldMultiRunnerCameraConstants;

    [SerializeField]
    private FieldingCameraConstants _infieldSingleRunnerCameraConstants;

    [SerializeField]
    private FieldingCameraConstants _foulCameraConstants;

    /// <summary>
    /// Set only on the hit path of Initialize, yet FadingToInfield and PerformFade read it, so
    /// those states depend on a hit-path Initialize having run first.
    /// </summary>
    private SharedFieldingCameraConstants _sharedFieldingCameraConstants;

    /// <summary>
    /// Each curve maps fade progress 0..1 from the outfield value to the infield value, and
    /// RebuildCurves rebuilds them on every hit-path Initialize.
    /// </summary>
    private AnimationCurve _fieldOfViewCurve;
    private AnimationCurve _horizontalDistCurve;
    private AnimationCurve _verticalDistanceCurve;
    private AnimationCurve _easeInEaseOutCurve;

    /// <summary>
    /// Scratch constants that PerformFade overwrites on every fade frame, so nothing else should
    /// keep values in it.
    /// </summary>
    private FieldingCameraConstants _mixedCameraConstants;

    private BallGameModelAbstraction _model = new BallGameModelAbstraction();

    /// <summary>
    /// Seconds spent in the fade; reset to 0 by a hit-path Initialize and clamped to
    /// FadeToInfieldDuration while fading.
    /// </summary>
    private float _elapsedTransitionTime = 0f;

    private enum TransitionState
    {
        Outfield,
        FadingToInfield,
        Infield,
        Foul,
        Overthrow
    }

    private TransitionState _currentTransitionState = TransitionState.Outfield;
    private TransitionState CurrentTransitionState {
        set {
            _currentTransitionState = value;
        }
        get {
            return _currentTransitionState;
        }
    }

    private void SetTransitionState(TransitionState newState)
    {
        CurrentTransitionState = newState;
    }

    /// <summary>
    /// Queries the model on every read, so the multi- or single-runner set can switch between
    /// frames if the runner count changes.
    /// </summary>
    private FieldingCameraConstants InfieldCameraConstants
    {
        get
        {
            if (_model.ThereAreMultipleRunners())
            {
                return _infieldMultiRunnerCameraConstants;
            }
            else
            {
                return _infieldSingleRunnerCameraConstants;
            }
        }
    }

    public void Awake()
    {
        _mixedCameraConstants = ScriptableObject.CreateInstance(typeof(FieldingCameraConstants)) as FieldingCameraConstants;
        _easeInEaseOutCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    }

    public void OnDestroy()
    {
        GameObject.Destroy(_mixedCameraConstants);
    }

    public void Initialize(SharedFieldingCameraConstants sharedFieldingCameraConstants)
    {
        // Without a hit, no curves are built and the shared constants are not stored; the camera
        // goes straight to the infield view.
        if (!ManagerSingleton<Game.BallGameModel>.Instance.WasBallHit)
        {
            SetTransitionState(TransitionState.Infield);
        }
        else
        {
            _sharedFieldingCameraConstants = sharedFieldingCameraConstants;
            RebuildCurves();
            _elapsedTransitionTime = 0f;

            // If the model reports no first bounce, the direction stays at the in-front default
            // and angle stays 0, so the ball counts as fair.
            Vector3 firstBouncePosition = SimMathConstants.InFrontOfHomePlate;
            float angle = 0;

            if( _model.GetFirstBouncePosition(out firstBouncePosition) )
            {
                // Flattening and normalizing gives a unit ground direction that is reused as
                // OrientationXZ; a bounce 45 degrees off the in-front direction is fair only if
                // MaxFieldingCameraAngle exceeds 45.
                firstBouncePosition.y = 0f;
                firstBouncePosition = firstBouncePosition.normalized;
                angle = Vector3.Angle( SimMathConstants.InFrontOfHomePlate, firstBouncePosition );
            }

            bool ballIsInFair = angle < _sharedFieldingCameraConstants.MaxFieldingCameraAngle;
            // True when the ball stops within the infield threshold, which is the short-hit case
            // that gets the infield or foul view; longer hits go to the outfield view.
            bool ballNotHit = _model.DoesBallStopWithinDistance( _sharedFieldingCameraConstants.InfieldHitThreshold );

            if( ballNotHit )
            {
                if( ballIsInFair )
                {
                    SetTransitionState(TransitionState.Infield);
                }
                else
                {
                    // Writes into the referenced constants object itself, so anything else holding
                    // that object sees the new direction too.
                    _foulCameraConstants.OrientationXZ = firstBouncePosition;
                    // Aims at the origin first, because ConfigureCameraFromConstants keeps
                    // whatever ground point the camera is currently looking at.
                    Camera.main.transform.LookAt( Vector3.zero );
                    SetTransitionState(TransitionState.Foul);
                }
            }
            else
            {
                _outfieldCameraConstants.OrientationXZ = firstBouncePosition;
                SetTransitionState(TransitionState.Outfield);
            }
        }

        // Runs on both paths so later calls can see throw and overthrow flags from the model.
        _model.StartWatching();

        // The argument value does not matter, since HandleStateTransitions never reads the
        // distance.
        OverrideCameraSettingsWithEditorValues(0); // always call it once to make sure camera is reset to proper position
    }

    public void Done()
    {
        _model.StopWatching();
    }

    /// <summary>
    /// The infield end points are fixed by the runner count at this moment, while the orientation
    /// and near clip in PerformFade read the infield set live.
    /// </summary>
    private void RebuildCurves()
    {
        _fieldOfViewCurve = AnimationCurve.Linear( 0, _outfieldCameraConstants.FieldOfView, 1, InfieldCameraConstants.FieldOfView );
        _horizontalDistCurve = AnimationCurve.Linear( 0, _outfieldCameraConstants.HorizontalDistance, 1, InfieldCameraConstants.HorizontalDistance );
        _verticalDistanceCurve = AnimationCurve.Linear( 0, _outfieldCameraConstants.VerticalDistance, 1, InfieldCameraConstants.VerticalDistance );
    }

    public void OverrideCameraSettingsWithEditorValues(float squaredDistanceFromTarget)
    {
        HandleStateTransitions( squaredDistanceFromTarget );

        // Flags are cleared after every step, whether or not the current state consumed them.
        _model.ClearFlags();
    }

    /// <summary>
    /// Each pass handles one state. States that place the camera return, so a second pass only
    /// happens after a state change that did not place it; for example, Outfield seeing a throw
    /// switches to FadingToInfield and the second pass starts the fade in the same call.
    /// </summary>
    private void HandleStateTransitions( float squaredDistanceFromTarget )
    {
        // designed to limit the number of state changes per call
        int maxStateChangesPerUpdate = 2; // 2 *should* simulate all necessary transistions atm
        int changes = 0;
        while( changes < maxStateChangesPerUpdate ) {
            ++changes;

            switch( CurrentTransitionState ) {
            case TransitionState.Overthrow: {
                // A throw during an overthrow goes back to Infield, and the next pass places the
                // infield view in the same call.
                if( _model.CheckBallThrownAndClearFlag()) {
                    SetTransitionState(TransitionState.Infield);
                }
                else {
                    ConfigureCameraFromConstants(_overthrowCameraConstants);
                    return;
                }
                break;
            }

            case TransitionState.Outfield: {
                if( _model.CheckBallThrownAndClearFlag()) {
                    SetTransitionState(TransitionState.FadingToInfield);
                }
                else {
                    ConfigureCameraFromConstants(_outfieldCameraConstants);
                    return;
                }
                break;
            }

            case TransitionState.FadingToInfield: {
                float maxTransitionTime = _sharedFieldingCameraConstants.FadeToInfieldDuration;

                // An overthrow cuts straight to Overthrow and returns at once, so the overthrow
                // view is placed on the next call.
                if( _model.CheckOverthrownAndClearFlag( ) )
                {
                    _overthrowCameraConstants.OrientationXZ = _model.OverthrowDirection;
                    SetTransitionState(TransitionState.Overthrow);
                    return;
                }

                // The clamp stops elapsed at the duration, so the frame that reaches it renders
                // the final blend and the following call switches to Infield; with a duration of
                // 1.0, elapsed 0.95 and deltaTime 0.1, elapsed becomes 1.0 and the fade renders at
                // full progress.
                if( _elapsedTransitionTime < maxTransitionTime ) {
                    _elapsedTransitionTime = Mathf.Clamp(_elapsedTransitionTime + Time.deltaTime, 0f, maxTransitionTime);
                    PerformFade();
                    return;
                }
                else {
                    SetTransitionState(TransitionState.Infield);
                    // no return here because we want to configure the camera from current constants
                    // without waiting for next update call.
                }
                break;
            }

            case TransitionState.Infield: {
                // As in the fade, the overthrow view waits for the next call because of the early
                // return.
                if( _model.CheckOverthrownAndClearFlag( ) )
                {
                    _overthrowCameraConstants.OrientationXZ = _model.OverthrowDirection;
                    SetTransitionState(TransitionState.Overthrow);
                    return;
                }

                ConfigureCameraFromConstants(InfieldCameraConstants);
                return;
            }

            // Foul has no exit here; only a new Initialize leaves it.
            case TransitionState.Foul: {
                ConfigureCameraFromConstants(_foulCameraConstants);
                return;
            }
            }
        }

        if( changes > maxStateChangesPerUpdate )
        {
            Debug.Log("attempted to change state too many times in a single update");
        }
    }

    /// <summary>
    /// Progress is elapsed time over duration, passed through the ease curve; a zero or negative
    /// duration leaves progress at 0, which holds the outfield values. For example, 0.25 s of a 1 s
    /// fade gives 0.25 before easing.
    /// </summary>
    private void PerformFade()
    {
        float maxTransitionTime = _sharedFieldingCameraConstants.FadeToInfieldDuration;

        float timePercentage = 0f;
        if (maxTransitionTime > 0)
        {
            timePercentage = _elapsedTransitionTime / maxTransitionTime;
        }
        timePercentage = _easeInEaseOutCurve.Evaluate( timePercentage );
        _mixedCameraConstants.FieldOfView               = _fieldOfViewCurve.Evaluate( timePercentage );
        _mixedCameraConstants.HorizontalDistance        = _horizontalDistCurve.Evaluate( timePercentage );
        _mixedCameraConstants.VerticalDistance          = _verticalDistanceCurve.Evaluate( timePercentage );
        // A straight lerp between two unit directions yields a vector shorter than unit partway
        // through, which shortens the horizontal offset during the fade.
        _mixedCameraConstants.OrientationXZ = Vector3.Lerp( _outfieldCameraConstants.OrientationXZ, InfieldCameraConstants.OrientationXZ, timePercentage);
        // The near clip plane takes the infield value from the first fade frame rather than
        // blending.
        _mixedCameraConstants.NearClippingPlaneDistance = InfieldCameraConstants.NearClippingPlaneDistance;

        ConfigureCameraFromConstants( _mixedCameraConstants );
    }

    /// <summary>
    /// Keeps the ground point where the camera's forward ray meets the y=0 plane, moves back from
    /// it along OrientationXZ by HorizontalDistance at height VerticalDistance, and re-aims at it.
    /// For example, a look point (0,0,30) with orientation (0,0,1), distance 10 and height 5 puts
    /// the camera at (0,5,20).
    /// </summary>
    private void ConfigureCameraFromConstants( FieldingCameraConstants constants )
    {
        Vector3 lookAtTarget;
        VectorTools.RayPlaneIntersect( transform.position, transform.forward, Vector3.zero, Vector3.up, out lookAtTarget );

        Vector3 cameraPosition = lookAtTarget - (constants.OrientationXZ * constants.HorizontalDistance);
        cameraPosition.y = constants.VerticalDistance;

        transform.position = cameraPosition;
        transform.LookAt( lookAtTarget );

        GetComponent<Camera>().fieldOfView = constants.FieldOfView;
        GetComponent<Camera>().nearClipPlane = constants.NearClippingPlaneDistance;
    }
}
