/*
 * League leaders button actions: league and position paging, followed by one sort for each stat.
 */
namespace Game
{
	public enum LeagueLeaderButtonsActions
	{
		NextLeague,
		PreviousLeague,
		NextPosition,
		PreviousPosition,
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
