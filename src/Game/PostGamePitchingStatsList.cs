/*
 * Builds one team's post-game pitching lines when the component wakes: one row per pitcher used,
 * in lineup-card order. Counting stats are summed into a totals row, and the row container and
 * border are sized to fit. Innings are tracked as outs and printed in baseball notation, and ERA
 * is earned runs per nine innings. In franchise and postseason games for a non-All-Star team, the
 * team ERA uses season-plus-this-game earned runs and outs instead. The view calls PositionList to
 * push the list below the taller batting list.
 */
using System.Collections.Generic;

using UnityEngine;

using Game;

namespace Game
{
	public class PostGamePitchingStatsList : MonoBehaviour 
	{
		/// <summary>
		/// Column order of the header and total labels; counting columns map to _totals at column
		/// minus one.
		/// </summary>
		public enum ePitchingListColumns
		{
			TeamOrPlayerName,
			InningsPitched,
			Hits,
			Runs,
			EarnedRuns,
			Walks,
			StrikeOuts,
			HomeRuns,
			ERAvg,
			Count
		}
		
		// -- Inspector variables --
		[SerializeField] private TeamSide _teamSide;
		[SerializeField] private UILabel[] _headerFields;
		
		[SerializeField] private GameObject _pitchingStatsRowRoot;
		[SerializeField] private float _pitchingStatsRowOffset;
		[SerializeField] private GameObject _pitchingStatsRowPrefab;
		
		[SerializeField] private GameObject _pitchingStatsTotalRow;
		[SerializeField] private UILabel[] _totalValues;
		[SerializeField] private UISprite _listBorder;
		
		// -- Private variables --
		private int[] _totals;
		/// <summary>
		/// Season-plus-this-game earned runs and outs summed over all pitchers; used only in
		/// franchise-style games for the team ERA.
		/// </summary>
		private int _teamERTotal;
		private int _teamOutsTotals;
		
		// Use this for initialization
		public void Awake() 
		{
			GameStatistic stats = ManagerSingleton<GlobalData>.Instance.LastGameStatistics;
			eTeam team = stats.GetTeam(_teamSide);
			bool isFranchiseGame = (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Franchise || ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Postseason) && (team.IsAllStar() == false);
			
			// Seven slots, for InningsPitched through HomeRuns; the InningsPitched slot holds
			// outs, not innings.
			_totals = new int[(int)ePitchingListColumns.ERAvg - 1];

			_headerFields[0].text = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team).City;
			_headerFields[1].text = UILocalization.kPlayerStatsInningPitched;
			_headerFields[2].text = UILocalization.kPlayerStatsHits;
			_headerFields[3].text = UILocalization.kPlayerStatsRuns;
			_headerFields[4].text = UILocalization.kPlayerStatsEarnedRuns;
			_headerFields[5].text = UILocalization.kPlayerStatsBaseOnBalls;
			_headerFields[6].text = UILocalization.kPlayerStatsStrikeOut;
			_headerFields[7].text = UILocalization.kPlayerStatsHomeRuns;
			_headerFields[8].text = UILocalization.kPlayerStatsEarnedRunAvg;
			
