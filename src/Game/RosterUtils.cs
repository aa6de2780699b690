using Game.SaveGame;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class RosterUtils
    {
        /// <summary>
        /// Every team, the two all-star teams included, has its own picture bundle in the roster.
        /// </summary>
        public const int kNumTeamsOnTheRoster = (int)eTeam.Count;

        /// <summary>
        /// Uses the local date, so every name created on the same day starts with the same text.
        /// </summary>
        public static string GetCurrentDateString()
        {
            return System.DateTime.Now.ToString(UILocalization.kRosterDateFormat);
        }

		// should be called in Awake for the UI to know if it can show the button or not for your download
		public static bool HasDownloadableRoster {get;set;}
		
		/// <summary>
		/// Checks the default name, a space and the date, then the same text with 1 to 18 appended
		/// directly, and returns "???" if all of those are taken.
		/// </summary>
		public static string CreateUniqueName(List<string> rosterNames)
        {
            string defaultName = UILocalization.kRosterDefaultName + " " + GetCurrentDateString();
            string testName = defaultName;
			// A null or empty list returns the plain default name without checking.
			if(rosterNames == null || rosterNames.Count <=0) return defaultName;
			
			
            for (int i = 1; i < 20; i++)
            {
				if (IsUniqueInList(testName, rosterNames)) return testName;
				testName = defaultName + i;
			}
            return "???"; // we wont reach 20 in the list, right?
        }

        // this will create a copy of the list of RBITeams used in the simulation core
        public static RBIRoster GetRosterFromCurrentList(string rosterName, eRosterType rosterType)
        {
            RBITeamList teamList = SimulationDataManager.Instance.RBITeamList; // the Downloaded or Imported list
			// Only eRosterType.Current switches to RBITeamListUpdated; every other type keeps
			// RBITeamList.
			if(rosterType == eRosterType.Current)
				teamList = SimulationDataManager.Instance.RBITeamListUpdated; // the unchanged list from original import or SaveGame list
			
            return new RBIRoster(rosterName, teamList.RBITeams);
        }

        // this will create a copy of the list of RBITeams that we import
        public static RBIRoster GetDefaultRoster()
        {
            List<RBITeam> sourceTeamList = SimulationDataManager.Instance.OriginalRBITeamList;
			return new RBIRoster(UILocalization.kOriginalRosterName, sourceTeamList);
        }

        // this will create a copy of the list of RBITeams used in the simulation core
        public static RBIRoster GetCurrentRoster()
        {
            RBITeamList teamList = SimulationDataManager.Instance.RBITeamListUpdated;
            return new RBIRoster(UILocalization.kDownloadedRosterName, teamList.RBITeams);
        }

		public static bool IsNameUnique(string name, List<string> rosterNames) {
			// A null or empty name list counts as unique.
			if(rosterNames == null || rosterNames.Count <=0) return true;
			return IsUniqueInList(name, rosterNames);
		}

        // request a new roster as a copy of the Roster of Players from the imported Roster (SQL), name it automatically
        public static RBIRoster CreateRoster(List<string> rosterNames)
        {
            return CreateRoster(CreateUniqueName(rosterNames), rosterNames);
        }

        // request a new roster as a copy of the Roster of Players from the imported Roster (SQL), as specified by name
        public static RBIRoster CreateRoster(string name, List<string> rosterNames)
        {
            List<RBITeam> sourceTeamList = SimulationDataManager.Instance.OriginalRBITeamList;
            return new RBIRoster(name, sourceTeamList);
        }

        // request a copy the RBIRoster as a new one, named automatically
        public static RBIRoster CopyRoster(RBIRoster rosterToCopy, List<string> rosterNames)
        {
            RBIRoster copyOfRoster = new RBIRoster(rosterToCopy);
            // The copy always gets a freshly generated unique name in place of the source roster's
            // name.
            copyOfRoster.Name = CreateUniqueName(rosterNames);
            return copyOfRoster;
        }

        // Check if the value is in the list
        private static bool IsUniqueInList<T>(T value, List<T> list)
        {
            // Default equality, so for strings the match is exact and case-sensitive.
            return ! Enumerable.Contains(list, value);
        }
    }
}
