/*
 * Button and stick prompts as single-bit flags, so several prompts fit in one int value.
 */
using System;
namespace Game
{
	/// <summary>
	/// No member is 0, so an empty combination has no name; the highest bit used is 0x200000.
	/// </summary>
	[Flags]
	public enum PromptType
	{
		eA_Button = 0x1,
		eB_Button = 0x2,
		eX_Button = 0x4,
		eY_Button = 0x8,
		eLB_Button = 0x10,
		eRB_Button = 0x20,
		eStart_Button = 0x40,
		eLT_Button = 0x80,
		eRT_Button = 0x100,
		eLR_Button = 0x200,
		eThumbstick = 0x400,
		eThumbstick_Left = 0x800,
		eThumbstick_Right = 0x1000,
		eThumbstick_Up = 0x2000,
		eThumbstick_Down = 0x4000,
		eThumbstick_LeftRight = 0x8000,
		eDPad = 0x10000,
		eDPad_Left = 0x20000,
		eDPad_Right = 0x40000,
		eDPad_Up = 0x80000,
		eDPad_Down = 0x100000,
		eDPad_LeftRight = 0x200000
	}
}
