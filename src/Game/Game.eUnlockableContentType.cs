/*
 * Kinds of unlockable content; Count follows the last kind, so it equals 2.
 */
namespace Game
{
	public enum eUnlockableContentType {
		FullVersion		= 0,
		AlumniDLC,

		Count
	}
}
