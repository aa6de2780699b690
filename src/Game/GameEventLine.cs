/*
 * Three event lines, valued 0 to 2, with Count at 3.
 */
namespace Game
{
	public enum GameEventLine
	{
		eEventLine0,
		eEventLine1,
		eEventLine2,
		Count
	}
}
