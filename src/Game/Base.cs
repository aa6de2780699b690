using System;
using UnityEngine;
using GameFramework;

namespace Game
{
	/// <summary>
	/// Base.
	/// </summary>
    public class Base : ThrowLocation
    {		
		/// <summary>
		/// The type of the base.
		/// </summary>
        public eBallArrivalType BallArrivalType;

		/// <summary>
		/// The ball arrival time.
		/// </summary>
        public float BallArrivalTime;

		/// <summary>
		/// The minimum anticpated ball arrival time.
		/// </summary>
        public float MinAnticipatedBallArrivalTime;
		
		/// <summary>
		/// The defending fielder.
		/// </summary>
        public Fielder DefendingFielder { get; set; }

		/// <summary>
		/// The fielding position.
		/// </summary>
		Vector3 _throwFielderPosition;

		/// <summary>
		/// The runner position.
		/// </summary>
		Vector3 _runnerPosition;

        /// <summary>
        /// Applied once in Init, with mirrored signs for each base. Changing it later has no effect
        /// until Init runs again.
        /// </summary>
        public Vector3 offsetFielderPosition = Vector3.zero;

		/// <summary>
		/// Gets the type of the base.
		/// </summary>
		/// <value>The type of the base.</value>
		public eBaseType BaseType { 
            get 
            {
                // The base kind comes from the throw location's Type.
                return this.Type.GetBase();
            }
        }

		/// <summary>
		/// Gets the fielding position.
		/// </summary>
		/// <value>The fielding position.</value>
        public override Vector3 FieldingPosition 
        { 
            get 
            {
                return _throwFielderPosition;
            }
        }

		/// <summary>
		/// Gets the runner position.
		/// </summary>
		/// <value>The runner position.</value>
        public Vector3 RunnerPosition 
        { 
            get 
            {
                return _runnerPosition;
            }
        }

		/// <summary>
		/// The first covering fielder.
		/// </summary>
        [SerializeField] Fielder _firstCoveringFielder;

		/// <summary>
		/// The second covering fielder.
		/// </summary>
        [SerializeField] Fielder _secondCoveringFielder;
              

		/// <summary>
		/// Gets or sets the first covering fielder.
		/// </summary>
		/// <value>The first covering fielder.</value>
        public Fielder FirstCoveringFielder
        {
            get 
            {
                return this._firstCoveringFielder;
            }
            set 
            {
                this._firstCoveringFielder = value;
            }
        }

		/// <summary>
		/// Gets or sets the second covering fielder.
		/// </summary>
		/// <value>The second covering fielder.</value>
        public Fielder SecondCoveringFielder
        {
            get 
            {
                return this._secondCoveringFielder;
            }
            set 
            {
                this._secondCoveringFielder = value;
            }
        }
        
		/// <summary>
		/// Init the base.
		/// </summary>
		/// <param name="fielderPosition">Fielder position.</param>
		/// <param name="runnerPosition">Runner position.</param>
        public void Init(Vector3 fielderPosition, Vector3 runnerPosition)
        {
            // The transform takes the raw fielder position. Only the stored throw fielder position
            // receives the offset, so FieldingPosition can differ from transform.position.
            transform.position = fielderPosition;
            _throwFielderPosition = fielderPosition;
            InitOffsetThrowFielderPosition();
            _runnerPosition = runnerPosition;
        }

		/// <summary>
		/// Gets the fixed center position of this base.
		/// </summary>
		/// <returns>The center of base.</returns>
        public Vector3 GetCenterOfBase()
        {
            // Fixed field coordinates, with home plate at the origin. Any other type also returns
            // the origin.
            switch (BaseType)
            {
                case eBaseType.ke_FirstBase:
                    return new Vector3(27.47f, 0f, 0.3f);
                case eBaseType.ke_SecondBase:
                    return new Vector3(27.45f, 0f, 27.43f);
                case eBaseType.ke_ThirdBase:
                    return new Vector3(0.32f, 0f, 27.48f);
                case eBaseType.ke_HomePlate:
                default:
                    return Vector3.zero;
            }
        }

		/// <summary>
		/// Unregisters from the player factory when destroyed.
		/// </summary>
		protected override void OnDestroy()
		{
			// Skipped when the factory no longer exists, for example while the scene is being torn
			// down.
			if( PlayerFactory.IsValid() )
			{
				PlayerFactory.Instance.OnInstanceDestroyed( this );
			}
		}

		/// <summary>
		/// Init the offset fielder position for side bases.
		/// </summary>
        void InitOffsetThrowFielderPosition()
        {
            // First base subtracts the x offset and adds the z offset, while third base does the
            // reverse. Second base and home plate subtract both; for example, an offset of (1, 0,
            // 2) at second moves the position from (27.45, 0, 27.43) to (26.45, 0, 25.43).
            switch (BaseType)
            {
                case eBaseType.ke_FirstBase:  //1st = right
                    _throwFielderPosition.x -= offsetFielderPosition.x;
                    _throwFielderPosition.z += offsetFielderPosition.z;
                    break;
                case eBaseType.ke_ThirdBase:  //3rd = left
                    _throwFielderPosition.x += offsetFielderPosition.x;
                    _throwFielderPosition.z -= offsetFielderPosition.z;
                    break;
                case eBaseType.ke_SecondBase:
                case eBaseType.ke_HomePlate:
                    _throwFielderPosition.x -= offsetFielderPosition.x;
                    _throwFielderPosition.z -= offsetFielderPosition.z;
                    break;
            }
        }

		/// <summary>
		/// How the ball arrives at the base.
		/// </summary>
        public enum eBallArrivalType
        {
            Throw = 0,
            Run = 1,
        }
    }
}
