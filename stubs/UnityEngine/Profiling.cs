// Stand-in for UnityEngine.Profiling.Profiler's memory readings, taken from the .NET garbage
// collector (there is no native engine heap here).
using System;

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        public static long GetTotalAllocatedMemoryLong() { return GC.GetTotalMemory(false); }
        public static long GetTotalReservedMemoryLong() { return Math.Max(GC.GetTotalMemory(false), GC.GetGCMemoryInfo().TotalCommittedBytes); }
        public static long GetMonoUsedSizeLong() { return GC.GetTotalMemory(false); }
    }
}
