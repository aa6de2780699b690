/*
 * Helpers that classify an eThrowLocation as a base, convert it to the matching eBaseType and pick
 * the fielder who covers it.
 */
namespace Game
{
    public static class ThrowLocationExtension
    {

        public static bool IsBase(this eThrowLocation throwLocation)
        {
            return (throwLocation == eThrowLocation.ke_FirstBase ||
                    throwLocation == eThrowLocation.ke_SecondBase ||
                    throwLocation == eThrowLocation.ke_ThirdBase ||
                    throwLocation == eThrowLocation.ke_HomePlate);
        }

        /// <summary>
        /// A plain cast, correct only while both enums share numeric values for each base. A
        /// non-base location yields whatever eBaseType has the same value.
        /// </summary>
        public static eBaseType GetBase(this eThrowLocation throwLocation)
        {
            return (eBaseType)throwLocation;
        }

        public static eDefensePosition GetDefensePosition(this eThrowLocation throwLocation, bool batterIsRightHanded)
        {
            switch (throwLocation)
            {
                case eThrowLocation.ke_FirstBase:
                    return eDefensePosition.ke_FirstBase;
                case eThrowLocation.ke_SecondBase:
                    // Second base is covered by the second baseman for a right-handed batter and
                    // by the shortstop otherwise. Unlisted locations give ke_None.
                    return batterIsRightHanded ? eDefensePosition.ke_SecondBase : eDefensePosition.ke_Shortstop;
                case eThrowLocation.ke_ThirdBase:
                    return eDefensePosition.ke_ThirdBase;
                case eThrowLocation.ke_HomePlate:
                    return eDefensePosition.ke_Catcher;
                default:
                    return eDefensePosition.ke_None;
            }
        }
    }
}
