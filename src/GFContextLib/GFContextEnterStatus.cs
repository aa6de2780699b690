/*
 * Enter states stored as uint, with eNotEntered (0) as the default.
 */
namespace GFContextLib
{
	public enum GFContextEnterStatus : uint
	{
		eNotEntered,
		eEntering,
		eEntered,
		eLeaving
	}
}
