using UnityEngine;

namespace GameFramework
{
    /// <summary>
    /// Counts down a delay from the last Reset, on the real clock or on the scaled game clock.
    /// </summary>
    public class CustomTimer
    {
        private readonly float _delay;
        private readonly bool _useRealTime;
        private float _startTime;

        public CustomTimer(float delay, bool useRealTime)
        {
            _delay = delay;
            _useRealTime = useRealTime;
            Reset();
        }

        public void Reset()
        {
            _startTime = CurrentTime;
        }

        /// <summary>
        /// True once the delay has passed since the last Reset.
        /// </summary>
        public bool UpdateTimer()
        {
            return CurrentTime - _startTime >= _delay;
        }

        private float CurrentTime
        {
            get { return _useRealTime ? Time.realtimeSinceStartup : Time.time; }
        }
    }
}
