/*
 * Batter action state, idle, bunting or swinging, with Idle at 0.
 */
namespace Game
{
	public enum BattingState
	{
		Idle,
		Bunting,
		Swinging
	}
}
