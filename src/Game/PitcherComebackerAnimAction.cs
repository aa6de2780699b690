/*
 * Plays the pitcher's catch animation on a comebacker and decides whether it ends as a miss, a
 * deflection or a catch. The first OnUpdate reads CatchData from the fielder's tree, picks an
 * animation that fits the catch height and side, plays it and rolls the outcome. The catch
 * animation event then reports a catch or a failure to BallGameModel. On a catch, the task ends at
 * the switch-hands event. On a miss or deflection, it ends at the catch event and unhooks
 * switch-hands. OnEnd allows throw transitions again and clears root motion.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace Game
{
	[TaskCategory("Pitcher/Animations")]
	[TaskDescription("Comebacker catch animations")]

	public class PitcherComebackerAnimAction : AbstractFielderAction
	{
		private TaskStatus			_status;
		private CatchData			_catchData;
		private eComebackerOutcome	_catchOutcome;
		private bool				_forceMissCatch;

		public override void OnStart()
		{
			base.OnAwake();
			_fielder.AnimationEventDispatcher.OnCatchBallAnimEvent += new System.Action<AnimationEvent>(OnAnimCatchBall);
			_fielder.AnimationEventDispatcher.OnThrowSwitchHandsAnimEvent += new System.Action<AnimationEvent>(OnThrowSwitchHands);
			
			_status = TaskStatus.Inactive;
		}

		public override TaskStatus OnUpdate()
		{
			base.OnUpdate();

			if (_status == TaskStatus.Inactive)
			{
				StartCatchAnimation();
				DetermineCatchOutcome();
			}
			else if (_status == TaskStatus.Running && _fielder.IsAnimPlaying(DefAnimHelper.CatchRootMotionHash))
			{
				_fielder.Mecanim.applyRootMotion = true;
			}

			return _status;
		}

		/// <summary>
		/// Handlers are removed however the task ends, interrupted too, since OnStart adds them
		/// again when it starts anew.
		/// </summary>
		public override void OnEnd()
		{	
			_fielder.FielderBT.SetIsThrowTransitionReady(true);
			_status = TaskStatus.Inactive;
			_fielder.AnimationEventDispatcher.OnCatchBallAnimEvent -= new System.Action<AnimationEvent>(OnAnimCatchBall);
			_fielder.AnimationEventDispatcher.OnThrowSwitchHandsAnimEvent -= new System.Action<AnimationEvent>(OnThrowSwitchHands);
			_fielder.Mecanim.applyRootMotion = false;
		}
		
		/// <summary>
		/// Removes the handlers only when a fielder is set.
		/// </summary>
		public void Reset()
		{
			if (_fielder != null)
			{
				_fielder.AnimationEventDispatcher.OnCatchBallAnimEvent -= new System.Action<AnimationEvent>(OnAnimCatchBall);
				_fielder.AnimationEventDispatcher.OnThrowSwitchHandsAnimEvent -= new System.Action<AnimationEvent>(OnThrowSwitchHands);
			}
		}

		private void OnAnimCatchBall(AnimationEvent animationEvent)
		{
			// The catch data is used up once the catch event fires.
			_fielder.FielderBT.SetCatchData(null);

			if (_catchOutcome == eComebackerOutcome.Catch)
			{
				BallGameModel.Instance.DispatchBallCaught(_fielder, false);
			}
			else if (_catchOutcome == eComebackerOutcome.Miss)
			{
				// The ball was not caught, so a later switch-hands event must not move it or end
				// the task a second time.
				_fielder.AnimationEventDispatcher.OnThrowSwitchHandsAnimEvent -= new System.Action<AnimationEvent>(OnThrowSwitchHands);
				BallGameModel.Instance.DispatchCatchFailed(_fielder, false, false, true, 1); // NOTE: playStartsEarly must be false because we don't know the miss/deflection outcomes before throwSwitchHand anim event
                _status = TaskStatus.Success;
			}
			else if (_catchOutcome == eComebackerOutcome.Deflection)
			{
				_fielder.AnimationEventDispatcher.OnThrowSwitchHandsAnimEvent -= new System.Action<AnimationEvent>(OnThrowSwitchHands);
				BallGameModel.Instance.DispatchCatchFailed(_fielder, true, false, true, 0);
				_status = TaskStatus.Success;
			}
		}

		private void OnThrowSwitchHands(AnimationEvent animationEvent)
		{
			_status = TaskStatus.Success;
			_fielder.FielderBT.SetIsThrowTransitionReady(true);

			if (!BallGameModel.Instance.Baseball.IsAttachedToThrowJoint())
			{
				BallGameModel.Instance.Baseball.SwitchHands();
			}
		}

		/// <summary>
		/// Walks a running sum of the chances in enum order. Example with the defaults 0.8, 0.15
		/// and 0.05: a roll of 0.7 gives Miss, 0.9 gives Deflection (above 0.8, at most 0.95), and
		/// 0.97 gives Catch. If the chances add up to less than the roll, no case matches and the
		/// previous outcome stays.
		/// </summary>
		private void DetermineCatchOutcome()
		{
			// A forced miss comes from an animation id that starts with "miss".
			if (_forceMissCatch)
			{
				_catchOutcome = eComebackerOutcome.Miss;
				return;
			}

			// This needs _catchData, so it must run after StartCatchAnimation.
			ComebackerOutcomeChances chances = _fielder.FielderConstants.GetComebackerOutcomeChances(_catchData.Height);
			float rand = UnityEngine.Random.value;
			float[] chancesList = chances.ToArray();
			float comparison = 0f;

			for (int i = 0; i < chancesList.Length; i++)
			{
				comparison += chancesList[i];
				if (rand <= comparison)
				{
					_catchOutcome = (eComebackerOutcome)i;
					break;
				}
			}
		}

		private void StartCatchAnimation()
		{
			_catchData = _fielder.FielderBT.GetCatchData();

			// A non-zero running speed stops the fielder's movement before the catch plays.
			if ((int)_catchData.RunningSpeed > 0)
			{
				_fielder.MovingSpeed = 0.0f;
			}
			
			// The animation data is looked up by the string form of the animator controller.
			string controllerName = _fielder.Mecanim.Animator.runtimeAnimatorController.ToString();
			AnimationData basicData = AIManager.Instance.GetDataForController(controllerName);

			// If the catch id has no entry, the task succeeds at once and no animation is played.
			AnimationData.Data animData = basicData.DataList.Find ( x => (x.Id == _catchData.Id) );
			if (animData == null)
			{
				Debug.LogError("Comebackers - No animation found for provided catch");
				_status = TaskStatus.Success;
				return;
			}

			AnimationData.Data initialData = animData;
			_forceMissCatch = animData.Id.ToLower().StartsWith("miss");

			int height = animData.conditionsList.Find(x=>x.Parameter=="catchHeight").Threshold;
			int side = animData.conditionsList.Find(x=>x.Parameter=="catchSide").Threshold;

			// The catch side value sits one above the threshold it is compared with. If the height
			// or side does not match, a standing comebacker catch is searched for, and the first
			// animation is kept if none is found.
			if (height != (int)_catchData.Height || side != ((int)_catchData.Side - 1))
			{
				var conditions = AnimationData.GetTransitionConditionsValues(eCatchRunSpeed.Stand, _catchData.Height, _catchData.Side, eCatchType.Comebacker, false);
				animData = AnimationData.GetAnimationData(basicData.ControllerType, basicData.DataList, conditions, AnimationData.eAnimationGroups.Catch);
			}

			if (animData == null)
			{
				animData = initialData;
			}

			// The animation's comebacker threshold is passed on to the animator.
			int comebacker = animData.conditionsList.Find(x=>x.Parameter=="iComebacker").Threshold;

			_fielder.Mecanim.applyRootMotion = true;
			_fielder.FaceDirection(BallGameModel.Instance.Baseball.Trajectory.GetStartPosition() - _fielder.GetPosition());
			_fielder.SetCatch(_catchData.Height, _catchData.Side, _catchData.Type);
			_fielder.Mecanim.SetInt(DefAnimHelper.ComebackerHash, comebacker);
			_fielder.PlayAnim(DefAnimHelper.AnimType.Catch);

			// Throw transitions stay blocked until switch-hands or OnEnd allows them again.
			_fielder.FielderBT.SetIsThrowTransitionReady(false);

			_status = TaskStatus.Running;
		}

		/// <summary>
		/// Outcome chances for one catch height; ToArray must keep the order of the
		/// eComebackerOutcome values.
		/// </summary>
		[System.Serializable]
		public class ComebackerOutcomeChances
		{
			public eCatchHeight CatchHeight;
			public float MissChance = 0.8f;
			public float DeflectionChance = 0.15f;
			public float CatchChance = 0.05f;

			/// <summary>
			/// The default chances add up to 1.0.
			/// </summary>
			public float ChangeTotal()
			{
				return MissChance + DeflectionChance + CatchChance;
			}

			public float[] ToArray()
			{
				return new float[] {MissChance, DeflectionChance, CatchChance};
			}
		}

		/// <summary>
		/// These values also index the array from ToArray.
		/// </summary>
		public enum eComebackerOutcome
		{
			Miss = 0,
			Deflection = 1,
			Catch = 2,
		}
	}
}
