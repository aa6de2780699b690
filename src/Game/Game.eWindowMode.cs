/*
 * Two-state window mode setting; Windowed is zero, so it is the enum default.
 */
namespace Game {
	public enum eWindowMode {
		Windowed = 0,
		Fullscreen
	}
}
