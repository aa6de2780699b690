/*
 * Holds shared animation constants: a sharp-turn threshold of 140 and Mecanim parameter and
 * state-tag hashes, computed once when the class is first used, so callers pass integers instead
 * of strings.
 */
using GameFramework;
using UnityEngine;

#region

#endregion

namespace Game
{
    public class CommonAnimHelper
    {
        public static readonly float SharpTurnThreshold = 140.0f;
        public static readonly int LeanHash = Mecanim.StringToHash("lean");
        public static readonly int RandomHash = Mecanim.StringToHash("random");

        public static readonly int RunSpeedHash = Mecanim.StringToHash("runningSpeed");
        public static readonly int iRunningSpeedHash = Mecanim.StringToHash("iRunningSpeed");
        public static readonly int RunningStateTagHash = Mecanim.StringToHash("Running");
    }
}
