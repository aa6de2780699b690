/*
 * Holds a serializable camera setup with field of view, distances, orientation, fade time and
 * tilt, and fills most of these with fixed defaults when it is constructed.
 */
using UnityEngine;

[System.Serializable]
public class NoDoubterCameraConstants : GenericCameraConstants
{
    [SerializeField]
    private float _fieldOfView;

    [SerializeField]
    private float _horizontalDistance;

    [SerializeField]
    private float _verticalDistance;

    [SerializeField]
    private float _orientationXZ;

    [SerializeField]
    private float _fadeDuration;

	[SerializeField]
	private float _cameraTilt;

    /// <summary>
    /// The defaults are applied in the constructor, and serialized values that Unity loads
    /// afterwards replace them.
    /// </summary>
    public NoDoubterCameraConstants()
    {
        ResetConstantsToDefaults();
    }

	//ResetConstantsToDefaults : resetting NoDoubterCameraConstants to default values
    public void ResetConstantsToDefaults()
    {
        // Does not touch _cameraTilt, so a reset keeps the current tilt, and a new instance has a
        // tilt of 0.
        _fieldOfView = 20f;
        _horizontalDistance = 59.2f;
        _verticalDistance = 41.5f;
        _orientationXZ = 0f;
        _fadeDuration = 1f;
    }

    public float FieldOfView
    {
        get
        {
            return _fieldOfView;
        }
        set
        {
            // Only values strictly between 0 and 180 are stored, and any other value leaves the
            // current field of view unchanged.
            if (value > 0f && value < 180f)
                _fieldOfView = value;
        }
    }

    public float HorizontalDistance
    {
        get
        {
            return _horizontalDistance;
        }
        set
        {
            _horizontalDistance = value;
        }
    }

    public float VerticalDistance
    {
        get
        {
            return _verticalDistance;
        }
        set
        {
            _verticalDistance = value;
        }
    }

    public float OrientationXZ
    {
        get
        {
            return _orientationXZ;
        }
        set
        {
            _orientationXZ = value;
        }
    }

    public float FadeDuration
    {
        get
        {
            return _fadeDuration;
        }
        set
        {
            _fadeDuration = value;
        }
    }
    public float CameraTilt
    {     
        get
        {
            return _cameraTilt;
        }
        set
        {
            _cameraTilt = value;
        }
    }
}
