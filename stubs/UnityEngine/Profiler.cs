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

        public static uint GetMonoUsedSize() => (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue);

        public static uint GetMonoHeapSize() => (uint)Math.Min(GC.GetGCMemoryInfo().HeapSizeBytes, uint.MaxValue);

        /// <summary>Assets hold no native memory here.</summary>
        public static int GetRuntimeMemorySize(Object o) => 0;
    }
}
