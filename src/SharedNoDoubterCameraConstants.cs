/*
 * A tuning asset for no-doubter camera decisions. It holds thresholds and distances with get/set
 * properties, a nested NoDoubterCameraConstants block, and a list of fixed field cameras. Private
 * fields are exposed through properties, while the remaining public fields are edited directly.
 */
using System.Collections.Generic;
using UnityEngine;

public class SharedNoDoubterCameraConstants : ScriptableObject
{
    [SerializeField]
    private NoDoubterCameraConstants _noDoubterCamera;

    [SerializeField]
    private float _noDoubterThreshold = 8.0f;

    [SerializeField]
    private float _cutToFieldingCameraDistance = 65.0f;

    [SerializeField]
    private float _distanceLimitFromFoulPoleForNoDoubterCamera = 2.5f;

    /// <summary>
    /// Starts empty. Each entry carries its own Enabled flag, position and field of view.
    /// </summary>
    public List<StationaryCameraConstants> StationaryFieldCameras = new List<StationaryCameraConstants>();

    public float Elasticity = 1.3f;

    public float BallTargetVerticalViewportOffset = 0.5f;

    #region properties

    public float NoDoubterThreshold
    {
        get
        {
            return _noDoubterThreshold;
        }
        set
        {
            _noDoubterThreshold = value;
        }
    }

    public float CutToFieldingCameraDistance
    {
        get
        {
            return _cutToFieldingCameraDistance;
        }
        set
        {
            _cutToFieldingCameraDistance = value;
        }
    }

    public NoDoubterCameraConstants NoDoubterCamera 
    {
        get
        {
            return _noDoubterCamera;
        }
        set
        {
            _noDoubterCamera = value;
        }
    }

    public float DistanceLimitFromFoulPoleForNoDoubterCamera
    {
        get
        {
            return _distanceLimitFromFoulPoleForNoDoubterCamera;
        }
        set
        {
            _distanceLimitFromFoulPoleForNoDoubterCamera = value;
        }
    }
    #endregion
}

/// <summary>
/// One fixed camera placement. FieldOfView defaults to 23 and Enabled defaults to true.
/// </summary>
[System.Serializable]
public class StationaryCameraConstants
{
    public bool Enabled = true;

    public Vector3 Position;

    public float FieldOfView = 23.0f;
}
