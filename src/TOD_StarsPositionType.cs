/// <summary>
/// Star placement: Static (0) or Rotating.
/// </summary>
public enum TOD_StarsPositionType
{
	Static,
	Rotating
}
