/*
 * Camera modes; None is -1, so Fielding is 0 and the default.
 */
namespace Game
{
	public enum CameraMode
	{
		None = -1,
		Fielding,
		Bat,
		Scoreboard,
		FreeCam,
		PitcherSelect,
		NoDoubter,
		PostNoDoubter,
		HomeRunSequence
	}
}
