/*
 * Three hit quality grades from Bad (0) to Good (2), with Count at 3.
 */
namespace Game
{
	public enum HitQuality
	{
		Bad,
		Okay,
		Good,
		Count
	}
}
