/*
 * Plays a fielder's tag as a behavior-tree action; on absorb tags it first waits for the runner to
 * come within reach. OnStart reads the tag data from the fielder's tree and turns on root motion,
 * OnUpdate decides when to start the animation and when to finish, and the tag animation event
 * records the out attempt on the runner and hands off to the throw transition. The flags outlive
 * OnEnd until the tag completes, so a re-entered task resumes the same tag instead of restarting;
 * Reset clears them.
 */
using GameFramework;
using BehaviorDesigner.Runtime.Tasks;
using GameFramework.Math.Float;
using UnityEngine;

namespace Game
{
    [TaskDescription("Play the tag animation")]
    [TaskCategory("Fielder/Animations")]
    public class TagAnimAction : AbstractFielderAction
    {
        #region Private Members
        /// <summary>
        /// Read once per tag in OnStart and used until the tag event; the event then clears the
        /// copy held by the fielder's tree, but this reference stays.
        /// </summary>
        private TagData _tagData;
        private bool _tagStarted = false;
        private bool _tagEventTriggered = false;
        private bool _readyForAbsorb = false;
        /// <summary>
        /// Radius squared once in OnAwake so OnUpdate can compare it with squared distances without
        /// a square root.
        /// </summary>
        private float _absorbTagRadiusSqr;
        private bool _tagIsComplete = false;
        
        private TaskStatus _taskStatus = TaskStatus.Failure;
        /// <summary>
        /// Squared distance from the previous update, starting at float.MaxValue so the first
        /// sample can never count as the runner moving away.
        /// </summary>
        private float _prevDistFielderToRunner = float.MaxValue;

        #endregion Private Members
        #region Constructor / Destructor
        public TagAnimAction() : base() {}

        #endregion Constructor / Destructor
        #region Public Methods
        public override void OnAwake()
        {
            base.OnAwake();
            _absorbTagRadiusSqr = _fielder.FielderConstants.AbsorbTagRadius * _fielder.FielderConstants.AbsorbTagRadius;
        }

        public override void OnStart()
        {
            base.OnStart();
            // Setup is skipped when a started tag is resumed after OnEnd, which keeps the existing
            // tag data and flags.
            if(_tagStarted == false)
            {
                _tagData = _fielder.FielderBT.GetTagData();
                _fielder.FaceDirection_XZ(_tagData.FaceTarget.ToVector3XZ());
                _fielder.Mecanim.applyRootMotion = true;
                _tagIsComplete = false;
                _taskStatus = TaskStatus.Running;
            }
        }

        public override TaskStatus OnUpdate()
        {
            // Absorb tags wait here; once _readyForAbsorb is set, this branch is skipped and the
            // else branch starts the animation on the following update. With a radius of 2
            // (squared 4), samples of 9, 6.25 and then 7 stop at 7, because the runner's predicted
            // position has passed its closest approach.
            if (_tagData.IsAbsorbTag && _readyForAbsorb == false)
            {
                var futurePos = _tagData.Runner.GetFuturePosition(_tagData.EventTime);
                var distFielderToRunner = futurePos.SqrDistanceTo(_fielder.GetXZPosition());
                // Note: If runner is within a radius expand, then we have to seek and iterpolate since it won't be beyond
                //       eventTime, it will just be really close.
                if (distFielderToRunner < _absorbTagRadiusSqr
                    || distFielderToRunner > _prevDistFielderToRunner 
                    || distFielderToRunner.AreEqual(_absorbTagRadiusSqr))
                {
                    _readyForAbsorb = true;
                }
                _prevDistFielderToRunner = distFielderToRunner;
            }
            else if(_tagStarted == false)
            {
                // Non-absorb tags reach this line on their first update and start at once.
                StartTagAnimation();
            }

            // _tagEventTriggered is set only by OnTagEvent, so the task keeps Running until the
            // animation has actually made the tag.
            if(_tagEventTriggered)
            {
                // Note: Exit when transition is complete.
                if (_fielder.FielderBT.IsThrowTransitionReady())
                {
                    if(_fielder.Mecanim.GetCurrentAnimatorStateInfo(0).tagHash == CommonAnimHelper.RunningStateTagHash || _fielder.ThrowLocation != eThrowLocation.ke_None) // If the throw is triggered early it goes to tag first and then throw
                    {
                        _taskStatus = TaskStatus.Success;
                        _tagIsComplete = true;
                    }
                }
            }

            return _taskStatus;
        }

        /// <summary>
        /// Used for base tags: the throw transition becomes ready at the switch-hands event instead
        /// of at the tag event, and the handler removes itself so it runs once.
        /// </summary>
        private void OnThrowSwitchHands(AnimationEvent animationEvent)
        {
            _fielder.FielderBT.SetIsThrowTransitionReady(true);
            ManagerSingleton <BallGameModel>.Instance.Baseball.SwitchHands();
            _fielder.AnimationEventDispatcher.OnThrowSwitchHandsAnimEvent -= OnThrowSwitchHands;
        }

