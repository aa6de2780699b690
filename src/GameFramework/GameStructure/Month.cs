namespace GameFramework.GameStructure
{
	/// <summary>
	/// Months of the year counted from 0, so a DateTime month minus 1 gives the matching value.
	/// </summary>
	public enum Month
	{
		JANUARY,
		FEBRUARY,
		MARCH,
		APRIL,
		MAY,
		JUNE,
		JULY,
		AUGUST,
		SEPTEMBER,
		OCTOBER,
		NOVEMBER,
		DECEMBER,
	}
}
