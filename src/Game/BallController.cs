/*
 * Base for the objects that steer the baseball in flight. Each frame Update stores the subclass's
 * lateral acceleration on the shared baseball. Static helpers convert between a rubber ratio in
 * [-1, 1] and a point across the strike zone, spanning half the auto-aim width on either side.
 */
using UnityEngine;

namespace Game
{
    using GameFramework;

    public abstract class BallController : Controller
    {
        #region INITIALIZE AND DISPOSE
        protected BallController() { }
        #endregion //INITIALIZE AND DISPOSE

        #region PROPERTIES

        protected Baseball Baseball
        {
            get
            {
              return ManagerSingleton<BallGameModel>.Instance.Baseball;
            }
        }

        #endregion // PROPERTIES

        #region PUBLIC METHODS

        public static Vector2 GetTargetForRubberRatio(float rubberRatio)
        {
            Transform zoneTransform = ManagerSingleton<BallGameModel>.Instance.StrikeZoneCollider.transform;
            Vector2 zonePosition = zoneTransform.position.ToVector2XZ();
            Vector2 zoneDirection = zoneTransform.right.ToVector2XZ();
            // Example: with an auto-aim width of 20 inches, a ratio of 0.5 lands 0.5 × 20 × 0.5 =
            // 5 inches (0.127 m) along the zone's right axis from its center.
            Vector2 target = zonePosition + (zoneDirection * rubberRatio * ManagerSingleton<PitchCalculator>.Instance.PitchConstants.PitcherAutoAimWidthInches * 0.5f * ConversionUtils.kInchToMeter);
            return target;
        }

        public static float GetBestRubberRatioForTarget(Vector2 target)
        {
            BoxCollider strikeCollider = ManagerSingleton<BallGameModel>.Instance.StrikeZoneCollider;
            // Measured from the collider's front face, half its depth forward of its center,
            // whereas GetTargetForRubberRatio works from the center itself.
            Vector2 colliderPosition = (strikeCollider.transform.position + strikeCollider.transform.forward * (strikeCollider.size.z * 0.5f)).ToVector2XZ();
            Vector2 colliderDirection = strikeCollider.transform.right.ToVector2XZ();
            
            float plateWidth = ManagerSingleton<PitchCalculator>.Instance.PitchConstants.PitcherAutoAimWidthInches * ConversionUtils.kInchToMeter * 0.5f;

            float ratio = (target - colliderPosition).Project(colliderDirection).magnitude / plateWidth;
            // The projection yields only a length, so the dot product restores the side;
            // Mathf.Sign treats zero as positive. Targets beyond the aim width clamp to ±1.
            if (Mathf.Sign(Vector2.Dot((target - colliderPosition), colliderDirection)) == -1.0f)
            {
                ratio = -ratio;
            }
            return Mathf.Clamp(ratio, -1.0f, 1.0f);
        }

        #endregion // PUBLIC METHODS

        #region CONTROLLER CODE

        public virtual void Update(float deltaTime)
        {
            Baseball.LateralAcceleration = GetLateralAcceleration(deltaTime);
        }

        protected Vector3 CalculatePitchDirection(Vector3 target)
        {
            return (target - Baseball.GetPosition()).normalized;
        }

        public virtual void InitiatePitching()
        {
        }

        protected abstract float GetLateralAcceleration(float deltaTime);
        #endregion // CONTROLLER CODE
    }

}
