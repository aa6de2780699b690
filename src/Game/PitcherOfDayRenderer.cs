/*
 * Fills a "pitcher of the day" card from a PlayerData and roster type: name, portrait, throwing
 * hand and a one-line stat summary. The team colour and logo are set separately through
 * SetTeamData. Each serialized widget is optional and is skipped when unassigned.
 */
using UnityEngine;

namespace Game
{
	public class PitcherOfDayRenderer : UIRenderer<PitcherOfDayRenderer.PitcherOfTheDayInfo>
	{
		[SerializeField] private UITexture _pitcherTexture = null;
		[SerializeField] private UITexture _pitcherTeamTexture = null;
		[SerializeField] private UISprite _pitcherTeamColor = null;
		[SerializeField] private UILabel _pitcherName = null;
		[SerializeField] private UILabel _pitcherHand = null;
		[SerializeField] private UILabel _pitcherStatsLabel = null;

		/// <summary>
		/// Immutable pair handed to SetData; the roster type selects which portrait set the picture
		/// comes from.
		/// </summary>
		public class PitcherOfTheDayInfo
		{
			public PitcherOfTheDayInfo(PlayerData playerData, eRosterType rosterType)
			{
				PlayerData = playerData;
				RosterType = rosterType;
			}

			public PlayerData PlayerData { get; private set; }
			public eRosterType RosterType { get; private set; }
		}

		//-------------------------------------------------------------------------
		public override void SetData(PitcherOfTheDayInfo obj)
		{
			SetVisual(obj);
		}

		//-------------------------------------------------------------------------
		private void SetVisual(PitcherOfTheDayInfo info)
		{
			PlayerData playerData= info.PlayerData;

			if(_pitcherName != null)
			{
				// Uses the full first name followed by ". " and the last name.
				_pitcherName.text= playerData.FirstName + ". " + playerData.LastName;
			}

			if(_pitcherTexture != null)
			{
				_pitcherTexture.mainTexture= ManagerSingleton<TeamAssets>.Instance.GetPlayerPicture(playerData.Id, info.RosterType);
			}

			if(_pitcherHand != null)
			{
				_pitcherHand.text= playerData.ThrowSide == eHandedness.Left ? UILocalization.kPlayerLeftHand : UILocalization.kPlayerRightHand;
			}

			if(_pitcherStatsLabel != null)
			{
				string eraLabel= UILocalization.kPitcherStatsEra;
				// The "F" format prints fixed-point with the current culture's default number of
				// decimals.
				string eraStat= playerData.PitchingStats.GetStat(eStats.ERA,true).ToString("F");
				// Starting pitchers show strikeouts and all other pitchers show saves; the label
				// and value use the same test so they always match.
				string someLabel= playerData.NaturalPosition == eRBITeamPosition.StartingPitcher ? UILocalization.kPitcherStatsSo : UILocalization.kPitcherStatsSv;
				string someStat= playerData.NaturalPosition == eRBITeamPosition.StartingPitcher ? playerData.PitchingStats.GetStat(eStats.SO,true).ToString() : playerData.PitchingStats.GetStat(eStats.SV,true).ToString();
				// Produces a line such as "ERA: 3.25  |  SO: 180".
				_pitcherStatsLabel.text=eraLabel+": "+eraStat+"  |  "+someLabel+": "+someStat;
			}
		}

		//-------------------------------------------------------------------------
		public void SetTeamData(eTeam team)
		{
			if( _pitcherTeamColor != null)
			{
				_pitcherTeamColor.color= ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team).Color;
			}

			if(_pitcherTeamTexture != null)
			{
				// Indexes the asset table by the enum's integer value, so the Teams order must
				// follow eTeam.
				Texture2D teamTexture= ManagerSingleton<TeamAssets>.Instance.Teams[(int)team].BigLogo2d;
				_pitcherTeamTexture.mainTexture= teamTexture as Texture;
			}
		}
	}
}
