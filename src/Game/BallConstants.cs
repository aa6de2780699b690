using System;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Class that contains Ball constants.
    /// </summary>
    [Serializable]
    public class BallConstants : ScriptableObject
    {
        #region Variables

        /// <summary>
        /// Ball horizontal restitution value in case of a non collidable surface (hit a fielder).
        /// </summary>
        [SerializeField]
        private float _hRestitution = 0.3f;

        /// <summary>
        /// Ball vertical restitution value in case of a non collidable surface.
        /// </summary>
        [SerializeField]
        private float _vRestitution = 0.6f;

        /// <summary>
        /// Ball horizontal restitution value in case of a collidable surface (hit the fence).
        /// </summary>
        [SerializeField]
        private float _fenceRestitution = 0.3f;

        /// <summary>
        /// Maximum number of bounce the ball can do on the ground before stopping.
        /// </summary>
        [SerializeField]
        private int _rollingMaxBounceCount = 5;

        /// <summary>
        /// Maximum number of bounce the ball can do on the ground before stopping.
        /// </summary>
        [SerializeField]
        private int _bounceCount = 5;

        /// <summary>
        /// The deceleration power of the ball while rolling on the ground per second
        /// </summary>
        [SerializeField]
        private float _rollDeceleration = 5f;

        /// <summary>
        /// The min speed of the ball while it's moving.
        /// </summary>
        [SerializeField]
        private float _minRollSpeed = 2f;

        /// <summary>
        /// The max height factor for the ball.
        /// (Height * MaxHeightScaleFactor) is the height max it can be.
        /// </summary>
        [SerializeField]
        private float _maxHeightScaleFactor = 10f;

        /// <summary>
        /// 1 meter corresponds to the following scale on z axe.
        /// </summary>
        [SerializeField]
        private float _scalePerMeter = .075f;

        /// <summary>
        /// Initial size of the ball when waiting.
        /// </summary>
        [SerializeField]
        private float _heightStartScale = 3f;

        /// <summary>
        /// The speed that the ball is hit.
        /// </summary>
        [SerializeField]
        private float _hitSpeedFactor = 1f;

        /// <summary>
        /// The speed at which the ball is rotated.
        /// </summary>
        [SerializeField]
        private float _normalSpinFactor = 1000f;

        /// <summary>
        /// The negative spin that is applied to the ball during the bunt.
        /// </summary>
        [SerializeField]
        private float _slowSpinFactor = -500f;

        /// <summary>
        /// The circumference of the baseball in meters
        /// </summary>
        [SerializeField]
        private float _circumference = 0.0023f;

        #endregion

        #region Properties

        /// <summary>
        /// All ball properties are read-only; tuning happens only through the serialized fields in
        /// the asset.
        /// </summary>
        public float HRestitution { get { return _hRestitution; } }
        public float VRestitution { get { return _vRestitution; } }
        public float FenceRestitution { get { return _fenceRestitution; } }
        /// <summary>
        /// Both bounce limits default to 5 and are kept as separate tunables.
        /// </summary>
        public int RollingMaxBounceCount { get { return _rollingMaxBounceCount; } }
        public int BounceCount { get { return _bounceCount; } }
        public float RollDeceleration { get { return _rollDeceleration; } }
        public float MinRollSpeed { get { return _minRollSpeed; } }
        /// <summary>
        /// Example: with the default factor of 10, a height of 2 allows a maximum of 20.
        /// </summary>
        public float MaxHeightScaleFactor { get { return _maxHeightScaleFactor; } }
        /// <summary>
        /// Example: at 0.075 per meter, a ball 10 meters high adds a scale of 0.75.
        /// </summary>
        public float ScalePerMeter { get { return _scalePerMeter; } }
        public float HeightStartScale { get { return _heightStartScale; } }
        public float HitSpeedFactor { get { return _hitSpeedFactor; } }
        public float NormalSpinFactor { get { return _normalSpinFactor; } }
        /// <summary>
        /// Negative, so it spins the opposite way from the normal factor during a bunt.
        /// </summary>
        public float SlowSpinFactor { get { return _slowSpinFactor; } }
        public float Circumference { get { return _circumference; } }

        /// <summary>
        /// Max Height for the specified catch zone
        /// </summary>
        /// <param name="catchZoneType"></param>
        /// <returns></returns>
        public float GetMaxCatchHeight(eCatchZoneType catchZoneType)
        {
            // Delegates to the fielder constants on the model singleton, so it requires
            // BallGameModel to exist when called.
            return ManagerSingleton<BallGameModel>.Instance.FielderConstants.GetMaxCatchHeight (catchZoneType);
        }

        /// <summary>
        /// Min Height for the specified catch zone
        /// </summary>
        /// <param name="catchZoneType"></param>
        /// <returns></returns>
        public float GetMinCatchHeight(eCatchZoneType catchZoneType)
        {
            // Same delegation as the max height; both values come from one source.
            return ManagerSingleton<BallGameModel>.Instance.FielderConstants.GetMinCatchHeight (catchZoneType);
        }
        #endregion
    }
}
