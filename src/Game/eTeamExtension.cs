/*
 * Extension and static helpers for eTeam: league, division and all-star lookups through
 * SimulationDataManager, cached team lists, alphabetical sort-index maps, and uniform menu
 * entries. The lists and dictionaries are static, built lazily on first request and then shared by
 * every caller. A caller that changes a returned list therefore changes it for everyone. The sort
 * maps come from the alphabetical list, which InitDictionaries builds if needed, so the index
 * helpers can be called in any order.
 */
using System.Collections.Generic;
using UnityEngine;

using System;

namespace Game
{
    public static class eTeamExtension
    {
        public static eLeague GetLeague(this eTeam team)
        {
            return ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team).League;
        }
        public static eDivision GetDivision(this eTeam team)
        {
            return ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team).Division;
        }
        /// <summary>
        /// Teams in the American league map to AL_AllStar, and every other league value maps to
        /// NL_AllStar.
        /// </summary>
        public static eTeam CorrespondingAllStar(this eTeam team)
        {
            return ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team).League == eLeague.American ? eTeam.AL_AllStar : eTeam.NL_AllStar;
        }

        private static List<eTeam> kAllTeams;
        private static List<eTeam> kAllTeamsExceptAllStars; // AL/NL Allstars not included
        private static Dictionary<eTeam, int> _teamOrderDictionaryTeamToSortIndex;
        private static Dictionary<int, eTeam> _teamOrderDictionarySortIndexToTeam;
        private static List<eTeam> kAllTeamsOrderedExceptAllStars; // AL/NL Allstars not included

        /// <summary>
        /// Casts the integers 0 to 31, so the list holds the first 32 eTeam values in enum order;
        /// it is built once and then shared.
        /// </summary>
        public static List<eTeam> GetAllTeams()
        {
            if (kAllTeams == null)
            {
                kAllTeams = new List<eTeam>();
                for (int i = 0; i < 32; i++)
                {
                    kAllTeams.Add((eTeam)i);
                }
            }

            return kAllTeams;
        }

        /// <summary>
        /// Same pattern over 0 to 29, which gives the first 30 eTeam values.
        /// </summary>
        public static List<eTeam> GetAllTeamsExceptAllStars()
        {
            if (kAllTeamsExceptAllStars == null)
            {
                kAllTeamsExceptAllStars = new List<eTeam>();
                for (int i = 0; i < 30; i++)
                {
                    kAllTeamsExceptAllStars.Add((eTeam)i);
                }
            }

            return kAllTeamsExceptAllStars;
        }
        
		
		/// <summary>
		/// Copies the 30-team list before sorting, so the unsorted cache keeps enum order. The sort
		/// compares each team's Name with CompareTo and looks up the team info again on every
		/// comparison. List.Sort is not stable, so teams with equal names have no fixed order.
		/// </summary>
		public static List<eTeam> GetAllTeamsOrderedExceptAllStars()
        {
            if (kAllTeamsOrderedExceptAllStars == null)
            {
                kAllTeamsOrderedExceptAllStars = new List<eTeam>();
                kAllTeamsOrderedExceptAllStars.AddRange(eTeamExtension.GetAllTeamsExceptAllStars());

                // We sort the final list by name
                kAllTeamsOrderedExceptAllStars.Sort((t1, t2) => ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(t1).Name.CompareTo(ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(t2).Name));
            }

            return kAllTeamsOrderedExceptAllStars;
        }

        
        /// <summary>
        /// Builds both maps from the sorted list, so a team's alphabetical position and the team at
        /// that position agree. If a team sorts third, TeamToSortIndex gives 2 and
        /// SortIndexToTeam[2] gives the team back. The maps are rebuilt only when either one is
        /// missing.
        /// </summary>
        public static void InitDictionaries()
        {
            if (kAllTeamsOrderedExceptAllStars == null)
            {
                eTeamExtension.GetAllTeamsOrderedExceptAllStars();
            }

            if (_teamOrderDictionaryTeamToSortIndex == null || _teamOrderDictionarySortIndexToTeam == null)
            {
                _teamOrderDictionaryTeamToSortIndex = new Dictionary<eTeam, int>();
                _teamOrderDictionarySortIndexToTeam = new Dictionary<int, eTeam>();

                for (int i = 0; i < kAllTeamsOrderedExceptAllStars.Count; i++)
                {
                    _teamOrderDictionaryTeamToSortIndex.Add(kAllTeamsOrderedExceptAllStars[i], i);
                    _teamOrderDictionarySortIndexToTeam.Add(i, kAllTeamsOrderedExceptAllStars[i]);
                }
            }
        }

        /// <summary>
        /// The bounds test compares the team's numeric value with the map size (30), not with its
        /// sort position. Values 0 to 29 are looked up, and anything else, such as 30 or 31,
        /// returns -1.
        /// </summary>
        public static int GetSortIndexFromTeam(this eTeam team)
        {
            eTeamExtension.InitDictionaries();
            if ((team >= 0) && (team < (eTeam)_teamOrderDictionaryTeamToSortIndex.Count))
            {
                return _teamOrderDictionaryTeamToSortIndex[team];
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// An index outside 0 to Count - 1 returns eTeam.None instead of throwing.
        /// </summary>
        public static eTeam GetTeamFromSortIndex(int index)
        {
            eTeamExtension.InitDictionaries();
            if ((index >= 0) && (index < _teamOrderDictionarySortIndexToTeam.Count))
            {
                return _teamOrderDictionarySortIndexToTeam[index];
            }
            else
            {
                return eTeam.None;
            }
        }
        
        public static bool IsAllStar(this eTeam team)
        {
            return team == eTeam.NormalTeamCount || team == eTeam.NL_AllStar;
        }

        /// <summary>
        /// Builds the home entry, then the away entry, then one entry per alternate uniform. Each
        /// Id equals the entry's position: home 0, away 1, alternates from 2. Every entry is
        /// unlocked.
        /// </summary>
        public static List<UniformSelectionData> GetUniformMenuData(this eTeam team, UniformTexturesBank uniformTextures)
        {
            List<UniformSelectionData> result = new List<UniformSelectionData>();

            result.Add(new UniformSelectionData
                       {
                           Id = result.Count,
                           Uniform = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team).HomeUniform,
                           Label = UILocalization.kHomeUniformLabel,
                           UniformTexture2D = GetUniformTexture(team, eUniformType.Home, uniformTextures),
                           IsLocked = false
                       });

            result.Add(new UniformSelectionData
                       {
                           Id = result.Count,
                           Uniform = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team).AwayUniform,
                           Label = UILocalization.kAwayUniformLabel,
                           UniformTexture2D = GetUniformTexture(team, eUniformType.Away, uniformTextures),
                           IsLocked = false
                       });

            foreach (eUniform uniform in ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team).AlternateUniforms)
            {
                // An alternate's texture is found by casting its Id to eUniformType, so the third
                // alternate, with Id 4, looks up type value 4. With two alternates, Ids 2 and 3
                // keep the alternate label.
                UniformSelectionData uniformData =
                    new UniformSelectionData
                    {
                        Id = result.Count,
                        Uniform = uniform,
                        Label = UILocalization.kAlternateUniformLabel,
                        UniformTexture2D = GetUniformTexture(team, (eUniformType)result.Count, uniformTextures),
                        IsLocked = false
                    };
                
                // Find out what Alternate uniform so we can set proper label. 
                if (uniformData.Id == 4)
                {
                     uniformData.Label = UILocalization.kRetroUniformLabel;
                }
                
                result.Add(uniformData);
            }
            return result;
        }

        /// <summary>
        /// Searches linearly for the first entry matching the team, then for its first uniform of
        /// the requested type. If a team entry lacks that type, the search goes on to later
        /// entries, and no match at all returns null.
        /// </summary>
        private static Texture2D GetUniformTexture(eTeam team, eUniformType uniformType, UniformTexturesBank uniformTextures)
        {
            for (int i = 0; i < uniformTextures.TeamUniformInfos.Length; i++)
            {
                if (uniformTextures.TeamUniformInfos[i].Team == team)
                {
                    for (int j = 0; j < uniformTextures.TeamUniformInfos[i].Uniform.Length; j++)
                    {
                        if (uniformTextures.TeamUniformInfos[i].Uniform[j].Type == uniformType)
                        {
                            return uniformTextures.TeamUniformInfos[i].Uniform[j].Texture;
                        }
                    }
                }
            }

            return null;
        }
    }
}
