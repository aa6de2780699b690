/*
 * Load states stored as uint, with eNotLoaded (0) as the default.
 */
namespace GFContextLib
{
	public enum GFContextLoadStatus : uint
	{
		eNotLoaded,
		eLoading,
		eLoaded,
		eUnloading
	}
}
