/*
 * Two-state vertical sync setting; Disabled is zero, so it is the enum default.
 */
namespace Game {
	public enum eVsyncType {
		Disabled = 0,
		Enabled
	}
}
