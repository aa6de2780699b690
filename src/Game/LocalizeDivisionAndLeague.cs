/*
 * Maps a team's league and division to the localization key for the season hub division label.
 */
using UnityEngine;

namespace Game
{
    public static class LocalizeDivisionAndLeague
	{
		public static string GetLocalizedDivisionAndLeague(CYVERATeamInfo userTeamInfo)
		{
			// Any league other than eLeague.American falls through to the National League mapping.
			if (userTeamInfo.League == eLeague.American)
				return GetLocalizedAmericanLeague(userTeamInfo);
			else
				return GetLocalizedNationalLeague(userTeamInfo);
		}

		static string GetLocalizedAmericanLeague(CYVERATeamInfo userTeamInfo)
		{
			switch (userTeamInfo.Division)
			{
			case eDivision.East:
				return UILocalization.kSeasonHubDivisionAlEast;

			case eDivision.Central:
				return UILocalization.kSeasonHubDivisionAlCentral;

			default:
				// Any division that is neither East nor Central maps to West; the National League
				// version below does the same.
				return UILocalization.kSeasonHubDivisionAlWest;
			}
		}

		static string GetLocalizedNationalLeague(CYVERATeamInfo userTeamInfo)
		{
			switch (userTeamInfo.Division)
			{
			case eDivision.East:
				return UILocalization.kSeasonHubDivisionNlEast;

			case eDivision.Central:
				return UILocalization.kSeasonHubDivisionNlCentral;

			default:
				return UILocalization.kSeasonHubDivisionNlWest;
			}
		}
    }
}
