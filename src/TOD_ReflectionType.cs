/// <summary>
/// Reflection mode: None (0) or Cubemap.
/// </summary>
public enum TOD_ReflectionType
{
	None,
	Cubemap
}
