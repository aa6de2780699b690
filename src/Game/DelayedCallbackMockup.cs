/*
 * Calls a callback once, after a delay. It subscribes to SimulationManager's OnLogic ticks,
 * subtracts each deltaTime, and unsubscribes when the delay runs out. Calling Dispose first
 * unsubscribes early, so the callback never runs.
 */
using System;
using UnityEngine;

namespace Game
{
	public class DelayedCallbackMockup : IDisposable 
	{
		public delegate void OnDone();
		public OnDone OnDoneCB;
		float _delay;

		IExecute _executer = null;
		public DelayedCallbackMockup(float delay, OnDone callback)
		{
			_executer = ManagerSingleton<SimulationManager>.Instance;
			_executer.OnLogic += new OnExecute(OnExecute);
			_delay = delay;
			OnDoneCB += callback;
		}

		public void OnExecute(float deltaTime)
		{
			_delay -= deltaTime;
			// For example, a delay of 0.5 with ticks of 0.2 goes 0.3, then 0.1, then -0.1, so the
			// callback runs on the third tick.
			if(_delay <= 0)
			{
				_executer.OnLogic -= new OnExecute(OnExecute);
				OnDoneCB();
				OnDoneCB = null;
			}
		}

		public void Dispose()
		{
			if(_executer != null)
			{
				_executer.OnLogic -= new OnExecute(OnExecute);
				_executer = null;
			}
		}
	}
}
