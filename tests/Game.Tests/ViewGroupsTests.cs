using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Views whose groups the code switches, and the season hub's input, as the start program shows
	/// them: the pitcher choice's panels show a pitcher's line and B/T only; the season hub reads no
	/// input once it leaves.
	/// </summary>
	[Collection("Engine")]
	public class ViewGroupsTests
	{
		[Fact]
		public void ThePitcherChoiceShowsThePitchersLineOnly()
		{
			using (PlayerRun run = new PlayerRun())
			{
				string log = run.Run("Return\nwait 100\nReturn\ntap Play\ntap Exhibition\nPageDown\nReturn\nwait 30\n");

				Assert.Contains("[GameFlow] eExhibitionChoosePitcherContext", log);
				string screen = run.Screen.Describe();
				Assert.Matches(@"LeftVariables/PlayerPanel/PitcherStats/EarnedRunAverageValue: \d+\.\d\d\n", screen);
				Assert.Contains("LeftVariables/PlayerPanel/LeftJustifiedVitalStats/JustifiedPitcher/PitcherHandednessLabel: B/T:\n", screen);
				// The batter's groups are off: no batting line, no batter's B/T or second position.
				Assert.DoesNotContain("PlayerHandednessLabel", screen);
				Assert.DoesNotContain("SecondPositionLabel", screen);
				Assert.DoesNotContain("BattingAverageValue", screen);
			}
		}

		[Fact]
		public void TheSeasonHubLeavesWithoutAnInputException()
		{
			using (PlayerRun run = new PlayerRun())
			{
				string log = run.Run("Return\ntap OK\ntap Play\ntap Season\ntap Classic Roster\ntap Select\ntap Next\ntap 52 Games\ntap CalendarSection\n");

				Assert.Contains("[GameFlow] eSeasonHubContext\n[GameFlow] eFranchiseCalendarContext\n", log);
				Assert.DoesNotContain("IndexOutOfRangeException", run.GameLog);
			}
		}
	}
}
