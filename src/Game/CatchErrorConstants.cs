/*
 * Stores error rates for each kind of catch as percentages in a Unity asset and turns them into
 * the probability that a catch succeeds. GetCatchTypeErrorChance picks one rate from the catch
 * type plus the wall, running and bare-hand flags. When the fielder has a defense position
 * penalty, it raises that rate by the penalty from the fielder constants, then converts the
 * percentage into a 0-to-1 chance that the catch is made without an error. The public setters let
 * the rates be changed at runtime.
 */
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Class that contains Catch Type error ratios
    /// </summary>
    public class CatchErrorConstants : ScriptableObject
    {
        #region Variables

        /// <summary>
        /// Every rate here is a percentage: 5 means 5 percent, because GetCatchTypeErrorChance
        /// divides the chosen rate by 100.
        /// </summary>
        [SerializeField]
        [Tooltip("Standing Catch Error Rate %")]
        private float _catchTypeStandingErrorRate;

        [Tooltip("Reaching Catch Error Rate %")]
        [SerializeField]
        private float _catchTypeReachingErrorRate;

        [SerializeField]
        [Tooltip("Jumping Catch Error Rate %")]
        private float _catchTypeJumpingErrorRate;

        [Tooltip("Diving Catch Error Rate %")]
        [SerializeField]
        private float _catchTypeDivingErrorRate;

        [SerializeField]
        [Tooltip("Diving Catch Miss Rate %")]
        private float _catchTypeDivingMissRate;

        [SerializeField]
        [Tooltip("Standing Wall Catch Error Rate %")]
        private float _catchTypeStandingWallErrorRate;

        [SerializeField]
        [Tooltip("Standing Barehand Catch Error Rate %")]
        private float _catchTypeGeneralStandingBarehandedErrorRate;

        [SerializeField]
        [Tooltip("Running Barehand Catch Error Rate %")]
        private float _catchTypeGeneralRunningBarehandedErrorRate;

        [SerializeField]
        [Tooltip("Reaching Wall Catch Error Rate %")]
        private float _catchTypeReachingWallErrorRate;

        [SerializeField]
        [Tooltip("Jumping Wall Catch Error Rate %")]
        private float _catchTypeJumpingWallErrorRate;

        #endregion

        #region Properties

        public float CatchTypeStandingErrorRate
        {
            get { return _catchTypeStandingErrorRate; }
            set { _catchTypeStandingErrorRate = value; }
        }

        public float CatchTypeReachingErrorRate
        {
            get { return _catchTypeReachingErrorRate; }
            set { _catchTypeReachingErrorRate = value; }
        }

        public float CatchTypeJumpingErrorRate
        {
            get { return _catchTypeJumpingErrorRate; }
            set { _catchTypeJumpingErrorRate = value; }
        }

        public float CatchTypeDivingErrorRate
        {
            get { return _catchTypeDivingErrorRate; }
            set { _catchTypeDivingErrorRate = value; }
        }

        public float CatchTypeDivingMissRate
        {
            get { return _catchTypeDivingMissRate; }
            set { _catchTypeDivingMissRate = value; }
        }

        public float CatchTypeStandingWallErrorRate
        {
            get { return _catchTypeStandingWallErrorRate; }
            set { _catchTypeStandingWallErrorRate = value; }
        }

        public float CatchTypeGeneralStandingBarehandedErrorRate
        {
            get { return _catchTypeGeneralStandingBarehandedErrorRate; }
            set { _catchTypeGeneralStandingBarehandedErrorRate = value; }
        }

        public float CatchTypeGeneralRunningBarehandedErrorRate
        {
            get { return _catchTypeGeneralRunningBarehandedErrorRate; }
            set { _catchTypeGeneralRunningBarehandedErrorRate = value; }
        }

        public float CatchTypeReachingWallErrorRate
        {
            get { return _catchTypeReachingWallErrorRate; }
            set { _catchTypeReachingWallErrorRate = value; }
        }

        public float CatchTypeJumpingWallErrorRate
        {
            get { return _catchTypeJumpingWallErrorRate; }
            set { _catchTypeJumpingWallErrorRate = value; }
        }
        #endregion
        /// <summary>
        /// Calculates the chance of missing the catch based on the type of catch the fielder is making
        /// </summary>
        /// <returns>The chance that the catch is not missed</returns>
        public float GetCatchTypeErrorChance(Fielder fielder, eCatchType catchType, bool isWall, bool runningCatch, bool bareHanded)
        {
            // Starts at 0 so that a catch type with no case contributes no error.
            float chance = 0f;
            switch (catchType)
            {
                case eCatchType.General:
                    // For a general catch the wall flag wins over the bare-hand flag, so a
                    // bare-handed catch at the wall still uses the standing wall rate; the running
                    // flag matters only for bare-handed catches.
                    if (isWall)
                    {
                        chance = _catchTypeStandingWallErrorRate;
                    }
                    else if(bareHanded)
                    {
                        chance = runningCatch ? _catchTypeGeneralRunningBarehandedErrorRate : _catchTypeGeneralStandingBarehandedErrorRate;
                    }
                    else
                    {
                        chance = _catchTypeStandingErrorRate;   
                    }
                    break;
                // Reaching and jumping catches ignore the running and bare-hand flags and only
                // choose between their wall and non-wall rates.
                case eCatchType.Reaching:
                    if (isWall)
                    {
                        chance = _catchTypeReachingWallErrorRate;
                    }
                    else
                    {
                        chance = _catchTypeReachingErrorRate;
                    }
                    break;
                case eCatchType.Jumping:
                    if (isWall)
                    {
                        chance = _catchTypeJumpingWallErrorRate;
                    }
                    else
                    {
                        chance = _catchTypeJumpingErrorRate;
                    }
                    break;
                // Diving catches always use the diving error rate, whatever the wall, running and
                // bare-hand flags say.
                case eCatchType.Diving:
                    {
                        chance = _catchTypeDivingErrorRate;
                    }
                    break;
                // Any other catch type keeps a rate of 0, which the penalty cannot raise, so the
                // method returns 1 for it.
                default:
                    chance = 0f;
                   break;
            }

            // The fielder is dereferenced for every catch type, so it must not be null. The
            // penalty scales the chosen rate in proportion: a rate of 10 with an ErrorRatePenalty
            // of 0.5 becomes 10 + 5 = 15.
            if (fielder.HasDefensePositionPenalty())
            {
                chance = chance + (chance * ManagerSingleton<BallGameModel>.Instance.FielderConstants.ErrorRatePenalty);
            }

            // Returns the chance of no error, not the error chance: a rate of 15 gives 1 - 0.15 =
            // 0.85. The result is not clamped, so a penalized rate above 100 gives a value below
            // 0.
            return 1f - (chance / 100f);
        }
    }
}
