/*
 * Gives the short label for a batting-order slot. The shared PitcherOrDH slot reads "DH" when
 * useDh is true and "P" otherwise.
 */
namespace Game
{
    public static class eOffensePositionExt
    {
        public static string GetPositionShortName(this eOffensePosition teamPosition, bool useDh)
        {
            switch (teamPosition)
            {
                case eOffensePosition.PitcherOrDH:
                    return useDh ? "DH" : "P";
                case eOffensePosition.Catcher:
                    return "C";
                case eOffensePosition.FirstBase:
                    return "1B";
                case eOffensePosition.SecondBase:
                    return "2B";
                case eOffensePosition.ThirdBase:
                    return "3B";
                case eOffensePosition.Shortstop:
                    return "SS";
                case eOffensePosition.LeftField:
                    return "LF";
                case eOffensePosition.CenterField:
                    return "CF";
                case eOffensePosition.RightField:
                    return "RF";
                // None and any other unlisted value get an empty string.
                default:
                    return string.Empty;
            }
        }
    }
}
