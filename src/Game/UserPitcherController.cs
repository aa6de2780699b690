/*
 * Runs a human-controlled pitcher each frame for one input device. It reads the pitch and pickoff
 * buttons, slides the pitcher sideways within a limited circle, and passes pitch or pickoff
 * requests to the pitcher's behavior tree. The constructor resolves the device and pitch input,
 * then ResetControlScheme builds the pickoff buttons for the modern or classic fielding scheme.
 * Execute refreshes the button edge states before UpdatePickOff and the pitch check read them.
 * PitcherState gates the flow: a pitch, the ranked auto-pitch timer and
 * CalculatePitcherDisplacement all require Idle, pitches and pickoffs move the state away from
 * Idle, and Reset returns it to Idle.
 */
using UnityEngine;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using GameFramework;

namespace Game
{
	public class UserPitcherController : PitcherController 
	{
		#region Variables
		/// <summary>
		/// Set when a user pitch is accepted and cleared only by Reset, so UpdateMove stops moving
		/// the pitcher during the delivery.
		/// </summary>
		private bool _isPitching;
		private string _pitchInputStr;
		private bool _pitchGetButton;
		private bool _pitchGetButtonDown;
		/// <summary>
		/// Seconds the pitch button has been held; zero means it was not held last frame, which is
		/// how Execute detects the first frame of a press.
		/// </summary>
		private float _pitchPressTime;
		/// <summary>
		/// Holds one entry under the modern scheme and three (first, second, third base) under the
		/// classic scheme.
		/// </summary>
		private List<ThrowControl> _pickoffControlScheme;
		private int _deviceNumber;
		private eFielderControlScheme _controlScheme;
		/// <summary>
		/// Seconds spent in Idle during ranked games; when it reaches the ranked delay, a pitch is
		/// thrown automatically.
		/// </summary>
		private float _timeToThrow;
		#endregion

		#region constructor
		public UserPitcherController ( Fielder pitcher )
			: base( pitcher )
		{
			// The device belongs to the user currently on defense, so every input name below is
			// read from that player's controller.
			GameFramework.Device deviceNumber = ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserDefense ().Device;
			_deviceNumber = ( int )deviceNumber;
			_pitchInputStr = InputUtils.GetInputName( InputUtils.eInput.Pitching_Pitch, _deviceNumber );
			_pickoffControlScheme = new List<ThrowControl>();

			ResetControlScheme();
		}
		#endregion

		#region properties
		enum ePitcherInput{ Pitch, PickOff }
		private PitcherStates PitcherState { get; set; }
		/// <summary>
		/// Compared against the tag of the animator's current state on layer 0 to tell when the
		/// wind-up can start.
		/// </summary>
		private static readonly int _readyToPitchTagHash = Mecanim.StringToHash( "ReadyToPitch" );
		#endregion

		#region public methods
		public override void ResetControlScheme()
		{
			// Cleared first so that repeated calls rebuild the list instead of adding duplicate
			// buttons.
			_pickoffControlScheme.Clear();

			// Cache the controls for pickoffs
			if ( MultiplayerManager.IsOnlineGame && _deviceNumber == ( int )Device.NetworkDevice )
			{
				// For a remote player, the scheme comes from the network input and is cached so
				// that Execute can notice when it changes.
				_controlScheme = ManagerSingleton<MultiplayerManager>.Instance.NetworkInput.FielderControlScheme; 
			}
			else
			{
				_controlScheme = ManagerSingleton<GlobalData>.Instance.Session.FindUser( ( Device )_deviceNumber ).Options.FieldingControlScheme; 
			}

			// The modern scheme uses one pickoff button whose target is read from the stick when
			// pressed, so its location stays ke_None; the classic scheme binds each button to a
			// fixed base.
			if( _controlScheme == eFielderControlScheme.Modern )
			{
				_pickoffControlScheme.Add( new ThrowControl( InputUtils.GetInputName( InputUtils.eInput.Pitching_PickOff, _deviceNumber ), eThrowLocation.ke_None ) );
			}
			else
			{
				_pickoffControlScheme.Add( new ThrowControl( InputUtils.GetInputName( InputUtils.eInput.UI_Back, _deviceNumber ), eThrowLocation.ke_FirstBase ) );
				_pickoffControlScheme.Add( new ThrowControl( InputUtils.GetInputName( InputUtils.eInput.UI_Action2, _deviceNumber ), eThrowLocation.ke_SecondBase ) );
				_pickoffControlScheme.Add( new ThrowControl( InputUtils.GetInputName( InputUtils.eInput.UI_Action1, _deviceNumber ), eThrowLocation.ke_ThirdBase ) );
			}
		}

