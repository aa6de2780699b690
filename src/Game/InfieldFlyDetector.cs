using System;
using GameFramework;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Applies the infield fly rule. It can only apply to a fly ball or pop-up hit with fewer than
    /// two outs and runners on first and second (there is a force at third). While the ball is in
    /// the air the call is made once the ball has risen at least TriggerHeight, is coming down
    /// inside InfieldRadius of home plate and the best catcher stands within MaxCatcherDistance of
    /// his catch spot (it can be caught with ordinary effort). Once the ball lands without the
    /// call, there is none.
    /// </summary>
    [Serializable]
    public class InfieldFlyDetector
    {
        public enum eInfieldFlyCall
        {
            No,
            Maybe,
            Yes,
        }

        public bool InfieldFlyRuleApplies(BallGameModel model)
        {
            if (model.Outs >= 2)
            {
                return false;
            }

            RunnersOnBase runnersOnBase = model.RunnerDispatcher.GetRunnersOnBase();
            bool forceAtThird = (runnersOnBase & RunnersOnBase.FirstAndSecond) == RunnersOnBase.FirstAndSecond;
            bool flyBall = model.HitType == eHitType.FlyBall || model.HitType == eHitType.PopUp;
            return forceAtThird && flyBall;
        }

        public eInfieldFlyCall CheckInfieldFlyCall(BallGameModel model, float playTime)
        {
            BaseballTrajectory trajectory = model.Baseball.Trajectory;
            if (trajectory == null || playTime >= trajectory.FirstBounceTime)
            {
                return eInfieldFlyCall.No;
            }

            InfieldFlyRuleConstants constants = model.InfieldFlyRuleConstants;
            Vector2 landing = trajectory.GetPosition(trajectory.FirstBounceTime).ToVector2XZ();
            if (landing.magnitude > constants.InfieldRadius ||
                trajectory.SubTrajectory[0].GetMaxHeight() < constants.TriggerHeight)
            {
                return eInfieldFlyCall.No;
            }

            Fielder bestCatcher = model.BestCatcher;
            if (bestCatcher == null)
            {
                return eInfieldFlyCall.Maybe;
            }

            float distanceToCatch = (bestCatcher.GetXZPosition() - bestCatcher.GetBestCatchPosition().ToVector2XZ()).magnitude;
            return distanceToCatch <= constants.MaxCatcherDistance ? eInfieldFlyCall.Yes : eInfieldFlyCall.Maybe;
        }
    }
}
