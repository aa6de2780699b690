/*
 * Defines the tuning data for batted balls. HitRange describes one band of speed and vertical
 * angle, with a probability and a batter-power flag. HitTypeConstants groups these bands for one
 * hit category, together with a total weight and two contact modifiers. HitConstants, a
 * ScriptableObject, holds one HitTypeConstants per category, plus contact, power-range, bunt and
 * swing settings, and hands out the right group for an eHitType.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class HitRange
    {
        [SerializeField]
        private float _speedLowerBound;

        [SerializeField]
        private float _speedUpperBound;

        [SerializeField]
        private float _verticalAngleLowerBound;

        [SerializeField]
        private float _verticalAngleUpperBound;

        /// <summary>
        /// Stored as given; nothing here checks that it lies in a range or matches the group's
        /// total weight.
        /// </summary>
        [SerializeField]
        private float _probability;

        [SerializeField]
        private bool _useBatterPower;

        public HitRange(float speedLowerBound, float speedUpperBound, float verticalAngleLowerBound, float verticalAngleUpperBound, float probability, bool useBatterPower)
        {
            _speedLowerBound = speedLowerBound;
            _speedUpperBound = speedUpperBound;
            _verticalAngleLowerBound = verticalAngleLowerBound;
            _verticalAngleUpperBound = verticalAngleUpperBound;
            _probability = probability;
            _useBatterPower = useBatterPower;
        }

        public float SpeedLowerBound
        {
            get { return _speedLowerBound; }
        }

        public float SpeedUpperBound
        {
            get { return _speedUpperBound; }
        }

        public float VerticalAngleLowerBound
        {
            get { return _verticalAngleLowerBound; }
        }

        public float VerticalAngleUpperBound
        {
            get { return _verticalAngleUpperBound; }
        }

        public float Probability
        {
            get { return _probability; }
        }

        public bool UseBatterPower
        {
            get { return _useBatterPower; }
        }
    }


    [Serializable]
    public class HitTypeConstants
    {
        [SerializeField]
        private List<HitRange> _hitRanges;

        /// <summary>
        /// Passed in separately from the ranges and not summed from their probabilities here, so
        /// whoever builds the group must keep the two consistent.
        /// </summary>
        [SerializeField]
        private float _totalWeight;

        /// <summary>
        /// Neither modifier is set by the constructor; both stay 0 unless serialized data fills
        /// them.
        /// </summary>
        [SerializeField]
        private float _hitGoodContactProbabilityModifier;

        [SerializeField]
        private float _hitBadContactProbabilityModifier;

        public HitTypeConstants(List<HitRange> hitRanges, float totalWeight)
        {
            _hitRanges = hitRanges;
            _totalWeight = totalWeight;
        }

        public List<HitRange> HitRanges
        {
            get { return _hitRanges; }
        }

        public float TotalWeight
        {
            get { return _totalWeight; }
        }

        /// <summary>
        /// Only Bad and Good have a modifier; any other quality returns 0f.
        /// </summary>
        public float GetProbabilityModifier(HitQuality hitQuality)
        {
            float modifierValue = 0f;
            switch (hitQuality)
            {
                case HitQuality.Bad:
                    modifierValue = _hitBadContactProbabilityModifier;
                    break;
                
                case HitQuality.Good:
                    modifierValue = _hitGoodContactProbabilityModifier;
                    break;
            }

            return modifierValue;
        }
    }

    public class HitConstants : ScriptableObject
    {
        [SerializeField]
        private List<HitTypeConstants> _hitTypeConstants;

        [SerializeField]
        private float _speedTweakFactor = 1f;

        [SerializeField]
        private float _opppositeHandedContactQualityBonus = 0.1f;

        /// <summary>
        /// Each contact and power-range factor defaults to 1 until the asset's serialized values
        /// replace these initializers on load.
        /// </summary>
        [SerializeField]
        private float _contactQualityFactorBad = 1f;

        [SerializeField]
        private float _contactQualityFactorOkay = 1f;

        [SerializeField]
        private float _contactQualityFactorGood = 1f;

        [SerializeField]
        private float _badContactPowerRangeMaxFactor = 1;

        [SerializeField]
        private float _okayContactPowerRangeMinFactorOfMax = 1;

        [SerializeField]
        private float _goodContactPowerRangeMinFactorOfMax = 1;

        /// <summary>
        /// Created inline so that a new asset has non-null bunt and swing settings before anything
        /// is serialized.
        /// </summary>
        [SerializeField]
        private BuntConstants _buntConstants = new BuntConstants();

        [SerializeField]
        private SwingConstants _swingConstants = new SwingConstants();

        public float SpeedTweakFactor
        {
            get { return _speedTweakFactor; }
        }

        public float OpppositeHandedContactQualityBonus
        {
            get { return _opppositeHandedContactQualityBonus; }
        }

        public float ContactQualityFactorBad
        {
            get { return _contactQualityFactorBad; }
        }

        public float ContactQualityFactorOkay
        {
            get { return _contactQualityFactorOkay; }
        }

        public float ContactQualityFactorGood
        {
            get { return _contactQualityFactorGood; }
        }
        
        public float BadContactPowerRangeMaxFactor
        {
            get { return _badContactPowerRangeMaxFactor; }
        }

        public float OkayContactPowerRangeMinFactorOfMax
        {
            get { return _okayContactPowerRangeMinFactorOfMax; }
        }

        public float GoodContactPowerRangeMinFactorOfMax
        {
            get { return _goodContactPowerRangeMinFactorOfMax; }
        }

        /// <summary>
        /// Write-only; reads go through GetHitTypeConstants, which expects the list in a fixed
        /// category order.
        /// </summary>
        public List<HitTypeConstants> HitTypeConstants
        {
            set { _hitTypeConstants = value; }
        }
        
        //GetHitTypeConstants : returns HitTypeConstant related to the Hit Type passed as a parameter
        public HitTypeConstants GetHitTypeConstants(eHitType hitType)
        {
            // Indexes by fixed position. Slot 0 serves both SlowGroundBall and Bunt, and
            // FastGroundBall, LineDrive, FlyBall and PopUp follow at 1 to 4, so the list needs at
            // least five entries in that order. For example, eHitType.FlyBall returns
            // _hitTypeConstants[3]. Any other hit type returns null.
            switch (hitType)
            {
                case eHitType.SlowGroundBall:
                case eHitType.Bunt:
                    return _hitTypeConstants[0];
                case eHitType.FastGroundBall:
                    return _hitTypeConstants[1];
                case eHitType.LineDrive:
                    return _hitTypeConstants[2];
                case eHitType.FlyBall:
                    return _hitTypeConstants[3];
                case eHitType.PopUp:
                    return _hitTypeConstants[4];
            }
            return null;
        }

        public BuntConstants BuntConstants
        {
            get { return _buntConstants; }
        }

        public SwingConstants SwingConstants
        {
            get { return _swingConstants; }
        }
    }
}
