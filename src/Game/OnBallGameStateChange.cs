/*
 * Handler that receives the eBallGameState being changed to.
 */
namespace Game
{
	public delegate void OnBallGameStateChange(eBallGameState newState);
}