		public override void Execute( float deltaTime )
		{
			base.Execute( deltaTime );
			
			// If the network input's control scheme changed, update the control schemes
			if ( MultiplayerManager.IsOnlineGame && _deviceNumber == ( int )Device.NetworkDevice && _controlScheme != ManagerSingleton<MultiplayerManager>.Instance.NetworkInput.FielderControlScheme )
			{
				ResetControlScheme ();
			}

			// In ranked games, start the automatic pitch timer
			if ( ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Ranked && PitcherState == PitcherStates.Idle )
			{
				_timeToThrow += Time.deltaTime;
				
				// After firing, AutomaticPitch moves the state out of Idle, so the timer stays
				// stopped until Reset.
				if ( _timeToThrow >= ManagerSingleton<BallGameModel>.Instance.RankConstants.DelayBeforeAutomaticPitch )
				{
					AutomaticPitch ();
					
					_timeToThrow = 0.0f;
				}
			}
			
			// Update pitch input
			_pitchGetButton = InputManagerAbstractionLayer.Instance.GetButton( _pitchInputStr, false );
			// Edge detection: on the first held frame the press time is still 0, so down is true
			// and the time becomes deltaTime; on later frames the time is above 0 and down is
			// false; releasing the button sets it back to 0.
			_pitchGetButtonDown = _pitchGetButton && _pitchPressTime == 0.0f;
			_pitchPressTime = _pitchGetButton ? _pitchPressTime + deltaTime : 0.0f;
			
			// Update pickoff input
			foreach ( ThrowControl control in _pickoffControlScheme )
			{
				// Each pickoff button uses the same edge detection as the pitch button.
				control.GetButton = InputManagerAbstractionLayer.Instance.GetButton( control.InputStr, false );
				control.GetButtonDown = control.GetButton && control.PressTime == 0.0f;
				control.PressTime = control.GetButton ? control.PressTime + deltaTime : 0.0f;
			}

			// Update movement
			if ( !_isPitching && Pitcher.HasBall == true )
			{
				// The pitcher can move only while holding the ball and before a pitch has been
				// accepted.
				UpdateMove( deltaTime );
			}

			// Pickoffs
			UpdatePickOff();

			// Check if the pitcher press the pitching button and allow user to pitch
			if ( ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime >= 0.01f && Pitcher.HasBall == true && PitcherState == PitcherStates.Idle )
			{
				// A pitch starts only on the first frame of a press while the animator is in a
				// ReadyToPitch-tagged state and the game is in Play. CreatePitchData sets the
				// state to Pitching, so a second press cannot start another pitch.
				if ( Pitcher.Mecanim.GetCurrentAnimatorStateInfo( 0 ).tagHash == _readyToPitchTagHash && _pitchGetButtonDown && ManagerSingleton<BallGameModel>.Instance.State == eBallGameState.Play )
				{
					// Allow the pitcher to pitch
					_isPitching = true;
					
					// Create pitch data
					PitchData pitchData = CreatePitchData();
					
					// Set the pitch data in the pitcher BT
					Pitcher.PitcherBT.SetPitchData( pitchData );
					
					// Tell the BT it is ready to pitch
					Pitcher.PitcherBT.SetReadyToPitch( true );
				}
			}
		}

		public override void Reset()
		{
			// The timer runs only in ranked games, so it is only cleared there.
			if ( ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Ranked )
			{
				_timeToThrow = 0.0f;
			}
			
			base.Reset();
			
			// Reset controls to be in a basic state
			PitcherState = PitcherStates.Idle;
			_isPitching = false;
			Pitcher.PitcherBT.ResetPitcher();
			// Sets the behavior tree's AI variable to false, leaving it on user control.
			Pitcher.PitcherBT.SetAIVariable( false );

			Pitcher.PitcherBT.EnablePitchingBehavior();
		}
		#endregion

