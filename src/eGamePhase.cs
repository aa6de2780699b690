/// <summary>
/// Four game phases, with BOOT_FLOW at 0 as the default.
/// </summary>
public enum eGamePhase
{
	BOOT_FLOW,
	IN_MENUS,
	LOADING_SCREEN,
	IN_GAME
}
