/*
 * Extension methods that flip a team side and name it for display.
 */
namespace Game
{
    public static class TeamSideExt
    {
		/// <summary>
		/// Home and Away swap with each other; None or any other value returns None.
		/// </summary>
		public static TeamSide OtherSide(this TeamSide side)
		{
			switch(side)
			{
				case TeamSide.Home:
					return TeamSide.Away;
				case TeamSide.Away:
					return TeamSide.Home;
			}
			return TeamSide.None;
		}
		
        /// <summary>
        /// Home and Away use localized text; any other value returns the literal "NONE", which is
        /// not localized.
        /// </summary>
        public static string ToLocalizedString(this TeamSide side)
        {
            switch (side)
            {
                case TeamSide.Home:
                    return UILocalization.kTeamHome; 
                case TeamSide.Away:
                    return UILocalization.kTeamAway;
                default:
                    return "NONE";
            }
        }
    }
}
