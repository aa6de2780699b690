/*
 * Holds a tunable camera position, orientation and field of view as a Unity asset. The constructor
 * fills in fixed defaults through ResetConstantsToDefaults. Orientation is kept as Euler angles
 * and exposed both as a Quaternion and as separate X and Y rotations.
 */
using UnityEngine;

/// <summary>
/// Camera constants that can be tuned for in-game camera movement, position, and zoom levels
/// </summary>
public class AdjustableCameraConstants : ScriptableObject
{
    [SerializeField]
    private Vector3 _position;
    [SerializeField]
    private Vector3 _orienation;
    [SerializeField]
    private float _fieldOfView;

    public AdjustableCameraConstants()
    {
        ResetConstantsToDefaults();
    }

    /// <summary>
    /// Overwrites every stored value, so any change made earlier through the setters is lost.
    /// </summary>
    public void ResetConstantsToDefaults()
    {
        //Default Camera Position
        _position = new Vector3(-8.084f, 5.044f, -8.084f);

        //Default Camera Orientation
        _orienation = new Vector3(14.48f, 45f, 0f);
        _fieldOfView = 23f;
    }

    #region Properties

    public Vector3 Position
    {
        get { return _position; }
        set { _position = value;}
    }

    /// <summary>
    /// Rebuilt from the Euler angles on every read, so edits made through RotationX or RotationY
    /// show on the next read.
    /// </summary>
    public Quaternion Orienation
    {
        get { return Quaternion.Euler(_orienation); }
    }

    public float RotationX
    {
        get { return _orienation.x; }
        set{_orienation.x = value;}
    }

    public float RotationY
    {
        get { return _orienation.y; }
        set { _orienation.y = value; }
    }

    public float FieldOfView
    {
        get { return _fieldOfView; }
        // Values outside the open range 0 to 180 are dropped without notice, so setting 0, 180 or
        // a negative keeps the previous value, such as the default 23.
        set { if(value > 0 && value < 180){ _fieldOfView = value; } }
    }
    #endregion
}
