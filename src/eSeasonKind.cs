/// <summary>
/// Season kinds: regular season (0), regular postseason and stand-alone postseason.
/// </summary>
public enum eSeasonKind
{
	RegularSeason,
	RegularPostSeason,
	StandAlonePostSeason
}
