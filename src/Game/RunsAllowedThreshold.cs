/*
 * Serializable data for one runs-allowed threshold, edited in the Unity Inspector: a run count
 * paired with a stamina multiplier and a probability multiplier. It only stores values and has no
 * logic.
 */
using System;
using UnityEngine;

namespace Game
{
    //========================================================
    [Serializable]
    public class RunsAllowedThreshold
    //========================================================
    {
        //----------------
        // Inspector Fields
        [UnityEngine.SerializeField]
        private int _runsAllowed            = 0;
        /// <summary>
        /// Unity serializes these private fields; the public properties read and write them
        /// directly, with no range checks.
        /// </summary>
        [UnityEngine.SerializeField]
        private float _staminaMultiplier    = 0.0f;
        [UnityEngine.SerializeField]
        private float _probabilityMultiplier = 0.0f;

        //- Accessors
        //------------------------------------------------
        public int RunsAllowed
        //------------------------------------------------
        {
            get
            {
                return _runsAllowed;
            }

            set
            {
                // Any int is accepted, including zero and negative values.
                _runsAllowed = value;
            }
        }

        //------------------------------------------------
        public float StaminaMultiplier
        //------------------------------------------------
        {
            get
            {
                return _staminaMultiplier;
            }

            set
            {
                _staminaMultiplier = value;
            }
        }

        //------------------------------------------------
        public float ProbabilityMultiplier
        //------------------------------------------------
        {
            get
            {
                return _probabilityMultiplier;
            }

            set
            {
                _probabilityMultiplier = value;
            }
        }
    }
}
