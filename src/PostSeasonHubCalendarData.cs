/*
 * Per-game values that PostSeasonHubCalendarObject reads to fill one postseason calendar cell;
 * team fields default to None, so SetTeamTexture skips teams that were never set.
 */
using UnityEngine;
using Game;

public class PostSeasonHubCalendarData
{
	public string GameNumberLabel = string.Empty;
	public GameResult Result;
	public TeamSide TeamSide = TeamSide.None;
	public PostSeasonHubCalendarObject.eCalendarObjectFormat Format;
	public eTeam VersusTeam = eTeam.None;
	public int HomeTeamScore;
	public int AwayTeamScore;
	public eTeam HomeTeam = eTeam.None;
	public eTeam AwayTeam = eTeam.None;
}
