using UnityEngine;

namespace Game
{
    public enum eUmpirePosition
    {
        HomePlate,
        FirstBase,
        ThirdBase,
        /// <summary>
        /// Its value 3 equals the infield umpire count. It also serves as the left-side outfield
        /// umpire: InOutfield and OnThirdBaseLine both include it.
        /// </summary>
        WithoutOutfieldUmpireCount,     // Sentinel should always be after umpires on the infield
        RightField,
    }

    public static class UmpirePositionExt
    {
        public static bool InOutfield(this eUmpirePosition umpirePosition)
        {
            return umpirePosition == eUmpirePosition.WithoutOutfieldUmpireCount ||
                   umpirePosition == eUmpirePosition.RightField;
        }

        public static bool OnFirstBaseLine(this eUmpirePosition umpirePosition)
        {
            return umpirePosition == eUmpirePosition.FirstBase ||
                   umpirePosition == eUmpirePosition.RightField;
        }

        public static bool OnThirdBaseLine(this eUmpirePosition umpirePosition)
        {
            return umpirePosition == eUmpirePosition.ThirdBase ||
                   umpirePosition == eUmpirePosition.WithoutOutfieldUmpireCount;
        }
    }
}
