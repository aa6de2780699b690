/*
 * Player stats screen buttons: team and year paging, followed by one sort for each stat.
 */
namespace Game
{
	public enum PlayerStatsButtons
	{
		NextTeam,
		PreviousTeam,
		NextYear,
		PreviousYear,
		SortGames,
		SortAtBat,
		SortRuns,
		SortHits,
		SortDoubles,
		SortTriples,
		SortHR,
		SortRBI,
		SortBB,
		SortSO,
		SortSB,
		SortCS,
		SortAVG,
		SortOBP,
		SortOPS
	}
}
