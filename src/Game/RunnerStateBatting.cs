/*
 * Drives the batter at the plate. In picks an entry animation from the hold-back and bunting flags
 * and from whether a pitch is in flight, and subscribes to animation events on the runner and the
 * current pitcher. Execute runs transitions first, then counts down the load-swing delay that the
 * pitcher's event starts, and plays the load-swing animation once. Out removes every subscription,
 * so In and Out must stay paired.
 */
using System;
using GameFramework;
using UnityEngine;
using Game.debug;

namespace Game {
	[RequireComponent( typeof(RunnerStateMachine) )]
	public class RunnerStateBatting : RunnerState
	{
		private const float _kBaseDelayBetweenRandomIdleAnim = 7.0f;
		private const float _kRandomIdleAnimDelayVariation = 2.0f;
   		private const float _kShowBatterTimer = 0.25f;
		
		/// <summary>
		/// Set once the load-swing animation has played, so it plays at most once per entry into
		/// this state.
		/// </summary>
		private bool _swingLoaded;
		private bool _playCheckSwing;
		private bool _canLoadSwing;
		private float _loadSwingDelay;
		private float _nextIdleRandomAnimTime = float.MaxValue;
		/// <summary>
		/// Kept so that Out and a substitution unsubscribe from the same dispatcher that In
		/// subscribed to.
		/// </summary>
		private Fielder _pitcher;

		public override bool In()
		{
			_swingLoaded = false;
			_playCheckSwing = false;
			_canLoadSwing = false;
			_loadSwingDelay = 0.0f;
			_pitcher = ManagerSingleton<BallGameModel>.Instance.FielderCollection.Get(eDefensePosition.ke_Pitcher);
			_pitcher.AnimationEventDispatcher.OnLoadSwingAnimEvent += OnLoadSwing;
			ManagerSingleton<BallGameModel>.Instance.OnPitcherSubstitution += HandleOnPitcherSubstitution;

			Runner.SetRunningAnimationSpeed(0.0f);
			
			// Hold-back path: the check swing comes from the CanCheckSwing animation event, and
			// only once, since OnCanCheckSwing clears _playCheckSwing.
			if ( Runner.HoldBack )
			{
				_playCheckSwing = true;
				Runner.AnimationEventDispatcher.OnBatterToIdleAnimEvent += OnBatterToIdle;
				Runner.AnimationEventDispatcher.OnCanCheckSwingAnimEvent += OnCanCheckSwing;
			}
			else if ( (Runner.WasBunting) )
			{
				Runner.PlayAnim( OffAnimHelper.AnimType.ExitBunt );

				// After a bunt, a pitch still in flight (pitched, not caught) sends the batter to
				// the loaded stance at the exit animation's to-idle event; otherwise the batter
				// goes to idle.
				if ( ( ManagerSingleton<BallGameModel>.Instance.WasBallPitched ) && (!ManagerSingleton<BallGameModel>.Instance.WasPitchCaught ) )
				{
					Runner.AnimationEventDispatcher.OnBatterToIdleAnimEvent += OnBatterToLoaded;
				}
				else
				{
					Runner.AnimationEventDispatcher.OnBatterToIdleAnimEvent += OnBatterToIdle;
				}
			}
			else if ( ( ManagerSingleton<BallGameModel>.Instance.WasBallPitched ) && (!ManagerSingleton<BallGameModel>.Instance.WasPitchCaught ) )
			{
				// A pitch already in flight goes straight to the loaded stance; null is passed
				// because the handler ignores its argument.
				OnBatterToLoaded( null );
			}
			else if ( Runner.IsAnimStatePlaying( OffAnimHelper.LoadedStateHash ) )
			{
				Runner.PlayAnim( OffAnimHelper.AnimType.LoadToIdle );
			}
			else
			{
				OnBatterToIdle( null );
			}

			Runner.EnableBaseballBatOnReset = true;
			Runner.EnableBat( true );
			
			if (ManagerSingleton<ReplayManager>.Instance != null)
			{
				ManagerSingleton<ReplayManager>.Instance.AddRunnerRecord( Runner, ReplayManager.PlayerActionType.Batting );
			}
			
			return false;
		}
		
