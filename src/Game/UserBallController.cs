/*
 * Lets the user steer a pitch in flight. Each frame BallController.Update asks for the lateral
 * acceleration, which reads the defending user's horizontal input and scales the pitch's curve by
 * it.
 */
using UnityEngine;
using GameFramework;

namespace Game
{
    public class UserBallController : BallController
    {
        #region INIT & DISPOSE

        public UserBallController()
        {
        }

        #endregion

        #region CONTROLLER CODE

        private float GetLateralFactor()
        {
            // Let others know we need to read input in this frame.
            InputManagerAbstractionLayer.Instance.OnUserBallControllerReadInput.Invoke();

            // The two control schemes pass different flag sets to InputUtils; only the x component
            // is used in either case.
            if (ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.MobileControlType == eMobileControlType.Natural)
            {
                return InputUtils.GetInputDirection((int)ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserDefense().Device, false, true, true, false, false, false).x;
            }
            else
            {
                return InputUtils.GetInputDirection((int) ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserDefense().Device, true, false, false, false, true, false).x;
            }
        }

        protected override float GetLateralAcceleration(float deltaTime)
        {
            float inputDirection = GetLateralFactor();

            // Multiplying by the input means no input gives no curve. The two flags tell the pitch
            // data whether this input curves toward the pitcher's glove or back toward the
            // original pitch axis.
            return inputDirection * Baseball.PitchData.GetLateralAcceleration
                (Baseball.CurvesTowardPitcherGlove(inputDirection), 
                Baseball.CurvesTowardOriginalPitchAxis(inputDirection), 
                ManagerSingleton<PitchCalculator>.Instance.PitchConstants);
        }

        #endregion
    }
}
