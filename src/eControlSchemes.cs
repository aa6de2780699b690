/// <summary>
/// Four control schemes, Pitching through Running, with Count at 4.
/// </summary>
public enum eControlSchemes
{
	Pitching,
	Batting,
	Fielding,
	Running,
	Count
}
