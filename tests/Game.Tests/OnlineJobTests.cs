using System;
using System.IO;
using System.Reflection;
using GFContextLib;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Online play and the debug menu from the start, as a user drives them: with the debug menu
	/// switched on by the game's settings file, a tap on the debug corner opens the menu, its Network
	/// page lists the online manager's invokers, and Host starts a friendly match on the offline
	/// network (the program becomes the server).
	/// </summary>
	[Collection("Engine")]
	public class OnlineJobTests
	{
		[Fact]
		public void TheDebugMenuOpensFromTheStartAndItsNetworkPageHostsAFriendlyMatch()
		{
			string dataPath = Path.Combine(Path.GetTempPath(), "player-online-test-" + Guid.NewGuid().ToString("N"));
			// The game reads its settings file from the working folder.
			string config = Path.GetFullPath("rbi_config.xml");
			string previous = File.Exists(config) ? File.ReadAllText(config) : null;
			StringWriter output = new StringWriter();
			try
			{
				File.WriteAllText(config, "<?xml version=\"1.0\"?>\n<ConfigurationFile><useDebug>true</useDebug></ConfigurationFile>\n");
				StringReader input = new StringReader("Return\nReturn\ntap Play\ntap DebugMenuCollision\ntap Network\nshow\ntap Host\n");
				int code = Program.Run(new[] { "--data-path", dataPath, "--frames", "9000" }, input, output);

				string log = output.ToString().Replace("\r\n", "\n");
				Assert.Equal(0, code);
				Assert.Contains("  Host  (IMGUI button)\n", log);
				Assert.Contains("  IMGUI Box: Network\n", log);
				GameScreen screen = new GameScreen();
				Assert.Equal("eMainMenuContextPlay", screen.GameFlowContext);
				DebugMenuContextMgr debugMenu = screen.ContextSystem.GetContextMgr<DebugMenuContextMgr>();
				Assert.Equal((uint)DebugMenuContextMgr.ContextUid.eVisibleContext, debugMenu.CurrentContextUid);
				Assert.True(MultiplayerManager.IsHost, log);
				Assert.True(MultiplayerManager.IsOnlineGame);
				Assert.False(MultiplayerManager.IsConnected);
			}
			finally
			{
				if (previous != null) File.WriteAllText(config, previous);
				else File.Delete(config);
				Platform.Reset();
				SceneManager.Reset();
				Resources.AssetsRoot = null;
				ForgetSingletons();
				if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
			}
		}

		/// <summary>
		/// No instance of the game's singletons left for the next test, as a new process of the
		/// player would start.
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
