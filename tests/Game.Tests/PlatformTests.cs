using System;
using System.Collections.Generic;
using Game;
using GameFramework.debug;
using GameFramework.debug.control;
using GameFramework.UI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Online play on the engine stand-in's offline networking, achievements recorded during a
	/// game, and the debug menu's inspector.
	/// </summary>
	[Collection("Engine")]
	public class PlatformTests : IDisposable
	{
		public PlatformTests()
		{
			PlayerRun.Forget();
		}

		public void Dispose()
		{
			PlayerRun.Forget();
		}

		/// <summary>
		/// Hosts a friendly match, and a guest joins as the engine reports it to the host.
		/// </summary>
		private static MultiplayerManager HostWithGuest()
		{
			Platform.Globals();
			MultiplayerManager manager = Platform.Multiplayer();
			int initialised = 0;
			manager.onServerInitialized += () => initialised++;

			manager.HostFriendlyMatch();
			Platform.Frames(1);
			Assert.Equal(1, initialised);
			Assert.True(MultiplayerManager.IsHost);
			Assert.True(MultiplayerManager.IsOnlineGame);
			Assert.False(MultiplayerManager.IsConnected);

			EngineLoop.SendToAll("OnPlayerConnected", default(NetworkPlayer));
			Assert.True(MultiplayerManager.IsConnected);
			return manager;
		}

		/// <summary>
		/// The peer's ready for a barrier, as its RPC arrives on the manager's network view.
		/// </summary>
		private static void PeerReady(MultiplayerManager manager, MultiplayerManager.BarrierId id)
		{
			manager.GetComponent<NetworkView>().RPC("RPC_Barrier_OnPeerIsReady", RPCMode.All, (int)id);
		}

		[Fact]
		public void AHostedMatchBarrierRunsItsCallbackOnceBothSidesAreReady()
		{
			MultiplayerManager manager = HostWithGuest();
			int calls = 0;
			MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.ResetPlay, data => calls++);
			Platform.Frames(3);
			Assert.Equal(0, calls);

			PeerReady(manager, MultiplayerManager.BarrierId.ResetPlay);
			Platform.Frames(3);
			Assert.Equal(1, calls);

			// The peer got there first: this side's barrier runs at once.
			PeerReady(manager, MultiplayerManager.BarrierId.OnPlayReset);
			MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.OnPlayReset, data => calls++);
			Platform.Frames(1);
			Assert.Equal(2, calls);
		}

		/// <summary>
		/// A barrier that has run but is not yet removed neither makes the next barrier of its id
		/// ready nor swallows the peer's next ready.
		/// </summary>
		[Fact]
		public void ABarrierIdUsedAgainWaitsForThePeersNextReady()
		{
			MultiplayerManager manager = HostWithGuest();
			MultiplayerManager.BarrierId id = MultiplayerManager.BarrierId.ResetPlay;
			int first = 0, second = 0, third = 0;
			MultiplayerManager.NewBarrier(id, data => { first++; MultiplayerManager.NewBarrier(id, next => second++); });
			PeerReady(manager, id);
			Platform.Frames(1);
			Assert.Equal(1, first);
			Platform.Frames(3);
			Assert.Equal(0, second);

			PeerReady(manager, id);
			Platform.Frames(1);
			Assert.Equal(1, second);
			PeerReady(manager, id);
			Platform.Frames(1);
			MultiplayerManager.NewBarrier(id, data => third++);
			Platform.Frames(1);
			Assert.Equal(1, third);
		}

		/// <summary>
		/// Offline the platform allows no online play: a join with a ready session connects to
		/// nothing and leaves joining open for a later try.
		/// </summary>
		[Fact]
		public void AJoinFailsOffline()
		{
			GlobalData globalData = Platform.Globals();
			MultiplayerManager manager = Platform.Multiplayer();
			Reflect.Set(globalData.Session, "__isReady", true);
			MultiplayerManager.CanJoin = true;

			manager.JoinSession();
			Platform.Frames(2);

			Assert.False(UnityEngine.Network.isClient);
			Assert.False(MultiplayerManager.IsConnected);
			Assert.False(manager.IsProcessingJoin);
			Assert.True(MultiplayerManager.CanJoin);
		}

		private const string kAchievements = @"<?xml version=""1.0""?>
