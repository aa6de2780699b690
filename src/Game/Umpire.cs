/*
 * Extension predicates that sort umpire positions by field area and foul line. The dispatcher uses
 * the base-line tests to limit which umpires may call a fair ball.
 */
using UnityEngine;

namespace Game
{
    public static class UmpirePositionExt
    {
        public static bool InOutfield(this eUmpirePosition umpirePosition)
        {
            // True for exactly these two positions; every other value returns false.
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
