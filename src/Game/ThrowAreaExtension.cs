/*
 * Translates an eThrowArea into tuning values and a throw target; the areas form a grid of head,
 * chest, thigh and ground rows by right, center and left columns. Three lookups read the area's
 * distance, accuracy and close-out chances from the FielderConstants.ThrowVariability data of
 * BallGameModel. UpdateTargetPosition uses the column to shift a 2D ground target sideways and the
 * row to choose a catch height. It returns a 3D point whose z is the ground plane's second axis.
 * GetThrowTargetSide reports the same column as an eCatchSide.
 */
using UnityEngine;

namespace Game
{
    public static class ThrowAreaExtension
    {
        //getters to get the specific constants
        public static float GetDistanceChance(this eThrowArea throwArea)
        {
            // The constants are fetched from the BallGameModel singleton on every call. It must
            // therefore exist whenever these getters run, and any change to its values applies
            // from the next call.
            FielderConstants constants = ManagerSingleton<BallGameModel>.Instance.FielderConstants;
            // Each case returns the field of distanceFactor named after the area; for example,
            // ChestCenter reads ChestCenterChance.
            switch (throwArea)
            {
                case eThrowArea.HeadRight:
                    return constants.ThrowVariability.distanceFactor.HeadRightChance;
                case eThrowArea.HeadCenter:
                    return constants.ThrowVariability.distanceFactor.HeadCenterChance;
                case eThrowArea.HeadLeft:
                    return constants.ThrowVariability.distanceFactor.HeadLeftChance;
                case eThrowArea.ChestRight:
                    return constants.ThrowVariability.distanceFactor.ChestRightChance;
                case eThrowArea.ChestCenter:
                    return constants.ThrowVariability.distanceFactor.ChestCenterChance; 
                case eThrowArea.ChestLeft:
                    return constants.ThrowVariability.distanceFactor.ChestLeftChance;
                case eThrowArea.ThighRight:
                    return constants.ThrowVariability.distanceFactor.ThighRightChance; 
                case eThrowArea.ThighCenter:
                    return constants.ThrowVariability.distanceFactor.ThighCenterChance;
                case eThrowArea.ThighLeft:
                    return constants.ThrowVariability.distanceFactor.ThighLeftChance;
                case eThrowArea.GroundRight:
                    return constants.ThrowVariability.distanceFactor.GroundRightChance;
                case eThrowArea.GroundCenter:
                    return constants.ThrowVariability.distanceFactor.GroundCenterChance;
                case eThrowArea.GroundLeft:
                    return constants.ThrowVariability.distanceFactor.GroundLeftChance;
                // Any value outside the twelve named areas yields a chance of 0.
                default:
                    return 0.0f;
            }
        }

        /// <summary>
        /// Same lookup as GetDistanceChance, but reading accuracyFactor, whose per-area field names
        /// are identical.
        /// </summary>
        public static float GetAccuracyChance(this eThrowArea throwArea)
        {
            FielderConstants constants = ManagerSingleton<BallGameModel>.Instance.FielderConstants;
            switch (throwArea)
            {
                case eThrowArea.HeadRight:
                    return constants.ThrowVariability.accuracyFactor.HeadRightChance;
                case eThrowArea.HeadCenter:
                    return constants.ThrowVariability.accuracyFactor.HeadCenterChance;
                case eThrowArea.HeadLeft:
                    return constants.ThrowVariability.accuracyFactor.HeadLeftChance;
                case eThrowArea.ChestRight:
                    return constants.ThrowVariability.accuracyFactor.ChestRightChance;
                case eThrowArea.ChestCenter:
                    return constants.ThrowVariability.accuracyFactor.ChestCenterChance;
                case eThrowArea.ChestLeft:
                    return constants.ThrowVariability.accuracyFactor.ChestLeftChance;
                case eThrowArea.ThighRight:
                    return constants.ThrowVariability.accuracyFactor.ThighRightChance;
                case eThrowArea.ThighCenter:
                    return constants.ThrowVariability.accuracyFactor.ThighCenterChance;
                case eThrowArea.ThighLeft:
                    return constants.ThrowVariability.accuracyFactor.ThighLeftChance;
                case eThrowArea.GroundRight:
                    return constants.ThrowVariability.accuracyFactor.GroundRightChance;
                case eThrowArea.GroundCenter:
                    return constants.ThrowVariability.accuracyFactor.GroundCenterChance;
                case eThrowArea.GroundLeft:
                    return constants.ThrowVariability.accuracyFactor.GroundLeftChance;
                // As with the other getters, unlisted areas give 0.
                default:
                    return 0.0f;
            }
        }

