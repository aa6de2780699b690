using UnityEngine;

/// <summary>
/// Extra debug line drawings (seen only where the engine shows debug lines).
/// </summary>
public static class DebugExtension
{
	private const int kConeSides = 12;

	/// <summary>
	/// A cone with its tip at position, opening along direction (whose length is the cone's
	/// height) by af_Angle degrees on each side: lines from the tip to its rim, and the rim.
	/// </summary>
	public static void DrawCone(Vector3 av3_Position, Vector3 av3_Direction, Color ao_Color, float af_Angle)
	{
		float length = av3_Direction.magnitude;
		if (length <= 0.0f)
		{
			return;
		}

		Vector3 axis = av3_Direction / length;
		Vector3 side = Vector3.Cross(axis, Mathf.Abs(axis.y) < 0.99f ? Vector3.up : Vector3.right).normalized;
		float radius = length * (float)System.Math.Tan(af_Angle * Mathf.Deg2Rad);
		Vector3 center = av3_Position + av3_Direction;

		Vector3 previous = center + side * radius;
		for (int i = 1; i <= kConeSides; ++i)
		{
			Vector3 rim = center + Quaternion.AngleAxis(360.0f * i / kConeSides, axis) * side * radius;
			Debug.DrawLine(av3_Position, rim, ao_Color);
			Debug.DrawLine(previous, rim, ao_Color);
			previous = rim;
		}
	}
}
