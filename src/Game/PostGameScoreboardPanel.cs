/*
 * Fills the post-game line score on Start from the last game's statistics. It shows a nine-inning
 * window of per-inning runs for both teams, the R/H/E totals, the final score sentence, and the
 * winning, losing and saving pitchers with their records. Both rows share one inning window and
 * header set, so their columns line up.
 */
using System.Collections.Generic;

using UnityEngine;

using Game;

namespace Game
{
	public class PostGameScoreboardPanel : MonoBehaviour 
	{
		// -- Inspector variables --
		[SerializeField] private UILabel[] _headers;
		[SerializeField] private UILabel[] _teamNames;
		[SerializeField] private UISprite[] _teamColourBackings;
		/// <summary>
		/// Twelve labels per team, in the same column order as _headers.
		/// </summary>
		[SerializeField] private UILabel[] _homeValues;
		[SerializeField] private UILabel[] _awayValues;
		
		[SerializeField] private UILabel _winPitcherLabel;
		[SerializeField] private UILabel _losePitcherLabel;
		[SerializeField] private UILabel _savePitcherLabel;
		
		[SerializeField] private UILabel _scoreStringLabel;
		
		// -- Private functions --
		void Start () 
		{
			GameStatistic gameStats = ManagerSingleton<GlobalData>.Instance.LastGameStatistics;

			TeamSide winningTeamSide = gameStats.GetWinningTeamSide();
			TeamSide losingTeamSide = gameStats.GetLosingTeamSide();
			
			int totalBallInnings = gameStats.Score.GetDetailedTeamRuns(TeamSide.Home).Count;
			// Only the last nine innings fit. A 12-inning game gives a start of 4 and headers 4 to
			// 12, while 9 or fewer start at 1. The home team's inning list sets the window.
			int startingInning = (totalBallInnings > 9) ? totalBallInnings - 9 + 1 : 1;
			for (int i = 0; i < 9; ++i)
			{
				_headers[i].text = (startingInning + i).ToString();
			}
			_headers[9].text = UILocalization.kNewsPaperR;
			_headers[10].text = UILocalization.kNewsPaperH;
			_headers[11].text = UILocalization.kNewsPaperE;
			
			// Reads as winner name and runs, then loser name and runs, e.g. "A 5, B 3".
			_scoreStringLabel.text = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(gameStats.GetWinningTeam()).Name + " " +
							gameStats.Score.GetTotalTeamRuns(winningTeamSide) + ", " +
								ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(gameStats.GetLosingTeam()).Name + " " + 
									gameStats.Score.GetTotalTeamRuns(losingTeamSide);
		
			string winRecord = string.Empty;
			string lossRecord = string.Empty;
			string saveRecord = string.Empty;
			gameStats.GetPitcherRecords(out winRecord, out lossRecord, out saveRecord);
			// Records are wrapped in parentheses only when a win record came back; otherwise all
			// three stay empty and the labels show names alone.
			if(winRecord != string.Empty)
			{
				winRecord = " (" + winRecord + ")";
				lossRecord = " (" + lossRecord + ")";
				saveRecord = " (" + saveRecord + ")";
			}		
			
			// Each pitcher is looked up in the roster of the side credited with that decision, and
			// shown as first initial, dot, last name.
			PlayerData currPitcherData = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(gameStats.LineupCards[(int)winningTeamSide].RosterType).GetPlayer(gameStats.WinPitcherId);
			_winPitcherLabel.text = UILocalization.kPlayerStatsWins + ": " + currPitcherData.FirstName[0] + ". " + currPitcherData.LastName + winRecord;
			currPitcherData = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(gameStats.LineupCards[(int)losingTeamSide].RosterType).GetPlayer(gameStats.LosePitcherId);
			_losePitcherLabel.text = UILocalization.kPlayerStatsLosses + ": " + currPitcherData.FirstName[0] + ". " + currPitcherData.LastName + lossRecord;

			// A save pitcher id of -1 means no save, and the label is cleared.
			if(gameStats.SavePitcherId != -1)
			{
				currPitcherData = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(gameStats.LineupCards[(int)winningTeamSide].RosterType).GetPlayer(gameStats.SavePitcherId);
				_savePitcherLabel.text = UILocalization.kPlayerStatsSaves + ": " + currPitcherData.FirstName[0] + ". " + currPitcherData.LastName + saveRecord;
			}
			else
			{
				_savePitcherLabel.text = string.Empty;
			}

			for (int i = 0; i < 2; ++i)
			{
				eTeam team = gameStats.GetTeam((TeamSide)i);
				CYVERATeamInfo teamInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team);
				_teamNames[i].text = teamInfo.Abbreviation;	
				_teamColourBackings[i].color = ManagerSingleton<SimulationDataManager>.Instance.TeamColors.TeamColors[(int)team].Tint1Color;
				
				List<int> teamRuns = gameStats.Score.GetDetailedTeamRuns((TeamSide)i);
				int totalInnings = teamRuns.Count;
				// Each side writes into its own label row, chosen by comparing the side to Home.
				UILabel[] teamFields = (i == (int)TeamSide.Home) ? _homeValues : _awayValues;
				
				// Innings past the end of this team's own run list show a dash, so the two rows
				// can differ in how many cells they fill.
				int index = startingInning - 1;
				for (int j = 0; j < 9; ++j)
				{
					if (totalInnings > index)
					{
						teamFields[j].text = teamRuns[index].ToString();
					}
					else
					{
						teamFields[j].text = "-";
					}
					++index;
				}
			
				teamFields[9].text = gameStats.Score.GetTotalTeamRuns((TeamSide)i).ToString();
				teamFields[10].text = gameStats.Score.GetTotalHits((TeamSide)i).ToString();
				teamFields[11].text = gameStats.Score.GetTotalErrors((TeamSide)i).ToString();
			}
			
		}
	}
}