		public override bool Execute()
		{
			if ( GetSM().ExecuteTransitions() )
			{
				return true;
			}

			if ( _canLoadSwing )
			{
				// The delay only runs once loading is allowed, and it may drop below zero, which
				// ShouldPlayLoadSwing accepts.
				if ( _loadSwingDelay > 0 )
				{
					_loadSwingDelay -= GetSM().DeltaTime;
				}
			}
				
			if ( ShouldPlayLoadSwing() )
			{
				_swingLoaded = true;
				Runner.PlayAnim(OffAnimHelper.AnimType.LoadSwing);
			}
			
			return base.Execute();
		}
		
		public override void Out()
		{
			// All handlers are removed whichever branch of In added them; removing one that was
			// never added does nothing.
			Runner.AnimationEventDispatcher.OnBatterToIdleAnimEvent -= OnBatterToIdle;
			Runner.AnimationEventDispatcher.OnBatterToIdleAnimEvent -= OnBatterToLoaded;
			Runner.AnimationEventDispatcher.OnCanCheckSwingAnimEvent -= OnCanCheckSwing;
			_pitcher.AnimationEventDispatcher.OnLoadSwingAnimEvent -= OnLoadSwing;
			ManagerSingleton<BallGameModel>.Instance.OnPitcherSubstitution -= HandleOnPitcherSubstitution;
			Runner.Mecanim.ResetTrigger(OffAnimHelper.IsLoadSwingHash);
		}

		private void HandleOnPitcherSubstitution(bool forced)
		{
			// Moves the load-swing subscription to the new pitcher, so Out later unsubscribes from
			// the dispatcher that is actually in use.
			_pitcher.AnimationEventDispatcher.OnLoadSwingAnimEvent -= OnLoadSwing;
			_pitcher = ManagerSingleton<BallGameModel>.Instance.FielderCollection.Get(eDefensePosition.ke_Pitcher);
			_pitcher.AnimationEventDispatcher.OnLoadSwingAnimEvent += OnLoadSwing;
		}
		
		private bool ShouldPlayLoadSwing()
		{
			// A pitched ball during the can-swing animation forces loading on and drops any
			// remaining delay, so the swing can load this frame even without the pitcher's event.
			if ( ( ManagerSingleton<BallGameModel>.Instance.WasBallPitched ) && (Runner.IsAnimPlaying( OffAnimHelper.CanSwingTagHash )) )
			{
				_canLoadSwing = true;
				_loadSwingDelay = 0f;
			}
			bool ret = !_swingLoaded && _canLoadSwing && _loadSwingDelay <= 0f &&
					   !ManagerSingleton<BallGameModel>.Instance.WasPitchCaught &&
					   ( Runner.IsAnimPlaying( OffAnimHelper.CanSwingTagHash ) );

			return ret;
		}

		private void OnBatterToLoaded( AnimationEvent animationEvent )
		{
			Runner.PlayAnim( OffAnimHelper.AnimType.LoadSwingState );
		}
		
		private void OnBatterToIdle( AnimationEvent animationEvent )
		{
			_nextIdleRandomAnimTime = GetNextRandomIdleAnimTime();
			Runner.OnBatterToIdle( false );
		}
		
		private void OnCanCheckSwing( AnimationEvent animationEvent )
		{
			if ( _playCheckSwing )
			{
				_playCheckSwing = false;
				AnimData data = OffAnimHelper.GetCheckSwingData( Runner.PlayerData.BattingHeight );
				Runner.PlayAnim( data );
			}
		}

		private void OnLoadSwing( AnimationEvent animationEvent )
		{
			_canLoadSwing = true;
			// Starts the wait before loading; Execute subtracts the state machine's DeltaTime from
			// it each frame.
			_loadSwingDelay = ManagerSingleton<BallGameModel>.Instance.RunningConstants.BatterLoadSwingDelay;

			FacialAnimHelper.UpdateFacialMood( FacialAnimHelper.AnimType.Concentrated, Runner );
		}		
		
		private float GetNextRandomIdleAnimTime()
		{
			// Play time plus 7 plus a random offset from -2 to 2; at play time 10 this gives 15 to
			// 19.
			return (ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime + _kBaseDelayBetweenRandomIdleAnim + UnityEngine.Random.Range(-_kRandomIdleAnimDelayVariation, _kRandomIdleAnimDelayVariation));
		}
	}	
}
