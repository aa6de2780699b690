/*
 * Serializable Inspector data pairing a stamina level, given as a percent of maximum, with a
 * percent chance of substitution. It only stores values and has no logic.
 */
using System;
using UnityEngine;

namespace Game
{
    //========================================================
    [Serializable]
    public class StaminaSubThreshold
    //========================================================
    {
        //----------------
        // Inspector Fields
        [UnityEngine.SerializeField]
        private float _staminaPercentOfMax  = 0.0f;
        [UnityEngine.SerializeField]
        private float _subPercentChance     = 0.0f;

        //- Accessors
        //------------------------------------------------
        public float StaminaPercentOfMax
        //------------------------------------------------
        {
            get
            {
                return _staminaPercentOfMax;
            }

            set
            {
                // The setters apply no range check, so values outside 0 to 100 are stored as
                // given.
                _staminaPercentOfMax = value;
            }
        }

        //------------------------------------------------
        public float SubPercentChance
        //------------------------------------------------
        {
            get
            {
                return _subPercentChance;
            }

            set
            {
                _subPercentChance = value;
            }
        }

    }
}
