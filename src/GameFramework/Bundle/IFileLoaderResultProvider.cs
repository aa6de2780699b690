/*
 * Reports a file load outcome: a success flag, the loaded bytes and their length.
 */
namespace GameFramework.Bundle
{
    public interface IFileLoaderResultProvider
    {
        bool Succeeded { get; }
        byte[] Data { get; }
        int Length { get; }
    }
}
