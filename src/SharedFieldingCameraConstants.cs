using UnityEngine;

/// <summary>
/// Fielding camera tuning. The defaults are set in the constructor.
/// </summary>
public class SharedFieldingCameraConstants : ScriptableObject
{
	[SerializeField]
	public float FadeToInfieldDuration;

	[SerializeField]
	public float MaxFieldingCameraAngle; //angle formed by right foul pole to the line the camera moves across (formed at home plate)
	
	[SerializeField]
    public float MaximumBackwardsTravel;

	[SerializeField]
    public float InfieldHitThreshold;


	/// <summary>
	/// Runs on instance creation; Unity's serialized values then replace these defaults.
	/// </summary>
	public SharedFieldingCameraConstants()
	{
		ResetConstantsToDefaults();
	}

	public void ResetConstantsToDefaults()
	{
		FadeToInfieldDuration = 4.0f;
		MaxFieldingCameraAngle = 50.0f; 
		MaximumBackwardsTravel = 14.0f;
		InfieldHitThreshold = 30;
	}

}
