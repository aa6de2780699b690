/*
 * Ball controller that contributes no lateral acceleration, so the ball's flight gets no curve
 * from it.
 */
using UnityEngine;

namespace Game
{
    public class NetworkBallController : BallController
    {
        #region INIT & DISPOSE

        public NetworkBallController()
        {
        }

        #endregion

        #region CONTROLLER CODE

        protected override float GetLateralAcceleration(float deltaTime)
        {
            return 0;
        }

        #endregion
    }
}
