/// <summary>
/// Effect of a pitch on the count: None, Strike or Ball.
/// </summary>
public enum eStrikeCountChange
{
	None,
	Strike,
	Ball
}