		#region protected methods
		protected override PitchData CreatePitchData()
		{
			PitchData pitchData;
			
			// Stick down gives a fast pitch and stick up a slow one; any other quadrant, including
			// a neutral stick, gives a medium pitch.
			InputUtils.eInputQuadrant quadrant = InputUtils.GetInputQuadrant( _deviceNumber, true, false, false, false );

			// Determine the speed type
			PitchSpeedType speedType = PitchSpeedType.None;
			if ( quadrant == InputUtils.eInputQuadrant.Down )
			{
				speedType = PitchSpeedType.Fast;
			}
			else if ( quadrant == InputUtils.eInputQuadrant.Up )
			{
				speedType = PitchSpeedType.Slow;
			}
			else
			{
				speedType = PitchSpeedType.Medium;
			}

			// Leaving Idle here stops the auto-pitch timer, the pitch check and sideways
			// displacement for the rest of the play.
			PitcherState = PitcherStates.Pitching;
			
			// Pass up or down value to the calculator to get the data
			pitchData = ManagerSingleton<PitchCalculator>.Instance.GetRandomPitch( speedType, Pitcher );
			
			return pitchData;
		}
		#endregion

		#region private methods
		private ThrowControl GetPickoffButtonDown()
		{
			// Returns the first control pressed this frame in list order, or null when none is
			// pressed.
			return _pickoffControlScheme.Find( s => s.GetButtonDown );
		}

		private eThrowLocation GetPickoffThrowLocation ( ThrowControl buttonDown )
		{
			eThrowLocation returnValue = eThrowLocation.ke_None;

			if( buttonDown != null )
			{
				if( _controlScheme == eFielderControlScheme.Modern )
				{
					// The target base comes from the stick quadrant at the moment the button is
					// pressed.
					returnValue = InputUtils.GetTargetBaseFromQuandrant( _deviceNumber, false, false );
				}
				else
				{
					returnValue = buttonDown.Location;
				}
			}
			return returnValue;
		}

		private void AutomaticPitch ()
		{
			PitcherState = PitcherStates.Pitching;
			
			// The automatic-pitch event is dispatched even when the game is over; the pitch data
			// and the ready flag are only sent while it continues.
			Pitcher.DispatchAutomaticPitch ();
			
			// Make sure the game isn't over before continuing to pitch
			if ( !ManagerSingleton<BallGameModel>.Instance.IsGameOver )
			{
				PitchData pitchData = CreatePitchData (); 
				
				// Set the pitch data in the pitcher BT
				Pitcher.PitcherBT.SetPitchData( pitchData );
				
				// Tell the BT it is ready to pitch
				Pitcher.PitcherBT.SetReadyToPitch( true );
			}
		}

		private bool AllRunnersLeadoffComplete ()
		{
			// Starts true, so having no runners on base counts as all leadoffs complete.
			bool leadoffsComplete = true;

			foreach ( Runner runner in ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunnersWithoutBatter )
			{
				leadoffsComplete &= runner.IsLeadoffComplete;
			}

			return leadoffsComplete;
		}

		private void UpdatePickOff ()
		{
			if ( !ManagerSingleton<BallGameModel>.Instance.FieldingMode )
			{
				ThrowControl buttonDown = GetPickoffButtonDown();
				eThrowLocation throwLocation = GetPickoffThrowLocation( buttonDown );

				// A ke_None target fails RunnerOnSelectedBase, and home plate is excluded here, so
				// only a throw to an occupied first, second or third base passes.
				bool executeThrow = buttonDown != null && throwLocation != eThrowLocation.ke_HomePlate && RunnerOnSelectedBase( throwLocation ) && Pitcher.HasBall && AllRunnersLeadoffComplete();

				// No pickoff is started while another one is in progress or while the pitcher is
				// already throwing or pitching.
				if ( executeThrow && !ManagerSingleton<BallGameModel>.Instance.PickOff && !Pitcher.IsThrowing && !Pitcher.IsPitching )
				{
					Pitcher.ThrowLocation = throwLocation;
					Pitcher.ThrowType = eThrowType.PickOff;
					ManagerSingleton<BallGameModel>.Instance.DispatchPickOffIntent( throwLocation );
					
					// Set behavior state to pickoff 
					PitcherState = PitcherStates.PickOff;
					
					// Tell the behavior tree we are ready to pickoff
					Pitcher.PitcherBT.SetReadyToPickOff( true );
				}
			}
		}

