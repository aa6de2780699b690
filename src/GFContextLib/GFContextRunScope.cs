/*
 * Bit flags for the context states during which code is allowed to run.
 */
using System;
namespace GFContextLib
{
	[Flags]
	public enum GFContextRunScope : uint
	{
		/// <summary>
		/// No state: the component never runs.
		/// </summary>
		eRunNone = 0u,
		eRunWhenLoaded = 1u,
		eRunWhenEntered = 2u,
		eRunWhenFocused = 4u,
		eRunWhenLoading = 8u,
		eRunWhenUnloading = 0x10u,
		eRunWhenEntering = 0x20u,
		eRunWhenLeaving = 0x40u,
		eRunWhenFocusing = 0x80u,
		eRunWhenUnfocusing = 0x100u,
		/// <summary>
		/// 0x62 is eRunWhenEntered | eRunWhenEntering | eRunWhenLeaving, that is 2 + 0x20 + 0x40.
		/// </summary>
		eRunWhenActive = 0x62u,
		/// <summary>
		/// 0x1F8 sets the six transition bits, eRunWhenLoading (8) through eRunWhenUnfocusing
		/// (0x100), and leaves out the three steady states.
		/// </summary>
		eRunWhenExecutingAnyAction = 0x1F8u
	}
}
