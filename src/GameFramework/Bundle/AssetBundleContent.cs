using UnityEngine;

namespace GameFramework.Bundle
{
	/// <summary>
	/// A bundle's index, stored in it as "__mainAsset__": the paths of the assets the bundle holds.
	/// </summary>
	public class AssetBundleContent : ScriptableObject
	{
		public string[] Content;
	}
}
