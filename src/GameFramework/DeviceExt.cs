/*
 * Extension checks on a Device's numeric value: 0 to 5 counts as valid, and 0 to 3 as a local
 * user.
 */
using Game;

namespace GameFramework
{
    public static class DeviceExt
    {
        public static bool IsValid(this Device device)
        {
            return ((int)device >= 0 && (int)device <= 5);
        }

        public static bool IsLocalUser(this Device device)
        {
            return ((int)device >= 0 && (int)device < 4);
        }
    }
}
