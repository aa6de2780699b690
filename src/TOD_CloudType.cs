/// <summary>
/// Cloud cover presets; Custom is 0 and None is 1.
/// </summary>
public enum TOD_CloudType
{
	Custom,
	None,
	Few,
	Scattered,
	Broken,
	Overcast
}
