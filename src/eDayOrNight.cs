/// <summary>
/// Day is 0 and Night is 1, with None last at 2 rather than 0.
/// </summary>
public enum eDayOrNight
{
	Day,
	Night,
	None
}