		/// <summary>
		/// Moves the pitcher along the negative of its own right axis, scaled by the stick's x
		/// value, the movement speed and deltaTime; for example, x 0.5, speed 2 and deltaTime 0.02
		/// give a length of 0.02. Returns zero unless the pitcher owns the ball and is Idle.
		/// </summary>
		public Vector2 CalculatePitcherDisplacement( float deltaTime )
		{
			if ( Baseball.Owner == Pitcher && PitcherState == PitcherStates.Idle )
			{
				Vector2 joystickDirection = InputUtils.GetInputDirection( _deviceNumber, true, false, false, false, true, false );
				float x = joystickDirection.x;
				
				return -Pitcher.transform.right.ToVector2XZ() * x * Pitcher.PitcherMovementSpeed * deltaTime;
			}
			else
			{
				return Vector2.zero;
			}
		}

		public bool RunnerOnSelectedBase( eThrowLocation throwLocation )
		{
			// Returns false for ke_None.
			if ( throwLocation != eThrowLocation.ke_None )
			{
				ListExtension.Filter<Runner> runners = ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners;
				bool runnerOnFirst = runners.Exists( r => r.IsAtLocation( eBaseType.ke_FirstBase ) );
				bool runnerOnSecond = runners.Exists( r => r.IsAtLocation( eBaseType.ke_SecondBase ) );
				bool runnerOnThird = runners.Exists( r => r.IsAtLocation( eBaseType.ke_ThirdBase ) );

				if ( throwLocation == eThrowLocation.ke_FirstBase && runnerOnFirst )
				{
					return true;
				}
				else if ( throwLocation == eThrowLocation.ke_SecondBase && runnerOnSecond )
				{
					return true;
				}
				else if ( throwLocation == eThrowLocation.ke_ThirdBase && runnerOnThird )
				{
					return true;
				}
				else if ( throwLocation == eThrowLocation.ke_HomePlate )
				{
					// Home plate counts as valid when any base is occupied.
					if ( runnerOnFirst || runnerOnSecond || runnerOnThird )
					{
						return true;
					}
				}
			}

			return false;
		}

		private void UpdateMove( float deltaTime )
		{
			if ( !ManagerSingleton<BallGameModel>.Instance.FieldingMode )
			{
				Vector2 adjust = Vector2.zero;
				float displacement = 0.0f;
				
				Vector3 pitcherRight = ManagerSingleton<BallGameModel>.Instance.StrikeZoneCollider.transform.right;

				Vector2 direction = InputUtils.GetInputDirection( _deviceNumber, true, false, false, false, true, false );
				// Only the horizontal stick axis is used; if what remains is under 0.1, it is
				// treated as no input.
				direction.y = 0;
				float movement = direction.magnitude;
				
				if( movement < 0.1f )
				{
					direction = Vector2.zero;
				}

				displacement = direction.x * Pitcher.PitcherMovementSpeed;
				// Moves along the strike-zone collider's right axis rather than along the
				// pitcher's own axis.
				adjust = ( displacement * pitcherRight.normalized * deltaTime ).ToVector2XZ ();

				Vector2 center = ManagerSingleton<BallGameModel>.Instance.GetFielderDefaultPosition( eDefensePosition.ke_Pitcher ).position.ToVector2XZ();
				
				Vector2 displacementVector2XZ = adjust;
				Vector2 newPosition = Pitcher.GetXZPosition() + displacementVector2XZ;
				
				Vector2 offset = newPosition - center;
				// Clamps the pitcher to a circle around the default pitcher position; for example,
				// with a maximum of 1, an offset of (1.2, 0) becomes (1, 0) from the center.
				if( offset.sqrMagnitude > Pitcher.PitcherMoveMaxDistance * Pitcher.PitcherMoveMaxDistance )
				{
					newPosition = offset.normalized * Pitcher.PitcherMoveMaxDistance + center;
				}
				
				// The position is stored in PitcherPosition and then applied to the fielder's XZ
				// position.
				PitcherPosition = newPosition;
				Pitcher.SetPosition_XZ ( newPosition.ToVector3XZ () );
			}
		}
		#endregion
	}
}
