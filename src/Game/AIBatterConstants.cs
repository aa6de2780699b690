/*
 * Holds tuning values for the AI batter as a Unity asset. Each private field is serialized so it
 * can be set in the inspector, and each public property returns the stored value unchanged, with
 * no unit conversion or validation. Field initializers only supply starting values for a newly
 * created asset; values saved in an existing asset take precedence.
 */
using UnityEngine;

namespace Game
{
	[System.Serializable]
	public class AIBatterConstants : ScriptableObject 
	{
		/// <summary>
		/// Has no initializer, so it is false until the asset sets it.
		/// </summary>
		[SerializeField] private bool _disableOffsets;

		/// <summary>
		/// Neither deviation has a default, so both are 0 unless the asset sets them.
		/// </summary>
		[SerializeField] private float _contactSkillStandardDeviation;
		[SerializeField] private float _timingStandardDeviation;

		/// <summary>
		/// Also has no default and starts at 0.
		/// </summary>
		[SerializeField] private float _buntAnimationTimeDelay;

		[SerializeField] private float _verticalMovementTimeDelay = 0.2f;
		/// <summary>
		/// The percent fields are returned as entered, so a default of 20.0 reaches callers as
		/// 20.0, not as a fraction such as 0.2.
		/// </summary>
		[SerializeField] private float _verticalMovementNoVertMinPercent = 20.0f;
		[SerializeField] private float _verticalMovementNoVertBaseMaxPercent = 60.0f;
		[SerializeField] private float _verticalMovementDownwardDefaultMinPercent = 20.0f;
		[SerializeField] private float _verticalMovementDownwardMaxPercent = 60.0f;
		[SerializeField] private float _verticalMovementAverageAngle = 13.0f;

		/// <summary>
		/// Returned raw, like every value here; any scaling happens in the code that reads it.
		/// </summary>
		[SerializeField] private float _zProbabilityFactor = 2.0f;
		[SerializeField] private float _zSwingDistance = 6.0f;
		[SerializeField] private float _oSwingDistance = 15.0f;

		[SerializeField] private float _outOfRangeSwingDistance = 36.0f;
		[SerializeField] private float _recenteringCircleRadius = 0.4f;

		/// <summary>
		/// The substitution settings are only stored here; the reading code decides how factor,
		/// stamina limit and chance combine.
		/// </summary>
		[SerializeField] private float _batterSubstitutionFactor = 1.5f;
		[SerializeField] private float _batterSubstitutionStaminaLimit = 20.0f;
		[SerializeField] private float _batterSubstitutionAlumniChance = 0.5f;

		public bool DisableOffsets
		{
			get
			{
				return _disableOffsets;
			}
		}

		public float ContactSkillStandardDeviation
		{
			get
			{
				return _contactSkillStandardDeviation;
			}
		}

		public float TimingStandardDeviation
		{
			get
			{
				return _timingStandardDeviation;
			}
		}

		public float BuntAnimationTimeDelay
		{
			get
			{
				return _buntAnimationTimeDelay;
			}
		}

		public float VerticalMovementTimeDelay
		{
			get
			{
				return _verticalMovementTimeDelay;
			}
		}

		public float VerticalMovementNoVertMinPercent
		{
			get
			{
				return _verticalMovementNoVertMinPercent;
			}
		}

		public float VerticalMovementNoVertBaseMaxPercent
		{
			get
			{
				return _verticalMovementNoVertBaseMaxPercent;
			}
		}

		public float VerticalMovementDownwardDefaultMinPercent
		{
			get
			{
				return _verticalMovementDownwardDefaultMinPercent;
			}
		}

		public float VerticalMovementDownwardMaxPercent
		{
			get
			{
				return _verticalMovementDownwardMaxPercent;
			}
		}

		public float VerticalMovementAverageAngle
		{
			get
			{
				return _verticalMovementAverageAngle;
			}
		}

		public float ZProbabilityFactor
		{
			get 
			{
				return _zProbabilityFactor;
			}
		}

		public float ZSwingDistance 
		{
			get 
			{
				return _zSwingDistance;
			}
		}

		public float OSwingDistance
		{
			get 
			{
				return _oSwingDistance;
			}
		}

		public float OutOfRangeSwingDistance
		{
			get
			{
				return _outOfRangeSwingDistance;
			}
		}

		public float RecenteringCircleRadius
		{
			get
			{
				return _recenteringCircleRadius;
			}
		}

		public float BatterSubstitutionFactor
		{
			get
			{
				return _batterSubstitutionFactor;
			}
		}

		public float BatterSubstitutionStaminaLimit
		{
			get
			{
				return _batterSubstitutionStaminaLimit;
			}
		}

		public float BatterSubstitutionAlumniChance
		{
			get
			{
				return _batterSubstitutionAlumniChance;
			}
		}
	}
}
