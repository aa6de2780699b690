/*
 * Version value read from and written to a stream, with a check for compatibility with an older
 * version.
 */
using System.IO;

namespace GameFramework
{
    public interface IVersion
    {
        void SetFrom(Stream stream);

        void Serialize(Stream stream);

        bool IsCompatible(IVersion olderVersion);
    }
}
