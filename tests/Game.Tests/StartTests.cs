using System;
using System.IO;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The start program's own start: with no input, the game boots from the entry scene through
	/// the logos, the legal screen and the initial loading to the start menu, where it waits for a
	/// key.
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
				if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
			}
		}
	}
}
