/*
 * Five standard uniform choices, with Home at 0 as the default.
 */
namespace Game
{
	public enum StandardUniformTypes
	{
		Home,
		Away,
		Alt,
		Alt2,
		Retro
	}
}
