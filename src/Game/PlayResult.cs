/*
 * Outcome of a single pitch; Strike is 0 and so the default.
 */
namespace Game
{
	public enum PlayResult
	{
		Strike,
		Foul,
		Ball,
		BallInPlay,
		HitByPitch
	}
}
