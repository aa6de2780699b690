/*
 * Fills one postseason calendar cell from a PostSeasonHubCalendarData. SetObjectData first stores
 * the data and its Format in fields. It then switches on the format to show or hide widgets, and
 * calls helpers that pick the versus text, write scores and load team logos. Colours from the
 * inspector list are applied last. The helpers read the stored fields rather than taking
 * arguments, so they rely on SetObjectData having assigned them first. The versus and result
 * helpers also re-read the active postseason from the global session and do nothing without one.
 */
using UnityEngine;
using System.Collections.Generic;
using Game;

public class PostSeasonHubCalendarObject : UISectionObject<PostSeasonHubCalendarData>
{
	#region Enums

	/// <summary>
	/// The two NotIn values switch the cell to home and away logos, banding and separate score
	/// labels instead of a single opponent logo.
	/// </summary>
	public enum eCalendarObjectFormat
	{
		GamePlayed,
		GameToPlay,
		CurrentGame,
		IfNecessary,
		NotInGame,
		NotInGameIfNecessary
	}

	#endregion

	#region Vars

	/// <summary>
	/// Copy of data.Format read by SetVersusLabel and SetAssetColors; SetObjectData assigns it
	/// before calling either of them.
	/// </summary>
	private eCalendarObjectFormat calendarObjectFormat;
	/// <summary>
	/// Last data accepted by SetObjectData; it keeps its previous value when SetObjectData rejects
	/// its input.
	/// </summary>
	private PostSeasonHubCalendarData data;

	#endregion

	#region Inspector vars

	[SerializeField]
	private UILabel gameLabel;
	[SerializeField]
	private UILabel gameNumberLabel;
	[SerializeField]
	private UILabel versusLabel;
	[SerializeField]
	private UILabel resultLabel;
	[SerializeField]
	private UILabel ifNecessarylabel;
	[SerializeField]
	private UILabel timeLabel;
	[SerializeField]
	private UILabel notInVersusLabel;
	[SerializeField]
	private UILabel notInIfNecessarylabel;
	[SerializeField]
	private UILabel notInHomeScoreLabel;
	[SerializeField]
	private UILabel notInAwayScoreLabel;
	[SerializeField]
	private UISprite outline;
	[SerializeField]
	private UISprite leftBacking;
	[SerializeField]
	private UISprite rightBacking;
	[SerializeField]
	private UISprite versusBanding;
	/// <summary>
	/// Searched by Format in SetAssetColors; the first matching entry wins, so any later duplicate
	/// for the same format is ignored.
	/// </summary>
	[SerializeField]
	private List<PostSeasonHubCalendarColor> formatColors;
	[SerializeField]
	private UITexture versusTeamTex;
	[SerializeField]
	private UITexture homeTeamTex;
	[SerializeField]
	private UITexture awayTeamTex;

	#endregion

	#region Set object data

