/*
 * Redraws a player side panel with the team logo, portrait, name, number, position, a stat block
 * and a vital-stats block, along with an optional out-of-position notice. An all-star team
 * override is replaced by the player's own team, both for the logo lookup and for season stats.
 * The stat type can force the pitcher or batter view. Franchise and postseason modes read the
 * active season's record, and every other mode reads the stats stored on the PlayerData. The vital
 * stats go to the left or right justified child chosen by list side.
 */
using UnityEngine;
using System;

namespace Game
{
public class PlayerInfoPanelSidePanelVariables : MonoBehaviour
{
	[SerializeField] private UITexture _playerPicture= null;
	[SerializeField] private UITexture _teamPicture = null;
	
	[SerializeField] private UILabel _firstName = null;
	[SerializeField] private UILabel _lastName = null;
	[SerializeField] private UILabel _playerNumber = null;
	[SerializeField] private UILabel _playerPosition = null;
	
	[SerializeField] private UILabel _earnedRunAverageValue= null;
	[SerializeField] private UILabel _strikeOutsValue= null;
	[SerializeField] private UILabel _whipValue= null;
	
	[SerializeField] private UILabel _battingAverageValue= null;
	[SerializeField] private UILabel _homeRunsValue= null;
	[SerializeField] private UILabel _runsBattedInValue= null;
	[SerializeField] private UILabel _stolenBasesValue= null;
	
	[SerializeField] private GameObject _playerInfo= null;
	public GameObject PlayerInfo
	{
		get { return _playerInfo; }
	}

	[SerializeField] private GameObject _playerStats= null;
	[SerializeField] private GameObject _pitcherStats= null;
	[SerializeField] private GameObject _leftJustifiedVitalStats= null;
	[SerializeField] private GameObject _rightJustifiedVitalStats= null;

	[SerializeField] private GameObject _outOfPositionNotice= null;
	
