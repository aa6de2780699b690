/*
 * Outcome of a file write: NoResult at -1, then success and two kinds of error.
 */
namespace GameFramework
{
    public enum FileWriterResult
    {
        NoResult = -1,

        Success,
        DiskIsFullError,
        OtherError
    }
}
