// Time of Day sky package (left in the first commit under src/, moved here so that the sky
// stand-in TOD_Weather can use it): the weather presets.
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
