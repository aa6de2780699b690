/*
 * Holds the file extension given to bundle files that have been validated.
 */
namespace GameFramework
{
    public static class BundleConstants
    {
        public const string kValidatedBundleExt = ".rtcheck";
    }
}
