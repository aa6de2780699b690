/*
 * Waits on a CustomTimer, returning Running until UpdateTimer reports true; the timer is reset on
 * first Execute and deltaTime is ignored.
 */
using UnityEngine;

namespace GameFramework
{
    public class TimerTask : Task
	{
		private CustomTimer _timer;

        public TimerTask(float delay, bool useRealTime=true)
        {
            _timer = new CustomTimer(delay, useRealTime);
        }

        protected override void DoStart()
        {
            _timer.Reset();
        }
        
        protected override Status DoExecute(float deltaTime)
        {
            return _timer.UpdateTimer() ? Status.Succeeded : Status.Running;
        }
    }
}
