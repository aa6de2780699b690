/// <summary>
/// Three platforms, PC at 0 through PS4 at 2, with Count at 3.
/// </summary>
public enum ePlatforms
{
	PC,
	XboxOne,
	PS4,
	Count
}
