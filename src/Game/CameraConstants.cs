using System;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Class that contains camera constants.
	/// </summary>
	[Serializable]
	public class CameraConstants : ScriptableObject
	{
		#region Variables
        /// <summary>
        /// How long it takes for the camera to go from Batting to Fielding.
        /// </summary>
		[SerializeField]
        private float _battingToFieldingDelay;

        /// <summary>
        /// How long it takes for the camera to go from Fielding to Batting.
        /// </summary>
        [SerializeField]
        private float _fieldingToBattingDelay;

        /// <summary>
        /// How much the view has to be scaled down for the fielding view.
        /// </summary>
        [SerializeField]
        private float _fieldingViewScale;

        /// <summary>
        /// How much the view has to be scaled down for the batting view.
        /// </summary>
        [SerializeField]
        private float _battingViewScale;

        /// <summary>
        /// The ratio of ball to player position for using in camera movement.
        /// </summary>
        [SerializeField]
        private float _ballPlayerRatio = 0.5f;
		#endregion
		#region Properties

        /// <summary>
        /// With 0.5 the camera targets the midpoint between ball and player.
        /// </summary>
        public float BallPlayerRatio { get { return _ballPlayerRatio; } }
        /// <summary>
        /// The delays and view scales have no code defaults and are zero unless set in the asset.
        /// </summary>
        public float BattingToFieldingDelay { get { return _battingToFieldingDelay; } }
		public float FieldingToBattingDelay { get { return _fieldingToBattingDelay; } }
		public float FieldingViewScale { get { return _fieldingViewScale; } }
		public float BattingViewScale { get { return _battingViewScale; } }
		#endregion
	}
}
