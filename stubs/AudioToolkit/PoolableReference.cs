// Stand-in for PoolableReference<T> (audio toolkit): a reference to a pooled object that reads
// back null once the object is gone. Nothing is pooled here, so "gone" means destroyed.
using UnityEngine;

public class PoolableReference<T> where T : Component
{
    private T _object;

    public void Set(T obj)
    {
        _object = obj;
    }

    /// <summary>The object, or null once it has been destroyed or was never set.</summary>
    public T Get()
    {
        return _object != null ? _object : null;
    }

    public void Reset()
    {
        _object = null;
    }
}
