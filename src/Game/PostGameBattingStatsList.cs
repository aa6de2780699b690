/*
 * Builds one team's post-game batting box score when the component wakes. It reads the last game's
 * lineup card and per-player game stats, spawns one row per batter who appeared, sums the counting
 * stats into a totals row, and sizes the row container and border to fit. In franchise and
 * postseason games for a non-All-Star team, each row also gets the player's season record. In
 * those games the team batting average in the totals row comes from season-plus-this-game at-bats
 * and hits rather than this game alone. GetListSize reports the list height so the view can place
 * the pitching lists below it.
 */
using System.Collections.Generic;

using UnityEngine;

using Game;

using BehaviorDesigner.Runtime;

namespace Game
{
	public class PostGameBattingStatsList : MonoBehaviour 
	{
		/// <summary>
		/// Column order of the header and total label arrays, with Count as the number of columns.
		/// The counting columns from AtBats to StolenBases map to _totals slots at column minus
		/// one, since the name column has no total.
		/// </summary>
		public enum eBattingListColumns
		{
			TeamOrPlayerName,
			AtBats,
			Runs,
			Hits,
			Doubles,
			Triples,
			HomeRuns,
			RunsBattedIn,
			Walks,
			StrikeOuts,
			StolenBases,
			BattingAvg,
			Count
		}
		
		// -- Inspector variables --
		[SerializeField] private TeamSide _teamSide;
		/// <summary>
		/// Read by index for every column up to BattingAvg, so it needs twelve labels in column
		/// order.
		/// </summary>
		[SerializeField] private UILabel[] _headerFields;
		
		[SerializeField] private GameObject _battingStatsRowRoot;
		/// <summary>
		/// Height of one data row; the list height is this times the number of rows.
		/// </summary>
		[SerializeField] private float _battingStatsRowOffset;
		[SerializeField] private GameObject _battingStatsRowPrefab;
		
		[SerializeField] private GameObject _battingStatsTotalRow;
		/// <summary>
		/// One label per column, indexed by eBattingListColumns, including the name and average
		/// columns.
		/// </summary>
		[SerializeField] private UILabel[] _totalValues;
		[SerializeField] private UISprite _listBorder;
		
		// -- Private variables --
		private int _numDataRows;
		/// <summary>
		/// Sums for the ten counting columns for this game, indexed by column minus one.
		/// </summary>
		private int[] _totals;
		/// <summary>
		/// Season-plus-this-game at-bats and hits summed over all batters; only filled in
		/// franchise-style games, where they drive the team batting average.
		/// </summary>
		private int _teamABTotal;
		private int _teamHitTotals;

		// Use this for initialization
		public void Awake() 
		{
			GameStatistic stats = ManagerSingleton<GlobalData>.Instance.LastGameStatistics;
			eTeam team = stats.GetTeam(_teamSide);
			// Season stats are looked up only for franchise or postseason games, and never for an
			// All-Star team.
			bool isFranchiseGame = (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Franchise || ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Postseason) && (team.IsAllStar() == false);
			
			// BattingAvg minus one gives ten slots, exactly the AtBats to StolenBases columns.
			_totals = new int[(int)eBattingListColumns.BattingAvg - 1];
			_numDataRows = 0;
			
			_headerFields[0].text = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team).City;
			_headerFields[1].text = UILocalization.kPlayerStatsAtBats;
			_headerFields[2].text = UILocalization.kPlayerStatsRuns;
			_headerFields[3].text = UILocalization.kPlayerStatsHits;
			_headerFields[4].text = UILocalization.kPlayerStatsDoubles;
			_headerFields[5].text = UILocalization.kPlayerStatsTriples;
			_headerFields[6].text = UILocalization.kPlayerStatsHomeRuns;
			_headerFields[7].text = UILocalization.kPlayerStatsRunsBattedIn;
			_headerFields[8].text = UILocalization.kPlayerStatsBaseOnBalls;
			_headerFields[9].text = UILocalization.kPlayerStatsStrikeOut;
			_headerFields[10].text = UILocalization.kPlayerStatsStolenBases;
			_headerFields[11].text = UILocalization.kPlayerStatsBattingAvg;
			
			LineupCard lineupCard = stats.LineupCards[(int)_teamSide];
			bool hasDesignatedHitter = lineupCard.UseDesignatedHitter;
			
