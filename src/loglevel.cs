/// <summary>
/// Log levels valued details 0, normal 1 and error 2.
/// </summary>
public enum loglevel
{
	details,
	normal,
	error
}
