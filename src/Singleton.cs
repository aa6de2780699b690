/*
 * Creates the single instance of a plain class lazily on first access, and can use a non-public
 * constructor.
 */
using System;

public class Singleton<T>
{
    protected static T _instance = default(T);

    public static bool IsValid()
    {
        return ((object)_instance != null);
    }

    public static T Instance
    {
        get
        {
            // The object cast makes the null test a reference check with no operator overloads.
            if ((object)_instance == null)
            {
                _instance = (T)Activator.CreateInstance(typeof(T), true);
            }

            return _instance;
        }

    }
}
