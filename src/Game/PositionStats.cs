/*
 * Holds three throwing limits for a position; this class offers no way to set the private fields
 * other than Unity serialization, and unserialized values stay 0.
 */
using System;

namespace Game
{
    [Serializable]
    public class PositionStats
    {
        [UnityEngine.SerializeField]
        private float _maxThrowSpeed;
        [UnityEngine.SerializeField]
        private float _maxFastThrowSpeed;
        [UnityEngine.SerializeField]
        private float _maxThrowDistance;

        public PositionStats()
        {
        }

        public float MaxThrowSpeed
        {
            get { return _maxThrowSpeed; }
        }

        public float MaxFastThrowSpeed
        {
            get { return _maxFastThrowSpeed; }
        }

        public float MaxThrowDistance
        {
            get { return _maxThrowDistance; }
        }
    }
}
