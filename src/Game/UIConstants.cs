/*
 * Groups HUD and options tuning values into one asset. Each group is a serializable class with its
 * own inspector fields and read-only getters. Nothing here validates or clamps the values; the
 * getters return them exactly as set in the inspector.
 */
using UnityEngine;

namespace Game
{
    /// <summary>
    /// The top-level asset. Callers reach the grouped values through HudConstants and
    /// OptionsConstants.
    /// </summary>
    public class UIConstants : ScriptableObject
    {
        #region Properties

        public HudConstants HudConstants
        {
            get { return _hudConstants; }
        }

        public OptionsConstants OptionsConstants
        {
            get { return _optionsConstants; }
        }

        #endregion

        #region serialized methods

        [SerializeField]
        private HudConstants            _hudConstants;
        
        [SerializeField]
        private OptionsConstants        _optionsConstants;
        #endregion
    }

    /// <summary>
    /// HUD offsets for placing objectives and moving the runner tracker.
    /// </summary>
    [System.Serializable]
    public class HudConstants
    {
        #region Properties

        public float XOffsetMultiplier
        {
            get { return _xOffsetMultiplier; }
        }

        public float YOffsetMultiplier
        {
            get { return _yOffsetMultiplier; }
        }

        public float RunnerTrackerCatchUpOffset
        {
            get { return _runnerTrackerCatchUpOffset; }
        }

        public float RunnerTrackerHoldBackOffset
        {
            get { return _runnerTrackerHoldBackOffset; }
        }

        #endregion

        #region serialized methods

        [SerializeField]
        private float                   _xOffsetMultiplier;                 // x position of objectives

        [SerializeField]
        private float                   _yOffsetMultiplier;                 // y position of objectives

        [SerializeField]
        private float                   _runnerTrackerCatchUpOffset;        // speed at which the seconday runners move 

		[SerializeField]
		private float                   _runnerTrackerHoldBackOffset;       // speed at which the runners start moving

        #endregion
    }

    /// <summary>
    /// Screen-size offset bounds and a multiplier.
    /// </summary>
    [System.Serializable]
    public class OptionsConstants
    {
        #region Properties

        /// <summary>
        /// Min and max are independent ints, and nothing here checks that min stays below max.
        /// </summary>
        public int MinScreenSizeOffset
        {
            get { return _minScreenSizeOffset; }
        }

        public int MaxScreenSizeOffset
        {
            get { return _maxScreenSizeOffset; }
        }

        public float SizeOffsetMultiplier
        {
            get { return _sizeOffsetMultiplier; }
        }

        #endregion

        #region serialized methods

        [SerializeField]
        private int                     _minScreenSizeOffset;
        
        [SerializeField]
        private int                     _maxScreenSizeOffset;

        [SerializeField]
        private float                   _sizeOffsetMultiplier;

        #endregion
    }
}
