/*
 * On Start, shows one side's team from the last game: its high-res logo from Resources and its
 * team colour behind it. When the game statistics say records should be shown, it also shows that
 * team's win-loss record; otherwise the record backing and label are hidden.
 */
using System;

using UnityEngine;

using Game;

namespace Game
{
	public class PostGameTeamLogoPanel : MonoBehaviour 
	{
		// -- Inspector variables --
		[SerializeField] private TeamSide _teamSide;
		[SerializeField] private UISprite _teamColourBacking;
		[SerializeField] private UITexture _teamLogo;
		[SerializeField] private UISprite _teamRecordBacking;
		[SerializeField] private UILabel _teamRecordLabel;

		// -- Private functions --
		void Start()
		{
			GameStatistic stats = ManagerSingleton<GlobalData>.Instance.LastGameStatistics;
			eTeam team = stats.GetTeam(_teamSide);
			CYVERATeamInfo teamInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team);
			// Loads from the HighResTeamLogos resource folder by the upper-cased team
			// abbreviation, and assigns whatever the load returns.
			_teamLogo.mainTexture = Resources.Load<Texture2D>("HighResTeamLogos/" + teamInfo.Abbreviation.ToUpper());
			_teamColourBacking.color = ManagerSingleton<SimulationDataManager>.Instance.TeamColors.TeamColors[(int)team].Tint1Color;
			
			bool showWinLossRecords = stats.ShowWinLossRecords();
			_teamRecordBacking.gameObject.SetActive(showWinLossRecords);
			_teamRecordLabel.gameObject.SetActive(showWinLossRecords);
			if(showWinLossRecords)
			{
				string homeTeamRecord = string.Empty;
				string awayTeamRecord = string.Empty;
				stats.GetTeamRecords(out homeTeamRecord, out awayTeamRecord);
				
				// Side value 0 takes the home record, and any other value takes the away record.
				_teamRecordLabel.text = ((int)_teamSide == 0) ? homeTeamRecord : awayTeamRecord;
			}
		}
	}
}
