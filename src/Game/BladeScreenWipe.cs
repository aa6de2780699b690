/*
 * Singleton that drives a blade screen-wipe Animator through the eWipeState states and reports
 * when a requested end state is reached. Delayed and two-step requests are queued as a
 * TaskSequence, which Update advances each frame; immediate requests set the Animator's Transition
 * parameter at once. The state named by the last request is kept as _endState. When
 * OnScreenWipeStateAnimationCallback later reports that state, the stored callback runs one frame
 * later. Reaching Outro resets the wipe to None.
 */
using GameFramework;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class BladeScreenWipe : ManagerSingleton<BladeScreenWipe>
    {
        public enum eWipeState
        {
            None = 0,
            Closed = 1,
            Open = 2,
            Intro = 3,
            Outro = 4,
            StaticClosed = 5,
            Hidden = 6,
        }

        public eWipeState CurrentState { get { return _currentState; } }

        [SerializeField]
        private Animator _bladeAnimatior;

        /// <summary>
        /// _currentState follows the last state passed to PlayAnim while an animator is present.
        /// _endState is the target whose arrival fires OnScreenWipeFinished.
        /// </summary>
        private eWipeState _currentState = eWipeState.None;
        private eWipeState _endState = eWipeState.None;
        private TaskSequence _delayTask;
        private Task.Status _wipeStatus;
        private Action OnScreenWipeFinished;

        protected override void Awake()
        {
            base.Awake();

            gameObject.layer = LayerMask.NameToLayer("UIForeground");
        }

        private void Start()
        {
            // ClearScreenWipe uses the animator without a null check, so the serialized animator
            // reference must be assigned before Start runs.
            ClearScreenWipe();
        }

        private void Update()
        {
            if (_delayTask != null)
            {
                _wipeStatus = _delayTask.Execute(Time.deltaTime);

                // Dropping the finished sequence stops it from being executed again on later
                // frames.
                if (_wipeStatus == Task.Status.Succeeded)
                {
                    _delayTask = null;
                }
            }
        }

        public void WipeScreenToStateWithDelay(float delay, eWipeState toState, Action ScreenWipeCallback = null)
        {
            // A request for the current state is logged but not rejected; the branch below runs
            // any given callback straight away.
            if (_currentState == toState)
            {
                Debug.LogError("Current State is: " + _currentState + " which is the same as the toState of: " + toState);
            }

            _endState = toState;

            if ( _currentState != toState )
            {
                if (delay > 0f)
                {
                    // With a delay, the animation is triggered from Update once the TimerTask
                    // completes. The callback is stored now and fires only after the end state is
                    // reported.
                    _delayTask = new TaskSequence(new Task[] {
                        //--------------------------- Delay Time -----------------------//
                        new TimerTask(delay, true),
                        //--------------------------- To State Anim -----------------------//
                        new DelegateTask( () => { PlayAnim(toState); }), });
                }
                else
                {
                    _delayTask = null;
                    PlayAnim(toState);
                }

                OnScreenWipeFinished = ScreenWipeCallback;
            }
            else if (ScreenWipeCallback != null)
            {
                // The callback runs synchronously here, before the HUD scoreboard is made visible.
                ScreenWipeCallback();
                UIScreenFactory.HUDMenuViewInstance.SetScoreBoardVisibility(true);
            }
        }

        public void WipeScreenFromStateToStateWithDelay(float delay, eWipeState fromState, eWipeState toState, Action ScreenWipeCallback = null)
        {
            if (_currentState == toState)
            {
                Debug.LogError("Current State is: " + _currentState + " which is the same as the toState of: " + toState);
            }

            _endState = toState;

            // Acts only when the wipe is not already in fromState; otherwise nothing is queued and
            // the callback is neither stored nor run. Both branches play the two animations
            // through Update rather than immediately.
            if (_currentState != fromState)
            {
                if (delay > 0f)
                {
                    _delayTask = new TaskSequence(new Task[] {
                        //--------------------------- From State Anim -----------------------//
                        new DelegateTask( () => { PlayAnim(fromState); }),
                        //--------------------------- Delay Time -----------------------//
                        new TimerTask(delay, true),
                        //--------------------------- To State Anim -----------------------//
                        new DelegateTask( () => { PlayAnim(toState); }), });
                }
                else
                {
                    _delayTask = new TaskSequence(new Task[] {
                        //--------------------------- From State Anim -----------------------//
                        new DelegateTask( () => { PlayAnim(fromState); }),
                        //--------------------------- To State Anim -----------------------//
                        new DelegateTask( () => { PlayAnim(toState); }), });
                }

                OnScreenWipeFinished = ScreenWipeCallback;
            }
        }

        private void ClearScreenWipe()
        {
            _delayTask = null;

            _bladeAnimatior.SetInteger("Transition", -1);
            _bladeAnimatior.SetBool("Reset", true);

            _currentState = eWipeState.None;
        }

        private void PlayAnim(eWipeState screenWipeState)
        {
            // Without an animator, the completion callback is called directly so requests still
            // finish; in that case _currentState is left unchanged.
            if (_bladeAnimatior != null)
            {
                _bladeAnimatior.SetInteger("Transition", (int)screenWipeState);
                _currentState = screenWipeState;
            }
            else
            {
                OnScreenWipeStateAnimationCallback(screenWipeState);
            }
        }

        public void OnScreenWipeStateAnimationCallback(eWipeState state)
        {
            // The callback is deferred by a coroutine and is never cleared afterwards, so it stays
            // set until a later request replaces it.
            if (state == _endState && OnScreenWipeFinished != null)
            {
                StartCoroutine(DelayForAnimCallbacks());
            }

            switch (state)
            {
                case eWipeState.Outro:
                    // Reaching Outro resets the animator and sets _currentState to None, after the
                    // callback has been scheduled above.
                    ClearScreenWipe();
                    break;
                case eWipeState.Hidden:
                    if (_bladeAnimatior != null)
                    {
                        _bladeAnimatior.SetBool("Reset", false);
                    }
                    break;
            }
        }

        public bool AreBladesOpen()
        {
            // Reads the singleton instance rather than this object. None, Open, Intro and Hidden
            // all count as open.
            bool open = ManagerSingleton<BladeScreenWipe>.Instance.CurrentState != eWipeState.Outro &&
                ManagerSingleton<BladeScreenWipe>.Instance.CurrentState != eWipeState.Closed &&
                ManagerSingleton<BladeScreenWipe>.Instance.CurrentState != eWipeState.StaticClosed;

            return open;
        }

        /// <summary>
        /// The delegate is read after the one-frame wait, so a callback stored by a request made
        /// during that frame is the one that runs.
        /// </summary>
        private IEnumerator DelayForAnimCallbacks()
		{
            // Delay until next frame so that all normal callbacks are cleared and finished
			yield return null;
        
            if (OnScreenWipeFinished != null)
            {
			    OnScreenWipeFinished();
            }
		}
    }
}
