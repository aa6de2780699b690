/*
 * Defines swing tuning data for batting. SwingConstants holds distance bounds, quality ratios,
 * bonuses and angles as read-only serialized values. SwingDifficultySettings returns a contact
 * grace-period factor for a given difficulty. It gets the value from BattingDifficultySetting<T>,
 * a generic holder with one value for each human and AI difficulty level.
 */
using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class SwingConstants
    {
        [SerializeField]
        private SwingDifficultySettings _swingDifficultySettings;

        /// <summary>
        /// The four bounds fields have no initializer, so they read 0 unless the asset sets them.
        /// </summary>
        [SerializeField]
        private float _innerBoundsDistanceFromBatter;

        [SerializeField]
        private float _innerBoundsDeviationFromMiddle;

        [SerializeField]
        private float _outerBoundsDistanceFromBatter;

        [SerializeField]
        private float _outerBoundsDeviationFromMiddle;

        [SerializeField]
        private float _staminaPenaltyBonusFactor = 1f;

        /// <summary>
        /// Both distance-quality ratios default to 0.5 in a new instance.
        /// </summary>
        [SerializeField]
        private float _distanceQualityMiddlePositionRatio = 0.5f;

        [SerializeField]
        private float _distanceQualityToleranceRatio = 0.5f;

        [SerializeField]
        private float _pinchHitterFirstAtBatPowerBonus = 0.1f;

        [SerializeField]
        private float _deltaCorrectionAngle = 25f;

        [SerializeField]
        private float _swingWaitMinDistance = 0.6f;

        public float StaminaPenaltyBonusFactor
        {
            get { return _staminaPenaltyBonusFactor; }
        }

        public float DistanceQualityMiddlePositionRatio
        {
            get { return _distanceQualityMiddlePositionRatio; }
        }

        public float DistanceQualityToleranceRatio
        {
            get { return _distanceQualityToleranceRatio; }
        }

        public float PinchHitterFirstAtBatPowerBonus
        {
            get { return _pinchHitterFirstAtBatPowerBonus; }
        }

        public float DeltaCorrectionAngle
        {
            get { return _deltaCorrectionAngle; }
        }

        public SwingDifficultySettings SwingDifficultySettings
        {
            get { return _swingDifficultySettings; }
        }

        public float SwingWaitMinDistance
        {
            get { return _swingWaitMinDistance; }
        }

        public float InnerBoundsDistanceFromBatter
        {
            get { return _innerBoundsDistanceFromBatter;}
        }

        public float InnerBoundsDeviationFromMiddle
        {
            get { return _innerBoundsDeviationFromMiddle; }
        }

        public float OuterBoundsDistanceFromBatter
        {
            get { return _outerBoundsDistanceFromBatter; }
        }

        public float OuterBoundsDeviationFromMiddle
        {
            get { return _outerBoundsDeviationFromMiddle; }
        }
    }

    [Serializable]
    public class SwingDifficultySettings
    {
        [SerializeField]
        private BattingDifficultySettingFloat _contactGracePeriodFactor;

        /// <summary>
        /// Passes the difficulty on to the float setting; for example, Hard returns that setting's
        /// _hard value.
        /// </summary>
        public float GetContactGracePeriodFactor(BattingDifficulty difficulty)
        {
            return _contactGracePeriodFactor.GetValue(difficulty);
        }
    }

    /// <summary>
    /// Closes the generic type over float, so a field can be declared with a non-generic type.
    /// </summary>
    [Serializable]
    public class BattingDifficultySettingFloat : BattingDifficultySetting<float>
    {
    }

    [Serializable]
    public class BattingDifficultySetting<T>
    {
        /// <summary>
        /// All six values start at default(T), which is 0 for float, until serialized data replaces
        /// them.
        /// </summary>
        [SerializeField]
        private T _easy = default(T);

        [SerializeField]
        private T _medium = default(T);

        [SerializeField]
        private T _hard = default(T);

        [SerializeField]
        private T _aiEasy = default(T);

        [SerializeField]
        private T _aiMedium = default(T);

        [SerializeField]
        private T _aiHard = default(T);

        public T Easy
        {
            get { return _easy; }
        }

        public T Medium
        {
            get { return _medium; }
        }

        public T Hard
        {
            get { return _hard; }
        }

        public T AiEasy
        {
            get { return _aiEasy; }
        }

        public T AiMedium
        {
            get { return _aiMedium; }
        }

        public T AiHard
        {
            get { return _aiHard; }
        }

        /// <summary>
        /// Starts from _easy, so a BattingDifficulty value outside the six cases returns the easy
        /// value instead of failing. Each listed case returns its own field.
        /// </summary>
        public T GetValue(BattingDifficulty battingDifficulty)
        {
            T value = _easy;
            switch (battingDifficulty)
            {
                case BattingDifficulty.Easy :
                    value = _easy;
                    break;

                case BattingDifficulty.Medium :
                    value = _medium;
                    break;

                case BattingDifficulty.Hard :
                    value = _hard;
                    break;

                case BattingDifficulty.AiEasy :
                    value = _aiEasy;
                    break;

                case BattingDifficulty.AiMedium :
                    value = _aiMedium;
                    break;

                case BattingDifficulty.AiHard :
                    value = _aiHard;
                    break;
            }

            return value;
        }
    }
}
