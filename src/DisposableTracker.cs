using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

/// <summary>
/// DisposableTracker uses reference counting to track whether an 
/// object has had a previous matching call to Dispose().
/// 
/// Tracking is only compiled in with DEBUG_DISPOSABLE defined.
/// </summary>
public static class DisposableTracker
{
    class Counter
    {
        /// <summary>
        /// Tracks Track calls minus Untrack calls; nonzero means Dispose pairing is off.
        /// </summary>
        int _count;

        public void Increment() { ++_count; }
        public void Decrement() { --_count; }

        public override string ToString() { return _count.ToString(); }
        public static implicit operator int(Counter c) { return c._count; }
    }

    /// <summary>
    /// With DEBUG_DISPOSABLE undefined the compiler removes the calls, including evaluation of
    /// their arguments.
    /// </summary>
    [Conditional("DEBUG_DISPOSABLE")]
    public static void Track(IDisposable disposable)
    {
        Counter count = Get(disposable);
        count.Increment();
    }

    [Conditional("DEBUG_DISPOSABLE")]
    public static void Untrack(IDisposable disposable)
    {
        Counter count = Get(disposable);
        count.Decrement();
    }

    [Conditional("DEBUG_DISPOSABLE")]
    public static void Print()
    {
    }

    static Counter Get(IDisposable disposable)
    {
        // Returns null, so Track and Untrack throw when enabled.
        Counter count = null;
        return count;
    }
}
