/// <summary>
/// Direction2D's eight bits at the same values plus six backward and forward bits; eAll (0x3FFF)
/// sets all fourteen.
/// </summary>
public enum Direction3D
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
	eBackwardTop = 0x100,
	eBackward = 0x200,
	eBackwardBottom = 0x400,
	eForwardTop = 0x800,
	eForward = 0x1000,
	eForwardBottom = 0x2000,
	eAll = 0x3FFF
}
