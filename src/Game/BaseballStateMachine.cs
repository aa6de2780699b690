/*
 * Drives a baseball through its states, moving on pitched, hit and thrown events collected by the
 * attached event receiver, or on the ball gaining an owner. Each Execute first drains incoming
 * events and then runs the base update. The transition table fixes which checks each state may
 * try, and CheckAndExecuteTransition maps an ID to its check-and-change method.
 */
using UnityEngine;

namespace Game
{
	[RequireComponent(typeof(Sellaria_EventReceiver))]
	[RequireComponent(typeof(Baseball))]
	public class BaseballStateMachine : StateMachine
	{

		/// <summary>
		/// ke_Dead has no case in CheckAndExecuteTransition, so asking for it returns false.
		/// </summary>
		public enum eTransitions
		{
            ke_Dead,
			ke_Pitched,
            ke_Hit,
			ke_Thrown,
            ke_Caught,
		}

		private Baseball mo_Baseball;
		private Sellaria_EventReceiver mo_EventReceiver;

		public Baseball Baseball { get { return mo_Baseball; } }

        /// <summary>
        /// Components are cached before base.Awake runs, so they are already set for anything it
        /// triggers.
        /// </summary>
        protected override void Awake()
        {
            mo_Baseball = GetComponent<Baseball>();
            mo_EventReceiver = GetComponent<Sellaria_EventReceiver>	();

            base.Awake();
        }

		/// <summary>
		/// Events are pulled in before the base update, so event checks made during it see this
		/// step's events.
		/// </summary>
		public override void Execute(float deltaTime)
		{
			mo_EventReceiver.ReceiveEvents();

			base.Execute(deltaTime);
		}

		/// <summary>
		/// Initial and FollowTrajectory may only leave by being caught; Pitched leaves by being
		/// caught or hit; Caught leaves by being thrown or pitched.
		/// </summary>
		protected override void CreateTransitions()
		{
			SetTransitions<BaseballStateInitial>(new int[] {(int)eTransitions.ke_Caught});
			SetTransitions<BaseballStateFollowTrajectory>(new int[] { (int)eTransitions.ke_Caught});
            SetTransitions<BaseballStatePitched>(new int[] { (int)eTransitions.ke_Caught , (int)eTransitions.ke_Hit });
            SetTransitions<BaseballStateCaught>(new int[] { (int)eTransitions.ke_Thrown, (int)eTransitions.ke_Pitched });
		}
		
		public override bool CheckAndExecuteTransition(int au16_TransitionID)
		{
			switch( au16_TransitionID )
			{
				case (int)eTransitions.ke_Pitched:
				{
					return CheckAndExecuteTransition_Pitched();
				}
				case (int)eTransitions.ke_Hit:
				{
					return CheckAndExecuteTransition_Hit();
				}
				case (int)eTransitions.ke_Caught:
				{
					return CheckAndExecuteTransition_Caught();
				}
				case (int)eTransitions.ke_Thrown:
				{
					return CheckAndExecuteTransition_Thrown();
				}
			}
			return false;
		}
		
        public bool CheckPitched()
        {
            return mo_EventReceiver.CheckEvent(BaseballEventList.eEvents.ke_Pitched);
        }
        public bool CheckAndExecuteTransition_Pitched()
        {
            if (CheckPitched())
            {
                return ChangeState(typeof(BaseballStatePitched));
            }
            return false;
        }

        public bool CheckHit()
        {
            return mo_EventReceiver.CheckEvent(BaseballEventList.eEvents.ke_Hit);
        }
        /// <summary>
        /// Hit and thrown both lead to the trajectory-following state.
        /// </summary>
        public bool CheckAndExecuteTransition_Hit()
        {
            if (CheckHit())
            {
                return ChangeState(typeof(BaseballStateFollowTrajectory));
            }
            return false;
        }

		/// <summary>
		/// Caught is judged by ownership rather than by an event: any owner counts.
		/// </summary>
		public bool CheckCaught()
		{
			return mo_Baseball.Owner != null;
		}
		public bool CheckAndExecuteTransition_Caught()
		{		
			if( CheckCaught() )
			{
				return ChangeState( typeof( BaseballStateCaught) );
			}
			return false;
		}
		
        public bool CheckThrown()
        {
            return mo_EventReceiver.CheckEvent(BaseballEventList.eEvents.ke_Thrown);
        }
		public bool CheckAndExecuteTransition_Thrown()
		{		
			if( CheckThrown() )
			{
				return ChangeState( typeof( BaseballStateFollowTrajectory ) );
			}
			return false;
		}
	}
}