        /// <summary>
        /// Same lookup again, this time against closeOutFactor.
        /// </summary>
        public static float GetCloseOutChance(this eThrowArea throwArea)
        {
            FielderConstants constants = ManagerSingleton<BallGameModel>.Instance.FielderConstants;
            switch (throwArea)
            {
                case eThrowArea.HeadRight:
                    return constants.ThrowVariability.closeOutFactor.HeadRightChance;
                case eThrowArea.HeadCenter:
                    return constants.ThrowVariability.closeOutFactor.HeadCenterChance;
                case eThrowArea.HeadLeft:
                    return constants.ThrowVariability.closeOutFactor.HeadLeftChance;
                case eThrowArea.ChestRight:
                    return constants.ThrowVariability.closeOutFactor.ChestRightChance;
                case eThrowArea.ChestCenter:
                    return constants.ThrowVariability.closeOutFactor.ChestCenterChance;
                case eThrowArea.ChestLeft:
                    return constants.ThrowVariability.closeOutFactor.ChestLeftChance;
                case eThrowArea.ThighRight:
                    return constants.ThrowVariability.closeOutFactor.ThighRightChance;
                case eThrowArea.ThighCenter:
                    return constants.ThrowVariability.closeOutFactor.ThighCenterChance;
                case eThrowArea.ThighLeft:
                    return constants.ThrowVariability.closeOutFactor.ThighLeftChance;
                case eThrowArea.GroundRight:
                    return constants.ThrowVariability.closeOutFactor.GroundRightChance;
                case eThrowArea.GroundCenter:
                    return constants.ThrowVariability.closeOutFactor.GroundCenterChance;
                case eThrowArea.GroundLeft:
                    return constants.ThrowVariability.closeOutFactor.GroundLeftChance;
                default:
                    return 0.0f;
            }
        }

        /// <summary>
        /// Returns the shifted target with its ground coordinates as x and z and the row's average
        /// catch height as y. Because the direction is normalized before scaling, the sideways
        /// shift is always half a unit, whatever the throw distance. If the target and current
        /// positions coincide, Unity's normalized returns a zero vector and no shift is applied.
        /// </summary>
        public static Vector3 UpdateTargetPosition(this eThrowArea throwArea, Vector2 targetPosition, Vector2 currentPosition)
        {
        	//this will be used to adjust the target so that the ball will go either to the left or right area hotspot

            Vector2 modifier = (targetPosition - currentPosition).normalized * 0.5f;
            
            //figure out the direction...here's where it gets tricky
            Vector2 result = Vector2.zero;
            // Right and left columns get the half-unit direction rotated a quarter turn in
            // opposite directions. For a current position of (0,0) and a target of (0,10),
            // modifier is (0,0.5): a right area gives an offset of (-0.5,0) and a final target of
            // (-0.5,10), while a left area gives (0.5,10).
            switch (throwArea)
            {
                case eThrowArea.HeadRight:
                case eThrowArea.ChestRight:
                case eThrowArea.ThighRight:
                case eThrowArea.GroundRight:
                    // (-y, x) is the counter-clockwise perpendicular in the 2D plane.
                    result = new Vector2(-modifier.y, modifier.x);
                    break;
                case eThrowArea.HeadCenter:
                case eThrowArea.ChestCenter:
                case eThrowArea.ThighCenter:
                case eThrowArea.GroundCenter:
                    // Center areas keep the target on the original line from the current position.
                    result = Vector2.zero;
                    break;
                case eThrowArea.HeadLeft:
                case eThrowArea.ChestLeft:
                case eThrowArea.ThighLeft:
                case eThrowArea.GroundLeft:
                    // (y, -x) is the clockwise perpendicular, exactly opposite to the right-side
                    // offset.
                    result = new Vector2(modifier.y, -modifier.x);
                    break;
                default:
                    result = Vector2.zero;    //we should never get to this point
                    break;
            }

            //now we set the new location for the throw target and the high, middle, low part of the targetposition
            targetPosition = targetPosition + result;

            // Only the row chooses the height: head is High, chest Medium, thigh Low and ground
            // Ground. Unlisted values fall back to Medium, so the height lookup always gets a
            // valid value.
            eCatchHeight height;
            switch (throwArea)
            {
                case eThrowArea.HeadRight:
                case eThrowArea.HeadCenter:
                case eThrowArea.HeadLeft:
                    height = eCatchHeight.High;
                    break;
                case eThrowArea.ChestRight:
                case eThrowArea.ChestCenter:
                case eThrowArea.ChestLeft:
                    height = eCatchHeight.Medium;
                    break;
                case eThrowArea.ThighRight:
                case eThrowArea.ThighCenter:
                case eThrowArea.ThighLeft:
                    height = eCatchHeight.Low;
                    break;
                case eThrowArea.GroundRight:
                case eThrowArea.GroundCenter:
                case eThrowArea.GroundLeft:
                    height = eCatchHeight.Ground;
                    break;
                default:
                    height = eCatchHeight.Medium;   //we should never get to this point
                    break;
            }
            
            //squaring the new position up with y up
			return new Vector3(targetPosition.x, BallGameModel.Instance.FielderConstants.GetAverageCatchHeight(height),targetPosition.y);
        }

        /// <summary>
        /// Groups areas by column only, matching the sideways offset in UpdateTargetPosition.
        /// Unlisted values map to Middle.
        /// </summary>
        public static eCatchSide GetThrowTargetSide(this eThrowArea throwArea)
        {
            switch (throwArea)
            {
                case eThrowArea.HeadRight:
                case eThrowArea.ChestRight:
                case eThrowArea.ThighRight:
                case eThrowArea.GroundRight:
                    return eCatchSide.Right;
                case eThrowArea.HeadCenter:
                case eThrowArea.ChestCenter:
                case eThrowArea.ThighCenter:
                case eThrowArea.GroundCenter:
                    return eCatchSide.Middle;
                case eThrowArea.HeadLeft:
                case eThrowArea.ChestLeft:
                case eThrowArea.ThighLeft:
                case eThrowArea.GroundLeft:
                    return eCatchSide.Left;
                default:
                    return eCatchSide.Middle;
            }
        }
    }
}
