/*
 * Holds a set of tunable ball physics numbers as a Unity ScriptableObject asset. Each private
 * field is serialized, so its value is stored in the asset and can be edited in the Inspector.
 * Each field is exposed through a public property whose getter and setter read and write that same
 * field directly. The class has no logic of its own: readers get an instance and pull values
 * through the properties, and any setter call changes the value for every holder of that instance.
 */
using UnityEngine;

public class BallPhysicsContext : ScriptableObject {

    #region Fields
    /// <summary>
    /// The initializers are only the values a newly created instance starts with. Once an asset is
    /// saved, Unity restores the serialized values on load, so editing these numbers in code does
    /// not change existing assets.
    /// </summary>
    [SerializeField]
    float  _lateralVelocityTweak = 5f;  
    [SerializeField]
    float _backSpinVelocity = 2f;
    [SerializeField]
    float _frontSpinVelocity = 2f;
    /// <summary>
    /// The grass and dirt fields below form pairs with separate values per surface. Their defaults
    /// differ, for example vertical restitution is 0.5 on grass against 0.7 on dirt.
    /// </summary>
    [SerializeField]
    float _grassVRestitution = 0.5f;
    [SerializeField]
    float _dirtVRestitution = 0.7f;
    [SerializeField]
    float _grassHRestitution = 0.8f;
    [SerializeField]
    float _dirtHRestitution = 0.9f;
    [SerializeField]
    float _grassRollDeceleration = 1.5f;
    [SerializeField]
    float _dirtRollDeceleration = 0.5f;
    [SerializeField]
    float _surfaceDetectionDistance = 5f;
    [SerializeField]
    float _surfaceDetectionResolution = 0.1f;
    [SerializeField]
    float _minRollVelocity = 0.1f;
    [SerializeField]
    float _fenceRestitution = 0.5f;
    /// <summary>
    /// Unlike every other field this one is an int, so it cannot hold fractional values; its
    /// default is 12.
    /// </summary>
    [SerializeField]
    int _maximumTrajectoryCount = 12;
    [SerializeField]
    float _rollingBounceVerticalVelocity = 2f;
    [SerializeField]
    float _ballJumpScaleStartSpeed = 2f;
    [SerializeField]
    float _ballJumpMinSpeed = 0.5f;
    [SerializeField]
    float _ballJumpRate = 0.5f;
    [SerializeField]
    float _ballJumpVelocity = 1f;
    /// <summary>
    /// The angle defaults here (30, 5 and 90) are plain floats, and this class does no unit
    /// conversion on them.
    /// </summary>
    [SerializeField]
    float _minVertAngleBackSpin = 30f;
    [SerializeField]
    float _maxVertAngleFrontSpin = 5f;
    [SerializeField]
    float _fullEffectiveCurveAngle = 90f;
    [SerializeField]
    float _ballSpinSpeed = 4f;
    [SerializeField]
    float _spinChanceTweak = 0.1f;
    #endregion

    #region Properties
    /// <summary>
    /// None of the setters clamp or validate, so zero, negative or out-of-range numbers go straight
    /// into the stored field.
    /// </summary>
    public float LateralVelocityTweak
    {
        get { return _lateralVelocityTweak; }
        set { _lateralVelocityTweak = value; }
    }
    
   public float BackSpinVelocity
   {
        get { return _backSpinVelocity; }
        set { _backSpinVelocity = value; }
   }
    
    public float FrontSpinVelocity
    {
        get { return _frontSpinVelocity; }
        set { _frontSpinVelocity = value; }
    }

    public float GrassVRestitution
    {
        get { return _grassVRestitution; }
        set { _grassVRestitution = value; }
    }

    public float DirtVRestitution
    {
        get { return _dirtVRestitution; }
        set { _dirtVRestitution = value; }
    }

    public float GrassHRestitution
    {
        get { return _grassHRestitution; }
        set { _grassHRestitution = value; }
    }

    public float DirtHRestitution
    {
        get { return _dirtHRestitution; }
        set { _dirtHRestitution = value; }
    }

    public float GrassRollDeceleration
    {
        get { return _grassRollDeceleration; }
        set { _grassRollDeceleration = value; }
    }

    public float DirtRollDeceleration
    {
        get { return _dirtRollDeceleration; }
        set { _dirtRollDeceleration = value; }
    }

    public float SurfaceDetectionDistance
    {
        get { return _surfaceDetectionDistance; }
        set { _surfaceDetectionDistance = value; }
    }

    public float SurfaceDetectionResolution
    {
        get { return _surfaceDetectionResolution; }
        set { _surfaceDetectionResolution = value; }
    }

    public float MinRollVelocity
    {
        get { return _minRollVelocity; }
        set { _minRollVelocity = value; }
    }

    public float FenceRestitution
    {
        get { return _fenceRestitution; }
        set { _fenceRestitution = value; }
    }

    public int MaximumTrajectoryCount
    {
        get { return _maximumTrajectoryCount; }
        set { _maximumTrajectoryCount = value; }
    }
    #endregion

    #region Properities (Context Specific)
    public float RollingBounceVerticalVelocity
    {
        get { return _rollingBounceVerticalVelocity; }
        set { _rollingBounceVerticalVelocity = value; }
    }
    public float BallJumpScaleStartSpeed
    {
        get { return _ballJumpScaleStartSpeed; }
        set { _ballJumpScaleStartSpeed = value; }
    }

    public float BallJumpMinSpeed
    {
        get { return _ballJumpMinSpeed; }
        set { _ballJumpMinSpeed = value; }
    }

    public float BallJumpRate
    {
        get { return _ballJumpRate; }
        set { _ballJumpRate = value; }
    }

    public float BallJumpVelocity
    {
        get { return _ballJumpVelocity; }
        set { _ballJumpVelocity = value; }
    }

    /// <summary>
    /// Property and field names do not always match here: MinVerticalAngleBackSpin wraps
    /// _minVertAngleBackSpin, so trace values by field.
    /// </summary>
    public float MinVerticalAngleBackSpin
    {
        get { return _minVertAngleBackSpin; }
        set { _minVertAngleBackSpin = value; }
    }
    public float MaxVerticalAngleFrontSpin
    {
        get { return _maxVertAngleFrontSpin; }
        set { _maxVertAngleFrontSpin = value; }
    }
    public float FullEffectiveCurveAngle
    {
        get { return _fullEffectiveCurveAngle; }
        set { _fullEffectiveCurveAngle = value; }
    }

    public float BallSpinSpeed
    {
        get { return _ballSpinSpeed; }
        set { _ballSpinSpeed = value; }
    }

    public float SpinChanceTweak
    {
        get { return _spinChanceTweak; }
        set { _spinChanceTweak = value; }
    }
    #endregion
}
