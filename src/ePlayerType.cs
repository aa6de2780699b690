/// <summary>
/// Player control kinds: Human (0) or Computer (1).
/// </summary>
public enum ePlayerType
{
	Human,
	Computer
}
