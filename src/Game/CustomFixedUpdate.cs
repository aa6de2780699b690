using System;

namespace Game
{
	/// <summary>
	/// Calls a handler at a fixed time step, whatever the frame rate: each Update adds the frame's
	/// time and calls the handler once for every whole step now due; the rest carries over.
	/// </summary>
	public class CustomFixedUpdate
	{
		private readonly float _timeStep;
		private readonly Action _onFixedUpdate;
		private float _accumulatedTime;

		public CustomFixedUpdate(float timeStep, Action onFixedUpdate)
		{
			if (timeStep <= 0.0f)
			{
				throw new ArgumentOutOfRangeException("timeStep", "The time step must be positive.");
			}
			_timeStep = timeStep;
			_onFixedUpdate = onFixedUpdate;
		}

		public void Update(float deltaTime)
		{
			_accumulatedTime += deltaTime;
			while (_accumulatedTime >= _timeStep)
			{
				_accumulatedTime -= _timeStep;
				_onFixedUpdate();
			}
		}
	}
}
