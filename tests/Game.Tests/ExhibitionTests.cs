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
	/// An exhibition game played from the start program's own start, with typed keys as a user
	/// gives them: the start menu, the main menu's Play and Exhibition, the team selection's Next,
	/// the pitcher choice, then the loading of the stadium and the game's scenes; the computer
	/// pitches to the user's first batter until his at-bat has a result.
	/// </summary>
	[Collection("Engine")]
	public class ExhibitionTests
	{
		/// <summary>
		/// The game's lazily made services, its screen manager and its input automation (which feeds
		/// the input devices in) of an earlier run in this process are forgotten, as a new start of
		/// the program has none.
		/// </summary>
		internal static void ForgetServices()
		{
			typeof(UIScreenViewMgr).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			typeof(AutomationManager).GetField("s_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			typeof(InputUtils).GetField("_inputs", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			foreach (Type type in typeof(BallGameModel).Assembly.GetTypes())
			{
				for (Type t = type.BaseType; t != null; t = t.BaseType)
				{
					if (t.IsGenericType && !t.ContainsGenericParameters && t.GetGenericTypeDefinition() == typeof(UnityService<>))
					{
						t.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
					}
				}
			}
		}

		[Fact]
		public void ExhibitionFromTheStartPlaysTheFirstAtBat()
		{
			EngineLoop.Reset();
			ForgetServices();
			string dataPath = Path.Combine(Path.GetTempPath(), "player-exhibition-test-" + Guid.NewGuid().ToString("N"));
			StringWriter output = new StringWriter();
			string keys = string.Join("\n", "Return", "wait 100", "Return", "tap Play", "tap Exhibition", "PageDown", "Return", "wait 30", "Return", "wait 1800", "");
			try
			{
				int code = Program.Run(new[] { "--data-path", dataPath }, new StringReader(keys), output);

				string log = output.ToString();
				Assert.Equal(0, code);
				int choosePitcher = log.IndexOf("[GameFlow] eExhibitionChoosePitcherContext");
				int inGame = log.IndexOf("[GameFlow] eInGameContext");
				Assert.True(choosePitcher > 0 && inGame > choosePitcher, log);
				BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
				Assert.Equal(InningSide.Top, model.InningSide);
				// The away side bats first: its first batter's at-bat has ended and the next one is up.
				Assert.True(model.GetTeamBatterIndex(TeamSide.Away) >= 1, log);
				Assert.True(model.Outs > 0 || model.RunnerCollection.ActiveRunnersWithoutBatter.Count > 0, log);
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
