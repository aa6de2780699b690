/*
 * Inning halves: None -1, Top 0, Bottom 1 and Count 2.
 */
namespace Game
{
	public enum InningSide
	{
		None = -1,
		Top,
		Bottom,
		Count
	}
}
