/*
 * All-Star uniform types; Home is the only value.
 */
namespace Game
{
	public enum AllStarUniformTypes
	{
		Home
	}
}