<SerializedAchievements>
  <_achievements>
    <Achievement><Threshold>2</Threshold><SecondPlayer>Any</SecondPlayer><Type>RBI</Type><Mode>32</Mode><SpanTime>Game</SpanTime></Achievement>
    <Achievement><Threshold>1</Threshold><SecondPlayer>Any</SecondPlayer><Type>HomeRun</Type><Mode>32</Mode><SpanTime>Game</SpanTime></Achievement>
    <Achievement><Threshold>1</Threshold><SecondPlayer>Any</SecondPlayer><Type>RBI</Type><Mode>1</Mode><SpanTime>Game</SpanTime></Achievement>
    <Achievement><Threshold>1</Threshold><SecondPlayer>Any</SecondPlayer><Type>HomeRun</Type><BackToBack>true</BackToBack><Mode>32</Mode><SpanTime>Game</SpanTime></Achievement>
  </_achievements>
</SerializedAchievements>";

		private static int[] Progress()
		{
			return GlobalData.Instance.Session.MainUser.GameProgress.ConsoleAchievement.Achievements;
		}

		/// <summary>
		/// Two runs batted in by the main user's team reach the exhibition RBI achievement; the
		/// home run one, the seasons-only one and the other team's runs batted in record nothing.
		/// </summary>
		[Fact]
		public void AnAchievementMetDuringAGameIsRecordedInTheProgress()
		{
			BallGameModel model = Platform.Exhibition(kAchievements, 4);
			ConsoleAchievementTracker tracker = new ConsoleAchievementTracker();
			LineupCard away = GlobalData.Instance.GameSetup.GetLineupCard(TeamSide.Away);
			LineupCard home = GlobalData.Instance.GameSetup.GetLineupCard(TeamSide.Home);

			away.IncreaseBattingStat(Platform.Batter(1), BattingResults.CumulativeStats.RunBattedIn, 1);
			Assert.Equal(new[] { 1, 0, 0, 0 }, Progress());
			away.IncreaseBattingStat(Platform.Batter(2), BattingResults.CumulativeStats.RunBattedIn, 1);
			Reflect.Set(model, "InningSide", InningSide.Bottom);
			home.IncreaseBattingStat(Platform.Batter(3), BattingResults.CumulativeStats.RunBattedIn, 3);

			Assert.Equal(new[] { 2, 0, 0, 0 }, Progress());
			tracker.Dispose();
		}

		private static void HomeRun(LineupCard lineup, BallGameModel model, int batterIndex)
		{
			Reflect.Set(model, "_awayTeamCurrentBatterIndex", batterIndex);
			LineupCard.BatterEntry batter = Platform.Batter(batterIndex);
			lineup.IncreaseBattingStat(batter, BattingResults.CumulativeStats.Homerun, 1);
			lineup.IncreaseBattingStat(batter, BattingResults.CumulativeStats.AtBat, 1);
		}

		[Fact]
		public void BackToBackHomeRunsFromTheNinthToTheFirstBatterCount()
		{
			BallGameModel model = Platform.Exhibition(kAchievements, 4);
			ConsoleAchievementTracker tracker = new ConsoleAchievementTracker();
			LineupCard away = GlobalData.Instance.GameSetup.GetLineupCard(TeamSide.Away);

			HomeRun(away, model, 8);
			Assert.Equal(0, Progress()[3]);
			HomeRun(away, model, 0);

			Assert.Equal(1, Progress()[3]);
			tracker.Dispose();
		}

		/// <summary>
		/// At the end of a game the model records its statistics, which the leaderboard reads; a
		/// finished ranked game then goes through the leaderboard's retrieve, merge and record (an
		/// upload with no backend) without an error or a message to the player.
		/// </summary>
		[Fact]
		public void AFinishedRankedGameRecordsItsStatisticsForTheLeaderboard()
		{
			BallGameModel model = Platform.Exhibition(kAchievements, 4);
			GlobalData.Instance.GameSetup.GameMode = eGameMode.Ranked;
			GameScore score = new GameScore();
			score.AddRunsToInning(5, 0, TeamSide.Away);
			score.AddRunsToInning(2, 0, TeamSide.Home);
			Reflect.Set(model, "Score", score);
			model.GameOverType = BallGameModel.eGameOverType.NormalEnding;
			List<string> problems = new List<string>();
			System.Action<string, string> onLog = (type, text) =>
			{
				if (type == "Error" || type == "Exception" || text == UILocalization.kWarningServiceUnavailable || text == UILocalization.kSignedOut_NoLeaderboards)
				{
					problems.Add(text);
				}
			};
			Debug.LogWritten += onLog;
			try
			{
				model.FillLastGameStatistics();
				Platform.Frames(3);
			}
			finally
			{
				Debug.LogWritten -= onLog;
			}

			GameStatistic statistics = GlobalData.Instance.LastGameStatistics;
			Assert.Equal(TeamSide.Away, statistics.GetWinningTeamSide());
			Assert.Equal(BallGameModel.eGameOverType.NormalEnding, statistics.GetGameOverType());
			Assert.Equal(5, statistics.Score.GetTotalTeamRuns(TeamSide.Away));
			Assert.Same(GlobalData.Instance.GameSetup.GetLineupCard(TeamSide.Away), statistics.LineupCards[1]);
			Assert.Empty(problems);
		}

		/// <summary>
		/// The rows of a container of the debug menu.
		/// </summary>
		private static List<BaseControl> Rows(Container container)
		{
			return Reflect.Get<List<BaseControl>>(container, "Controls");
		}

		/// <summary>
		/// The network manager registers its page when it wakes; opened with the pad, the page
		/// lists the manager's inspected field with its value and a button per invokable method,
		/// and Enter on one invokes it.
		/// </summary>
		[Fact]
		public void TheDebugMenuInspectorListsMarkedMembersAndInvokesAMarkedMethod()
		{
			Platform.Globals(true);
			MultiplayerManager manager = Platform.Multiplayer();
			manager.MainPlayerSR = 1234;
			DebugMenu menu = DebugMenu.Instance;

			menu.Show();
			menu.OnEnter();
			menu.OnGUI();

			Page page = Reflect.Get<List<Page>>(menu, "_stack")[1];
			Assert.Equal("Network", page.Title);
			ObjectCtrl inspector = (ObjectCtrl)Rows(page.list)[0];
			List<BaseControl> rows = Rows(inspector);
			MemberValueCtrl field = Assert.IsType<MemberValueCtrl>(rows[0]);
			Assert.Equal("No name", ((Label)Rows(field)[0]).Text);
			Assert.Equal("1234", ((Label)Rows(field)[1]).Text);
			List<string> buttons = rows.GetRange(1, rows.Count - 1).ConvertAll(row => Reflect.Get<string>(Assert.IsType<MethodInvokerCtrl>(row), "_text"));
			Assert.Equal(new[] { "Join", "Host", "Ranked Match", "Set SR to Default", "Show opponent gamer card", "Toggle enable RPCs" }, buttons);

			for (int i = 0; i < 4; i++)
			{
				menu.OnDown();
			}
			menu.OnEnter();
			menu.OnGUI();

			Assert.Equal((uint)SkillRatingCalculator.kInitialSR, manager.MainPlayerSR);
			Assert.Equal(SkillRatingCalculator.kInitialSR.ToString(), ((Label)Rows(field)[1]).Text);
		}
	}
}
