/// <summary>
/// Cloud rendering quality, from Fastest at 0 to Bumped at 2.
/// </summary>
public enum TOD_CloudQualityType
{
	Fastest,
	Density,
	Bumped
}
