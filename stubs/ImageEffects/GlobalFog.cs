// Stand-in for GlobalFog (the engine's standard image effects package): the camera effect that
// draws height and distance fog. Nothing is rendered; the game only names its fog mode.
using UnityEngine;

public class GlobalFog : MonoBehaviour
{
	public enum FogMode
	{
		AbsoluteYAndDistance,
		AbsoluteY,
		Distance,
		RelativeYAndDistance
	}

	public FogMode fogMode;
}
