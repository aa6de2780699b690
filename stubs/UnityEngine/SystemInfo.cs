// Stand-in for UnityEngine.SystemInfo (engine): facts about the machine, read from the machine the
// program runs on.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public sealed class SystemInfo
    {
        public static string operatingSystem => RuntimeInformation.OSDescription;

        public static int processorCount => Environment.ProcessorCount;

        /// <summary>Memory in megabytes, as the engine reports it.</summary>
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
    }
}
