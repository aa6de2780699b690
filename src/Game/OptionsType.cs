/*
 * Options screen contexts: main menu 0, pause menu 1 and Count 2.
 */
namespace Game
{
	public enum OptionsType
	{
		MainMenuOptions,
		PauseMenuOptions,
		Count
	}
}
