/*
 * Looks up a season's game count by the enum's integer value, adding one game when the All-Star
 * game is included.
 */
namespace Game
{
	public static class SeasonTypeExt
	{
		private static readonly int[] _kSeasonLength = new[] {162, 81, 52};

		public static int GetLength(this eSeasonType seasonType, bool includeAllStarGame = false)
		{
			var baseLength = _kSeasonLength[(int)seasonType];

			if (includeAllStarGame)
			{
				++baseLength;
			}

			return baseLength;
		}
	}
}
