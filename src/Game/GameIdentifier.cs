/*
 * Holds the game's identifier string as a compile-time constant.
 */
namespace Game
{
	public static class GameIdentifier
	{
		public const string kGameIdentifier = "RBIBaseball";
	}
}
