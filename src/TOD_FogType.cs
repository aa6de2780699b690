/// <summary>
/// Fog modes: None (0), Color or Directional.
/// </summary>
public enum TOD_FogType
{
	None,
	Color,
	Directional
}
