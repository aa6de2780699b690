using UnityEngine;

/// <summary>
/// Umpire movement and avoidance distances.
/// </summary>
public class UmpireConstants : ScriptableObject
{
    #region Properties

    public float MovementRadius
    {
        get { return _movementRadius; }
    }

	public float AvoidStartDistance
	{
		get { return _avoidStartDistance; }
	}

   /// <summary>
   /// Stop distance is compared alongside start distance for avoidance.
   /// </summary>
   public float AvoidStopDistance
	{
		get { return _avoidStopDistance; }
	}

   public float FairCallMaxBaseLineDistance
	{
		get { return _fairCallMaxBaseLineDistance; }
	}

    #endregion

    #region serialized methods

    [SerializeField]
    private float _movementRadius;

	[SerializeField]
	private float _avoidStartDistance;

	[SerializeField]
	private float _avoidStopDistance;

	[SerializeField]
	private float _fairCallMaxBaseLineDistance;//max distance of the ball to the base line for it to be labeled a 'fair' call

    #endregion

    private void Awake()
    {
    }
}
