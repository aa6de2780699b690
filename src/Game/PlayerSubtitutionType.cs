/*
 * Substitution kinds, with NotSet at -1 as the unassigned marker.
 */
namespace Game
{
	public enum PlayerSubtitutionType
	{
		NotSet = -1,
		Pitcher,
		Batter,
		DoublePitcher
	}
}
