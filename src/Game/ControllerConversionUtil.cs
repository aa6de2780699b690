/*
 * Maps an animation controller name to its defensive controller enum using only the text before
 * the first space, so "PlayerController_Defense_RH (x)" gives the RH member; the table holds
 * exactly two names.
 */
using System.Collections.Generic;

namespace Game
{
    public static class ControllerConversionUtil
    {
        private static Dictionary<string, eDefensiveAnimationControllers> controllerMapping;

        static ControllerConversionUtil()
        {
            controllerMapping = new Dictionary<string, eDefensiveAnimationControllers>()
            {
                {"PlayerController_Defense_LH" , eDefensiveAnimationControllers.PlayerController_Defense_LH},
                {"PlayerController_Defense_RH" , eDefensiveAnimationControllers.PlayerController_Defense_RH}
            };
        }

        public static eDefensiveAnimationControllers GetMapping(string controllerName)
        {
            var shortenedName = controllerName.Split(' ');
            eDefensiveAnimationControllers retControllerType = eDefensiveAnimationControllers.Unknown;
            // Matching is exact and case-sensitive, using the default string comparer.
            controllerMapping.TryGetValue(shortenedName[0], out retControllerType);
            return retControllerType;
        }
    }
}
