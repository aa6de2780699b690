using System;
using UnityEngine;

namespace Game
{

	/// <summary>
	/// Class containing the Bat constants.
	/// </summary>
	[Serializable]
	public class BatConstants : ScriptableObject
	{
        public enum SwingType
        {
            Swing,
            Bunt,

            /// <summary>
            /// Count is the number of swing types, not a usable swing.
            /// </summary>
            Count
        }

		#region Variables

        /// <summary>
        /// If true, ball hit will pause the game.
        /// </summary>
		[SerializeField]
        private bool _pauseOnBallHit = false;
        /// <summary>
        /// If true, a swing input will pause the game.
        /// </summary>
        [SerializeField]
        private bool _pauseOnSwing = false;

        /// <summary>
        /// The length (extension) of the bat
        /// </summary>
        [SerializeField]
        private float _batLength = .75f;

        [SerializeField]
        private float _armRadiusSwing = .75f;

		[SerializeField]
		private float _batHandleLength = .1f;
        
        [SerializeField]
        private float _armRadiusBunt = .33f;

        [SerializeField]
        private float _startAngleSwing = 157.5f;

        [SerializeField]
        private float _endAngleSwing = 315f;

        [SerializeField]
        private float _startAngleBunt = -135f;

        /// <summary>
        /// Bunts have no end angle; this delta is exposed separately instead.
        /// </summary>
        [SerializeField]
        private float _buntAngleDelta = 15f;
        /// <summary>
        /// Input magnitude to determine when input sets the vertical angle.
        /// </summary>
        [SerializeField]
        private float _validAnalogInputThreshold = .3f;
        /// <summary>
        /// Average angle for input resulting in no height change.
        /// </summary>
        [SerializeField]
        private float _verticalAngleFromInputAverage = 5f;
        /// <summary>
        /// Angle deviation angles when input is detected.
        /// </summary>
        [SerializeField]
        private float _verticalAngleFromInputStandardDeviation = 15f;
        /// <summary>
        /// Angle threshold for small angle changes for input.
        /// </summary>
        [SerializeField]
        private float _verticalAngleFromInputModificatorThreshold = 30f;

        /// <summary>
        /// Angle for the bat when the ball is hit horizontally.
        /// </summary>
        [SerializeField]
        private float _horizontalHitAngle = -135f;
        /// <summary>
        /// How long (in real seconds) it takes for the bat to swing.
        /// </summary>
        [SerializeField]
        private float _realBatDuration = 2f;
        #endregion

        #region Properties

        public float BatLength { get { return _batLength; } }
		public float BatHandleLength { get { return _batHandleLength; } }
        /// <summary>
        /// The swing arc is the difference of the two angles; with the defaults it is 315 minus
        /// 157.5, which gives 157.5 degrees.
        /// </summary>
        public float MaxDeltaAngleSwing { get { return _endAngleSwing - _startAngleSwing; } }
        public float BuntAngleDelta { get { return _buntAngleDelta; } }
        public float ValidAnalogInputThreshold { get { return _validAnalogInputThreshold; } }
        public float VerticalAngleFromInputAverage { get { return _verticalAngleFromInputAverage; } }
        public float VerticalAngleFromInputStandardDeviation { get { return _verticalAngleFromInputStandardDeviation; } }
        public float VerticalAngleFromInputModificatorThreshold { get { return _verticalAngleFromInputModificatorThreshold; } }
        public float HorizontalHitAngle { get { return _horizontalHitAngle; } }

        /// <summary>
        /// Any type other than Swing, including Count, gets the bunt radius.
        /// </summary>
        public float GetArmRadius(SwingType type)
        {
            if(type == SwingType.Swing)
            {
                return _armRadiusSwing;
            }
            return _armRadiusBunt;
        }

        /// <summary>
        /// As with the radius, anything other than Swing falls back to the bunt start angle.
        /// </summary>
        public float GetStartAngle(SwingType type)
        {
            if(type == SwingType.Swing)
            {
                return _startAngleSwing;
            }
            return _startAngleBunt;
        }

        public float RealBatDuration { get { return _realBatDuration; } }
        public bool PauseOnBallHit { get { return _pauseOnBallHit; } }
        public bool PauseOnSwing { get { return _pauseOnSwing; } }
        #endregion
    }
}
