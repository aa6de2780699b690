/*
 * Keeps the batter waiting at the plate until something outside this task ends it, since OnUpdate
 * always returns Running. OnStart chooses the entry animation from hold-back, bunting and pitch
 * state, and hooks animation events on the batter and the current pitcher. The pitcher's
 * load-swing event arms a delay that counts down each frame. When it runs out, the swing is loaded
 * once while the batter is in a can-swing animation and the pitch is not caught. A pitcher
 * substitution moves the load-swing subscription to the new pitcher, and OnEnd removes every
 * handler.
 */
using System;
using UnityEngine;
using Game.debug;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace Game
{
    /// <summary>
    /// Batter waits at the plate for the pitch
    ///
    /// Description: Plays the batter idle and loaded animations and loads the swing once the pitcher releases the ball.
    /// </summary>
    public class RunnerBattingAction : AbstractRunnerAction
    {
        public SharedFloat _baseDelayBetweenRandomIdleAnim = 7f;
        public SharedFloat _randomIdleAnimDelayVariation = 2f;
        public SharedFloat _showBatterTimer = 0.25f;

        /// <summary>
        /// Makes the load-swing animation play at most once per task run; OnStart clears it.
        /// </summary>
        bool _swingLoaded;
        bool _canLoadSwing;
        /// <summary>
        /// Seconds left before the swing may load, counted down only after loading has been
        /// allowed.
        /// </summary>
        float _loadSwingDelay;

        Fielder _pitcher;

        public override void OnStart()
        {
            _swingLoaded = false;
            _canLoadSwing = false;
            _loadSwingDelay = 0;
            // Cached so OnEnd unsubscribes from the same pitcher; HandleOnPitcherSubstitution
            // keeps it current.
            _pitcher = ManagerSingleton<BallGameModel>.Instance.FielderCollection.Get(eDefensePosition.ke_Pitcher);
            _pitcher.AnimationEventDispatcher.OnLoadSwingAnimEvent += OnLoadSwing;
            ManagerSingleton<BallGameModel>.Instance.OnPitcherSubstitution += HandleOnPitcherSubstitution;

            _runner.SetRunningAnimationSpeed(0);
            // The branches are checked in order, and only one entry path runs.
            if (_runner.HoldBack)
            {
                _runner.AnimationEventDispatcher.OnBatterToIdleAnimEvent += OnBatterToIdle;
                _runner.AnimationEventDispatcher.OnCanCheckSwingAnimEvent += OnCanCheckSwing;
            }
            else if (_runner.WasBunting)
            {
                _runner.PlayAnim(OffAnimHelper.AnimType.ExitBunt);

                // After a bunt, if a pitch was thrown and not yet caught, the end of the exit
                // animation moves straight to the loaded stance instead of idle.
                if (ManagerSingleton<BallGameModel>.Instance.WasBallPitched && !ManagerSingleton<BallGameModel>.Instance.WasPitchCaught)
                {
                    // Subscribed to the idle event but points to the loaded handler; OnEnd
                    // removes it.
                    _runner.AnimationEventDispatcher.OnBatterToIdleAnimEvent += OnBatterToLoaded;
                }
                else
                {
                    _runner.AnimationEventDispatcher.OnBatterToIdleAnimEvent += OnBatterToIdle;
                }
            }
            else if (ManagerSingleton<BallGameModel>.Instance.WasBallPitched && !ManagerSingleton<BallGameModel>.Instance.WasPitchCaught)
            {
                // A pitch already thrown and not caught skips idle and goes straight to the loaded
                // state.
                OnBatterToLoaded(null);
            }
            else if (_runner.IsAnimStatePlaying(OffAnimHelper.LoadedStateHash))
            {
                // The batter is already loaded but there is no live pitch, so the transition back
                // to idle plays.
                _runner.PlayAnim(OffAnimHelper.AnimType.LoadToIdle);
            }
            else
            {
                OnBatterToIdle(null);
            }
            
            _runner.EnableBaseballBatOnReset = true;
            _runner.EnableBat(true);

            if( ReplayManager.Instance != null) 
                ReplayManager.Instance.AddRunnerRecord( _runner, ReplayManager.PlayerActionType.Batting);
        }

        public override TaskStatus OnUpdate()
        {
            // Example: a 0.3 s load delay at 60 frames per second reaches zero after about 18
            // frames.
            if(_canLoadSwing && _loadSwingDelay > 0)
            {
                _loadSwingDelay -= Time.deltaTime;
            }
            if (ShouldPlayLoadSwing())
            {
                _swingLoaded = true;
                _runner.PlayAnim(OffAnimHelper.AnimType.LoadSwing);
            }
            // Running every frame, so the task keeps waiting for the pitch.
            return TaskStatus.Running;
        }
        
        public override void OnEnd()
        {
            // Both idle-event handlers are removed because either may have been added; removing a
            // handler that was never added has no effect.
            _runner.AnimationEventDispatcher.OnBatterToIdleAnimEvent -= OnBatterToIdle;
            _runner.AnimationEventDispatcher.OnBatterToIdleAnimEvent -= OnBatterToLoaded;
            _runner.AnimationEventDispatcher.OnCanCheckSwingAnimEvent -= OnCanCheckSwing;
            _pitcher.AnimationEventDispatcher.OnLoadSwingAnimEvent -= OnLoadSwing;
            ManagerSingleton<BallGameModel>.Instance.OnPitcherSubstitution -= HandleOnPitcherSubstitution;
            // Clears any pending load-swing trigger so it does not fire after the task ends.
            _runner.Mecanim.ResetTrigger(OffAnimHelper.IsLoadSwingHash);
        }

        void OnLoadSwing(AnimationEvent animationEvent)
        {
            _canLoadSwing = true;
            _loadSwingDelay = ManagerSingleton<BallGameModel>.Instance.RunningConstants.BatterLoadSwingDelay;

            FacialAnimHelper.UpdateFacialMood(FacialAnimHelper.AnimType.Concentrated, _runner);
        }

        void OnBatterToLoaded(AnimationEvent animationEvent)
        {
            _runner.PlayAnim(OffAnimHelper.AnimType.LoadSwingState);
        }

        void OnBatterToIdle(AnimationEvent animationEvent)
        {
            _runner.OnBatterToIdle(false);
        }

        void OnCanCheckSwing(AnimationEvent animationEvent)
        {
            AnimData animData = OffAnimHelper.GetCheckSwingData(_runner.PlayerData.BattingHeight);
            _runner.PlayAnim(animData);
        }

        void HandleOnPitcherSubstitution(bool forced)
        {
            // Unsubscribes from the old pitcher before fetching the new one, so the handler is not
            // left on the substituted fielder.
            _pitcher.AnimationEventDispatcher.OnLoadSwingAnimEvent -= OnLoadSwing;
            _pitcher = ManagerSingleton<BallGameModel>.Instance.FielderCollection.Get(eDefensePosition.ke_Pitcher);
            _pitcher.AnimationEventDispatcher.OnLoadSwingAnimEvent += OnLoadSwing;
        }

        bool ShouldPlayLoadSwing()
        {
            // Check that the ball is in the strike zone. If we miss the strike zone by a lot, the can swing animation won't play
            if (ManagerSingleton<BallGameModel>.Instance.WasBallPitched && _runner.IsAnimPlaying(OffAnimHelper.CanSwingTagHash))
            {
                // A thrown ball with the can-swing animation playing allows loading with no delay,
                // even without the pitcher's event.
                _canLoadSwing = true;
                _loadSwingDelay = 0;
            }
            // All five conditions must hold; once _swingLoaded is set, it stays true until the
            // next OnStart.
            return 
                !_swingLoaded && 
                _canLoadSwing &&
                _loadSwingDelay <= 0 && 
                !ManagerSingleton<BallGameModel>.Instance.WasPitchCaught && 
                _runner.IsAnimPlaying(OffAnimHelper.CanSwingTagHash);
        }

        float GetNextRandomIdleAnimTime()
        {
            return ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime + _baseDelayBetweenRandomIdleAnim.Value + UnityEngine.Random.Range(-_randomIdleAnimDelayVariation.Value, _randomIdleAnimDelayVariation.Value);
        }
    }
}
