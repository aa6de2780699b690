/*
 * Builds the lists of asset bundle paths the game loads for the main menu, persistent assets, team
 * rosters and match uniforms. Pictures for an Original roster come from local .unity3d bundles
 * under TeamAssets/OriginalTeams, while any other roster type uses a downloadable form made from
 * an archive name, a release-extension name, a true flag and the roster device ID from
 * GameContentAcessibilityManager. GetTeamPlayerPicturesBundlePath is the one place that chooses
 * between these forms for per-team pictures. The roster methods call it per team and then append a
 * team-info bundle for each roster kind in use. The per-match methods read teams and uniforms from
 * the shared GameSetup in GlobalData, so that setup must be filled in before they run.
 */
using GameFramework;
using Game;
using System.Collections.Generic;

namespace Game
{
    public static class BundleUtils
    {
        // Bundle Paths and Prefixes/Postfixes
        public const string kBundleDirectory = "Assets/Bundles/";
        /// <summary>
        /// Extension for local bundles only; downloadable paths use the archive and release
        /// extensions instead.
        /// </summary>
        private const string bundleExt = ".unity3d";

        // In-Game Assets
        public const string kTeamAssetsPath = "TeamAssets/";

        // Team Bundle Files
        public const string kOriginalPrefix = "Original";
        public const string kUpdatedPrefix = "Updated";

        public const string kTeamPicturePrefix = "PPictures_";
        public const string kTeamInfo = "TeamInfo";

        // Original Team Assets - internal bundles
        public const string kOriginalTeamPath = kTeamAssetsPath + "OriginalTeams/";

        // Updated Roster Assets - on download content bundles
        public static readonly string kUpdatedRosterArchivePath = RosterUpdateTask.kRosterUpdateDirectory + "UpdatedRoster" + GameFramework.Content.Archive.kArchiveExt;
        public const string kUpdatedTeamPath = kTeamAssetsPath + "UpdatedTeams/";
        public const string kUpdatedPicturePath = kTeamAssetsPath + "UpdatedPictures/";

        /// Persistent Assets

        public static List<GameFramework.Bundle.BundlePath> GetMainMenuBundles()
        {
            // Returns an empty list; the capacity of one reserves space but adds no entry.
            var bundles = new List<GameFramework.Bundle.BundlePath>(1);
            return bundles;
        }

        public static List<GameFramework.Bundle.BundlePath> GetPersistentAssetsBundles()
        {
            var bundles = new List<GameFramework.Bundle.BundlePath>(1);
            // Path is written out in full here rather than built from the folder constants.
            bundles.Add((GameFramework.Bundle.BundlePath)"PersistentAssets/PersistentAssets.unity3d");
            return bundles;
        }

        public static List<GameFramework.Bundle.BundlePath> GetAllRosterAssetBundles(eRosterType rosterType)
        {
            // The capacity is only a hint for one picture bundle per team plus team info; the list
            // grows if more entries are added.
            List<GameFramework.Bundle.BundlePath> allRosterBundles = new List<GameFramework.Bundle.BundlePath>((int)eTeam.Count + (int)eRosterType.Count - 1);

            // Walks each eTeam value from Arizona up to, but not including, Count, adding one
            // picture bundle per team.
            for (eTeam team = eTeam.Arizona; team < eTeam.Count; ++team)
            {
                allRosterBundles.Add(GetTeamPlayerPicturesBundlePath(team, rosterType));
            }

            // Original and Current each add one team-info bundle; any other roster type adds none.
            if (rosterType == eRosterType.Original)
            {
                allRosterBundles.Add(new GameFramework.Bundle.BundlePath(kOriginalTeamPath + kOriginalPrefix + kTeamInfo + bundleExt));
            }
            else if (rosterType == eRosterType.Current)
            {
                allRosterBundles.Add(GetUpdatedRosterTeamInfo());
            }

            return allRosterBundles;
        }

        public static GameFramework.Bundle.BundlePath GetUpdatedRosterTeamInfo()
        {
            // Downloadable team info uses the same two-name, flag and device-ID shape as
            // current-roster pictures, with Roster in place of the picture prefix and team.
            return new GameFramework.Bundle.BundlePath(kUpdatedPrefix + "Roster" + GameFramework.Content.Archive.kArchiveExt,
                kUpdatedPrefix + kTeamInfo + GameFramework.Content.ReleaseTask.kReleaseExtension, true,
                GameContentAcessibilityManager.Instance.GetRosterDeviceID());
        }

