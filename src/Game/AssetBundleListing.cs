using UnityEngine;

namespace Game
{
	/// <summary>
	/// Listing of the platform-specific assets that come with downloadable content. GlobalData
	/// keeps one as PlatformSpecificPrefabs.
	/// </summary>
	public class AssetBundleListing : ScriptableObject
	{
	}
}
