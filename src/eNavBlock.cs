/// <summary>
/// Navigation blocks Lineup (0) and Bench (1), with Count at 2.
/// </summary>
public enum eNavBlock
{
	Lineup,
	Bench,
	Count
}
