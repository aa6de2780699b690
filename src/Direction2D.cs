/// <summary>
/// Eight directions as separate bits; eAll (0xFF) sets all eight and eNone sets none.
/// </summary>
public enum Direction2D
{
	eNone = 0,
	eTopLeft = 1,
	eTop = 2,
	eTopRight = 4,
	eLeft = 8,
	eRight = 0x10,
	eBottomLeft = 0x20,
	eBottom = 0x40,
	eBottomRight = 0x80,
	eAll = 0xFF
}
