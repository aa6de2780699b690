/*
 * Focus states stored as uint; the default value, 0, is eFocused, not an unfocused state.
 */
namespace GFContextLib
{
	public enum GFContextFocusStatus : uint
	{
		eFocused,
		eUnfocusing,
		eUnfocused,
		eFocusing
	}
}
