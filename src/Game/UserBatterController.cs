/*
 * User batter input handling for each frame. It reads the swing and bunt buttons for the offense
 * user's device and detects a fresh press from the accumulated hold time. It turns the direction
 * input into a displacement inside the batter boxes. From the current BattingState and animator
 * tag, it starts a swing or bunt, or returns to Idle when the action finishes or is aborted. The
 * current batting action then gets its user update.
 */
using UnityEngine;
using GameFramework;

namespace Game
{
	public class UserBatterController : BatterController
	{
		private Device						_device;
		private bool						_swingGetButton;
		private bool						_swingGetButtonDown;
		private float						_swingPressTime;
		private bool						_buntGetButton;
		private bool						_buntGetButtonDown;
		private float						_buntPressTime;
		
		public UserBatterController( Runner runner ) : base( runner )
		{
			// The device comes from the game setup's offense user, not from the runner passed in.
			_device	= ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserOffense().Device;
            runner.RealBatSupported = true;
		}
		
		private string SwingInputStr
		{
			get { return InputUtils.GetInputName( InputUtils.eInput.Batting_Swing, ( int )_device ); }
		}
		
		private string BuntInputStr
		{
			get { return InputUtils.GetInputName( InputUtils.eInput.Batting_Bunt, ( int )_device ); }
		}

        public override void Execute(float deltaTime)
        {
            base.Execute(deltaTime);

            _swingGetButton = InputManagerAbstractionLayer.Instance.GetButton(SwingInputStr);
            // A press counts as new only when the hold timer was still 0 from the previous frame.
            // At a deltaTime of 0.016, the first held frame reports down and sets the timer to
            // 0.016; later held frames do not report down, and releasing resets the timer to 0.
            _swingGetButtonDown = _swingGetButton && _swingPressTime == 0;
            _swingPressTime = _swingGetButton ? _swingPressTime + deltaTime : 0;

            _buntGetButton = InputManagerAbstractionLayer.Instance.GetButton(BuntInputStr);
            _buntGetButtonDown = _buntGetButton && _buntPressTime == 0;
            _buntPressTime = _buntGetButton ? _buntPressTime + deltaTime : 0;

            // The flag sets passed to GetInputDirection differ between the Natural mobile control
            // type and every other type.
            if (ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.MobileControlType == eMobileControlType.Natural)
            {
                BattingInput = InputUtils.GetInputDirection((int)_device, false, false, false, false, false, false);
            }
            else
            {
                BattingInput = InputUtils.GetInputDirection((int)_device, true, false, false, false, true, false);
            }
            // Input x maps onto the left-of-plate axis and y onto the in-front axis. The result is
            // normalized, so a diagonal is no faster than a straight push, and zero input stays
            // zero.
            Vector3 localInputDir = (BattingInput.x * SimMathConstants.LeftOfHomePlate + BattingInput.y * SimMathConstants.InFrontOfHomePlate).normalized;
            BatterBoxes batterBoxes = ManagerSingleton<BallGameModel>.Instance.BatterBoxes;
            // The direction is split into the batter boxes' forward and right components, each
            // with its own speed, and scaled by deltaTime so movement does not depend on frame
            // rate.
            Displacement = Vector3.Project(localInputDir, batterBoxes.Forward) * Batter.BatterVerticalMovementSpeed * deltaTime + Vector3.Project(localInputDir, batterBoxes.Right) * Batter.BatterLateralMovementSpeed * deltaTime;

            // A new action can start only from Idle while animator layer 0 is in a state tagged
            // CanSwing. If both buttons are fresh in the same frame, the swing wins.
            if( Batter.BattingState == BattingState.Idle && Batter.Mecanim.GetCurrentAnimatorStateInfo( 0 ).tagHash == OffAnimHelper.CanSwingTagHash )
            {
                Batter.HoldBack = false;

                if( _swingGetButtonDown )
                {
                    SetState( BattingState.Swinging );
                }
                else if( _buntGetButtonDown )
                {
                    SetState( BattingState.Bunting );
                }
            }
            else
            {
                // An abort needs three things: the ball has not been hit, the current state's
                // button is no longer active, and the state reports itself abortable. HoldBack is
                // set only when the aborted state was a swing.
                bool aborted = !ManagerSingleton<BallGameModel>.Instance.WasBallHit && !IsStateActive() && IsAbortable();
                if( IsReadyForTransition() || aborted )
                {
                    Batter.HoldBack = aborted && Batter.BattingState == BattingState.Swinging;
                    SetState( BattingState.Idle );
                }
            }
            
            if( Batter.CurrentAction != null )
            {
                Batter.CurrentAction.ExecuteUser( deltaTime );
            }
		}
		
		/// <summary>
		/// A swing stays active while the swing button is held. A bunt counts as active except on a
		/// frame with a fresh bunt press. Every other state counts as active.
		/// </summary>
		private bool IsStateActive()
		{
			switch( Batter.BattingState )
			{
			case BattingState.Bunting:
				return !_buntGetButtonDown;
			case BattingState.Swinging:
				return _swingGetButton;
			}
			
			return true;
		}
	}
}
