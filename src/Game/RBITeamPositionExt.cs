/*
 * Extension methods that turn a roster role into a batting-order slot, a defensive position and a
 * short label, and classify it as fielder, pitcher or starter. The DH rule comes in through useDH:
 * without it the pitcher fills the PitcherOrDH slot, and with it the designated hitter does.
 */
namespace Game
{
    public static class RBITeamPositionExt
    {
        /// <summary>
        /// Pitchers map to PitcherOrDH only when useDH is false, and DesignatedHitter only when it
        /// is true. For example, useDH true gives StartingPitcher None and DesignatedHitter
        /// PitcherOrDH. ReliefPitcher follows the same rule as StartingPitcher. OutFielder,
        /// BenchPlayer and unlisted values get None, and the fielders keep their own slot whatever
        /// useDH says.
        /// </summary>
        public static eOffensePosition GetStartingOffensivePosition(this eRBITeamPosition teamPosition, bool useDH)
        {
            switch (teamPosition)
            {
                case eRBITeamPosition.StartingPitcher:
                    return useDH ?  eOffensePosition.None: eOffensePosition.PitcherOrDH;
                case eRBITeamPosition.OutFielder:
                    return eOffensePosition.None;
                case eRBITeamPosition.ReliefPitcher:
                    return useDH ?  eOffensePosition.None: eOffensePosition.PitcherOrDH;
                case eRBITeamPosition.BenchPlayer:
                    return eOffensePosition.None;
                case eRBITeamPosition.DesignatedHitter:
                    return useDH ? eOffensePosition.PitcherOrDH : eOffensePosition.None;
                case eRBITeamPosition.Catcher:
                    return eOffensePosition.Catcher;
                case eRBITeamPosition.FirstBase:
                    return eOffensePosition.FirstBase;
                case eRBITeamPosition.SecondBase:
                    return eOffensePosition.SecondBase;
                case eRBITeamPosition.ThirdBase:
                    return eOffensePosition.ThirdBase;
                case eRBITeamPosition.Shortstop:
                    return eOffensePosition.Shortstop;
                case eRBITeamPosition.LeftField:
                    return eOffensePosition.LeftField;
                case eRBITeamPosition.CenterField:
                    return eOffensePosition.CenterField;
                case eRBITeamPosition.RightField:
                    return eOffensePosition.RightField;
            }
            return eOffensePosition.None;
        }