        /// <summary>
        /// Subscribes to the tag event before playing and picks one of four clips, absorb or plain,
        /// each with an interrupting variant when CanInterupt allows.
        /// </summary>
        public void StartTagAnimation()
        {
            _tagStarted = true;
            _tagEventTriggered = false;

            // Note: Tag Height affects where the baseball flies, and must be determined before
            //       the animation starts playing.
            var tagHeight = _tagData.IsSlidingTag ? 0 : 1;
            _fielder.Mecanim.SetInt(DefAnimHelper.TagHeightHash, tagHeight);
            _fielder.Mecanim.SetInt(CommonAnimHelper.iRunningSpeedHash, _fielder.MoveSpeedToAnimRunSpeed().AnimValue());

            var allowInterrupt = CanInterupt();
            _fielder.AnimationEventDispatcher.OnTagAnimEvent += OnTagEvent;
            if (_tagData.IsAbsorbTag)
            {
                if (allowInterrupt)
                    _fielder.PlayAnim(DefAnimHelper.AnimType.TagAbsorbInterrupt);
                else
                    _fielder.PlayAnim(DefAnimHelper.AnimType.TagAbsorb);
            }
            else
            {
                if (allowInterrupt)
                    _fielder.PlayAnim(DefAnimHelper.AnimType.TagInterrupt);
                else
                    _fielder.PlayAnim(DefAnimHelper.AnimType.Tag);
            }
        }

        /// <summary>
        /// Interrupting is allowed when the fielder is stopped and the animator is heading into
        /// loaded locomotion, or is moving and not already in it. Otherwise a catch root-motion
        /// state still allows it once its normalized time is past the exit time of any cached
        /// transition, for example 0.85 against an exit time of 0.8.
        /// </summary>
        private bool CanInterupt()
        {
            int fielderiVelocity = _fielder.GetiRunningSpeed();

            var curAnimState = _fielder.Mecanim.GetCurrentAnimatorStateInfo(0);
            var canInterrupt = ((fielderiVelocity == 0 && _fielder.Mecanim.GetNextAnimatorStateInfo(0).fullPathHash
                    == DefAnimHelper.LoadedLocomotionStateHash)
                ||
                (fielderiVelocity > 0 && curAnimState.fullPathHash != DefAnimHelper.LoadedLocomotionStateHash));
            
            if (!canInterrupt)
            {
                if (curAnimState.tagHash == DefAnimHelper.CatchRootMotionHash)
                {
                    var transitions = ManagerSingleton<PlayerFactory>.Instance.DefAnimControllerCache
                        .GetState(curAnimState.nameHash)?.Transitions;
                    if(transitions != null)
                    {
                        var currentAnimTime = curAnimState.normalizedTime;
                        foreach(var transition in transitions)
                        {
                            // An exit time of -1 marks a transition without one, and that
                            // transition is not considered.
                            if(transition.ExitTime!=-1 && currentAnimTime > transition.ExitTime)
                            {
                                canInterrupt = true;
                            }
                        }
                    }
                }
            }
            return canInterrupt;
        }

        public override void OnEnd()
        {
            base.OnEnd();
            // Cleanup waits for a completed tag; if the tree ends the task earlier, the
            // subscriptions, root motion and flags are kept for the resume in OnStart.
            if (_tagIsComplete)
            {
                _fielder.AnimationEventDispatcher.OnTagAnimEvent -= OnTagEvent;
                _fielder.Mecanim.applyRootMotion = false;
                Reset();
            }
        }

        /// <summary>
        /// Returns every flag to its initial value; the unsubscribe is skipped while _fielder is
        /// not yet set.
        /// </summary>
        public void Reset()
        {
            _taskStatus = TaskStatus.Failure;
            _tagStarted = false;
            _readyForAbsorb = false;
            _prevDistFielderToRunner = float.MaxValue;
            _tagEventTriggered = false;
            _tagIsComplete = false;
            if (_fielder != null)
            {
                _fielder.AnimationEventDispatcher.OnThrowSwitchHandsAnimEvent -= OnThrowSwitchHands;
            }
        }
        
        #endregion Public Methods
        #region Private Methods
        /// <summary>
        /// The handler runs once per tag because it removes itself before returning.
        /// </summary>
        private void OnTagEvent(AnimationEvent animEvent)
        {
            // Base tags defer the throw-ready flag and the hand switch to the switch-hands event,
            // while other tags set them now, switching hands only if the ball is still in the
            // glove.
            if(_tagData.IsBaseTag)
            {
                _fielder.AnimationEventDispatcher.OnThrowSwitchHandsAnimEvent += OnThrowSwitchHands;
            }
            else
            {
                _fielder.FielderBT.SetIsThrowTransitionReady(true);
                if(_fielder.attachedHand == Fielder.eAttachedHand.Glove)
                {
                    ManagerSingleton<BallGameModel>.Instance.Baseball.SwitchHands();
                }
            }
            
            // Clearing the tree's tag data after the out attempt means later checks for tag data
            // find none.
            _tagData.Runner.OnOutAttempt(eBaseType.ke_None, eOutType.TagOut);
            _fielder.FielderBT.SetTagData(null);
            _fielder.AnimationEventDispatcher.OnTagAnimEvent -= OnTagEvent;
            _tagEventTriggered = true;
        }
        #endregion Private Methods
    }
}
