/*
 * Male is 0 and Female 1, with Count 2 as the number of values.
 */
namespace Game
{
	public enum Gender
	{
		Male,
		Female,
		Count
	}
}
