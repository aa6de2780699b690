// Time of Day sky package (left in the first commit under src/, moved here so that the sky
// stand-in TOD_Sky can use it): TOD_Min/TOD_Max attributes, the time cycle and location parameters.
using System;
using UnityEngine;

/// <summary>
/// Only stores a lower bound. Nothing in this file reads it.
/// </summary>
public class TOD_MinAttribute : PropertyAttribute
{
	public float min;
	
	public TOD_MinAttribute(float min)
	{
		this.min = min;
	}
}
public class TOD_MaxAttribute : PropertyAttribute
{
	public float max;

	public TOD_MaxAttribute(float max)
	{
		this.max = max;
	}
}

/// <summary>
/// Defines how time is processed.
/// </summary>
[Serializable]
public class TOD_CycleParameters
{
	/// <summary>
	/// Current hour of the day.
	/// </summary>
	[Tooltip("Current hour of the day.")]
	public float Hour = 12.0f;

	/// <summary>
	/// Current day of the month.
	/// </summary>
	[Tooltip("Current day of the month.")]
	public int Day = 15;

	/// <summary>
	/// Current month of the year.
	/// </summary>
	[Tooltip("Current month of the year.")]
	public int Month = 6;

	/// <summary>
	/// Current year.
	/// </summary>
	[Tooltip("Current year.")]
	[TOD_Range(1, 9999)]
	public int Year = 2000;

	/// <summary>
	/// Gets or sets the date and time.
	/// </summary>
	public DateTime DateTime
	{
		get
		{
			// Built by adding offsets from year 1, so out-of-range parts roll over. Year 2000,
			// Month 13, Day 15 gives 15 Jan 2001. Hour 25 spills into the next day. Year 0 throws.
			return new DateTime(0, DateTimeKind.Utc).AddYears(Year - 1).AddMonths(Month - 1).AddDays(Day - 1).AddHours(Hour);
		}
		set
		{
			Year = value.Year;
			Month = value.Month;
			Day = value.Day;
			// Converts to a fractional hour, so 14:30:00 becomes 14.5.
			Hour = (float)value.Hour + (float)value.Minute / 60.0f + (float)value.Second / 3600.0f + (float)value.Millisecond / 3600000.0f;
		}
	}

	/// <summary>
	/// Gets or sets the date and time in ticks.
	/// </summary>
	public long Ticks
	{
		get
		{
			return DateTime.Ticks;
		}
		set
		{
			// Ticks are always read as UTC.
			DateTime = new DateTime(value, DateTimeKind.Utc);
		}
	}
}

/// <summary>
/// Defines where the player is on the globe.
/// </summary>
[Serializable]
public class TOD_WorldParameters
{
	/// <summary>
	/// Latitude of the current location in degrees.
	/// </summary>
	[Tooltip("Latitude of the current location in degrees.")]
	[Range(-90.0f, 90.0f)]
	public float Latitude;

	/// <summary>
	/// Longitude of the current location in degrees.
	/// </summary>
	[Tooltip("Longitude of the current location in degrees.")]
	[Range(-180.0f, 180.0f)]
	public float Longitude;

	/// <summary>
	/// UTC/GMT time zone of the current location in hours.
	/// </summary>
	[Tooltip("UTC/GMT time zone of the current location in hours.")]
	[Range(-14.0f, 14.0f)]
	public float UTC;
}
