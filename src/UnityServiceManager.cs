/*
 * Hosts plain-class services on a persistent, lazily created GameObject. It gives each registered
 * service a Start call before its Updates, calls Update each frame unless the service reports
 * IsPaused, and forwards application pause and quit.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnityServiceManager : MonoBehaviour
{
	private static UnityServiceManager _instance;
	public static UnityServiceManager Instance
	{
		get { return GetInstance(); }
	}

	private List<IUnityService> _services;
	private List<IUnityService> _servicesToStart;

	public List<string> Services;

	public void Awake()
	{
		_services = new List<IUnityService>();
		_servicesToStart = new List<IUnityService>();
		Services = new List<string>();
	}

	void Start()
	{
		StartServices();
	}

	public void Register(IUnityService service)
	{
		if (service != null)
		{
			_services.Add(service);
			// The service is in both lists until StartServices runs, which then clears the pending
			// one.
			_servicesToStart.Add(service);


			// Type names only, one per registration.
			Services.Add(service.GetType().ToString());
		}
		else
		{
			Debug.LogError("Trying to register a null service");
		}
	}

	void Update()
	{
		// Services registered since the last frame are started before this frame's Update loop.
		StartServices();

		for (int i = 0; i < _services.Count; i++)
		{
			if (!_services[i].IsPaused) _services[i].Update();
		}
	}

	void OnApplicationPause(bool pause)
	{
		if (_services != null)
		{
			foreach (var s in _services)
				s.OnApplicationPauseOrQuit(pause);
		}
	}

	void OnApplicationQuit()
	{
		if (_services != null)
			foreach (var s in _services)
				s.OnApplicationPauseOrQuit(true);
	}

	static UnityServiceManager GetInstance()
	{
		if (_instance == null)
		{
			var go = new GameObject("UnityServiceManager");
			DontDestroyOnLoad(go);
			// AddComponent runs Awake at once, so the lists exist before Register is first called.
			_instance = go.AddComponent<UnityServiceManager>();

		}
        
		return _instance;
	}

	private void StartServices()
	{
		if (_servicesToStart.Count > 0)
		{
			foreach (var s in _servicesToStart)
				s.Start();

			_servicesToStart.Clear();

		}
	}

}
