/*
 * Prepared strings, schedule, score and opponent for one regular-season calendar cell;
 * SeasonHubCalendarObject copies the labels as they are and derives the versus and result texts.
 */
using UnityEngine;
using Game;

public class SeasonHubCalendarData
{
	public GameSchedule GameSchedule;
	public LWGameScore LWGameScore;
	public string DayLabel = string.Empty;
	public string DateLabel = string.Empty;
	public string TimeLabel = string.Empty;
	public string ResultLabel = string.Empty;
	public SeasonHubCalendarObject.eCalendarObjectFormat Format;
	public TeamSide TeamSide = TeamSide.None;
	public eTeam VersusTeam = eTeam.Boston;
}
