/*
 * Tracks whether the player has gone idle while the owning context is entered, using an
 * IdleDetector built with the given delay. Entering refreshes the detector's cheat delay and then
 * clears it, each Run tick updates it after the base run, and leaving clears it again so idle
 * state does not carry over between visits.
 */
using System;
using GFContextLib;

namespace Game
{
    public class IdleDetectorComponent : GFContextComponent
    {
        IdleDetector mDetector;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="delay">the seconds to idle to trigger idle</param>
        /// <param name="onStarted">Action on going idle</param>
        /// <param name="onEnded">Action on idle ended</param>
        public IdleDetectorComponent(float delay, Action onStarted = null, Action onEnded = null)
            : base(new ActionTaskCount(0, 0, 1, 1, 0, 0), GFContextRunScope.eRunWhenEntered)
        {
            mDetector = new IdleDetector(delay);
            // A null callback does no harm here, since adding null to an event leaves its
            // subscribers unchanged.
            mDetector.OnIdleStarted += onStarted;
            mDetector.OnIdleEnded += onEnded;
        }

        #region GFContextComponent Members

        protected override GFAsyncLib.GFAsyncTask Enter(uint aActionTaskUid)
        {
            mDetector.UpdateCheatDelay(); 
            mDetector.Clear();

            return base.Enter(aActionTaskUid);
        }

        protected override void Run(float aDeltaTime)
        {
            base.Run(aDeltaTime);
            mDetector.Update();
        }

        protected override GFAsyncLib.GFAsyncTask Leave(uint aActionTaskUid)
        {
            mDetector.Clear();

            return base.Leave(aActionTaskUid);
        }

        #endregion
    }
}
