using UnityEngine;

/// <summary>
/// A touch-screen finger, followed through the engine's touches by its finger id.
/// </summary>
public class TouchscreenTouch : TouchInfo
{
	private readonly int mi_FingerId;
	private Vector2 mv2_Position;
	private bool mb_Released;
	private bool mb_Exists = true;

	public TouchscreenTouch(int ai_FingerId)
	{
		mi_FingerId = ai_FingerId;
		ReadTouch();
	}

	public override void Update()
	{
		if (mb_Released)
		{
			mb_Exists = false;
			return;
		}
		ReadTouch();
	}

	public override bool Exists()
	{
		return mb_Exists;
	}

	public override bool IsReleased()
	{
		return mb_Released;
	}

	public override Vector2 GetPosition()
	{
		return mv2_Position;
	}

	/// <summary>
	/// Takes the position and phase of this finger's touch; a finger no longer on the screen
	/// counts as released where it was last seen.
	/// </summary>
	private void ReadTouch()
	{
		foreach (Touch o_Touch in Input.touches)
		{
			if (o_Touch.fingerId == mi_FingerId)
			{
				mv2_Position = o_Touch.position;
				mb_Released = o_Touch.phase == TouchPhase.Ended || o_Touch.phase == TouchPhase.Canceled;
				return;
			}
		}
		mb_Released = true;
	}
}
