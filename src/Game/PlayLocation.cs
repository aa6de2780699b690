/*
 * Nine fielding positions, outfield first and Catcher last at 8.
 */
namespace Game
{
	public enum PlayLocation
	{
		LeftField,
		CenterField,
		RightField,
		ThirdBase,
		ShortStop,
		SecondBase,
		FirstBase,
		Pitcher,
		Catcher
	}
}
