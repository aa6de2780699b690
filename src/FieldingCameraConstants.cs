/*
 * Holds the fielding camera's framing values (field of view, horizontal and vertical distance,
 * near clipping plane, XZ orientation) as a ScriptableObject behind GenericCameraConstants, with a
 * reset that restores fixed defaults.
 */
using UnityEngine;

public class FieldingCameraConstants : ScriptableObject, GenericCameraConstants
{
	[SerializeField]
	private float _fieldOfView;
	[SerializeField]
	private float _horizontalDistance;
	[SerializeField]
	private float _verticalDistance;
	[SerializeField]
	private float _nearClippingPlaneDistance = 0.1f;
	/// <summary>
	/// Lacks SerializeField, so its value comes only from ResetConstantsToDefaults or the setter,
	/// never from the saved asset.
	/// </summary>
	private Vector3 _orientationXZ;

    public FieldingCameraConstants()
    {
        ResetConstantsToDefaults();
    }

    /// <summary>
    /// Leaves _nearClippingPlaneDistance as it was.
    /// </summary>
    public void ResetConstantsToDefaults()
    {
        _fieldOfView = 20f;
        _horizontalDistance = 59.2f;
        _verticalDistance = 41.5f;
        _orientationXZ = SimMathConstants.InFrontOfHomePlate;
    }

	public float FieldOfView
	{
		get
		{
			return this._fieldOfView;
		}
		// Values outside the open range 0 to 180 are dropped silently, so setting 0 or 180 keeps
		// the old angle.
		set
		{
			if (value > 0f && value < 180f)
			{
				this._fieldOfView = value;
			}
		}
	}

	public float HorizontalDistance
	{
		get
		{
			return this._horizontalDistance;
		}
		set
		{
			this._horizontalDistance = value;
		}
	}

	public float VerticalDistance
	{
		get
		{
			return this._verticalDistance;
		}
		set
		{
			this._verticalDistance = value;
		}
	}

	public float NearClippingPlaneDistance
	{
		get
		{
			return this._nearClippingPlaneDistance;
		}
		set
		{
			this._nearClippingPlaneDistance = value;
		}
	}

	public Vector3 OrientationXZ
	{
		get
		{
			return this._orientationXZ;
		}
		set
		{
			this._orientationXZ = value;
		}
	}
}
