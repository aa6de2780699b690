/*
 * Fielding action kinds, with MoveTo at 0 as the default.
 */
namespace Game
{
	public enum ActionTypes
	{
		MoveTo,
		Cover,
		Cutoff,
		Support
	}
}
