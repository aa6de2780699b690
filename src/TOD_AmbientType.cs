/// <summary>
/// Ambient light modes: None (0), Color, Gradient or Spherical.
/// </summary>
public enum TOD_AmbientType
{
	None,
	Color,
	Gradient,
	Spherical
}
