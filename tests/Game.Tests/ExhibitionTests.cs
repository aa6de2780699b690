using Player;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// An exhibition game played from the start program's own start, with typed keys as a user
	/// gives them: the start menu, the main menu's Play and Exhibition, the team selection's Next,
	/// the pitcher choice, then the loading of the stadium and the game's scenes. The computer
	/// pitches to the user's first batter until his at-bat has a result and the next batter is up;
	/// the pause menu's Save and Quit then leaves the stadium for the menus.
	/// </summary>
	[Collection("Engine")]
	public class ExhibitionTests
	{
		private const string SaveAndQuit = "Tab\ntap Save and Quit\ntap Yes\nwait 40";

		[Fact]
		public void TheFirstAtBatEndsAndSaveAndQuitLeavesTheGameForTheMenus()
		{
			using (PlayerRun run = new PlayerRun())
			{
				int batterIndex = 0, outsAndRunners = 0;
				string log = run.Run("Return", "wait 100", "Return", "tap Play", "tap Exhibition", "PageDown", "Return", "wait 30", "Return", "wait 1800",
					(System.Action)(() =>
					{
						BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
						batterIndex = model.GetTeamBatterIndex(TeamSide.Away);
						outsAndRunners = model.Outs + model.RunnerCollection.ActiveRunnersWithoutBatter.Count;
					}),
					// The pause menu opens only between pitches: Start is pressed again until it has.
					SaveAndQuit, SaveAndQuit, SaveAndQuit, "wait 300");

				int inGame = log.IndexOf("[GameFlow] eInGameContext");
				Assert.True(log.IndexOf("[GameFlow] eExhibitionChoosePitcherContext") > 0 && inGame > 0, log);
				// The away side bats first: its first batter is out or on base and the next one is up.
				Assert.True(batterIndex >= 1 && outsAndRunners > 0, run.GameLog);
				// Save and Quit: the stadium is left (its bundles unloaded) for the menus' scene.
				Assert.True(log.IndexOf("[GameFlow] eLeaderboardContext", inGame) > inGame, log);
				Assert.DoesNotContain("InGameContext (uid 19) failed", run.GameLog);
				Assert.Equal("MainMenus", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			}
		}

		/// <summary>
		/// A whole game from the start, typed lines only: Fielding Control Automatic in Settings, a
		/// two-inning exhibition with the mercy rule off; the user swings at every pitch, the computer
		/// fields the balls put in play, and the game reaches Final, its post-game stats and the Play
		/// menu, with no exception logged. The home run is the debug menu's (the Ball game page's
		/// foul-pole hit, switched off once it has flown): its runs count, the popup shows the new
		/// score, then ends.
		/// </summary>
		[Fact]
		public void AGameWithBallsInPlayAndAHomeRunIsPlayedToFinalAndThePlayMenu()
		{
			PlayerRun.WithDebugMenu(() =>
			{
				using (PlayerRun run = new PlayerRun())
				{
					int fielded = 0, homeRuns = 0, homeRunsCounted = 0, foulPoleTaps = 0;
					bool final = false, postGame = false, swung = false;
					BallGameModel subscribed = null;
					System.Collections.Generic.Queue<string> typed = new System.Collections.Generic.Queue<string>();
					System.Func<string> play = () =>
					{
						GameScreen screen = run.Screen;
						BallGameModel model = ManagerSingleton<BallGameModel>.IsValid() ? ManagerSingleton<BallGameModel>.Instance : null;
						if (screen.GameFlowContext == "ePostGameStatsContext") { postGame = true; return "tap Continue"; }
						if (model == null || screen.GameFlowContext != "eInGameContext") return "wait 30";
						if (model != subscribed)
						{
							subscribed = model;
							model.OnPlayHomeRunSequence += () => homeRuns++;
						}
						if (screen.PopupShows && UIScreenFactory.HomeRunSequenceViewInstance != null)
						{
							// The sequence is asked for once the home run's runs are dispatched: the popup's new score is the model's.
							UILabel[] scores = UIScreenFactory.HomeRunSequenceViewInstance.uiObject.GetComponent<HomeRunSequenceVariables>().TeamScores;
							if (scores[2].text == model.Score.GetTotalTeamRuns(TeamSide.Away).ToString() || scores[3].text == model.Score.GetTotalTeamRuns(TeamSide.Home).ToString()) homeRunsCounted++;
						}
						if (model.FieldingMode && model.WasBallHit && model.Baseball.CatchCount > 0 && model.Baseball.Owner != null) fielded++;
						final |= screen.Describe().Contains("ScoreBoardInningNum: Final");
						if (final) return "tap Continue";
						if (!model.FieldingMode && !screen.PopupShows && foulPoleTaps == (homeRuns > 0 ? 1 : 0))
						{
							foulPoleTaps++;
							foreach (string line in new[] { "tap Ball game", "tap Toggle Hit Left NYM Foul Pole", "tap X" }) typed.Enqueue(line);
							return "tap DebugMenuCollision";
						}
						// A swing, then the pitch's end.
						swung = !swung && !model.FieldingMode;
						return swung ? "hold 12 Space" : "wait 30";
					};
					object[] lines = new object[1500];
					lines[0] = "Return\nwait 100\nReturn\ntap Settings\nswipe FieldingControlTypeStepper right\nswipe FieldingControlTypeStepper right\nBackspace";
					lines[1] = "tap Play\ntap Exhibition\nJoystickButton2\ntap MercyRuleStepper/NextIndicator";
					lines[2] = string.Join("\n", System.Linq.Enumerable.Repeat("tap GameLengthStepper/PrevIndicator", 7));
					lines[3] = "tap Back\ntap Next\nReturn\nwait 30\nReturn\nwait 1800";
					for (int i = 4; i < lines.Length; i++) lines[i] = (System.Func<string>)(() => typed.Count > 0 ? typed.Dequeue() : postGame && run.Screen.GameFlowContext == "eMainMenuContextPlay" ? "quit" : play());
					string log = run.Run(lines);

					Assert.True(fielded > 0 && homeRuns > 0 && homeRunsCounted > 0 && final && postGame, "fielded " + fielded + ", home runs " + homeRuns + " (" + homeRunsCounted + " counted), final " + final + ", post-game " + postGame + "\n" + log);
					Assert.Equal("eMainMenuContextPlay", run.Screen.GameFlowContext);
					// No exception but the one the README names for every start (Android-only code).
					string[] exceptions = System.Array.FindAll(run.GameLog.Split('\n'), line => line.Contains("Exception"));
					Assert.True(exceptions.Length == 1 && run.GameLog.Contains("at QualityManager.AndroidJitInit"), string.Join("\n", exceptions));
				}
			});
		}
	}
}
