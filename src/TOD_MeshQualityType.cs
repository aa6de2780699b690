/// <summary>
/// Mesh quality from Low at 0 to High at 2.
/// </summary>
public enum TOD_MeshQualityType
{
	Low,
	Medium,
	High
}
