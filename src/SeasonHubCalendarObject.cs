/*
 * Fills one regular-season calendar cell from a SeasonHubCalendarData and needs a current
 * franchise season to do so. SetObjectData copies the prepared strings and the opponent logo. It
 * then switches on Format to show or hide widgets and calls the versus and result helpers as the
 * format needs. Last, it colours the widgets from the inspector list entry matched by format.
 */
using UnityEngine;
using System.Collections.Generic;
using Game;

public class SeasonHubCalendarObject : UISectionObject<SeasonHubCalendarData>
{
	#region Enums

	/// <summary>
	/// Only CurrentGame enables the outline; the two Empty values hide everything except the day
	/// and date.
	/// </summary>
	public enum eCalendarObjectFormat
	{
		EmptyPast,
		EmptyFuture,
		GamePlayed,
		GameToPlay,
		CurrentGame
	}

	#endregion

	#region Vars

	private eCalendarObjectFormat calendarObjectFormat;
	private SeasonHubCalendarData data;

	#endregion

	#region Inspector Vars

	[SerializeField]
	private UILabel dayLabel;
	[SerializeField]
	private UILabel dateLabel;
	[SerializeField]
	private UILabel timeLabel;
	[SerializeField]
	private UILabel versusLabel;
	[SerializeField]
	private UILabel resultLabel;
	[SerializeField]
	private UISprite outline;
	[SerializeField]
	private UISprite leftBacking;
	[SerializeField]
	private UISprite rightBacking;
	[SerializeField]
	private List<SeasonHubCalendarColor> formatColors;
	[SerializeField]
	private UITexture versusTeamTex;

	#endregion

	#region Set object data

	public override void SetObjectData(SeasonHubCalendarData objectData)
	{
		var currSeason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason;

		// Assigned before the null check, so a null input clears the stored data, while the format
		// field is only updated for non-null input.
		data = objectData;

		if( data != null )
		{
			calendarObjectFormat = data.Format;
		}

		if( currSeason != null && data != null )
		{
			dayLabel.text = data.DayLabel;
			dateLabel.text = data.DateLabel;
			timeLabel.text = data.TimeLabel;
			// For GamePlayed, SetResultLabel later overwrites this with its own formatted score.
			resultLabel.text = data.ResultLabel;

			// VersusTeam defaults to Boston in the data class, so a value that was never set still
			// loads that logo. With None, the previous texture is kept.
			if( data.VersusTeam != eTeam.None )
			{
				versusTeamTex.mainTexture = ManagerSingleton<UITextureManager>.Instance.TeamLogoTextures[ (int)data.VersusTeam ];
			}

			dayLabel.enabled = true;
			dateLabel.enabled = true;

			switch( data.Format )
			{
				// Values outside the enum fall through to the EmptyPast handling; EmptyFuture sets
				// the same visibility and differs only by its colour entry.
				case eCalendarObjectFormat.EmptyPast:
				default:
					timeLabel.enabled = false;
					resultLabel.enabled = false;
					versusTeamTex.enabled = false;
					versusLabel.enabled = false;
					outline.enabled = false;
					break;
				case eCalendarObjectFormat.EmptyFuture:
					timeLabel.enabled = false;
					resultLabel.enabled = false;
					versusTeamTex.enabled = false;
					versusLabel.enabled = false;
					outline.enabled = false;
					break;
				case eCalendarObjectFormat.CurrentGame:
					timeLabel.enabled = true;
					resultLabel.enabled = false;
					versusTeamTex.enabled = true;
					versusLabel.enabled = true;
					outline.enabled = true;
					SetVersusLabel();
					break;
				case eCalendarObjectFormat.GamePlayed:
					timeLabel.enabled = false;
					resultLabel.enabled = true;
					versusTeamTex.enabled = true;
					versusLabel.enabled = true;
					outline.enabled = false;
					SetResultLabel();
					SetVersusLabel();
					break;
				case eCalendarObjectFormat.GameToPlay:
					timeLabel.enabled = true;
					resultLabel.enabled = false;
					versusTeamTex.enabled = true;
					versusLabel.enabled = true;
					outline.enabled = false;
					SetVersusLabel();
					break;
			}

			SetAssetColors();
		}
		else
		{
			UnityEngine.Debug.LogError("Season Data, or Season Hub Calendar Object is null.");
		}
	}

	#endregion

	#region Set labels

	/// <summary>
	/// AtVS when the scheduled home team is the opponent, VS otherwise; GameSchedule must be
	/// non-null for every format that calls this.
	/// </summary>
	private void SetVersusLabel()
	{
		if(data.GameSchedule.HomeTeam == data.VersusTeam)
		{
			versusLabel.text = UILocalization.kSeasonHubCalendarObjectAtVS;
		}
		else
		{
			versusLabel.text = UILocalization.kSeasonHubCalendarObjectVS;
		}
	}

	#endregion

	#region Set Assets

	/// <summary>
	/// Same lookup as the postseason cell: the first matching entry is used, or an error is logged
	/// and the colours are left as they were.
	/// </summary>
	private void SetAssetColors()
	{
		SeasonHubCalendarColor colors = formatColors.Find(fc => fc.Format == calendarObjectFormat);

		if( colors != null )
		{
			dayLabel.color = colors.FontColor;
			dateLabel.color = colors.FontColor;
			timeLabel.color = colors.FontColor;
			resultLabel.color = colors.FontColor;
			versusLabel.color = colors.FontColor;

			leftBacking.color = colors.LeftSectionColor;
			rightBacking.color = colors.RightSectionColor;

			outline.color = colors.SelectedOutlineColor;
		}
		else
		{
			Debug.LogError("Error, Could not find a color format associated with calendar object format: " + calendarObjectFormat);
		}
	}

	#endregion

	#region Set result

	/// <summary>
	/// Both branches pass the winner's runs, then the other side's runs; only the format string
	/// changes, W when WinningSide equals the user's TeamSide. Example: TeamSide Away and Home
	/// winning 4 to 2 gives the L format with 4 then 2.
	/// </summary>
	private void SetResultLabel()
	{
		if( data.LWGameScore.WinningSide == data.TeamSide )
		{
			resultLabel.text = string.Format( UILocalization.kSeasonHubCalendarObjectScoreFormatW,
				data.LWGameScore.GetTeamRuns( data.LWGameScore.WinningSide ),
				data.LWGameScore.GetTeamRuns( data.LWGameScore.WinningSide.OtherSide() ) );
		}
		else
		{
			resultLabel.text = string.Format( UILocalization.kSeasonHubCalendarObjectScoreFormatL,
				data.LWGameScore.GetTeamRuns( data.LWGameScore.WinningSide ),
				data.LWGameScore.GetTeamRuns( data.LWGameScore.WinningSide.OtherSide() ) );
		}
	}
	#endregion
}
