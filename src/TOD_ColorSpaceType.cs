/// <summary>
/// Color space choice: Auto (0), Linear or Gamma.
/// </summary>
public enum TOD_ColorSpaceType
{
	Auto,
	Linear,
	Gamma
}
