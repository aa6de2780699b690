/// <summary>
/// List sides: None -1, Right 0, Left 1 and Count 2.
/// </summary>
public enum eListSide
{
	None = -1,
	Right,
	Left,
	Count
}
