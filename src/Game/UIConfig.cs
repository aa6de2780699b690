/*
 * Static UI settings: the UI prefab folder, name fragments for team logos and for locked team or
 * uniform descriptions, a focus-controller flag and a two-second menu-close delay for online play.
 */
using UnityEngine;

namespace Game
{
    public class UIConfig
    {
        public static string uiPrefabPath                       = "UIPrefabs/";
        public static string TeamLogoPrefixPath                 = "Logo_";
        public static string TeamSmallLogoSuffixPath            = "_small";
        public static string kLockableTeamPrefix                = "LockedTeamDescription";
        public static string kLockableUniformPrefix             = "LockedUniformDescription";
        public static readonly bool HasUIFocusController        = true;
        public static readonly float TimeDelayOnMenuCloseOnline = 2.0f;

    }
}
