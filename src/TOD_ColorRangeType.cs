/// <summary>
/// Color range choice: Auto (0), HDR or LDR.
/// </summary>
public enum TOD_ColorRangeType
{
	Auto,
	HDR,
	LDR
}
