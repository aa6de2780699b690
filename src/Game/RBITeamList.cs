/*
 * Holds the team list. GetTeam and SetTeam index it by the eTeam value's integer, so the list
 * order must follow the enum.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class RBITeamList : ScriptableObject
    {        
        public List<RBITeam> RBITeams
        {
            get { return _RBITeams; }
            set { _RBITeams = value; }
        }

        public string Version
        {
            set
            {
                _version = value;
            }
        }

        [SerializeField]
        private string             _version;

        [SerializeField]
        private List<RBITeam>      _RBITeams;

        public RBITeam GetTeam( eTeam team )
        {
            return _RBITeams[(int)team];
        }

        /// <summary>
        /// Overwrites an existing slot in place. The list must already have that index, or the
        /// indexer throws.
        /// </summary>
        public void SetTeam( eTeam team, RBITeam newRBITeam )
        {
            _RBITeams[(int)team] = newRBITeam;
        }

    };
}
