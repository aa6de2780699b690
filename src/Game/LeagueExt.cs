/*
 * Builds new lists of the teams in a league, or in one division of a league, looking up each
 * team's data one at a time.
 */
using System.Collections.Generic;

namespace Game
{
    public static class LeagueExt
    {
        public static List<eTeam> GetDivisionTeams(this eLeague league, eDivision division)
        {
            List<eTeam> result = new List<eTeam>();

            // Walks eTeam values from Arizona up to but not including NormalTeamCount, so only
            // values in that range can appear. Each call returns a new list in enum order.
            for (eTeam eteam = eTeam.Arizona; eteam < eTeam.NormalTeamCount; ++eteam)
            {
                if (eteam.GetLeague() == league && eteam.GetDivision() == division)
                {
                    result.Add(eteam);
                }
            }

            return result;
        }

        public static List<eTeam> GetLeagueTeams(this eLeague league)
        {
            List<eTeam> result = new List<eTeam>();

            for (eTeam eteam = eTeam.Arizona; eteam < eTeam.NormalTeamCount; ++eteam)
            {
                if (eteam.GetLeague() == league)
                {
                    result.Add(eteam);
                }
            }

            return result;
        }
    }
}
