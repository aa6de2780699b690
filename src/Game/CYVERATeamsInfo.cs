/*
 * Maps each eTeam to its CYVERATeamInfo by using the enum's integer value as the list index, so
 * the list order must follow eTeam's values.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class CYVERATeamsInfo : ScriptableObject
    {
        [SerializeField]
        private List<CYVERATeamInfo> _teamInfo;

        public void Init(List<CYVERATeamInfo> teamInfo)
        {
            _teamInfo = teamInfo;
        }

        public CYVERATeamInfo GetCYVERATeamInfo(eTeam team)
        {
            return _teamInfo[(int) team];
        }
    }
}
