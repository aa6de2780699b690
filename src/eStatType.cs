/// <summary>
/// Stat categories: Pitching 0, Batting 1 and Natural 2.
/// </summary>
public enum eStatType
{
	Pitching,
	Batting,
	Natural
}
