/*
 * Each count's value is the first number × 3 + the second, so Two_One = 7 and Count = 12.
 */
namespace Game
{
	public enum BattingCount
	{
		Zero_Zero = 0,
		Zero_One = 1,
		Zero_Two = 2,
		One_Zero = 3,
		One_One = 4,
		One_Two = 5,
		Two_Zero = 6,
		Two_One = 7,
		Two_Two = 8,
		Three_Zero = 9,
		Three_One = 10,
		Three_Two = 11,
		Count = 12
	}
}
