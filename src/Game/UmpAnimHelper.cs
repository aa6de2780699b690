/*
 * Maps umpire call types to AnimData whose hashes are computed once from the umpire_ names.
 * GetAnimData looks these up in a private table.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game
{
    public static class UmpAnimHelper
    {
        public enum AnimType
        {
            Out,
            FlyOut,
            Safe,
            Foul,
            Fair,
        }

        public static readonly int OutHash = Mecanim.StringToHash("umpire_out");
        public static readonly int FlyOutHash = Mecanim.StringToHash("umpire_flyOut");
        public static readonly int SafeHash = Mecanim.StringToHash("umpire_safe");
        public static readonly int FoulHash = Mecanim.StringToHash("umpire_foul");
        public static readonly int FairHash = Mecanim.StringToHash("umpire_fair");

        /// <summary>
        /// Every entry keeps the AnimData defaults, IsTransition true and blend time 0.0. The table
        /// must stay below the hash fields so they are set before it reads them.
        /// </summary>
        static Dictionary<AnimType, AnimData> _animData = new Dictionary<AnimType, AnimData>
        {
            {AnimType.Out, new AnimData(OutHash) },
            {AnimType.FlyOut, new AnimData(FlyOutHash) },
            {AnimType.Safe, new AnimData(SafeHash) },
            {AnimType.Foul, new AnimData(FoulHash) },
            {AnimType.Fair, new AnimData(FairHash) },
        };

        /// <summary>
        /// Returns the table's instance for type, or null for a type with no row.
        /// </summary>
        public static AnimData GetAnimData(AnimType type)
        {
            AnimData ret;
            if(!_animData.TryGetValue(type, out ret))
            {
                ret = null;
            }

            return ret;
        }
    }
}
