/*
 * Aimed hit directions: Left 0, Middle 1 and Right 2.
 */
namespace Game
{
	public enum HitDirection
	{
		Left,
		Middle,
		Right
	}
}
