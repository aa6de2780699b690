/*
 * A component holding sets of head-tracking look-at weights per situation, plus distance and angle
 * limits for head tracking. SetLookAtParams swaps which set is current and falls back to the
 * default set for any value other than the two fielder cases.
 */
using System;
using UnityEngine;

namespace Game
{
	public class PlayerCommon : MonoBehaviour
	{
		[SerializeField]
		public LookAtParameters Default;
		[SerializeField]
		public LookAtParameters FielderIdle;
		[SerializeField]
		public LookAtParameters FielderRunning;
		[SerializeField]
		[Tooltip("The square of the minimum distance between a fielder/runner and his head track target. If the distance is smaller than this, head tracking will not be used.")]
		private float _minHeadTrackDistSqr;
		[SerializeField]
		[Tooltip("The maxiumum angle between ball holder and target in which head tracking will be used.")]
		private float _maxHeadTrackAngle = 95f;
		[HideInInspector]
		public LookAtParameters CurrentParams;

		public float MinHeadTrackDistSqr
		{
			get
			{
				return this._minHeadTrackDistSqr;
			}
		}

		public float MaxHeadTrackAngle
		{
			get
			{
				return this._maxHeadTrackAngle;
			}
		}

		private PlayerCommon()
		{
			this.CurrentParams = this.Default;
		}

		/// <summary>
		/// Selection is by reference: CurrentParams points at the same LookAtParameters object as
		/// the chosen field, so inspector edits to that field show through.
		/// </summary>
		public void SetLookAtParams(eLookAtParameters lookAtParams)
		{
			switch (lookAtParams)
			{
			case eLookAtParameters.FielderIdle:
				this.CurrentParams = this.FielderIdle;
				break;
			case eLookAtParameters.FielderRunning:
				this.CurrentParams = this.FielderRunning;
				break;
			default:
				this.CurrentParams = this.Default;
				break;
			}
		}

		/// <summary>
		/// Serializable so Unity shows each weight set inline in the inspector. Code can only read
		/// the values through the getters; the defaults are global 1, body 0.2, head 0.8 and
		/// restraint 0.5.
		/// </summary>
		[Serializable]
		public class LookAtParameters
		{
			[SerializeField]
			private float _lookAtGlobalWeight = 1f;
			[SerializeField]
			private float _lookAtBodyWeight = 0.2f;
			[SerializeField]
			private float _lookAtHeadWeight = 0.8f;
			[SerializeField]
			private float _lookAtRestraint = 0.5f;

			public float LookAtGlobalWeight
			{
				get
				{
					return this._lookAtGlobalWeight;
				}
			}

			public float LookAtBodyWeight
			{
				get
				{
					return this._lookAtBodyWeight;
				}
			}

			public float LookAtHeadWeight
			{
				get
				{
					return this._lookAtHeadWeight;
				}
			}

			public float LookAtRestraint
			{
				get
				{
					return this._lookAtRestraint;
				}
			}
		}

		public enum eLookAtParameters
		{
			Default,
			FielderIdle,
			FielderRunning,
		}
	}
}
