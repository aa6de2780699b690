using GameFramework;
using Player;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// An exhibition game played from the start program's own start, with typed keys as a user
	/// gives them: the start menu, the main menu's Play and Exhibition, the team selection's Next,
	/// the pitcher choice, then the loading of the stadium and the game's scenes. The computer
	/// pitches to the user's first batter until his at-bat has a result and the next batter is up;
	/// the pause menu's Save and Quit then leaves the stadium for the menus. Where a batter's swing
	/// sends the ball depends on its timing.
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
		/// An exhibition whose Game Options turn the mercy rule off, saved and quit in its first
		/// inning, is continued on the next start with the mercy rule still off.
		/// </summary>
		[Fact]
		public void AContinuedExhibitionKeepsItsMercyRuleOff()
		{
			using (PlayerRun run = new PlayerRun())
			{
				run.Run("Return\nwait 100\nReturn\ntap Play\ntap Exhibition\nJoystickButton2\ntap MercyRuleStepper/NextIndicator\ntap Back\ntap Next\nReturn\nwait 30\nReturn\nwait 300",
					SaveAndQuit, SaveAndQuit, SaveAndQuit);
				string log = run.Run("tap Continue Game\ntap OK\nwait 30");
				Assert.Equal("eInGameContext", run.Screen.GameFlowContext);
				Assert.False(ManagerSingleton<GlobalData>.Instance.GameSetup.GetMercyRule(), log);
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

		/// <summary>
		/// From the start, typed keys only, Fielding Control Automatic: the user watches the
		/// computer's pitches and swings early (0.22 s before the ball reaches home plate) until he
		/// meets one, then late (0.11 s): the early swing's ball leaves at least 10 degrees off
		/// centre field to his pull side, the late one's to the opposite side. The computer's
		/// batters, whose swing timing is drawn for each pitch, send theirs over at least 40 degrees
		/// of the field. Every swing met the ball at the same bat angle (the ball's path was
		/// stretched 15-20 m around it), so every ball went within 3 degrees of centre field.
		/// </summary>
		[Fact]
		public void TheSwingsTimingSendsTheBallToPullOrOppositeField()
		{
			using (PlayerRun run = new PlayerRun())
			{
				System.Collections.Generic.List<float> user = new System.Collections.Generic.List<float>(), computer = new System.Collections.Generic.List<float>();
				UnityEngine.Vector3 launch = UnityEngine.Vector3.zero;
				float pullSide = 1f;
				bool pitched = false;
				System.Func<string> play = () =>
				{
					if (!ManagerSingleton<BallGameModel>.IsValid()) return "quit";
					BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
					// The ball is disposed at each new half inning until the next one is made.
					if (model.Baseball == null) return "wait 1";
					bool userBats = ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserOffense().Device != GameFramework.Device.Ai;
					if (model.Baseball.LastBatVelocity != launch && model.Baseball.LastBatVelocity.x != 0f)
					{
						// Degrees off centre field (45 degrees between the foul lines), toward left field positive.
						launch = model.Baseball.LastBatVelocity;
						float angle = UnityEngine.Mathf.Atan2(launch.z, launch.x) * UnityEngine.Mathf.Rad2Deg - 45f;
						(userBats ? user : computer).Add(userBats ? angle * pullSide : angle);
					}
					if (user.Count >= 2 && computer.Count >= 12) return "quit";
					if (!userBats) return (pitched = !pitched) ? "hold 12 Space" : "wait 40";
					if (!OnField.PitchWithin(model, user.Count == 0 ? 0.22f : 0.11f)) return "wait 1";
					pullSide = model.CurrentBatter.BattingRighHanded ? 1f : -1f;
					return "hold 12 Space";
				};
				object[] lines = new object[30001];
				lines[0] = "Return\nwait 100\nReturn\ntap Settings\nswipe FieldingControlTypeStepper right\nswipe FieldingControlTypeStepper right\nBackspace\ntap Play\ntap Exhibition\ntap Next\nReturn\nwait 30\nReturn\nwait 300";
				for (int i = 1; i < lines.Length; i++) lines[i] = play;
				run.Run(lines);

				string angles = "user " + string.Join(", ", user) + "; computer " + string.Join(", ", computer);
				Assert.True(user.Count >= 2 && user[0] >= 10f && user[1] <= -10f, angles);
				Assert.True(computer.Count >= 12 && System.Linq.Enumerable.Max(computer) - System.Linq.Enumerable.Min(computer) >= 40f, angles);
			}
		}

		/// <summary>
		/// In the park the game loads from the start, fly balls of both lineups' batters (good
		/// contact, every 10 degrees from one foul line to the other, launched by the hit data as a
		/// swing's contact does and flown as Baseball.Hit flies them, with backspin) mostly come down
		/// in the outfield short of the wall, and one in ten or so clears it; and a ball met at the
		/// bat's end is bad contact, one at its middle good. The ball flies without drag: the fly
		/// balls' old launches sent one in seven of these over the wall and one in nine off it or short
		/// of the outfield (now one in ten and one in twenty), and with no contact tolerance in the
		/// data no contact could be bad.
		/// </summary>
		[Fact]
		public void FlyBallsLandMostlyInTheOutfieldAndTheBatsEndMakesBadContact()
		{
			using (PlayerRun run = new PlayerRun())
			{
				int flies = 0, outfield = 0, homeRuns = 0;
				HitQuality end = HitQuality.Good, middle = HitQuality.Bad;
				string log = run.Run(PlayerRun.ToTheFirstPitch, (System.Action)(() =>
				{
					BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
					Runner batter = model.CurrentBatter;
					BallConstants constants = model.Baseball.Constants;
					UnityEngine.Vector3 backspin = UnityEngine.Vector3.up * model.BallPhysicsContext.BackSpinVelocity;
					UnityEngine.Vector2 forward = model.BatterBoxes.Forward.ToVector2XZ().normalized;
					// A trajectory takes the backspin only for a ball in play.
					Reflect.Set(model.Baseball, "CurrentState", Baseball.BallState.Hit);
					foreach (LineupCard lineup in new[] { model.AwayLineupCard, model.HomeLineupCard })
					{
						for (int i = 0; i < 9; i++)
						{
							Reflect.Set(batter, "_lineupEntry", lineup.GetCurrentBatterEntry(i));
							for (float angle = -40f; angle <= 40f; angle += 10f)
							{
								float horizontal, vertical;
								UnityEngine.Vector3 velocity = SwingHitCalculator.Instance.GetHitVelocity(model.Baseball, batter, UnityEngine.Vector2.zero, forward.Rotate(angle + 90f), HitQuality.Good,
									eHitType.FlyBall, HitDirection.Middle, out horizontal, out vertical, null);
								BaseballTrajectory fly = new BaseballTrajectory(UnityEngine.Vector3.up, velocity, 0f, UnityEngine.Physics.gravity.y, constants, true, false, null,
									constants.GetMaxCatchHeight(eCatchZoneType.Jump), false, vertical > model.BallPhysicsContext.MinVerticalAngleBackSpin ? backspin : UnityEngine.Vector3.zero, false);
								flies++;
								if (fly.TerminateOutside && !fly.BounceInside) homeRuns++;
								else if ((fly.FirstFenceEvent == null || fly.FirstFenceEvent.Time > fly.FirstBounceTime) && fly.GetPosition(fly.FirstBounceTime).ToVector2XZ().magnitude >= 60f) outfield++;
							}
						}
					}
					UnityEngine.Vector2 tip = forward.Rotate(90f);
					end = SwingHitCalculator.Instance.GetHitQuality(model.Baseball, batter, tip, tip, UnityEngine.Vector2.zero, tip);
					middle = SwingHitCalculator.Instance.GetHitQuality(model.Baseball, batter, tip, tip * 0.5f, UnityEngine.Vector2.zero, tip);
				}));

				Assert.True(outfield >= flies * 0.8f && homeRuns > 0 && homeRuns <= flies * 0.125f,
					"fly balls " + flies + ": " + outfield + " in the outfield short of the wall, " + homeRuns + " over it\n" + log);
				Assert.True(end == HitQuality.Bad && middle == HitQuality.Good, "end " + end + ", middle " + middle);
			}
		}
	}
}