        public static GameFramework.Bundle.BundlePath GetTeamRosterAssetBundle(eTeam team)
        {
            // Always passes the current roster, so the downloadable picture bundle is returned.
            return GetTeamPlayerPicturesBundlePath(team, eRosterType.Current);
        }

        public static List<GameFramework.Bundle.BundlePath> GetRosterAssetsBundles(eRosterType homeRosterType, eRosterType awayRosterType)
        {
            // Capacity three covers two picture bundles plus one team info; mixed rosters yield
            // four entries and the list grows.
            var bundles = new List<GameFramework.Bundle.BundlePath>(3);
            GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;

            eTeam homeTeam = gameSetup.GetTeam (TeamSide.Home);
            eTeam awayTeam = gameSetup.GetTeam (TeamSide.Away);

            bundles.Add(GetTeamPlayerPicturesBundlePath(homeTeam, homeRosterType));
            bundles.Add(GetTeamPlayerPicturesBundlePath(awayTeam, awayRosterType));

            // The two checks are independent. For example, home Original and away Current gives
            // home original pictures, away updated pictures, original team info and then updated
            // team info.
            if (homeRosterType == eRosterType.Original || awayRosterType == eRosterType.Original)
            {
                bundles.Add(new GameFramework.Bundle.BundlePath(kOriginalTeamPath + kOriginalPrefix + kTeamInfo + bundleExt));
            }

            if (homeRosterType == eRosterType.Current || awayRosterType == eRosterType.Current)
            {
                bundles.Add(GetUpdatedRosterTeamInfo());
            }

            return bundles;
        }

        public static List<GameFramework.Bundle.BundlePath> GetInGameAssetsBundles(eRosterType homeRosterType, eRosterType awayRosterType)
        {
            // Order is home uniform, away uniform, home font, away font; identical uniforms are
            // not merged, so the same path can appear twice.
            var bundles = new List<GameFramework.Bundle.BundlePath>(4);
            GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;

            eUniform homeUniform = gameSetup.GetUniform (TeamSide.Home);
            eUniform awayUniform = gameSetup.GetUniform (TeamSide.Away);

            // The eUniform value is joined by its enum member name, so the bundle file is named
            // after that member.
            bundles.Add(new GameFramework.Bundle.BundlePath(kTeamAssetsPath + "Uniforms/" + homeUniform + bundleExt));
            bundles.Add(new GameFramework.Bundle.BundlePath(kTeamAssetsPath + "Uniforms/" + awayUniform + bundleExt));

            // The font bundle is chosen from the text info that SimulationDataManager returns for
            // each uniform.
            var textInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERAUniformTextInfo(homeUniform);
            bundles.Add(new GameFramework.Bundle.BundlePath(kTeamAssetsPath + "Uniforms/Fonts/" + textInfo.Font + bundleExt));
            
            textInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERAUniformTextInfo(awayUniform);
            bundles.Add(new GameFramework.Bundle.BundlePath(kTeamAssetsPath + "Uniforms/Fonts/" + textInfo.Font + bundleExt));

            return bundles;
        }
        
        public static GameFramework.Bundle.BundlePath GetTeamPlayerPicturesBundlePath(eTeam team, eRosterType rosterType)
        {
            // Hard-coded convention for now
            if (rosterType == eRosterType.Original)
            {
                // For example, team Arizona gives
                // TeamAssets/OriginalTeams/OriginalPPictures_Arizona.unity3d.
                return new GameFramework.Bundle.BundlePath( kOriginalTeamPath + kOriginalPrefix + kTeamPicturePrefix + team + bundleExt  );
            }
            else
            {
                // Every non-Original roster type lands here, e.g. UpdatedPPictures_Arizona plus
                // the archive extension and plus the release extension.
                return new GameFramework.Bundle.BundlePath(kUpdatedPrefix + kTeamPicturePrefix + team + GameFramework.Content.Archive.kArchiveExt,
                                      kUpdatedPrefix + kTeamPicturePrefix + team + GameFramework.Content.ReleaseTask.kReleaseExtension,
                                      true, GameContentAcessibilityManager.Instance.GetRosterDeviceID());
            }
        }
    }
}
