using UnityEngine;

/// <summary>
/// One finger (or other pointer) followed from the frame it touched until it is lifted. Update is
/// called once a frame; the frame after it is released it stops existing and is dropped.
/// </summary>
public abstract class TouchInfo
{
	public abstract void Update();

	/// <summary>
	/// False from the frame after the touch was released.
	/// </summary>
	public abstract bool Exists();

	/// <summary>
	/// True on the frame the touch was released.
	/// </summary>
	public abstract bool IsReleased();

	/// <summary>
	/// Screen position in pixels.
	/// </summary>
	public abstract Vector2 GetPosition();
}
