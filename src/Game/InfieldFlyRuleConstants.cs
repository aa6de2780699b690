/*
 * Holds three tuning values for the infield fly rule, trigger height, infield radius and maximum
 * catcher distance, as read-only properties over serialized fields with defaults.
 */
using UnityEngine;

namespace Game
{
    public class InfieldFlyRuleConstants : ScriptableObject
    {
        [SerializeField]
        private float _triggerHeight = 20f;

        [SerializeField]
        private float _infieldRadius = 40f;

        [SerializeField]
        private float _maxCatcherDistance = 3f;

        public float TriggerHeight
        {
            get { return _triggerHeight; }
        }

        public float InfieldRadius
        {
            get { return _infieldRadius; }
        }

        public float MaxCatcherDistance
        {
            get { return _maxCatcherDistance; }
        }
    }
}
