/// <summary>
/// Weather preset. Custom is 0 and leaves the settings as they are.
/// </summary>
public enum TOD_WeatherType
{
	Custom,
	Clear,
	Storm,
	Dust,
	Fog
}
