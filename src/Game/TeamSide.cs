/*
 * Team sides: None -1, Home 0, Away 1 and Count 2.
 */
namespace Game
{
	public enum TeamSide
	{
		None = -1,
		Home,
		Away,
		Count
	}
}
