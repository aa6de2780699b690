/*
 * Six uint context actions: load, unload, enter, leave, unfocus and focus.
 */
namespace GFContextLib
{
	public enum GFContextAction : uint
	{
		eLoad,
		eUnload,
		eEnter,
		eLeave,
		eUnfocus,
		eFocus
	}
}
