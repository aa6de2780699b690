/*
 * Bitmask tests: any shared bit, or every bit of val set.
 */
using UnityEngine;

public static class EnumTools
{
	public static bool	MaskOverlap	(int mask, int mask2)	{	return (mask & mask2) != 0;	}
	public static bool	TestMask	(this int mask, int val)		{	return (mask & val) == val;	}
}
