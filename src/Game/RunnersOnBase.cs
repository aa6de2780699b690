/*
 * Bases are the bits 1, 2 and 4, and the combinations OR them, so FirstAndThird = 1 | 4 = 5.
 */
using System;
namespace Game
{
	[Flags]
	public enum RunnersOnBase
	{
		None = 0x0,
		First = 0x1,
		Second = 0x2,
		Third = 0x4,
		FirstAndSecond = 0x3,
		FirstAndThird = 0x5,
		SecondAndThird = 0x6,
		All = 0x7
	}
}
