/*
 * Service driven by Start and Update calls, with pause state tracking.
 */
using UnityEngine;


public interface IUnityService
{
	void Start();
	void Update();
	void OnApplicationPauseOrQuit(bool pause);
	bool IsPaused { get; }
}
