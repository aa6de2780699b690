using System;
using System.IO;
using System.Reflection;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The start program's own start: with no input, the game boots from the entry scene through
	/// the logos, the legal screen and the initial loading to the start menu, where it waits for a
	/// key; typed keys and taps then reach the main menu and open its entries' screens.
	/// </summary>
	[Collection("Engine")]
	public class StartTests
	{
		[Fact]
		public void StartWithNoInputReachesTheStartMenu()
		{
			string dataPath = Path.Combine(Path.GetTempPath(), "player-start-test-" + Guid.NewGuid().ToString("N"));
			StringWriter output = new StringWriter();
			try
			{
				int code = Program.Run(new[] { "--data-path", dataPath, "--frames", "9000" }, TextReader.Null, output);

				string log = output.ToString();
				Assert.Equal(0, code);
				Assert.Contains("[player] the start menu waits for a key", log);
				GameScreen screen = new GameScreen();
				Assert.Equal(GameScreen.StartMenuContext, screen.GameFlowContext);
				Assert.True(screen.StartMenuWaits, log);
				Assert.Contains("[GameFlow] eLogosContext\n[GameFlow] eLegalScreenContext\n[GameFlow] eInitialLoadingContext\n[GameFlow] eStartMenuContext", log.Replace("\r\n", "\n"));
			}
			finally
			{
				EngineLoop.Reset();
				SceneManager.Reset();
				Resources.AssetsRoot = null;
				ForgetSingletons();
				if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
			}
		}

		[Fact]
		public void TypedInputOpensTheMainMenuAndTheExhibitionTeamSelection()
		{
			string dataPath = Path.Combine(Path.GetTempPath(), "player-menus-test-" + Guid.NewGuid().ToString("N"));
			StringWriter output = new StringWriter();
			try
			{
				StringReader input = new StringReader("Return\nReturn\ntap Play\ntap Exhibition\n");
				int code = Program.Run(new[] { "--data-path", dataPath, "--frames", "9000" }, input, output);

				string log = output.ToString().Replace("\r\n", "\n");
				Assert.Equal(0, code);
				Assert.Contains("[GameFlow] eXblaMainMenuContext\n[GameFlow] eMainMenuContextPlay\n[GameFlow] eExhibitionModeContext", log);
				GameScreen screen = new GameScreen();
				Assert.Equal("eExhibitionModeContext", screen.GameFlowContext);
				Assert.True(screen.IsSettled, log);
				Assert.Contains("M_TeamSelectionPrefab(Clone)/Title: Select Team", screen.Describe());
			}
			finally
			{
				EngineLoop.Reset();
				SceneManager.Reset();
				Resources.AssetsRoot = null;
				ForgetSingletons();
				if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
			}
		}

		/// <summary>
		/// What a new process of the player would start with: no instance of the game's singletons
		/// (managers, services) left from the run before. Some managers hide the base class's
		/// OnDestroy, and the services are plain objects, so destroying the objects leaves them set.
		/// </summary>
		private static void ForgetSingletons()
		{
			foreach (Type type in typeof(BootManager).Assembly.GetTypes())
			{
				for (Type b = type.BaseType; b != null; b = b.BaseType)
				{
					if (!b.IsGenericType || b.ContainsGenericParameters) continue;
					Type definition = b.GetGenericTypeDefinition();
					if (definition != typeof(ManagerSingleton<>) && definition != typeof(UnityService<>) && definition != typeof(Singleton<>)) continue;
					b.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
					break;
				}
			}
		}
	}
}
