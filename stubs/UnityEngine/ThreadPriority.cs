// Stand-in for UnityEngine.ThreadPriority (engine): background loading priority (kept, not acted on).
namespace UnityEngine
{
    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4
    }
}
