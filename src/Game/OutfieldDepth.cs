/*
 * Outfield depth: None 0, Shallow 1 and Deep 2.
 */
namespace Game
{
	public enum OutfieldDepth
	{
		None,
		Shallow,
		Deep
	}
}
