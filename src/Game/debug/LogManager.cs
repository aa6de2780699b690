/*
 * Debug-menu panel that shows and toggles seven log channels and can pause or resume the
 * simulation. Init reads each channel's state into a text field that the debug menu inspects. Each
 * Toggle method flips one channel through Log.SetChannelActive and rewrites the matching field
 * from the new value, so the text follows changes made here. Pause/Resume sends the simulation
 * manager the opposite of its current IsPaused.
 */
using System;
using GameFramework.debug;
using GameFramework.debug.control;
using UnityEngine;
using Game;

namespace Game.debug
{
    class LogManager : ManagerSingleton<LogManager>
    {
        /// <summary>
        /// Placeholder text shown until Init runs. Each field's channel index must match the index
        /// used by its toggle method below.
        /// </summary>
        [DebugMenuInspect]
        private String mWarningChannelState = "EMPTY";
        [DebugMenuInspect]
        private String mErrorChannelState = "EMPTY";
        [DebugMenuInspect]
        private String mInfoChannelState = "EMPTY";
        [DebugMenuInspect]
        private String mUnitTestChannelState = "EMPTY";
        [DebugMenuInspect]
        private String mNetworkChannelState = "EMPTY";
        [DebugMenuInspect]
        private String mAiChannelState = "EMPTY";
        [DebugMenuInspect]
        private String mRmChannelState = "EMPTY";

        /// <summary>
        /// For example, if channel 0 reports true, the first field reads "Warning Channel Status =
        /// True", because concatenating a bool gives True or False.
        /// </summary>
        protected override void Init()
        { 
            bool isChannelActive = Log.IsChannelActive(0);
            mWarningChannelState = "Warning Channel Status = " + isChannelActive;
            
            isChannelActive = Log.IsChannelActive(1);
            mErrorChannelState = "Error Channel Status = " + isChannelActive;
            
            isChannelActive = Log.IsChannelActive(2);
            mInfoChannelState = "Info Channel Status = " + isChannelActive;
            
            isChannelActive = Log.IsChannelActive(7);
            mUnitTestChannelState = "Unit Test Channel Status = " + isChannelActive;
            
            isChannelActive = Log.IsChannelActive(8);
            mNetworkChannelState = "Network Channel Status = " + isChannelActive;

            isChannelActive = Log.IsChannelActive(13);
            mAiChannelState = "AI Channel Status = " + isChannelActive;

            isChannelActive = Log.IsChannelActive(15);
            mRmChannelState = "RM Channel Status = " + isChannelActive;
        }

        [DebugMenuInvoke("Toggle Warning Channel")]
        public void ToggleWarningChannel()
        {
            // Reads the live state rather than a cached flag, so the toggle still inverts
            // correctly if the channel was changed somewhere else.
            bool isChannelActive = Log.IsChannelActive(0);
            bool newStatus = !isChannelActive;
            Log.SetChannelActive(0, newStatus);

            // The label is built from newStatus instead of being re-read from Log, so it shows the
            // state that was requested.
            mWarningChannelState = "Warning Channel Status = " + newStatus;
        }
        
        [DebugMenuInvoke("Toggle Error Channel")]
        public void ToggleErrorChannel()
        {
            // Same read, invert, write and relabel pattern as the warning toggle, using index 1 as
            // in Init.
            bool isChannelActive = Log.IsChannelActive(1);
            bool newStatus = !isChannelActive;
            Log.SetChannelActive(1, newStatus);

            mErrorChannelState = "Error Channel Status = " + newStatus;
        }
        
        [DebugMenuInvoke("Toggle Info Channel")]
        public void ToggleInfoChannel()
        {
            bool isChannelActive = Log.IsChannelActive(2);
            bool newStatus = !isChannelActive;
            Log.SetChannelActive(2, newStatus);

            mInfoChannelState = "Info Channel Status = " + newStatus;
        }

        [DebugMenuInvoke("Toggle UnitTest Channel")]
        public void ToggleUnitTestChannel()
        {
            // Uses index 7, the index Init reads for the unit test field.
            bool isChannelActive = Log.IsChannelActive(7);
            bool newStatus = !isChannelActive;
            Log.SetChannelActive(7, newStatus);

            mUnitTestChannelState = "UnitTest Channel Status = " + newStatus;
        }

        [DebugMenuInvoke("Toggle Network Channel")]
        public void ToggleNetworkChannel()
        {
            bool isChannelActive = Log.IsChannelActive(8);
            bool newStatus = !isChannelActive;
            Log.SetChannelActive(8, newStatus);

            mNetworkChannelState = "NetworkChannel Status = " + newStatus;
        }

        [DebugMenuInvoke("Toggle AI Channel")]
        public void ToggleAiChannel()
        {
            // Uses index 13, the index Init reads for the AI field.
            bool isChannelActive = Log.IsChannelActive(13);
            bool newStatus = !isChannelActive;
            Log.SetChannelActive(13, newStatus);

            mAiChannelState = "AI Channel Status = " + newStatus;
        }

        [DebugMenuInvoke("Toggle RM Channel")]
        public void ToggleRmChannel()
        {
            // Uses index 15, the index Init reads for the RM field.
            bool isChannelActive = Log.IsChannelActive(15);
            bool newStatus = !isChannelActive;
            Log.SetChannelActive(15, newStatus);

            mRmChannelState = "RM Channel Status = " + newStatus;
        }

        [DebugMenuInvoke("Pause/Resume")]
        private void PauseGameForLogging()
        {
            // Passing the negation of IsPaused makes each call switch between paused and running.
            ManagerSingleton<SimulationManager>.Instance.SetPauseMenu(!ManagerSingleton<SimulationManager>.Instance.IsPaused);
        }
    }
}
