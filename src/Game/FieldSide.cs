/*
 * None is -1, and Count equals Both (2), so it counts only Left and Right.
 */
namespace Game
{
	public enum FieldSide
	{
		None = -1,
		Left,
		Right,
		Both,
		Count = 2
	}
}
