/*
 * Local player slots: Invalid -1, Player1 0, Player2 1 and Count 2.
 */
namespace Game
{
	public enum PlayingUser
	{
		Invalid = -1,
		Player1,
		Player2,
		Count
	}
}
