/*
 * Packs floats into signed 16- or 8-bit fixed point scaled by maxValue, clamping to ±maxValue
 * first, and unpacks by scaling back.
 */
using UnityEngine;

public static class FloatCompression
{
	public static short FloatToShort(float value, short maxValue)
	{
		value = Mathf.Clamp(value, -maxValue, maxValue);
		// With maxValue 10, 2.5 gives round(2.5 * 32767 / 10) = round(8191.75) = 8192.
		return (short)Mathf.RoundToInt((value * short.MaxValue) / maxValue);
	}

	public static float ShortToFloat(short fixedPoint, short maxValue)
	{
		return (fixedPoint * maxValue) / (float)short.MaxValue;
	}

	public static sbyte FloatToByte(float value, sbyte maxValue)
	{
		value = Mathf.Clamp(value, -maxValue, maxValue);
		return (sbyte)Mathf.RoundToInt((value * sbyte.MaxValue) / maxValue);
	}
	
	public static float ByteToFloat(sbyte fixedPoint, sbyte maxValue)
	{
		return (fixedPoint * maxValue) / (float)sbyte.MaxValue;
	}
}
