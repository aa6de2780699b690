/*
 * Takes animation events through Dispatch, keeps the latest one, and in LateUpdate forwards it by
 * reflection to the method named by its stringParameter, which raises the matching C# event.
 * Dispatch counts calls per frame, and LateUpdate forwards only when that frame saw exactly one
 * call. The order is Dispatch during animation, then LateUpdate in the same frame.
 * AnimationStateEnter, AnimationStateExit and OnAnimatorIK skip this queue and raise their events
 * at once.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Game{
	/// <summary>
	/// Handles receiving animation events. 
	/// Animation Events must be called only once per frame. 
	/// If more than one event is called per frame, no events will be dispatched.
	/// </summary>
	public class AnimationEventDispatcher : MonoBehaviour
	{
		/// <summary>
		/// Each event starts with an empty handler, so Invoke never meets null and the invocation
		/// list always holds at least that one entry.
		/// </summary>
		public event Action<AnimationEvent>  OnBatterToIdleAnimEvent            = a => { };
		public event Action<AnimationEvent>  OnRunnerDropBatAnimEvent           = a => { };
		public event Action<AnimationEvent>  OnEnableRootMotionAnimEvent        = a => { };
		public event Action<AnimationEvent>  OnThrowSwitchHandsAnimEvent              = a => { };
		public event Action<AnimationEvent>  OnCatchSwitchHandsAnimEvent              = a => { };
		public event Action<AnimationEvent>  OnThrowballAnimEvent               = a => { };
		public event Action<AnimationEvent>  OnThrowEndedAnimEvent              = a => { };
		public event Action<AnimationEvent>  OnCanCheckSwingAnimEvent           = a => { };
		public event Action<AnimationEvent>  OnCatchBallAnimEvent               = a => { };
		public event Action<AnimationEvent>  OnLoadSwingAnimEvent               = a => { };
		public event Action<AnimationEvent>  OnOverrunStateAnimEvent            = a => { };
		public event Action<AnimationEvent>  OnTouchBaseAnimEvent               = a => { };
		public event Action<AnimationEvent>  OnTagAnimEvent                     = a => { };
		public event Action<int>  		     OnAnimatorIKEvent                  = a => { };

		public event Action<AnimationEvent>  OnAnimationStateEnter              = a => { };
		public event Action<AnimatorStateInfo> OnAnimationStateExit            = a => { };

		/// <summary>
		/// Counts accepted Dispatch calls per Time.frameCount; two or more in one frame block
		/// forwarding for that frame.
		/// </summary>
		private Dictionary<int, int> EventCalls = new Dictionary<int, int>();
		private int currentFrameCount = -1;
		private AnimationEvent currentAnimationEvent;

		private void Awake(){}

		/// <summary>
		/// Events with an empty stringParameter are dropped before counting, so they neither reach
		/// a handler nor add to the frame's count.
		/// </summary>
		private void Dispatch(AnimationEvent animEvent)
		{
			if(!string.IsNullOrEmpty (animEvent.stringParameter))
			{
				//ignore animations that haven't started
				if(!ValidForEventTime (animEvent)) {return;}

				// Example: two accepted events in frame 300 leave EventCalls[300] at 2, and
				// currentAnimationEvent holds the second.
				currentFrameCount = Time.frameCount;
				if(!EventCalls.ContainsKey (currentFrameCount))
				{
					EventCalls[currentFrameCount] = 0;
				}
				EventCalls[currentFrameCount]++;
				currentAnimationEvent = animEvent;
			}
		}

		/// <summary>
		/// Ensures the animation state has progressed past its start
		/// as this can be affected by OnAnimatorIK
		/// </summary>
		/// <returns><c>true</c>, if for event time was validated, <c>false</c> otherwise.</returns>
		/// <param name="animEvent">Event status.</param>
		private bool ValidForEventTime(AnimationEvent animEvent)
		{
			return animEvent.animatorStateInfo.normalizedTime > 0;
		}

		private void LateUpdate()
		{
			if(currentFrameCount == -1){return;}
			int callCount = EventCalls[currentFrameCount];
			// With more than one call the pending state stays as it is, so nothing fires until a
			// later Dispatch moves currentFrameCount to a new frame.
			if( callCount > 1){return;}
			// Resetting first stops the same stored event from being sent again next frame, since
			// currentAnimationEvent is never cleared.
			currentFrameCount = -1;
			DispatchEventToTargets();
		}

		/// <summary>
		/// Looks up an instance method, public or not, whose name equals stringParameter exactly
		/// and whose single parameter is an AnimationEvent, then invokes it on this object.
		/// </summary>
		private void DispatchEventToTargets()
		{
			if(currentAnimationEvent == null){return;}
			//This only handles registered function calls, not event driven calls. 
            var methods = GetType().GetMethod(currentAnimationEvent.stringParameter, 
	                           BindingFlags.Instance |BindingFlags.Public|BindingFlags.NonPublic,
	                           null, new Type[]{typeof(AnimationEvent)}, null);
            // An unmatched name does nothing; for example "throwball" reaches throwball, which
            // raises OnThrowballAnimEvent.
            if (methods != null )
            {
                methods.Invoke(this, new object[] { currentAnimationEvent });
            }
		}



		void BatterToIdle(AnimationEvent animEvent) { OnBatterToIdleAnimEvent.Invoke(animEvent); }
		void runner_drop_bat(AnimationEvent animEvent) { OnRunnerDropBatAnimEvent.Invoke(animEvent); }
		void root_motion_enable(AnimationEvent animEvent) { OnEnableRootMotionAnimEvent.Invoke(animEvent); }


		// --- Throw Sequence --------------------------------------
		void switchhands_throw(AnimationEvent animEvent) { OnThrowSwitchHandsAnimEvent.Invoke(animEvent); }
		void switchhands_catch(AnimationEvent animEvent) { OnCatchSwitchHandsAnimEvent.Invoke(animEvent); }
		void throwball(AnimationEvent animEvent) { OnThrowballAnimEvent.Invoke(animEvent); }
		void throw_end(AnimationEvent animEvent) { OnThrowEndedAnimEvent.Invoke(animEvent); }


		void CanCheckSwing(AnimationEvent animEvent) { OnCanCheckSwingAnimEvent.Invoke(animEvent); }
		void CatchBall(AnimationEvent animEvent) { OnCatchBallAnimEvent.Invoke(animEvent); }


		void loadswing(AnimationEvent animEvent) { OnLoadSwingAnimEvent.Invoke(animEvent); }
		void OverrunState(AnimationEvent animEvent) { OnOverrunStateAnimEvent.Invoke(animEvent); }

		void touchBase(AnimationEvent animEvent) { OnTouchBaseAnimEvent.Invoke(animEvent); }
		void tagpoint(AnimationEvent animEvent) { OnTagAnimEvent.Invoke(animEvent); }

		/// <summary>
		/// Unity calls this during the IK pass with the layer index; its int parameter keeps it out
		/// of the reflection lookup.
		/// </summary>
		void OnAnimatorIK(int layerIndex) { OnAnimatorIKEvent.Invoke (layerIndex); }

		public void AnimationStateEnter(AnimationEvent animEvent){ OnAnimationStateEnter.Invoke(animEvent); }

		public void AnimationStateExit(AnimatorStateInfo stateInfo){
			OnAnimationStateExit.Invoke(stateInfo); 
		}

		public void ValidateDelegates(){
			// The count includes the empty starter handler, so 1 means no subscribers.
			Debug.LogFormat("OnThrowballAnimEvent Count: {0}", OnThrowballAnimEvent.GetInvocationList().Length);
		}

	}
}
