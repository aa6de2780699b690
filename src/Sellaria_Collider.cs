using UnityEngine;

/// <summary>
/// Helpers for colliders of the Sellaria objects.
/// </summary>
public static class Sellaria_Collider
{
	/// <summary>
	/// The component of the object that owns the collider: on the collider's object or on one of
	/// its parents; null when there is none.
	/// </summary>
	public static T GetComponentFromCollider<T>(Collider ao_Collider) where T : Component
	{
		return ao_Collider.GetComponentInParent<T>();
	}
}
