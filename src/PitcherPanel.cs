/*
 * Whenever the observer is notified, refills a starting-pitcher panel for either the human or the
 * computer team of the active season. The panel shows localized headers, the team tint, a
 * portrait, throwing hand, name, ERA and a win-loss record. The pitcher is found by turning the
 * starting pitcher index into a player id from the team's classic or full pitcher list, depending
 * on roster size. Season stats come from the player's own team when the side is an all-star team.
 */
using UnityEngine;
using Game;

public class PitcherPanel : Observer {
	[SerializeField] private UILabel[] _labelsToLocalize;
	
	[SerializeField] private UILabel _handedness;
	[SerializeField] private UILabel _name;
	[SerializeField] private UILabel _winsAndLosses;
	[SerializeField] private UILabel _earnedRunAverage;

	[SerializeField] private ePlayerType _playerType;

	[SerializeField] private UISprite _teamColorSprite;
	[SerializeField] private UITexture _pitcherHeadImage;
	
	public override void Notify()
	{
		ISeason activeSeason= ManagerSingleton<Game.GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason;
		eTeam userTeam = activeSeason.CurrentUserTeam;
		eTeam compTeam = activeSeason.CompTeam;

		// Headers are assigned by position, so _labelsToLocalize lists win-loss first, then ERA,
		// and may hold at most these two labels.
		string[] labelStrings = {Game.UILocalization.kSeasonHubPitcherWinLoss, Game.UILocalization.kPitcherStatsEra};

		for(int i=0; i<_labelsToLocalize.Length; i++)
		{
			_labelsToLocalize[i].text= labelStrings[i];
		}
		
		// Any player type other than Human shows the computer team.
		eTeam teamIndex = (_playerType == ePlayerType.Human)? userTeam : compTeam;
		UITeamColor currentTeamColor= ManagerSingleton<Game.SimulationDataManager>.Instance.TeamColors.TeamColors[(int)teamIndex];
		_teamColorSprite.color= currentTeamColor.Tint3Color;
		
		eRosterType rosterType= ManagerSingleton<Game.GlobalData>.Instance.Session.MainUser.Options.RosterType;
		RBITeam team= ManagerSingleton<Game.SimulationDataManager>.Instance.GetRBITeam(teamIndex, rosterType);		
		int teamPos= ManagerSingleton<Game.GlobalData>.Instance.GameSetup.GetStartingPitcherIndex(teamIndex, false);
		int playerID;
		// A 16-player roster takes the index from the classic pitcher list, and any other size
		// uses the full list.
		if (activeSeason.RosterSize == 16){
			playerID= team.ClassicPitcherList[teamPos].PlayerId;
		}
		else{
			playerID= team.FullPitcherList[teamPos].PlayerId;
		}		
		PlayerData player = ManagerSingleton<Game.SimulationDataManager>.Instance.GetPlayerList(ManagerSingleton<Game.GlobalData>.Instance.Session.MainUser.Options.RosterType).GetPlayer(playerID);
		_pitcherHeadImage.mainTexture= ManagerSingleton<Game.TeamAssets>.Instance.GetPlayerPicture( player.Id, rosterType );
		
		eHandedness handedness= player.ThrowSide;

		// Handedness values other than Left and Right leave the previous text unchanged.
		switch(handedness)
		{
		case eHandedness.Left:
			_handedness.text= Game.UILocalization.kSeasonHubLeftHandedPitcher;
			break;
			
		case eHandedness.Right:
			_handedness.text= Game.UILocalization.kSeasonHubRightHandedPitcher;
			break;
		}
		
		_name.text = string.Concat( player.FirstName[0], ". ", player.LastName );

		eTeam statsTeam= teamIndex;
		// All-star sides keep no season record of their own, so stats are read from the player's
		// real team.
		if( eTeamExtension.IsAllStar(teamIndex) )
			statsTeam= player.Team;

		TeamPlayerStats playerStats= activeSeason.GetTeamPlayerStatsForTeam(statsTeam);
		PlayerStats record= playerStats.GetPlayerStatsRecord( player.Id );
		
		_earnedRunAverage.text = record.GetERAasString();
		// Shown as wins-losses, e.g. "12-5".
		_winsAndLosses.text = string.Concat(record.GetTotalStat(PlayerStats.eStats.Wins),"-",record.GetTotalStat(PlayerStats.eStats.Losses));
	}
}
