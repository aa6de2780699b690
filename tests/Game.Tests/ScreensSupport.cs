using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Game;
using UnityEngine;

namespace Game.Tests
{
	/// <summary>
	/// The smallest scene the game's screens start in, from plain prefabs written by this file
	/// to a temporary Assets folder: the global data (with its configuration), the prompts bar,
	/// the UI sounds, the debug menu, the UI root with its focus controller and layers, the boot
	/// manager, and the views and widgets the screen tests open. On the first frame the boot
	/// manager starts the contexts as at the program's start: the game flow enters the logos,
	/// which (with no boot video) go on to the legal screen. Frames are short, so the legal
	/// screen's 2 s delay before the initial loading is not reached.
	/// </summary>
	internal sealed class ScreenScene : IDisposable
	{
		public const float kFrame = 0.05f;

		private readonly string _folder;

		public ScreenScene()
		{
			EngineLoop.Reset();
			_folder = Path.Combine(Path.GetTempPath(), "ScreenScene-" + Guid.NewGuid().ToString("N"));
			foreach (KeyValuePair<string, string> asset in Assets())
			{
				string file = Path.Combine(_folder, "Assets", "Resources", asset.Key + ".json");
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				File.WriteAllText(file, asset.Value);
			}
			Directory.CreateDirectory(Path.Combine(_folder, "Persistent"));
			Application.SetPersistentDataPath(Path.Combine(_folder, "Persistent"));
			Resources.AssetsRoot = Path.Combine(_folder, "Assets");

			// The screen view manager keeps the focus controller of the first UI root it met.
			typeof(UIScreenViewMgr).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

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
			EngineLoop.Reset();
			Resources.AssetsRoot = null;
			try
			{
				Directory.Delete(_folder, true);
			}
			catch (IOException)
			{
			}
		}

		private static Dictionary<string, string> Assets()
		{
			Dictionary<string, string> assets = new Dictionary<string, string>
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
				{ "UIPrefabs/M_LegalScreenPrefab", @"{ ""name"": ""M_LegalScreenPrefab"", ""components"": [ { ""type"": ""Game.LegalScreenVariables"" } ],
					""children"": [ { ""name"": ""Logo"" }, { ""name"": ""LegalScreen"" } ] }" },
				{ "UIPrefabs/M_OptionsScreenSizePrefab", @"{ ""name"": ""M_OptionsScreenSizePrefab"", ""components"": [ { ""type"": ""Game.OptionsScreenSizeVariables"", ""fields"": {
					""ScreenSizeBox"": { ""ref"": ""Box"" }, ""DescriptionLabel"": { ""ref"": ""Description"" } } } ],
					""children"": [ { ""name"": ""Box"", ""components"": [ { ""type"": ""UISprite"" } ] }, { ""name"": ""Description"", ""components"": [ { ""type"": ""UILabel"" } ] } ] }" },
				{ "UIPrefabs/PopupButton", @"{ ""name"": ""PopupButton"", ""components"": [ { ""type"": ""UIWidget"", ""fields"": { ""_width"": 200, ""_height"": 60 } },
					{ ""type"": ""Game.UIPopupRenderer"", ""fields"": { ""Label"": { ""ref"": ""Label"" } } } ],
					""children"": [ { ""name"": ""Label"", ""components"": [ { ""type"": ""UILabel"" } ] } ] }" },
				{ "UIPrefabs/GenericPopupPrefab", @"{ ""name"": ""GenericPopupPrefab"", ""components"": [ { ""type"": ""Game.GenericPopupVariables"", ""fields"": {
					""_popupTitle"": { ""ref"": ""Title"" }, ""_popupDescription"": { ""ref"": ""Description"" },
					""_horizontalMenuContainer"": { ""ref"": ""Horizontal"" }, ""_verticalMenuContainer"": { ""ref"": ""Vertical"" }, ""_menuWindow"": { ""ref"": ""Window"" },
					""_horizontalPopupRenderer"": { ""asset"": ""UIPrefabs/PopupButton"" }, ""_mobileVerticalPopupRenderer"": { ""asset"": ""UIPrefabs/PopupButton"" } } } ],
					""children"": [ { ""name"": ""Title"", ""components"": [ { ""type"": ""UILabel"" } ] }, { ""name"": ""Description"", ""components"": [ { ""type"": ""UILabel"" } ] },
						{ ""name"": ""Horizontal"", ""components"": [ { ""type"": ""UIWidget"", ""fields"": { ""_width"": 700 } } ] }, { ""name"": ""Vertical"" }, { ""name"": ""Window"" } ] }" },
			};

			// The postseason calendar tile: a child widget for each of its fields.
			StringBuilder fields = new StringBuilder();
			StringBuilder children = new StringBuilder();
			string[] widgets =
			{
				"gameLabel:UILabel", "gameNumberLabel:UILabel", "versusLabel:UILabel", "resultLabel:UILabel", "ifNecessarylabel:UILabel",
				"timeLabel:UILabel", "notInVersusLabel:UILabel", "notInIfNecessarylabel:UILabel", "notInHomeScoreLabel:UILabel",
				"notInAwayScoreLabel:UILabel", "outline:UISprite", "leftBacking:UISprite", "rightBacking:UISprite", "versusBanding:UISprite",
				"versusTeamTex:UITexture", "homeTeamTex:UITexture", "awayTeamTex:UITexture",
			};
			foreach (string widget in widgets)
			{
				string[] parts = widget.Split(':');
				fields.AppendFormat(@"""{0}"": {{ ""ref"": ""{0}"" }}, ", parts[0]);
				children.AppendFormat(@"{{ ""name"": ""{0}"", ""components"": [ {{ ""type"": ""{1}"" }} ] }}, ", parts[0], parts[1]);
			}
			assets.Add("Test/PostSeasonTile", @"{ ""name"": ""PostSeasonTile"", ""components"": [ { ""type"": ""PostSeasonHubCalendarObject"", ""fields"": { "
				+ fields + @"""formatColors"": [ { ""Format"": ""GamePlayed"" } ] } } ], ""children"": [ " + children.ToString().TrimEnd(',', ' ') + " ] }");
			return assets;
		}
	}
}
