/*
 * A serializable result of a catch-point calculation: where the ball and the fielder meet, the
 * time of the catch, when to trigger the animation and switch hands, and the risk. The constructor
 * fills every value. After that, only FielderPosition can be changed from outside.
 */
using System;
using UnityEngine;

namespace Game
{
[Serializable]
	/// <summary>
	/// Holds catching data for the calculated catching position.
	/// </summary>
	public class CatchDetails
	{

		[SerializeField]
		private Vector3 _ballPosition;

		[SerializeField]
		private Vector2 _fielderPosition;

		[SerializeField]
		private float _risk;

		/// <summary>
		/// The three timing fields start at -1, but the constructor always overwrites them with the
		/// given values.
		/// </summary>
		[SerializeField]
		private float _time = -1f;

		[SerializeField]
		private float _animTriggerTime = -1f;

		[SerializeField]
		private float _switchHandTime = -1f;

		public CatchDetails (Vector2 fielderCatchPosition, Vector3 ballCatchPosition, float catchTime, float animTriggerTime, float switchHandTime, float catchRisk)
		{
			BallPosition = ballCatchPosition;
			FielderPosition = fielderCatchPosition;
			Time = catchTime;
			AnimTriggerTime = animTriggerTime;
			SwitchHandTime = switchHandTime;
			Risk = catchRisk;
		}

		public Vector3 BallPosition {
			get {
				return _ballPosition;
			}

			private set {
				_ballPosition = value;
			}
		}

		public Vector2 FielderPosition {
			get {
				return _fielderPosition;
			}
			// This is the only public setter, so the fielder's target spot can be moved after the
			// calculation while the ball point and the timings stay fixed.
			set {
				_fielderPosition = value;
			}
		}

		public float Time {
			get {
				return _time;
			}

			private set {
				_time = value;
			}
		}

		public float AnimTriggerTime {
			get {
				return _animTriggerTime;
			}

			private set {
				_animTriggerTime = value;
			}
		}

		public float SwitchHandTime {
			get {
				return _switchHandTime;
			}

			private set {
				_switchHandTime = value;
			}
		}

		public float Risk {
			get {
				return _risk;
			}

			private set {
				_risk = value;
			}
		}
	}
}
