/*
 * Keeps one static instance per component type. The first instance to run Awake claims it and runs
 * Init. On destruction only the holder runs DoDestroy and clears it, so Instance is null before
 * any Awake and after that destruction.
 */
using UnityEngine;

public class ManagerSingleton<T> : MonoBehaviour where T : Component
{
	protected static T _instance;

	public static bool IsValid()
	{
		return _instance != null;
	}

	public static T Instance
	{
		get
		{
			return _instance;
		}
	}
	
	protected virtual void Awake()
	{
        // Later instances keep running but never replace the instance and never get Init.
        if (_instance == null)
        {
	        _instance = this as T;    

            Init();
        }
    }

    protected virtual void Init()
    {
    }
	
	protected virtual void DoDestroy()
	{
	}

    private void OnDestroy()
    { 
        if (_instance == this)
        {
			DoDestroy();
            _instance = null;
        }
    }
}
