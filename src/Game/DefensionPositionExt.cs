/*
 * Extension methods that classify a defensive position as infield, outfield or corner and map it
 * to an offensive slot, a base line and a throw target.
 */
namespace Game
{
    public static class DefensionPositionExt
    {
       
        /// <summary>
        /// Casts by numeric value, so it relies on eOffensePosition members sharing values with
        /// eDefensePosition. A value with no counterpart gives an unnamed enum value, not an error.
        /// </summary>
        public static eOffensePosition GetOffensePosition(this eDefensePosition defensePosition)
        {
            return (eOffensePosition) defensePosition;
        }
        
        public static bool IsOutfielder(this eDefensePosition defensePosition)
        {
            return defensePosition == eDefensePosition.ke_LeftField ||
                defensePosition == eDefensePosition.ke_CenterField ||
                defensePosition == eDefensePosition.ke_RightField;
        }
        
        /// <summary>
        /// Anything that is not an outfielder counts, including ke_Pitcher, ke_Catcher and ke_None.
        /// </summary>
        public static bool IsInfielder(this eDefensePosition defensePosition)
        {
            return !defensePosition.IsOutfielder();
        }
        
        public static bool IsCornerFielder(this eDefensePosition defensePosition)
        {
            return (defensePosition == eDefensePosition.ke_FirstBase || 
                   defensePosition == eDefensePosition.ke_ThirdBase || 
                   defensePosition == eDefensePosition.ke_LeftField || 
                   defensePosition == eDefensePosition.ke_RightField);
        }

        /// <summary>
        /// Runs the corner check first. First base and right field then map to the first-base line,
        /// and third base and left field to the third-base line. For example, ke_RightField gives
        /// FirstBase and ke_CenterField gives None.
        /// </summary>
        public static eBaseLine GetBaseLine(this eDefensePosition defensePosition)
        {
            // Default result is not corner fielder
            if (!defensePosition.IsCornerFielder())
            {
                return eBaseLine.None;
            }
            
            switch (defensePosition)
            {
                case eDefensePosition.ke_FirstBase:
                case eDefensePosition.ke_RightField:
                {
                    return eBaseLine.FirstBase;
                }
                case eDefensePosition.ke_ThirdBase:
                case eDefensePosition.ke_LeftField:
                {
                    return eBaseLine.ThirdBase;
                }
            }
            return eBaseLine.None;
        }
        
        /// <summary>
        /// Outfielders, the pitcher and ke_None fall to the default and get ke_None; the shortstop
        /// shares ke_SecondBase with the second baseman.
        /// </summary>
        public static eThrowLocation GetThrowLocation(this eDefensePosition defensePosition)
        {
            switch (defensePosition)
            {
                case eDefensePosition.ke_FirstBase:
                {
                    return eThrowLocation.ke_FirstBase;
                }
                case eDefensePosition.ke_SecondBase:
                case eDefensePosition.ke_Shortstop:
                {
                    return eThrowLocation.ke_SecondBase;
                }
                case eDefensePosition.ke_ThirdBase:
                {
                    return eThrowLocation.ke_ThirdBase;                    
                }
                case eDefensePosition.ke_Catcher:
                {
                    return eThrowLocation.ke_HomePlate;
                }
                default:
                {
                    return eThrowLocation.ke_None;
                }
            }
        }
    }
}
