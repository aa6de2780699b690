/*
 * Sets up the pitcher before a pitch. It clears a pitch trigger left from an aborted pitch, zeroes
 * the running speed, and picks the arm slot, windup and motion type. It then plays the matching
 * pitcher idle and turns toward the catcher. The serialized fields can override the player's data,
 * and their Count value means no override.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Game
{
	[TaskDescription("Pre-pitch animation setup")]
	[TaskCategory("Pitcher/Animations")]
	public class PitchSetAnimAction : AbstractFielderAction
	{
		[SerializeField] private ePitchingArmSlot _forceArmSlot = ePitchingArmSlot.Count;
		[SerializeField] private ePitchingWindup _forceWindup = ePitchingWindup.Count;
		[SerializeField] private Fielder.ePitchingMotionType _motionType = Fielder.ePitchingMotionType.Count;

		public PitchSetAnimAction()
			: base ()
		{
		}
		
		public override void OnStart()
		{			
			base.OnStart();

			//Force reset isPitch in case previous pitch was aborted unexpectedly
			_fielder.Mecanim.ResetTrigger(DefAnimHelper.IsPitchHash);

			_fielder.SetRunningAnimationSpeed(0.0f);

			// The default motion type comes from a static call, not from this fielder's data.
			Fielder.ePitchingMotionType motionType = Fielder.GetMotionType();
			_fielder.SetStaminaAnimBlend();

			ePitchingArmSlot armSlot = _fielder.PlayerData.PitchingArmSlot;
			ePitchingWindup windup = _fielder.PlayerData.PitchingWindup;

			if (_forceArmSlot != ePitchingArmSlot.Count)
			{
				armSlot = _forceArmSlot;
			}

			if (_forceWindup != ePitchingWindup.Count)
			{
				windup = _forceWindup;
			}

			if (_motionType != Fielder.ePitchingMotionType.Count)
			{
				motionType = _motionType;
			}

			ePitchingArmSlot pitchingArmSlot = armSlot;
			ePitchingWindup pitchingWindup = windup;
			
			_fielder.SetPitchParams(pitchingArmSlot, pitchingWindup);

			// Stretch plays the stretch idle; every other motion type plays the standard pitcher
			// idle.
			if (motionType == Fielder.ePitchingMotionType.Stretch)
			{
				_fielder.PlayAnim(DefAnimHelper.AnimType.PitcherIdleStretchState);
			}
			else
			{
				_fielder.PlayAnim(DefAnimHelper.AnimType.PitcherIdleState);
			}
	
			_fielder.FaceDirection_XZ(BallGameModel.Instance.GetFielder(eDefensePosition.ke_Catcher).GetPosition() - _fielder.GetPosition());
		}
		
		/// <summary>
		/// This task finishes in a single update.
		/// </summary>
		public override TaskStatus OnUpdate()
		{
			base.OnUpdate();
			return TaskStatus.Success;
		}
	}
}
