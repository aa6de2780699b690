/*
 * Maps each of the three divisions to its postseason slot; any other value falls back to
 * ePostseasonSlot.Count.
 */
namespace Game
{
    public static class DivisionExt
    {
        public static ePostseasonSlot GetPostseasonSlot(this eDivision division)
        {
            switch (division)
            {
                case eDivision.East:
                    return ePostseasonSlot.EastDivision;
                case eDivision.Central:
                    return ePostseasonSlot.CentralDivision;
                case eDivision.West:
                    return ePostseasonSlot.WestDivision;
            }
            return ePostseasonSlot.Count;
        }
    }
}
