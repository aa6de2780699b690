/*
 * Holds animation tunables for fielders and runners as a Unity asset: run speed limits, base
 * approach and slide distances, urgency distances and the absorb-tag angle. Approach data is
 * nested in two levels. Each per-base entry holds a list of match-target entries keyed by approach
 * type, and GetApproachDataForBase walks that nesting to find the entry for a given base and
 * approach type. The remaining values are exposed through getter-only properties.
 */
using System;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Class that contains Animation constants.
    /// </summary>
    public class AnimationConstants : ScriptableObject
    {
        [Serializable]
        public class BaseApproachMatchTargetData
        {
            /// <summary>
            /// Key that GetApproachDataForBase compares against; within a base entry the first
            /// element with a matching type is returned and later duplicates are never reached.
            /// </summary>
            public eApproachType ApproachType;
            public float TargetNormalizedTimeAdvance = 1f;
            public Vector3 TargetPositionAdvance = Vector3.zero;
            public float TargetNormalizedTimeReturn = 1f;
            public Vector3 TargetPositionReturn = Vector3.zero;
        }

        [Serializable]
        public class BaseApproachTypeData
        {
            /// <summary>
            /// Compared in the outer search loop; if two entries share a base, the second is
            /// searched only when the first has no element with the requested approach type.
            /// </summary>
            [Tooltip("The base that these tunables will apply to.")]
            public eBaseType BaseType;

            public BaseApproachMatchTargetData[] MatchTargetData;
        }

        [Serializable]
        public class BaseApproachTunables
        {
            [Tooltip("Each base needs approach data. 1st base overrun (high urgency) does not use this system.")]
            public BaseApproachTypeData[] BaseApproachData;
        }

        #region Variables

        [Tooltip("Approach base data that is used to drive the player to the correct position during their approach animation.")]
        [SerializeField]
        private BaseApproachTunables _approachBaseTunables;

        //fielder running states (the ranges are different for the side states and the forward state).
        [SerializeField]
        private float _runSpeedWalkMax = 0.2f;
        [SerializeField]
        private float _runSpeedJogMax = 0.5f;

        //ApproachBase
        [SerializeField]
        private float _approachBaseLowDistance = 3f;
        [SerializeField]
        private float _approachBaseMedDistance = 3f;
        [SerializeField]
        private float _approachBaseDistanceDelta = 0.25f;

        //Slide
        [SerializeField]
        private float _slideDistance = 4.748f;
        [SerializeField]
        private float _slideDistanceDelta = 0.25f;
        [SerializeField]
        private float _slideToBaseEventTime = 0.5432f;

        //urgency distances (these affect which tunables are used during the approach.
        [SerializeField]
        private float _highUrgencyDistance = 30f;
        [SerializeField]
        private float _medUrgencyDistance = 40f;

        [Tooltip("The minimum angle between two players in which an absorb tag will trigger. At 180 degrees the two players are headed directly at one another.")]
        [SerializeField]
        private float _absorbTagMinAngle = 170f;
        #endregion

        #region Properties
        public float RunSpeedWalkMax
        {
            get { return _runSpeedWalkMax; }
        }

        public float RunSpeedJogMax
        {
            get { return _runSpeedJogMax; }
        }

        public float ApproachBaseLowDistance
        {
            get { return _approachBaseLowDistance; }
        }

        public float ApproachBaseMedDistance
        {
            get { return _approachBaseMedDistance; }
        }

        public float ApproachBaseDistanceDelta
        {
            get { return _approachBaseDistanceDelta; }
        }

        public float SlideDistance
        {
            get { return _slideDistance; }
        }

        public float SlideDistanceDelta
        {
            get { return _slideDistanceDelta; }
        }

        public float SlideToBaseEventTime
        {
            get { return _slideToBaseEventTime; }
        }

        public float HighUrgencyDistance
        {
            get { return _highUrgencyDistance; }
        }

        public float MedUrgencyDistance
        {
            get { return _medUrgencyDistance; }
        }

        public float AbsorbTagMinAngle
        {
            get { return _absorbTagMinAngle; }
        }

        public BaseApproachTunables ApproachBaseTunables
        {
            get { return _approachBaseTunables; }
        }

        #endregion

        /// <summary>
        /// Scans the per-base entries in array order and, inside each one whose BaseType matches,
        /// scans its match-target entries in order, returning the first whose ApproachType matches.
        /// For example, if a base's entry lists approach types A then B, asking for that base with
        /// B returns the second element. A null ApproachBaseTunables, BaseApproachData or
        /// MatchTargetData array makes the loops throw rather than return null.
        /// </summary>
        public BaseApproachMatchTargetData GetApproachDataForBase(eBaseType baseType, eApproachType approachType)
        {
            for (int i = 0; i < ApproachBaseTunables.BaseApproachData.Length; i++)
            {
                if (ApproachBaseTunables.BaseApproachData[i].BaseType == baseType)
                {
                    // Only entered for matching bases, so MatchTargetData of non-matching entries
                    // is never touched.
                    for (int j = 0; j < ApproachBaseTunables.BaseApproachData[i].MatchTargetData.Length; j++)
                    {
                        if (ApproachBaseTunables.BaseApproachData[i].MatchTargetData[j].ApproachType == approachType)
                        {
                            return ApproachBaseTunables.BaseApproachData[i].MatchTargetData[j];
                        }
                    }
                }
            }

            // Reached when no entry has the base or none of the matching entries has the approach
            // type; callers must handle null.
            return null;
        }
    }
}
