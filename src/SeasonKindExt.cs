/// <summary>
/// Treats every season kind other than RegularSeason as postseason.
/// </summary>
public static class SeasonKindExt
{
	public static bool IsEitherPostSeason(this eSeasonKind seasonKind)
	{
		return seasonKind != eSeasonKind.RegularSeason;
	}
}
