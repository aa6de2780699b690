/*
 * Three status kinds, one each for load, enter and focus status.
 */
namespace GFContextLib
{
	public enum GFContextStatusCategory : uint
	{
		eLoadStatus,
		eEnterStatus,
		eFocusStatus
	}
}
