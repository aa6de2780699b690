/*
 * Ball-bat contact cases, with None at 0 as the default.
 */
namespace Game
{
	public enum BallBatContact
	{
		None,
		OverlapsCurrent,
		OverlapsLast,
		OverlapsCurrentAndLast,
		InBetween
	}
}
