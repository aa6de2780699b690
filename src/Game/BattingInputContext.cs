/*
 * Unity ScriptableObject data that maps each HitQuality to a list of hit types, each with a float
 * probability. Each BattingInputProbability pairs one quality with its own list of
 * HitTypeBonusProbabilityPair entries. Every field is private and marked [SerializeField] so Unity
 * saves it in the asset, and the public properties read and write the fields directly with no
 * checks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class BattingInputContext : ScriptableObject
    {
        /// <summary>
        /// Nothing here stops two entries from sharing a HitQuality or requires every quality to
        /// appear, and the list can be null or empty.
        /// </summary>
        [SerializeField]
        private List<BattingInputProbability> _battingInputProbabilities;

        public List<BattingInputProbability> BattingInputProbabilities
        {
            get
            {
                return this._battingInputProbabilities;
            }
            set
            {
                this._battingInputProbabilities = value;
            }
        }

        [Serializable]
        public class BattingInputProbability
        {
            [SerializeField]
            private HitQuality _hitQuality;

            [SerializeField]
            private List<HitTypeBonusProbabilityPair> _hitTypeBonusProbabilityPairs;

            public HitQuality HitQuality
            {
                get
                {
                    return _hitQuality;
                }
                set
                {
                    _hitQuality = value;
                }
            }

            public List<HitTypeBonusProbabilityPair> HitTypeBonusProbabilityPairs
            {
                get
                {
                    return _hitTypeBonusProbabilityPairs;
                }
                set
                {
                    _hitTypeBonusProbabilityPairs = value;
                }
            }
        }

        [Serializable]
        public class HitTypeBonusProbabilityPair
        {
            [SerializeField]
            private eHitType _hitType;

            /// <summary>
            /// No range or sum is enforced: the value is stored and returned exactly as entered.
            /// </summary>
            [SerializeField]
            private float _hitTypeProbability;

            public eHitType HitType
            {
                get
                {
                    return _hitType;
                }
                set
                {
                    _hitType = value;
                }
            }

            public float HitTypeProbability
            {
                get
                {
                    return _hitTypeProbability;
                }
                set
                {
                    _hitTypeProbability = value;
                }
            }
        }
    }
}
