/*
 * Returns the localized top or bottom label for an inning side, or an empty string for any other
 * value.
 */
namespace Game
{
    public static class InningSideExt
    {
        public static string AsString(this InningSide inningSide)
        {
            switch (inningSide)
            {
                case InningSide.Top:
                    return UILocalization.kTop;
                case InningSide.Bottom:
                    return UILocalization.kBottom;
                default:
                    return string.Empty;
            }       
        }
    }
}
