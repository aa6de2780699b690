using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The debug menu's in-game pages from the start, with the debug menu switched on by the game's
	/// settings file: in an exhibition the menu lists the pages of the in-game page creator, a cheat of
	/// its "Ball game" page changes the game as the HUD shows, the Hud page hides and shows the HUD's
	/// labels, the Metrics and Camera pages' invokers run, and the "Ball game" page's foul-pole hit
	/// starts batting practice.
	/// </summary>
	[Collection("Engine")]
	public class DebugMenuTests
	{
		private const string ToTheGame = "Return\nwait 100\nReturn\ntap Play\ntap Exhibition\nPageDown\nReturn\nwait 30\nReturn\nwait 300\ntap DebugMenuCollision\n";

		[Fact]
		public void TheInGamePagesAreListedAndACheatAndHideHudShowOnTheHud()
		{
			PlayerRun.WithDebugMenu(() =>
			{
				using (PlayerRun run = new PlayerRun())
				{
					string[] screens = run.Run(ToTheGame, "show\ntap Hud\ntap HideHUD\nshow\ntap ShowHUD\nshow\ntap <\ntap Ball game\ntap adding 1 run to away team\nshow\n",
						"tap <\ntap Metrics\ntap Toggle FPS counter\ntap Toggle Shadows\ntap <\ntap Camera\ntap Toggle foul lines\nwait 20\nshow\n")
						.Split("-- screen at frame");

					Assert.Equal(6, screens.Length);
					foreach (string page in new[] { "Ball game", "Ball", "Metrics", "Camera", "Replay", "Log Manager", "Hud" })
					{
						Assert.Contains("  " + page + "  (IMGUI button)\n", screens[1]);
					}
					Assert.DoesNotContain("M_HUDPrefab(Clone)/", screens[2]);
					Assert.Contains("M_HUDPrefab(Clone)/HudStandardMode/Panel Top/ScorePanelAwayTeamScore: 0\n", screens[3]);
					Assert.Contains("M_HUDPrefab(Clone)/HudStandardMode/Panel Top/ScorePanelAwayTeamScore: 1\n", screens[4]);
					// The Metrics and Camera pages' invokers find the frame-rate label, the lights and the foul lines.
					Assert.Contains("BootManager/UI Root/Hudfps: 30.0 FPS", screens[5]);
					Assert.DoesNotContain("TargetInvocationException", run.GameLog);
				}
			});
		}

		[Fact]
		public void BattingPracticeFromTheDebugMenuKeepsTheInningAtTwoOutsAndForcesTheHit()
		{
			PlayerRun.WithDebugMenu(() =>
			{
				using (PlayerRun run = new PlayerRun())
				{
					BallGameModel model = null;
					int batter = 0, outs = 0, nextBatter = 0;
					InningSide side = InningSide.Bottom;
					string log = run.Run(ToTheGame,
						"tap Ball game\ntap Toggle Hit Left NYM Foul Pole\ntap Inc number outs\ntap Inc number outs\ntap Always throw strikes\ntap X\n",
						(Action)(() => { model = ManagerSingleton<BallGameModel>.Instance; batter = model.GetTeamBatterIndex(TeamSide.Away); }),
						"wait 600\n",
						(Action)(() => { outs = model.Outs; side = model.InningSide; nextBatter = model.GetTeamBatterIndex(TeamSide.Away); }),
						// The user's side takes the field and pitches; the computer's batter always swings.
						"tap DebugMenuCollision\ntap End half inning\ntap X\nwait 140\n", string.Concat(Enumerable.Repeat("Space\nwait 10\n", 8)), "wait 150\nshow\n");

					// The third out of the user's batter leaves the half inning at two outs (the default out mode).
					Assert.True(nextBatter > batter, log);
					Assert.Equal(2, outs);
					Assert.Equal(InningSide.Top, side);
					// The forced hit at the left foul pole is a home run.
					GameSetup setup = ManagerSingleton<GlobalData>.Instance.GameSetup;
					Assert.True(setup.BattingPractice);
					Assert.Equal(new Vector3(7.75f, 15f, 30f), setup.BattingPracticeHitVelocity);
					Assert.True(model.Score.GetTotalTeamRuns(TeamSide.Home) == 1, log);
					Assert.Equal(1, Enumerable.Range(0, 9).Sum(i => model.HomeLineupCard.GetCurrentBatterEntry(i).BattingResults.Homeruns));
				}
			});
		}
	}
}
