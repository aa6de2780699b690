/*
 * Holds a serialized pair of state status and animation status. It derives two gates from them:
 * whether an animation is idle, and whether the current action may be replaced. Reset returns both
 * fields to None.
 */
using System;
using UnityEngine;

namespace Game
{
    [System.Serializable]
    public class StateInfo
    {
        [SerializeField]
        private eStateStatus _stateStatus;

        [SerializeField]
        private eAnimationStatus _animationStatus;

        public eStateStatus CurrentStateStatus
        {
            get
            {
                return _stateStatus;
            }

            set
            {
                _stateStatus = value;
            }
        }

        public eAnimationStatus CurrentAnimationStatus
        {
            get
            {
                return _animationStatus;
            }

            set
            {
                _animationStatus = value;
            }
        }

        /// <summary>
        /// True for every animation status except Started and Running, None included.
        /// </summary>
        public bool AnimationNotRunning
        {
            get
            {
                return (CurrentAnimationStatus == eAnimationStatus.None) ||
                (CurrentAnimationStatus != eAnimationStatus.Started &&
                CurrentAnimationStatus != eAnimationStatus.Running);
            }
        }

        /// <summary>
        /// True as soon as any one of the three conditions holds: the state is exiting, or the
        /// animation is at CanTransition or Finished; the other field is not consulted.
        /// </summary>
        public bool CanChangeAction
        {
            get
            {
                return (CurrentStateStatus == eStateStatus.Exiting ||
                CurrentAnimationStatus == eAnimationStatus.CanTransition ||
                CurrentAnimationStatus == eAnimationStatus.Finished);
            }
            
        }

        public virtual void Reset()
        {
            CurrentStateStatus = eStateStatus.None;
            CurrentAnimationStatus = eAnimationStatus.None;
        }
    }
}