			LineupCard lineupCard = stats.LineupCards[(int)_teamSide];
			List<LineupCard.PitcherEntry> pitcherRoster = lineupCard.UsedPitchers;
			TeamPlayerStats gameStats = ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeamPlayerStats(_teamSide);
			_teamERTotal = 0;
			_teamOutsTotals = 0;
			for (int i = 0; i < pitcherRoster.Count; ++i)
			{
					GameObject pitcherStatsRow = NGUITools.AddChild(_pitchingStatsRowRoot, _pitchingStatsRowPrefab);
					
					PlayerStats currPlayerStats = gameStats.GetPlayerStatsRecord(pitcherRoster[i].PlayerData.Id);
					PlayerStats currPlayerSeasonStats = null;
					if(isFranchiseGame)
					{
						ISeason activeSeason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.GetActiveSeason(true);
						currPlayerSeasonStats = activeSeason.GetTeamPlayerStatsForTeam(team).GetPlayerStatsRecord(pitcherRoster[i].PlayerData.Id);
					}
					
					// Rows alternate shading by pitcher index.
					pitcherStatsRow.GetComponent<PostGamePitchingStatsRow>().SetData(pitcherRoster[i].PlayerData, currPlayerStats, currPlayerSeasonStats, i % 2 == 1);

					if(isFranchiseGame)
					{
						// A separate record is seeded from the season stats and then given this
						// game's stats. Only that record's earned runs and outs feed the team ERA.
						PlayerStats playerSeasonStatsWithLastGame = new PlayerStats();
						playerSeasonStatsWithLastGame.InitRecord(currPlayerSeasonStats.Id, currPlayerSeasonStats.MaxStamina);
						playerSeasonStatsWithLastGame.SetPlayerStats(currPlayerSeasonStats);
						playerSeasonStatsWithLastGame.UpdatePlayerStats(currPlayerStats, PlayerStats.eStatUpdateMode.eBoth, false);
						
						_teamERTotal += playerSeasonStatsWithLastGame.GetTotalStat(PlayerStats.eStats.EarnedRuns);
						_teamOutsTotals += playerSeasonStatsWithLastGame.GetTotalStat(PlayerStats.eStats.OutsRecorded);
					}

					// Outs rather than innings are summed so partial innings add up exactly; the
					// conversion happens when the totals are printed.
					_totals[(int)ePitchingListColumns.InningsPitched - 1] += currPlayerStats.GetTotalStat(PlayerStats.eStats.OutsRecorded);
					_totals[(int)ePitchingListColumns.Hits - 1] += currPlayerStats.GetTotalStat(PlayerStats.eStats.HitsAgainst);
					_totals[(int)ePitchingListColumns.Runs - 1] += currPlayerStats.GetTotalStat(PlayerStats.eStats.RunsAgainst);
					_totals[(int)ePitchingListColumns.EarnedRuns - 1] += currPlayerStats.GetTotalStat(PlayerStats.eStats.EarnedRuns);
					_totals[(int)ePitchingListColumns.Walks - 1] += currPlayerStats.GetTotalStat(PlayerStats.eStats.WalksAgainst);
					_totals[(int)ePitchingListColumns.StrikeOuts - 1] += currPlayerStats.GetTotalStat(PlayerStats.eStats.StrikeOutsThrown);
					_totals[(int)ePitchingListColumns.HomeRuns - 1] += currPlayerStats.GetTotalStat(PlayerStats.eStats.HomeRunsAgainst);
			}

			// Height uses the offset truncated to int, times the pitcher count.
			_pitchingStatsRowRoot.GetComponent<UIWidget>().height = (int)_pitchingStatsRowOffset * pitcherRoster.Count;
			_pitchingStatsRowRoot.GetComponent<UIGrid>().Reposition();
			
			_listBorder.GetComponent<UIWidget>().height = (int)_pitchingStatsRowOffset * pitcherRoster.Count;
			
			for (int i = 0; i < (int)PostGamePitchingStatsList.ePitchingListColumns.Count; ++i)
			{
				if (i == (int)ePitchingListColumns.TeamOrPlayerName)
				{
					_totalValues[i].text = UILocalization.kStatsTotal;
				}
				else if (i == (int)ePitchingListColumns.InningsPitched)
				{
					// Outs become innings.thirds: 20 outs gives 6.2, meaning six innings and two
					// outs.
					int remainder = _totals[(int)ePitchingListColumns.InningsPitched - 1];
					_totalValues[i].text = (remainder / 3).ToString() + "." + (remainder % 3).ToString();
				}
				else if (i == (int)ePitchingListColumns.ERAvg)
				{
					// With no outs recorded there are no innings to divide by, so any earned run
					// shows INF and none shows 0.00.
					if(isFranchiseGame)
					{
						if(_teamOutsTotals == 0)
						{
							if(_teamERTotal > 0)
							{
								_totalValues[i].text = "INF";
							}
							else
							{
								_totalValues[i].text = "0.00";
							}
						}
						else
						{
							// For example, 30 earned runs over 300 outs (100 innings) gives 2.70.
							float era = ((float)_teamERTotal/(_teamOutsTotals/3f)) * 9;
							_totalValues[i].text = era.ToString("0.00");
						}
					}
					else
					{
						if(_totals[(int)ePitchingListColumns.InningsPitched - 1] == 0)
						{
							if(_totals[(int)ePitchingListColumns.EarnedRuns - 1] > 0)
							{
								_totalValues[i].text = "INF";
							}
							else
							{
								_totalValues[i].text = "0.00";
							}
						}
						else
						{
							// For example, 5 earned runs over 20 outs gives 5 / (20/3) * 9 = 6.75.
							float era = ((float)_totals[(int)ePitchingListColumns.EarnedRuns - 1]/(_totals[(int)ePitchingListColumns.InningsPitched - 1]/3f)) * 9;
							_totalValues[i].text = era.ToString("0.00");
						}
					}

				}
				else
				{
					_totalValues[i].text = _totals[i-1].ToString();
				}
			}
		}	
		
		/// <summary>
		/// Moves the list down its local y axis by the given amount from wherever it already sits,
		/// so each call shifts it again.
		/// </summary>
		public void PositionList(float size)
		{
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - size, transform.localPosition.z);
		}
	}
}
