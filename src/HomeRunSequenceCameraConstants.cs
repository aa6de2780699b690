/*
 * Stores one fixed camera setup, field of view, position and rotation, as an editable
 * ScriptableObject.
 */
using UnityEngine;

public class HomeRunSequenceCameraConstants : ScriptableObject
{
    [SerializeField]
    private float _fieldOfView;

    [SerializeField]
    private Vector3 _positionXYZ;

    [SerializeField]
    private Vector3 _rotationXYZ;

    public float FieldOfView
    {
        get
        {
            return _fieldOfView;
        }
        set
        {
            // Values outside the open range from 0 to 180 are dropped without notice; for example,
            // setting 180 keeps the previous field of view.
            if (value > 0f && value < 180f)
                _fieldOfView = value;
        }
    }

    public Vector3 PositionXYZ
    {
        get
        {
            return _positionXYZ;
        }
        set
        {
            _positionXYZ = value;
        }
    }

    public Vector3 RotationXYZ
    {
        get
        {
            return _rotationXYZ;
        }
        set
        {
            _rotationXYZ = value;
        }
    }
}