	/// <summary>
	/// Without an active postseason, or with null objectData, this only logs an error and leaves
	/// the cell as it was. Otherwise it sets the game label texts, then the per-format visibility
	/// and texts, then the colours.
	/// </summary>
	public override void SetObjectData(PostSeasonHubCalendarData objectData)
	{
		Postseason postSeason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActivePostseason;
		if( postSeason != null &&
			objectData != null )
		{
			// Both fields must be set before the helpers below run, because the helpers read data
			// and calendarObjectFormat instead of taking parameters.
			data = objectData;
			calendarObjectFormat = data.Format;

			gameLabel.text = UILocalization.kPostSeasonCalendarObjectGame;
			gameNumberLabel.text = data.GameNumberLabel;

			// Each case writes the enabled state of the same set of widgets, so what is visible
			// depends only on the format and not on an earlier call. There is no default case, so
			// a value outside the enum leaves the earlier states in place.
			switch( data.Format )
			{
				case eCalendarObjectFormat.CurrentGame:
					gameLabel.enabled = true;
					gameNumberLabel.enabled = true;
					versusLabel.enabled = true;
					outline.enabled = true;

					resultLabel.enabled = false;
					ifNecessarylabel.enabled = false;
					versusTeamTex.enabled = true;
					homeTeamTex.enabled = false;
					awayTeamTex.enabled = false;
					versusBanding.enabled = false;
					notInVersusLabel.enabled = false;
					outline.enabled = true;
					timeLabel.enabled = false;
					notInAwayScoreLabel.enabled = false;
					notInHomeScoreLabel.enabled = false;
					notInIfNecessarylabel.enabled = false;
					SetVersusLabel();
					SetTeamTexture(data.VersusTeam, versusTeamTex);
					break;
				// The only single-opponent format with a score: SetResultLabel runs in its
				// winner-first mode and fills resultLabel.
				case eCalendarObjectFormat.GamePlayed:
					gameLabel.enabled = true;
					gameNumberLabel.enabled = true;
					versusLabel.enabled = true;
					outline.enabled = true;

					resultLabel.enabled = true;
					ifNecessarylabel.enabled = false;
					versusTeamTex.enabled = true;
					homeTeamTex.enabled = false;
					awayTeamTex.enabled = false;
					versusBanding.enabled = false;
					notInVersusLabel.enabled = false;
					outline.enabled = true;
					timeLabel.enabled = false;
						notInAwayScoreLabel.enabled = false;
					notInHomeScoreLabel.enabled = false;
					notInIfNecessarylabel.enabled = false;
					SetVersusLabel();
					SetResultLabel();
					SetTeamTexture(data.VersusTeam, versusTeamTex);
					break;
				case eCalendarObjectFormat.GameToPlay:
					gameLabel.enabled = true;
					gameNumberLabel.enabled = true;
					versusLabel.enabled = true;
					outline.enabled = true;

					resultLabel.enabled = false;
					ifNecessarylabel.enabled = false;
					versusTeamTex.enabled = true;
					homeTeamTex.enabled = false;
					awayTeamTex.enabled = false;
					versusBanding.enabled = false;
					notInVersusLabel.enabled = false;
					outline.enabled = true;
					timeLabel.enabled = false;
					notInAwayScoreLabel.enabled = false;
					notInHomeScoreLabel.enabled = false;
					notInIfNecessarylabel.enabled = false;
					SetVersusLabel();
					SetTeamTexture(data.VersusTeam, versusTeamTex);
					break;
				// Same widgets as GameToPlay except that ifNecessarylabel is shown.
				case eCalendarObjectFormat.IfNecessary:
					gameLabel.enabled = true;
					gameNumberLabel.enabled = true;
					versusLabel.enabled = true;
					outline.enabled = true;

					resultLabel.enabled = false;
					ifNecessarylabel.enabled = true;
					versusTeamTex.enabled = true;
					homeTeamTex.enabled = false;
					awayTeamTex.enabled = false;
					versusBanding.enabled = false;
					notInVersusLabel.enabled = false;
					outline.enabled = true;
					timeLabel.enabled = false;
					notInAwayScoreLabel.enabled = false;
					notInHomeScoreLabel.enabled = false;
					notInIfNecessarylabel.enabled = false;
					SetVersusLabel();
					SetTeamTexture(data.VersusTeam, versusTeamTex);
					break;
				// Shows both team logos, the banding and the two raw score labels instead of the
				// opponent logo; SetResultLabel(true) writes HomeTeamScore and AwayTeamScore into
				// those labels unsorted.
				case eCalendarObjectFormat.NotInGame:
					gameLabel.enabled = true;
					gameNumberLabel.enabled = true;
					versusLabel.enabled = false;
					outline.enabled = true;

					resultLabel.enabled = false;
					ifNecessarylabel.enabled = false;
					versusTeamTex.enabled = false;
					homeTeamTex.enabled = true;
					awayTeamTex.enabled = true;
					versusBanding.enabled = true;
					notInVersusLabel.enabled = true;
					outline.enabled = true;
					timeLabel.enabled = false;
					notInAwayScoreLabel.enabled = true;
					notInHomeScoreLabel.enabled = true;
					notInIfNecessarylabel.enabled = false;
					SetResultLabel(true);
					SetVersusLabel();
					SetTeamTexture(data.HomeTeam, homeTeamTex);
					SetTeamTexture(data.AwayTeam, awayTeamTex);
					break;
				// Like NotInGame, but the score labels stay hidden and the NotIn if-necessary
				// label is shown instead, so no scores are written.
				case eCalendarObjectFormat.NotInGameIfNecessary:
					gameLabel.enabled = true;
					gameNumberLabel.enabled = true;
					versusLabel.enabled = false;
					outline.enabled = true;

					resultLabel.enabled = false;
					ifNecessarylabel.enabled = true;
					versusTeamTex.enabled = false;
					homeTeamTex.enabled = true;
					awayTeamTex.enabled = true;
					versusBanding.enabled = true;
					notInVersusLabel.enabled = true;
					outline.enabled = true;
					timeLabel.enabled = false;
						notInAwayScoreLabel.enabled = false;
					notInHomeScoreLabel.enabled = false;
					notInIfNecessarylabel.enabled = true;
					SetVersusLabel();
					SetTeamTexture(data.HomeTeam, homeTeamTex);
					SetTeamTexture(data.AwayTeam, awayTeamTex);
					break;
			}

			// Runs for every accepted input, including one whose format matched no case; colours
			// are applied to hidden widgets as well.
			SetAssetColors();
		}
		else
		{
			Debug.LogError("Error, Post Season Data, or Post Season Hub Calendar Object is null.");
		}
	}

	#endregion

	#region Set labels 

