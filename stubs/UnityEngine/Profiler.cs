// Stand-in for UnityEngine.Profiler (engine): memory figures and the profiler switch. The figures are
// those of this .NET process (heap in use, heap size); no profile is recorded.
using System;

namespace UnityEngine
{
    public sealed class Profiler
    {
        public static bool enabled { get; set; }

        public static string logFile { get; set; } = "";

        public static uint usedHeapSize => (uint)Math.Min(uint.MaxValue, GC.GetTotalMemory(false));

        public static long GetMonoUsedSize() => GC.GetTotalMemory(false);

        public static long GetMonoHeapSize() => GC.GetGCMemoryInfo().HeapSizeBytes;

        /// <summary>Assets hold no native memory here.</summary>
        public static int GetRuntimeMemorySize(Object o) => 0;
    }
}
