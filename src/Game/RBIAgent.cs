/*
 * Base for moving players: it holds a MovementManager, exposes its direction, speed and maximum
 * speed as properties, and binds the manager to this player in Awake. For network sync it writes
 * the move direction and both speeds, compressed, after the base player data, and reads them back
 * in the same order. The steering hooks return zero here for subclasses to override.
 */
using System.IO;
using UnityEngine;

namespace Game
{
    public abstract class RBIAgent : Player
    {
        /// <summary>
        /// Range limits passed to the compression helpers for direction and speeds. Writer and
        /// reader must use the same values for the numbers to decode correctly.
        /// </summary>
        protected const short _kMaxMovedirection = 256;
        protected const short _kMaxMoveSpeed = 256;

        public bool _debugMoveSpeed;
        protected MovementManager _movementManager = new MovementManager();

        [SerializeField]
        private float _steeringFactor = 1f;

        public bool IsFielder { get { return this.GetType() == typeof(Fielder); } }

        public MovementManager MovementManager { get { return this._movementManager; } }

        public Vector3 MoveDirection
        {
            get { return this._movementManager.MoveDirection; }
            set { this._movementManager.MoveDirection = value; }
        }

        public virtual float MovingSpeed
        {
            get { return this._movementManager.MoveSpeed; }
            set { this._movementManager.MoveSpeed = value; }
        }

        public float MaxMovingSpeed
        {
            get { return this._movementManager.MaxMoveSpeed; }
            private set { this._movementManager.MaxMoveSpeed = value; }
        }

        public bool IsMoving
        {
            get { return this._movementManager.IsMoving; }
        }

        public float SteeringFactor { get { return this._steeringFactor; } }

        public virtual Vector2 SteeringForce()
        {
            return Vector2.zero;
        }

        public virtual float PourcentSteeringForce() { return 0f; }

		protected override float GetMoveSpeed()
		{
			// Fielders report the manager's actual speed; every other agent reports its requested
			// speed.
			if(this.IsFielder)
			{
				return this._movementManager.ActualMoveSpeed;
			}

			return _movementManager.MoveSpeed;
		}

        public virtual void SetMaxMovingSpeed(float value)
        {
            this.MaxMovingSpeed = value;
        }

        public override bool IsReadyToEndPlay
        {
            get { return true; }
        }

        #region UnityCallbacks

        protected override void Awake()
        {
            base.Awake();
            this._movementManager.SetPlayer(this);
        }

        #endregion

        #region NetworkSerialization

        public override void SerializeNetworkView(BinaryWriter writer)
        {
            base.SerializeNetworkView(writer);

            SerializeUtilities.SerializeCompressedVector3(writer, this.MoveDirection, RBIAgent._kMaxMovedirection);
            // Each speed goes out as a 16-bit short, so DeserializeNetworkView must read the
            // fields in this order: direction, speed, then maximum speed.
            writer.Write(FloatCompression.FloatToShort(this.MovingSpeed, RBIAgent._kMaxMoveSpeed));
            writer.Write(FloatCompression.FloatToShort(this.MaxMovingSpeed, RBIAgent._kMaxMoveSpeed));
        }

        public override void DeserializeNetworkView(BinaryReader reader, int number)
        {
            base.DeserializeNetworkView(reader, number);

            Vector3 moveDirection = SerializeUtilities.DeserializeCompressedVector3(reader, RBIAgent._kMaxMovedirection);
            this.MoveDirection = moveDirection;
            short moveSpeed = reader.ReadInt16();
            this.MovingSpeed = FloatCompression.ShortToFloat(moveSpeed, RBIAgent._kMaxMoveSpeed);
            short maxMoveSpeed = reader.ReadInt16();
            // Sets the maximum directly through the private setter, bypassing the virtual
            // SetMaxMovingSpeed, so overrides do not run on received data.
            this.MaxMovingSpeed = FloatCompression.ShortToFloat(maxMoveSpeed, RBIAgent._kMaxMoveSpeed);
        }
        #endregion

        protected override void SetAttachedItems(bool isSubstitution = false) {}
    }
}
