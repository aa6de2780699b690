/// <summary>
/// Holds the default shadow distance, 70, as a float constant.
/// </summary>
public static class StaticCameraConstants
{
	public const float DefaultShadowDistance = 70f;
}
