/*
 * Extension methods that step, add and convert base values by doing arithmetic on the enum's
 * underlying integers. They therefore depend on the numeric order of the eBaseType values. The
 * stepping methods pass ke_None through unchanged.
 */
namespace Game
{
    public static class BaseTypeExtenstion
    {
        public static eBaseType PreviousBaseLimitToFirstBase(this eBaseType currentBase)
        {
            if (currentBase == eBaseType.ke_None)
            {
                return eBaseType.ke_None;
            }

            // Stepping back from first base stays on first base, whereas PreviousBase wraps to
            // home plate.
            if (currentBase == eBaseType.ke_FirstBase)
            {
                return eBaseType.ke_FirstBase;
            }

            int previousBaseValue = (int)currentBase - 1;

            // Any underlying value that would drop below zero is clamped to first base.
            if (previousBaseValue < 0)
            {
                return eBaseType.ke_FirstBase;
            }
            else
            {
                return (eBaseType)previousBaseValue;
            }
        }

        public static eBaseType NextBaseLimitToHomePlate(this eBaseType currentBase)
        {
            if (currentBase == eBaseType.ke_None)
            {
                return eBaseType.ke_None;
            }

            if (currentBase == eBaseType.ke_HomePlate)
            {
                return eBaseType.ke_HomePlate;
            }

            int nextBaseValue = (int)currentBase + 1;
            // Wraps the incremented value at 4: an underlying value of 3 gives 4 % 4 = 0.
            int fixedValue = nextBaseValue % 4;
            return currentBase == eBaseType.ke_None ? (eBaseType)(-1) : (eBaseType)fixedValue;
        }

        public static eBaseType PreviousBase(this eBaseType currentBase)
        {
            if (currentBase == eBaseType.ke_None)
            {
                return eBaseType.ke_None;
            }

            // Wraps backwards, so the base before first base is home plate.
            if (currentBase == eBaseType.ke_FirstBase)
            {
                return eBaseType.ke_HomePlate;
            }

            return (eBaseType)((int)currentBase - 1);
        }

        /// <summary>
        /// Add/Aggregate bases to the current base type
        /// </summary>
        public static eBaseType AddBases(this eBaseType baseType, uint baseQty)
        {
            eBaseType newBaseType = baseType;

            // Adding bases to home plate restarts the count from ke_None's value rather than from
            // home plate's.
            if (newBaseType == eBaseType.ke_HomePlate && baseQty > 0)
            {
                newBaseType = eBaseType.ke_None;
            }

            int value = (int)newBaseType + (int)baseQty;
            eBaseType returnType = (eBaseType)value;

            // Any sum of 4 or more clamps to home plate. For example, an underlying value of 2
            // plus 3 bases gives 5, which returns ke_HomePlate.
            if ((int)returnType >= 4)
            {
                returnType = eBaseType.ke_HomePlate;
            }

            return returnType;
        }

        public static eThrowLocation GetThrowLocation(this eBaseType baseType)
        {
            // A plain cast, correct only while eBaseType and eThrowLocation keep matching numeric
            // values for each base.
            return (eThrowLocation)baseType;
        }

        /// <summary>
        /// Every base in 1-2-3 matchup to the fielding positon that typically guards it.
        /// </summary>
        public static eDefensePosition GetDefensivePosition(this eBaseType baseType)
        {
            // Home plate maps to the catcher. ke_None and any value outside the four bases map to
            // ke_None.
            switch (baseType)
            {
                case eBaseType.ke_FirstBase:
                    return eDefensePosition.ke_FirstBase;
                case eBaseType.ke_SecondBase:
                    return eDefensePosition.ke_SecondBase;
                case eBaseType.ke_ThirdBase:
                    return eDefensePosition.ke_ThirdBase;
                case eBaseType.ke_HomePlate:
                    return eDefensePosition.ke_Catcher;
                default:
                    return eDefensePosition.ke_None;
            }
        }
    }
}
