/*
 * Task that, on start, loads the localized font list prefab and the locale text for the given
 * language through the resource streamer, hands the fonts to the UI manager, and loads the text
 * into Localization only when that asset is found.
 */
using UnityEngine;

namespace Game
{
	public class LanguageLoadingTask : GameFramework.Task
	{

		SystemLanguage language;

		public LanguageLoadingTask(SystemLanguage language)
		{
			this.language = language;
		}

		protected override void DoStart ()
		{
			base.DoStart ();

			GameObject assetPrefab = (GameObject) ManagerSingleton<ResourceStreamer>.Instance.GetAsset("Assets/UI/Fonts/LocalizedFontList" + language.ToString());
			ManagerSingleton<SellariaUIManager>.Instance.LocalizedFonts = assetPrefab.GetComponent<LocalizedFontList> ();

			string currentPlatform = GetCurrentPlatformDirectory ();
			// For example English gives "Assets/Texts/Android/English".
			string assetName = "Assets/Texts/" + currentPlatform + language.ToString();

			UnityEngine.Object localeAsset = ManagerSingleton<ResourceStreamer>.Instance.GetAsset(assetName);

			if( null != localeAsset )
			{
				Localization.Load ((TextAsset)localeAsset);
			}
		}

		string GetCurrentPlatformDirectory()
		{
			string directory = "Android/";

			return directory;
		}
	}
}