			List<eRBITeamPosition> fieldPositions = lineupCard.FieldPositions;
			List<List<LineupCard.BatterEntry>> usedBatters = lineupCard.UsedBatters;
			TeamPlayerStats gameStats = ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeamPlayerStats(_teamSide);
			_teamABTotal = 0;
			_teamHitTotals = 0;
			// Walks the lineup spots in field-position order; each spot lists every batter used
			// there, starter first.
			for (int i = 0; i < fieldPositions.Count; ++i)
			{
				eOffensePosition offensePosition = fieldPositions[i].GetStartingOffensivePosition(hasDesignatedHitter);
				List<LineupCard.BatterEntry> battersInPosition = usedBatters[(int)offensePosition];
				
				for (int j = 0; j < battersInPosition.Count; ++j)
				{
					GameObject battingStatsRow = NGUITools.AddChild(_battingStatsRowRoot, _battingStatsRowPrefab);

					// The first entry in a spot shows the position's short name, and any later
					// entry in the same spot is labelled as a pinch hitter.
					string position = (j == 0) ? offensePosition.GetPositionShortName(hasDesignatedHitter) : "PH";
					PlayerStats currPlayerStats = gameStats.GetPlayerStatsRecord(battersInPosition[j].PlayerData.Id);
					PlayerStats currPlayerSeasonStats = null;
					if(isFranchiseGame)
					{
						ISeason activeSeason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.GetActiveSeason(true);
						currPlayerSeasonStats = activeSeason.GetTeamPlayerStatsForTeam(team).GetPlayerStatsRecord(battersInPosition[j].PlayerData.Id);
					}
					// The stripe flag uses the running row count, so shading alternates down the
					// whole list rather than restarting for each spot.
					battingStatsRow.GetComponent<PostGameBattingStatsRow>().SetData(battersInPosition[j].PlayerData, position, currPlayerStats, currPlayerSeasonStats, _numDataRows % 2 == 1);

					_totals[(int)eBattingListColumns.AtBats - 1] += currPlayerStats.GetTotalStat(PlayerStats.eStats.AtBats);
					_totals[(int)eBattingListColumns.Runs - 1] += currPlayerStats.GetTotalStat(PlayerStats.eStats.Runs);
					_totals[(int)eBattingListColumns.Hits - 1] += currPlayerStats.GetTotalStat(PlayerStats.eStats.Hits);
					_totals[(int)eBattingListColumns.Doubles - 1] += currPlayerStats.GetTotalStat(PlayerStats.eStats.Doubles);
					_totals[(int)eBattingListColumns.Triples - 1] += currPlayerStats.GetTotalStat(PlayerStats.eStats.Triples);
					_totals[(int)eBattingListColumns.HomeRuns - 1] += currPlayerStats.GetTotalStat(PlayerStats.eStats.HomeRuns);
					_totals[(int)eBattingListColumns.RunsBattedIn - 1] += currPlayerStats.GetTotalStat(PlayerStats.eStats.RunsBattedIn);
					_totals[(int)eBattingListColumns.Walks - 1] += currPlayerStats.GetTotalStat(PlayerStats.eStats.Walks);
					_totals[(int)eBattingListColumns.StrikeOuts - 1] += currPlayerStats.GetTotalStat(PlayerStats.eStats.StrikeOuts);
					_totals[(int)eBattingListColumns.StolenBases - 1] += currPlayerStats.GetTotalStat(PlayerStats.eStats.StolenBases);

					if(isFranchiseGame)
					{
						// A separate record is seeded from the season stats and then given this
						// game's stats. Only that record's at-bats and hits go into the team
						// totals.
						PlayerStats playerSeasonStatsWithLastGame = new PlayerStats();
						playerSeasonStatsWithLastGame.InitRecord(currPlayerSeasonStats.Id, currPlayerSeasonStats.MaxStamina);
						playerSeasonStatsWithLastGame.SetPlayerStats(currPlayerSeasonStats);
						playerSeasonStatsWithLastGame.UpdatePlayerStats(currPlayerStats, PlayerStats.eStatUpdateMode.eBoth, false);
						
						_teamABTotal += playerSeasonStatsWithLastGame.GetTotalStat(PlayerStats.eStats.AtBats);
						_teamHitTotals += playerSeasonStatsWithLastGame.GetTotalStat(PlayerStats.eStats.Hits);
					}

					_numDataRows++;
				}
			}

			// The offset is cast to int before multiplying, so a fractional offset is truncated
			// per row: 30.5 with 10 rows gives 300 here, while GetListSize returns 305.
			_battingStatsRowRoot.GetComponent<UIWidget>().height = (int)_battingStatsRowOffset * _numDataRows;
			_battingStatsRowRoot.GetComponent<UIGrid>().Reposition();
			
			_listBorder.GetComponent<UIWidget>().height = (int)_battingStatsRowOffset * _numDataRows;
			
			// Fills the totals row. The name column gets the localized total label, BattingAvg is
			// derived, and every other column prints its _totals slot.
			for (int i = 0; i < (int)PostGameBattingStatsList.eBattingListColumns.Count; ++i)
			{
				if (i == (int)eBattingListColumns.TeamOrPlayerName)
				{
					_totalValues[i].text = UILocalization.kStatsTotal;
				}
				else if (i == (int)eBattingListColumns.BattingAvg)
				{
					if(isFranchiseGame)
					{
						if(_teamABTotal == 0)
						{
							_totalValues[i].text = ".000";
						}
						else
						{
							// For example, 150 hits over 500 at-bats gives 0.3, shown as .300,
							// because the # format drops the leading zero. A zero at-bat total
							// shows .000 instead of dividing.
							float battingAverage = (float)_teamHitTotals / (float)_teamABTotal;
							_totalValues[i].text = battingAverage.ToString("#.000");
						}
						
					}
					else
					{
						if(_totals[(int)eBattingListColumns.AtBats - 1] == 0)
						{
							_totalValues[i].text = ".000";
						}
						else
						{
							// Same rule for this game only: 3 hits in 10 at-bats shows .300.
							float battingAverage = (float)_totals[(int)eBattingListColumns.Hits - 1] / (float)_totals[(int)eBattingListColumns.AtBats - 1];
							_totalValues[i].text = battingAverage.ToString("#.000");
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
		/// Unrounded height of the data rows; it is only meaningful after Awake has built them.
		/// </summary>
		public float GetListSize()
		{
			return _battingStatsRowOffset * _numDataRows;
		}

	}
}