	/// <summary>
	/// For single-opponent formats, writes the AtVS text when the user's chosen team is not the
	/// home team and VS otherwise. Example: ChosenUserTeam playing away, so HomeTeam differs from
	/// it, gives AtVS. For the two NotIn formats it always writes VS into notInVersusLabel.
	/// </summary>
	private void SetVersusLabel()
	{
		Postseason postSeason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActivePostseason;
		if( postSeason != null )
		{
            if (calendarObjectFormat != eCalendarObjectFormat.NotInGame && calendarObjectFormat != eCalendarObjectFormat.NotInGameIfNecessary)
            {
				if (data.HomeTeam != postSeason.ChosenUserTeam)
				{
					versusLabel.text = UILocalization.kSeasonHubCalendarObjectAtVS;
				}
				else
				{
					versusLabel.text = UILocalization.kSeasonHubCalendarObjectVS;
				}
			}
			else
			{
				notInVersusLabel.text = UILocalization.kSeasonHubCalendarObjectVS;
			}
		}
	}

	#endregion

	#region Set Assets

	/// <summary>
	/// Skips eTeam.None and a null target, leaving the existing texture in place. TeamLogoTextures
	/// is indexed by the enum's integer value, so that list has to be ordered to match eTeam.
	/// </summary>
	private void SetTeamTexture(eTeam team, UITexture spriteToSet)
	{
		if( team != eTeam.None && spriteToSet != null )
		{
			spriteToSet.mainTexture = ManagerSingleton<UITextureManager>.Instance.TeamLogoTextures[ (int)team ];
		}
	}

	/// <summary>
	/// If no entry matches the stored format, this logs an error and leaves every colour unchanged.
	/// Main labels get FontColor. The NotIn versus and score labels get FontColor2, while
	/// notInIfNecessarylabel gets FontColor.
	/// </summary>
	private void SetAssetColors()
	{
		PostSeasonHubCalendarColor colors = formatColors.Find(fc => fc.Format == calendarObjectFormat);

		if( colors != null )
		{
			gameLabel.color = colors.FontColor;
			gameNumberLabel.color = colors.FontColor;
			resultLabel.color = colors.FontColor;
			versusLabel.color = colors.FontColor;
			ifNecessarylabel.color = colors.FontColor;
			timeLabel.color = colors.FontColor;

			leftBacking.color = colors.LeftSectionColor;
			rightBacking.color = colors.RightSectionColor;

			outline.color = colors.SelectedOutlineColor;
			versusBanding.color = colors.BandingColor;

			notInVersusLabel.color = colors.FontColor2;
			notInHomeScoreLabel.color = colors.FontColor2;
			notInAwayScoreLabel.color = colors.FontColor2;
			notInIfNecessarylabel.color = colors.FontColor;
		}
		else
		{
			Debug.LogError("Error, Could not find a color format associated with calendar object format: " + calendarObjectFormat);
		}
	}

	#endregion

	#region Set result

	/// <summary>
	/// With notIn, copies the raw home and away scores into their own labels when data and both
	/// labels are present. Otherwise it writes resultLabel as the winner's score then the loser's
	/// score. The W or L format is chosen by whether the user's chosen team won.
	/// </summary>
	private void SetResultLabel(bool notIn = false)
	{
		Postseason postSeason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActivePostseason;
		if( postSeason != null )
		{
			if( notIn )
			{
				if( data != null &&
					notInAwayScoreLabel != null &&
					notInHomeScoreLabel != null )
				{
					notInHomeScoreLabel.text = data.HomeTeamScore.ToString();
					notInAwayScoreLabel.text = data.AwayTeamScore.ToString();
				}
			}
			else
			{
				// The winner's score comes first, as on the season hub.
				if( postSeason.ChosenUserTeam == data.HomeTeam )
				{
					// Any WinningSide other than Home, including None, takes the loss branch.
					// Example: home 3, away 5, WinningSide Away gives the L format with 5 then 3.
					if( data.Result.WinningSide == TeamSide.Home )
					{
						resultLabel.text = string.Format( UILocalization.kSeasonHubCalendarObjectScoreFormatW, data.HomeTeamScore, data.AwayTeamScore );
					}
					else
					{
						resultLabel.text = string.Format( UILocalization.kSeasonHubCalendarObjectScoreFormatL, data.AwayTeamScore, data.HomeTeamScore );
					}
				}
				else
				{
					// The chosen team is away here.
					if( data.Result.WinningSide == TeamSide.Away )
					{
						// Away won, so the chosen team won and its score goes first. Example: away
						// 6, home 2 gives the W format with 6 then 2.
						resultLabel.text = string.Format( UILocalization.kSeasonHubCalendarObjectScoreFormatW, data.AwayTeamScore, data.HomeTeamScore );
					}
					else
					{
						resultLabel.text = string.Format( UILocalization.kSeasonHubCalendarObjectScoreFormatL, data.HomeTeamScore, data.AwayTeamScore );
					}
				}
			}
		}
	}
	#endregion
}
