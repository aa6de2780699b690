/*
 * Zone difficulty levels, Easy at zero or Hard, with None at -1 below both.
 */
namespace Game {
	public enum eZoneDifficulty {
		None = -1,
		Easy = 0,
		Hard
	}
}