	public void UpdateAndRedraw( PlayerData playerData, eRosterType rosterType, eListSide listSide, eStatType statType, eTeam teamOverride, eRBITeamPosition position )
	{
		// All-star teams carry no per-player season record or team logo of their own, so the
		// player's real team is used instead.
		eTeam teamOverrideTemp = teamOverride;
		if(teamOverride.IsAllStar())
		{
			teamOverrideTemp = playerData.Team;
		}
		CYVERATeamInfo teamInfo= ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(teamOverrideTemp);

		// Logos are loaded from Resources by the upper-cased team abbreviation under
		// "HighResTeamIcons/".
		string highResLogoPath= "HighResTeamIcons/"+teamInfo.Abbreviation.ToUpper();
		_teamPicture.mainTexture= Resources.Load(highResLogoPath) as Texture;

		_playerPicture.mainTexture= ManagerSingleton<TeamAssets>.Instance.GetPlayerPicture( playerData.Id, rosterType );
		
		_firstName.text= playerData.FirstName.ToUpper();
		_lastName.text= playerData.LastName.ToUpper();
		_playerNumber.text= playerData.Number.ToString();
		_playerPosition.text= playerData.NaturalPosition.GetPositionShortName();
		
		// The colour layer is an optional sibling component; when present, its square is tinted
		// with the team's third tint colour.
		PlayerInfoPanelColoredLayerVariables ColoredLayerVariables= GetComponent<PlayerInfoPanelColoredLayerVariables>();

		if(ColoredLayerVariables!=null)
		{
			Color teamColor= ManagerSingleton<SimulationDataManager>.Instance.TeamColors.TeamColors[(int)teamInfo.Id].Tint3Color;
			ColoredLayerVariables.ColorSquare.color= teamColor;
		}
		
		bool isPitcherView= playerData.NaturalPosition.IsPitcher();
		
		// The stat type overrides the position. Pitching forces the pitcher view and Batting
		// forces the player view; any other type keeps the natural position.
		if(statType == eStatType.Pitching)
			isPitcherView= true;
		else if(statType == eStatType.Batting)
			isPitcherView= false;
		
		_playerStats.SetActive(!isPitcherView);
		_pitcherStats.SetActive(isPitcherView);

        if (_outOfPositionNotice != null )
        {
            if (isPitcherView == true)
            {// do not display that a out of position notice for pitchers
                _outOfPositionNotice.SetActive(false);               
            }
            else
            {
                bool bDisplayOutOfPos = false;
                // The notice appears only when position history exists, the slot differs from the
                // natural position and the history reports that slot as out of position.
                if (playerData.PositionHistoryData != null && playerData.NaturalPosition != position)
                {// do not want a out of position notice back for postion that the hitter does not normally play
                    bDisplayOutOfPos = playerData.PositionHistoryData.IsOutOfPosition(position);
                }
                _outOfPositionNotice.SetActive(bDisplayOutOfPos);
            }
        }
		
		// Season modes read the accumulated record for this team and player; other modes read the
		// static stats on the PlayerData.
		eGameMode gameMode= ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode;
		if( gameMode == eGameMode.Franchise || gameMode== eGameMode.Postseason )
		{
			TeamPlayerStats stats= ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason.GetTeamPlayerStatsForTeam(teamOverrideTemp);
			PlayerStats record= stats.GetPlayerStatsRecord(playerData.Id);
			if(isPitcherView)
			{
				_earnedRunAverageValue.text= record.GetERAasString();
				_strikeOutsValue.text= record.GetTotalStat(PlayerStats.eStats.StrikeOutsThrown).ToString();
				_whipValue.text= record.GetWHIPasString();
			}
			else
			{
				_battingAverageValue.text= record.GetAVGasString();
				_homeRunsValue.text= record.GetTotalStat(PlayerStats.eStats.HomeRuns).ToString();
				_runsBattedInValue.text= record.GetTotalStat(PlayerStats.eStats.RunsBattedIn).ToString();
				_stolenBasesValue.text= record.GetTotalStat(PlayerStats.eStats.StolenBases).ToString();
			}
		}
		else
		{
			if(isPitcherView)
			{
				_earnedRunAverageValue.text= playerData.PitchingStats.GetStat(eStats.ERA,true).ToString("0.00");
				_strikeOutsValue.text= playerData.PitchingStats.GetStat(eStats.SO, true).ToString();
				_whipValue.text= playerData.PitchingStats.GetStat(eStats.WHIP, true).ToString("0.00");
			}
			else
			{
				// "#.000" drops the leading zero, so 0.3 shows as ".300".
				_battingAverageValue.text= playerData.BattingStats.GetStat(eStats.Avg, true).ToString("#.000");
				_homeRunsValue.text= playerData.BattingStats.GetStat(eStats.HR, true).ToString();
				_runsBattedInValue.text= playerData.BattingStats.GetStat(eStats.RBI, true).ToString();
				_stolenBasesValue.text= playerData.BattingStats.GetStat(eStats.SB, true).ToString();
			}
		}
		
		PlayerInfoPanelJustifiedVitalStatsVariables justifiedVitalStats;
		// Any side other than Left uses the right-justified layout.
		if(listSide == eListSide.Left)
		{
			justifiedVitalStats= _leftJustifiedVitalStats.GetComponent<PlayerInfoPanelJustifiedVitalStatsVariables>();
		}
		else
		{
			justifiedVitalStats= _rightJustifiedVitalStats.GetComponent<PlayerInfoPanelJustifiedVitalStatsVariables>();
		}
		justifiedVitalStats.UpdateWithPlayerData( playerData );
		
	}
	
	/// <summary>
	/// Unlike UpdateAndRedraw, this uses the abbreviation exactly as passed, with no upper-casing.
	/// </summary>
	public void DisplayTeamLogo( string teamAbbreviation )
	{
		string highResLogoPath= "HighResTeamIcons/";
		highResLogoPath+= teamAbbreviation;
		_teamPicture.mainTexture = Resources.Load(highResLogoPath) as Texture2D;
	}
}
}
