/*
 * Base for non-MonoBehaviour services that live as lazily created singletons. The Start, Update
 * and pause hooks are no-ops here; UnityServiceManager drives them.
 */
using UnityEngine;

public class UnityService<T> : IUnityService where T : class,IUnityService
{
	public bool IsPaused { get; set; }
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
				NewInstance();

			return _instance;
		}
	}

	public static void Instantiate()
	{
		if (_instance == null)
			NewInstance();
	}

	public virtual void Start()
	{ }

	public virtual void Update()
	{ }

	public virtual void OnApplicationPauseOrQuit(bool pause)
	{ }

	protected void StartCoroutine(System.Collections.IEnumerator coroutine)
	{
		// Coroutines run on the manager's MonoBehaviour, since this class cannot start them
		// itself.
		UnityServiceManager.Instance.StartCoroutine(coroutine);
	}

	private static void NewInstance()
	{
		_instance = System.Activator.CreateInstance<T>();
		// Registering queues the service for Start before its first Update.
		UnityServiceManager.Instance.Register(_instance);
	}
}
