/*
 * Extension that returns the opposite team-select side; any value other than Left or Right maps to
 * Count.
 */
namespace Game
{
	public static class eTeamSelectSideExtension
	{
		public static eTeamSelectSide GetOtherSide(this eTeamSelectSide side)
		{
			switch (side)
			{
				case eTeamSelectSide.Left:
					return eTeamSelectSide.Right;
				case eTeamSelectSide.Right:
					return eTeamSelectSide.Left;
				default:
					return eTeamSelectSide.Count;
			}
		}
	}
}
