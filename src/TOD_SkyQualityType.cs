/// <summary>
/// Sky shading done per vertex (0) or per pixel.
/// </summary>
public enum TOD_SkyQualityType
{
	PerVertex,
	PerPixel
}
