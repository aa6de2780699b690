using System.Linq;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Team select data that gets bubbled from View Context as "blackboard" data
    /// </summary>
    public class TeamSelectBlackboardData
    {
        public TeamSelectBlackboardData()
        {
            // Both arrays hold two entries, one per side; Teams starts at eTeam's zero value and
            // UniformIndices at 0.
            this.Teams = new eTeam[2];
            this.UniformIndices = new int[2];
            this.IsLeftSideHome = true;
            // Defaults to false, so a fresh instance is not taken as a real selection until
            // ShouldUse is set.
            this.ShouldUse = false;
        }

        public eTeam[] Teams { get; set; }
        public int[] UniformIndices { get; set; }
        public bool IsLeftSideHome { get; set; }
        public bool ShouldUse { get; set; }
    }
}
