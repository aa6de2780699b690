using System;
using System.Collections.Generic;
using System.IO;
using Game;
using UnityEngine;

namespace Game.Tests
{
	/// <summary>
	/// The smallest scene the game's screens start in, read from a temporary Assets folder that
	/// holds the shipped Resources (the views) and the plain prefabs of this file: the global data
	/// (with its configuration), the prompts bar, the UI sounds, the debug menu, the UI root with
	/// its focus controller and layers, and a slider. On the first frame the boot manager starts
	/// the contexts as at the program's start: the game flow enters the logos, which (with no
	/// boot video) go on to the legal screen. Frames are short, so the legal screen's 2 s delay
	/// before the initial loading is not reached.
	/// </summary>
	internal sealed class ScreenScene : IDisposable
	{
		public const float kFrame = 0.05f;

		private readonly string _folder;

		public ScreenScene()
		{
			PlayerRun.Forget();
			_folder = Path.Combine(Path.GetTempPath(), "ScreenScene-" + Guid.NewGuid().ToString("N"));
			CopyFolder(Path.Combine(SeasonSupport.AssetsPath, "Resources"), Path.Combine(_folder, "Assets", "Resources"));
			foreach (KeyValuePair<string, string> asset in Assets())
			{
				string file = Path.Combine(_folder, "Assets", "Resources", asset.Key + ".json");
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				File.WriteAllText(file, asset.Value);
			}
			Directory.CreateDirectory(Path.Combine(_folder, "Persistent"));
			Application.SetPersistentDataPath(Path.Combine(_folder, "Persistent"));
			Resources.AssetsRoot = Path.Combine(_folder, "Assets");

			foreach (string root in new[] { "GlobalData", "Prompts", "UIRoot", "DebugMenu", "Audio" })
			{
				Spawn("Test/" + root);
			}
			InputDeviceFeeder.Ensure();
			new GameObject("BootManager").AddComponent<BootManager>();
		}

		public GameContextSystem Contexts
		{
			get { return ManagerSingleton<BootManager>.Instance.GameContextSystem; }
		}

		public UIFocusController Focus
		{
			get { return UIScreenViewMgr.Instance.FocusController; }
		}

		public void Frames(int count)
		{
			for (int i = 0; i < count; ++i)
			{
				Input.BeginFrame();
				EngineLoop.Step(kFrame);
			}
		}

		public static GameObject Spawn(string path)
		{
			return UnityEngine.Object.Instantiate(Resources.Load<GameObject>(path));
		}

		/// <summary>
		/// Loads a text table for each language given (name, then its lines), in that order, so
		/// the last one becomes the current language.
		/// </summary>
		public static void LoadTexts(params string[][] languages)
		{
			foreach (string[] language in languages)
			{
				TextAsset table = new TextAsset(string.Join("\n", language, 1, language.Length - 1));
				table.name = language[0];
				Localization.Load(table);
			}
		}

		public void Dispose()
		{
			PlayerRun.Forget();
			try
			{
				Directory.Delete(_folder, true);
			}
			catch (IOException)
			{
			}
		}

		private static void CopyFolder(string from, string to)
		{
			foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
			{
				string copy = Path.Combine(to, Path.GetRelativePath(from, file));
				Directory.CreateDirectory(Path.GetDirectoryName(copy));
				File.Copy(file, copy);
			}
		}

		private static Dictionary<string, string> Assets()
		{
			return new Dictionary<string, string>
			{
				{ "Test/Config", @"{ ""type"": ""EmbeddedConfigFile"", ""fields"": { ""Config"": {} } }" },
				{ "Test/GlobalData", @"{ ""name"": ""GlobalData"", ""components"": [
					{ ""type"": ""ConfigurationFileContainer"", ""fields"": { ""EmbeddedConfigFile"": { ""asset"": ""Test/Config"" } } },
					{ ""type"": ""Game.GlobalData"", ""fields"": { ""_configFileContainer"": { ""ref"": """" } } } ] }" },
				{ "Test/Prompts", @"{ ""name"": ""Prompts"", ""components"": [ { ""type"": ""Game.PromptsManager"", ""fields"": {
					""_mobileButtonPromptsBar"": { ""ref"": ""Bar"" }, ""_mobilePromptsContainer"": { ""ref"": ""Bar/Container"" } } } ],
					""children"": [ { ""name"": ""Bar"", ""children"": [ { ""name"": ""Container"", ""components"": [ { ""type"": ""UIWidget"" } ] } ] } ] }" },
				{ "Test/Audio", @"{ ""name"": ""Audio"", ""components"": [ { ""type"": ""UnityEngine.NetworkView"" }, { ""type"": ""Game.AudioScripts"" } ],
					""children"": [ { ""name"": ""UI"", ""components"": [ { ""type"": ""Game.AudioScript_UI_Back"" }, { ""type"": ""Game.AudioScript_UI_Error"" },
						{ ""type"": ""Game.AudioScript_UI_Highlight"" }, { ""type"": ""Game.AudioScript_UI_Select"" } ] } ] }" },
				{ "Test/DebugMenu", @"{ ""name"": ""DebugMenu"", ""components"": [ { ""type"": ""GameFramework.debug.DebugMenu"" } ],
					""children"": [ { ""name"": ""DebugMenuCollision"", ""components"": [ { ""type"": ""DebugMenuOpener"" } ] } ] }" },
				{ "Test/UIRoot", @"{ ""name"": ""UIRoot"", ""components"": [ { ""type"": ""UIRoot"" }, { ""type"": ""UIFocusController"" },
					{ ""type"": ""SellariaUIManager"", ""fields"": { ""_uiRoot"": { ""ref"": """" } } } ],
					""children"": [ { ""name"": ""Menus"", ""tag"": ""UIMenuLayer0"" }, { ""name"": ""Popups"", ""tag"": ""UIPopupLayer"" } ] }" },
				{ "Test/Slider", @"{ ""name"": ""Slider"", ""components"": [ { ""type"": ""Game.UISettingSlider"", ""fields"": {
					""_slider"": { ""ref"": ""Bar"" }, ""_minValue"": 0, ""_maxValue"": 10, ""_incValue"": 1 } } ],
					""children"": [ { ""name"": ""Bar"", ""components"": [ { ""type"": ""UISlider"" } ] } ] }" },
			};
		}
	}
}