        /// <summary>
        /// Both pitcher roles give ke_Pitcher; OutFielder, BenchPlayer, DesignatedHitter and
        /// unlisted values give ke_None.
        /// </summary>
        public static eDefensePosition GetDefensivePosition(this eRBITeamPosition teamPosition)
        {
            switch (teamPosition)
            {
                case eRBITeamPosition.StartingPitcher:
                    return eDefensePosition.ke_Pitcher;
                case eRBITeamPosition.OutFielder:
                    return eDefensePosition.ke_None;
                case eRBITeamPosition.ReliefPitcher:
                    return eDefensePosition.ke_Pitcher;
                case eRBITeamPosition.BenchPlayer:
                    return eDefensePosition.ke_None;
                case eRBITeamPosition.DesignatedHitter:
                    return eDefensePosition.ke_None;
                case eRBITeamPosition.Catcher:
                    return eDefensePosition.ke_Catcher;
                case eRBITeamPosition.FirstBase:
                    return eDefensePosition.ke_FirstBase;
                case eRBITeamPosition.SecondBase:
                    return eDefensePosition.ke_SecondBase;
                case eRBITeamPosition.ThirdBase:
                    return eDefensePosition.ke_ThirdBase;
                case eRBITeamPosition.Shortstop:
                    return eDefensePosition.ke_Shortstop;
                case eRBITeamPosition.LeftField:
                    return eDefensePosition.ke_LeftField;
                case eRBITeamPosition.CenterField:
                    return eDefensePosition.ke_CenterField;
                case eRBITeamPosition.RightField:
                    return eDefensePosition.ke_RightField;
            }
            return eDefensePosition.ke_None;
        }
        /// <summary>
        /// The default is true, so only the four listed roles are excluded. OutFielder and any
        /// unlisted value count as fielders, while GetDefensivePosition still maps OutFielder to
        /// ke_None.
        /// </summary>
        public static bool IsFielder(this eRBITeamPosition teamPosition)
        {
            switch (teamPosition)
            {
                case eRBITeamPosition.DesignatedHitter:
                case eRBITeamPosition.ReliefPitcher:
                case eRBITeamPosition.BenchPlayer:
                case eRBITeamPosition.StartingPitcher:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// True for both starting and relief pitchers; DesignatedHitter does not count as a pitcher
        /// here.
        /// </summary>
        public static bool IsPitcher(this eRBITeamPosition teamPosition)
        {
            return teamPosition == eRBITeamPosition.StartingPitcher ||
                   teamPosition == eRBITeamPosition.ReliefPitcher;
        }

        /// <summary>
        /// True for the eight fixed fielding roles, and for DesignatedHitter only when useDH is
        /// true. StartingPitcher, ReliefPitcher, OutFielder, BenchPlayer and unlisted values return
        /// false, so no pitcher counts as a starter by this test.
        /// </summary>
        public static bool IsStarter(this eRBITeamPosition teamPosition, bool useDH)
        {
            switch (teamPosition)
            {
                case eRBITeamPosition.StartingPitcher:
                    {
                        return false;
                    }
                case eRBITeamPosition.Catcher:
                    {
                        return true;
                    }
                case eRBITeamPosition.FirstBase:
                    {
                        return true;
                    }
                case eRBITeamPosition.SecondBase:
                    {
                        return true;
                    }
                case eRBITeamPosition.ThirdBase:
                    {
                        return true;
                    }
                case eRBITeamPosition.Shortstop:
                    {
                        return true;
                    }
                case eRBITeamPosition.LeftField:
                    {
                        return true;
                    }
                case eRBITeamPosition.CenterField:
                    {
                        return true;
                    }
                case eRBITeamPosition.RightField:
                    {
                        return true;
                    }
                case eRBITeamPosition.OutFielder:
                    {
                        return false;
                    }
                case eRBITeamPosition.ReliefPitcher:
                    {
                        return false;
                    }
                case eRBITeamPosition.DesignatedHitter:
                    {
                        return useDH;
                    }
                case eRBITeamPosition.BenchPlayer:
                    {
                        return false;
                    }
            }

            return false;
        }

        /// <summary>
        /// Both pitcher roles share "P". OutFielder gets the generic "OF", and BenchPlayer and
        /// unlisted values get an empty string. Unlike eOffensePositionExt.GetPositionShortName,
        /// this label does not depend on the DH rule.
        /// </summary>
        public static string GetPositionShortName(this eRBITeamPosition teamPosition)
        {
            switch (teamPosition)
            {
                case eRBITeamPosition.StartingPitcher:
                case eRBITeamPosition.ReliefPitcher:
                    return "P";
                case eRBITeamPosition.BenchPlayer:
                    return string.Empty;
                case eRBITeamPosition.DesignatedHitter:
                    return "DH";
                case eRBITeamPosition.Catcher:
                    return "C";
                case eRBITeamPosition.FirstBase:
                    return "1B";
                case eRBITeamPosition.SecondBase:
                    return "2B";
                case eRBITeamPosition.ThirdBase:
                    return "3B";
                case eRBITeamPosition.Shortstop:
                    return "SS";
                case eRBITeamPosition.LeftField:
                    return "LF";
                case eRBITeamPosition.CenterField:
                    return "CF";
                case eRBITeamPosition.RightField:
                    return "RF";
                case eRBITeamPosition.OutFielder:
                    return "OF";
            }

            return string.Empty;
        }
    }
}
