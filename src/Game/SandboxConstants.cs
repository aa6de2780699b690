/*
 * Holds bunt tuning data as plain serializable classes. BuntHitProperty pairs an optimal value
 * with contact-quality factors. BuntConstants bundles five such properties, for bat speed,
 * vertical angle and the three horizontal aims, with four ratios marking where bat regions begin.
 */
using System;
using UnityEngine;

namespace Game
{
	[Serializable]
	public class BuntHitProperty
	{
		[SerializeField]
		private float _optimalValue = 1f;
		/// <summary>
		/// Defaults to three slots. The getter returns this array itself, so writes through
		/// ContactQualityFactors change the stored values.
		/// </summary>
		[SerializeField]
		private float[] _contactQualityFactors = new float[3];

		public float OptimalValue
		{
			get
			{
				return this._optimalValue;
			}
		}

		public float[] ContactQualityFactors
		{
			get
			{
				return this._contactQualityFactors;
			}
		}
	}

	[Serializable]
	public class BuntConstants
	{
		/// <summary>
		/// Each property is created by its initializer, so a BuntConstants built in code never
		/// holds a null property.
		/// </summary>
		[SerializeField]
		private BuntHitProperty _speedOfTheBat = new BuntHitProperty();
		[SerializeField]
		private BuntHitProperty _verticalAngle = new BuntHitProperty();
		[SerializeField]
		private BuntHitProperty _horizontalAngleAimedLeft = new BuntHitProperty();
		[SerializeField]
		private BuntHitProperty _horizontalAngleAimedMiddle = new BuntHitProperty();
		[SerializeField]
		private BuntHitProperty _horizontalAngleAimedRight = new BuntHitProperty();
		/// <summary>
		/// Region begin ratios; the defaults rise 0.3, 0.4, 0.7, 0.95 from inner edge through
		/// barrel and outer edge to tip.
		/// </summary>
		[SerializeField]
		private float _barrelInnerEdgeBeginRatio = 0.3f;
		[SerializeField]
		private float _barrelBeginRatio = 0.4f;
		[SerializeField]
		private float _barrelOuterEdgeBeginRatio = 0.7f;
		[SerializeField]
		private float _tipBeginRatio = 0.95f;

		public BuntHitProperty SpeedOfTheBat
		{
			get
			{
				return this._speedOfTheBat;
			}
		}

		public BuntHitProperty VerticalAngle
		{
			get
			{
				return this._verticalAngle;
			}
		}

		public BuntHitProperty HorizontalAngleAimedLeft
		{
			get
			{
				return this._horizontalAngleAimedLeft;
			}
		}

		public BuntHitProperty HorizontalAngleAimedMiddle
		{
			get
			{
				return this._horizontalAngleAimedMiddle;
			}
		}

		public BuntHitProperty HorizontalAngleAimedRight
		{
			get
			{
				return this._horizontalAngleAimedRight;
			}
		}

		public float BarrelInnerEdgeBeginRatio
		{
			get
			{
				return this._barrelInnerEdgeBeginRatio;
			}
		}

		public float BarrelBeginRatio
		{
			get
			{
				return this._barrelBeginRatio;
			}
		}

		public float BarrelOuterEdgeBeginRatio
		{
			get
			{
				return this._barrelOuterEdgeBeginRatio;
			}
		}

		public float TipBeginRatio
		{
			get
			{
				return this._tipBeginRatio;
			}
		}
	}
}
