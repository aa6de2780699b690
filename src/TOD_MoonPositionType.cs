/// <summary>
/// Moon placement: OppositeToSun (0) or Realistic.
/// </summary>
public enum TOD_MoonPositionType
{
	OppositeToSun,
	Realistic
}
