/*
 * Turns one device's input into movement and throw requests for a human-controlled fielder.
 * SetControlScheme builds the throw bindings for the Modern or Classic scheme; Execute polls every
 * binding each frame, then runs the focused path (movement, base coverage, throws) or the
 * unfocused path (base coverage and a throw right after a catch). Every throw request goes through
 * CheckDoThrow, which validates the target and writes ThrowLocation and ThrowType on the fielder,
 * upgrading to a fast out attempt when a throw press and a matching stick flick both fall within
 * the flick window, with press times recorded by UpdateFastThrow.
 */
using UnityEngine;
using GameFramework;
using System.Collections.Generic;

namespace Game
{
    public class UserFielderController : BaseFielderController
    {
        private float CurrentPlayTime
        {
            get
            {
                return ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
            }
        }

        public UserFielderController(Fielder fielder, Camera fieldingCamera, int deviceNumber) :
            base(fielder)
        {
            _deviceNumber = deviceNumber;
            _fieldingCamera = fieldingCamera;
            _stickFlick = new StickFlick(_deviceNumber);

            // Negative infinity makes the elapsed time in IsFastThrowPossible infinite until a
            // throw press is recorded, so no fast throw is possible before then.
            _lastThrowPressTime = float.NegativeInfinity;

            _throwControlScheme = new List<ThrowControl>();
            SetControlScheme();
        }
        
        /// <summary>
        /// Clears first so repeated calls, such as the one from Execute when the network scheme
        /// changes, don't stack bindings.
        /// </summary>
        public void SetControlScheme()
        {
            _throwControlScheme.Clear();
            // Device number 4 in an online game takes its scheme from the multiplayer network
            // input; other devices use their session user's option, or Classic when the session
            // has no user for that device.
            if (MultiplayerManager.IsOnlineGame && _deviceNumber == 4)
            {
                _controlScheme = ManagerSingleton<MultiplayerManager>.Instance.NetworkInput.FielderControlScheme;
            }
            else
            {
                User tempUser = ManagerSingleton<GlobalData>.Instance.Session.FindUser((GameFramework.Device)_deviceNumber);
                if (tempUser == null)
                {
                    _controlScheme = eFielderControlScheme.Classic;
                }
                else
                {
                    _controlScheme = tempUser.Options.FieldingControlScheme;
                }
            }


            // Modern has one throw button whose ke_None location is later resolved from the stick;
            // Classic gives each base its own button. The left bumper cutoff binding is appended
            // in both schemes.
            if (_controlScheme == eFielderControlScheme.Modern)
            {
                _throwControlScheme.Add(new ThrowControl(InputUtils.GetInputName(InputUtils.eInput.Fielding_Throw, _deviceNumber), eThrowLocation.ke_None));
            }
            else
            {
                _throwControlScheme.Add(new ThrowControl(InputUtils.GetInputName(InputUtils.eInput.UI_Back, _deviceNumber), eThrowLocation.ke_FirstBase));
                _throwControlScheme.Add(new ThrowControl(InputUtils.GetInputName(InputUtils.eInput.UI_Action2, _deviceNumber), eThrowLocation.ke_SecondBase));
                _throwControlScheme.Add(new ThrowControl(InputUtils.GetInputName(InputUtils.eInput.UI_Action1, _deviceNumber), eThrowLocation.ke_ThirdBase));
                _throwControlScheme.Add(new ThrowControl(InputUtils.GetInputName(InputUtils.eInput.UI_Select, _deviceNumber), eThrowLocation.ke_HomePlate));
            }
            _throwControlScheme.Add(new ThrowControl(InputUtils.GetInputName(InputUtils.eInput.UI_LeftBumper, _deviceNumber), eThrowLocation.ke_Cutoff));
        }

        /// <summary>
        /// List.Find returns the first binding pressed this frame in list order, or null; if a
        /// Classic player presses the first-base and cutoff buttons together, first base wins.
        /// </summary>
        ThrowControl GetThrowButtonDown()
        {
            return _throwControlScheme.Find(s => s.GetButtonDown);
        }

        /// <summary>
        /// No press gives ke_None; a Modern press (location ke_None) is resolved from the stick
        /// quadrant, which falls back to first base when the stick names no base.
        /// </summary>
        eThrowLocation GetThrowLocation(ThrowControl buttonDown)
        {
            eThrowLocation throwLocation = eThrowLocation.ke_None;

            if (buttonDown != null)
            {
                throwLocation = buttonDown.Location;
                if (throwLocation == eThrowLocation.ke_None)
                {
                    throwLocation = GetThrowLocationTypeFromInput(eThrowType.OutAttempt);
                }
            }

            return throwLocation;
        }

        /// <summary>
        /// FielderController.Update calls this while the fielder has the ball, even when AI is
        /// active; it keeps the flick history current and stamps the play time whenever
        /// GetThrowButtonDown finds a press, for IsFastThrowPossible.
        /// </summary>
        public void UpdateFastThrow()
        {
            _stickFlick.Update();

            ThrowControl throwDown = GetThrowButtonDown();
            if (throwDown != null)
            {
                _lastThrowPressTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
            }
        }

        public override void Execute(float deltaTime)
        {
            base.Execute(deltaTime);

            if (!ManagerSingleton<BallGameModel>.Instance.IsHalfInningOver())
            {
                // Keeps a device-4 online fielder in step with a scheme change arriving over the
                // network.
                if (
                    MultiplayerManager.IsOnlineGame 
                    && _deviceNumber == 4
                    && _controlScheme != ManagerSingleton<MultiplayerManager>.Instance.NetworkInput.FielderControlScheme
                    )
                {
                    SetControlScheme();
                }

                int schemeCount = _throwControlScheme.Count;
                // Each binding tracks held state, a press edge and hold time: GetButtonDown is
                // true only on the first held frame, while PressTime is still 0, so three held
                // frames give true, false, false, and release resets PressTime to 0.
                for (int ii = 0; ii < schemeCount; ii++)
                {
                    _currentControl = _throwControlScheme[ii];

                    _currentControl.GetButton = (InputManagerAbstractionLayer.Instance.GetButton(_currentControl.InputStr, false));
                    if (_currentControl.GetButton)
                    {
                        _currentControl.GetButtonDown = (_currentControl.PressTime == 0.0f);
                        _currentControl.PressTime += (deltaTime);
                    }
                    else
                    {
                        _currentControl.GetButtonDown = false;
                        _currentControl.PressTime = 0.0f;
                    }
                }

                // must be in this order to allow soft throw from catch before ending his reaction time
                if ( FielderIsFocused && !ForceAIControll && !AssistedFielding )
                {
                    ExecuteFocusedFielder();
                }
                else
                {
                    ExecuteUnfocusedFielder();
                }
            }
        }

        private void ExecuteFocusedFielder()
        {
            UpdateMovement();

            CoverExitedBases();

            UpdateThrow();
        }

        /// <summary>
        /// Acts only during live fielding after the fielder has touched a base. Once outside that
        /// base's cover-exit radius with no assigned base, the fielder gives up the base if it was
        /// the defender there, and the dispatcher sends an available fielder if the base is neither
        /// covered nor assigned. Still inside the radius but off every base and with no catches, it
        /// asks the dispatcher to cover that base if nobody does.
        /// </summary>
        private void CoverExitedBases()
        {
            if (ManagerSingleton<BallGameModel>.Instance.FieldingMode && !ManagerSingleton<BallGameModel>.Instance.IsBallDead && Fielder.LastTouchingBase != eBaseType.ke_None)
            {
                if (!Fielder.IsInCoverExitRadius(Fielder.LastTouchingBase))
                {
                    if (Fielder.AssignedBase == eBaseType.ke_None)
                    {
                        Base b = ManagerSingleton<BallGameModel>.Instance.Bases[(int)Fielder.LastTouchingBase];
                        // Compares defensive positions, so only this fielder's own claim on the
                        // base is cleared.
                        if (b.DefendingFielder != null && b.DefendingFielder.DefensivePosition == Fielder.DefensivePosition)
                        {
                            b.DefendingFielder = null;
                        }
                        if (!ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.IsBaseCoveredOrAssignedCoverage(Fielder.LastTouchingBase))
                        {
                            ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.CoverBase(ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.GetAvailableFieldersForCover(Fielder.LastTouchingBase, Fielder), Fielder.LastTouchingBase);
                        }
                    }
                }
                else if (!Fielder.HasCatches && Fielder.CurrentTouchingBase == eBaseType.ke_None)
                {
                	if ( !ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.IsBaseCoveredOrAssignedCoverage(Fielder.LastTouchingBase) )
                    {
                		ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.CoverBase(Fielder.LastTouchingBase);
                	}
                }
            }
        }

        /// <summary>
        /// Runs when the fielder isn't focused, or is forced to AI or assisted; coverage still
        /// runs, and after at least one catch the best-catcher position or a catching fielder can
        /// still queue a throw.
        /// </summary>
        private void ExecuteUnfocusedFielder()
        {
            CoverExitedBases();

            if (ManagerSingleton<BallGameModel>.Instance.Baseball.CatchCount > 0)
            {
                if (Fielder.DefensivePosition == ManagerSingleton<BallGameModel>.Instance.BestCatcherPosition || Fielder.IsCatching)
                {
                    // Reads the same left bumper as the cutoff binding, and the held state is
                    // checked first, so here that button clears any queued throw instead of
                    // requesting a cutoff throw.
                    _cancelCutoffButton = InputManagerAbstractionLayer.Instance.GetButton(CancelCutoffStr, false);
                    if (_cancelCutoffButton)
                    {
                        Fielder.ThrowLocation = eThrowLocation.ke_None;
                        Fielder.ThrowType = eThrowType.None;
                    }
                    else
                    {
                        ThrowControl throwDown = GetThrowButtonDown();
                        if (throwDown != null)
                        {
                            eThrowType throwType = eThrowType.OutAttempt;
                        
                            eThrowLocation tempLocationType = GetThrowLocation(throwDown);
                            CheckDoThrow(tempLocationType, throwType); //immediately after fielder catch the ball
                        }
                    }
                }
            }
        }
        private string CancelCutoffStr
        {
            get { return InputUtils.GetInputName(InputUtils.eInput.UI_LeftBumper, _deviceNumber); }
        }

        /// <summary>
        /// Only a ball holder who isn't already throwing can queue a throw and update the halo
        /// wedge; a fielder still catching can queue one too, without the wedge.
        /// </summary>
        void UpdateThrow()
        {
            if (!ManagerSingleton<BallGameModel>.Instance.IsHalfInningOver())
            {
                if (Fielder.HasBall)
                {
                    // we need to update as much as possible
                    // so we keep track of the inputs as often as possible :)
                    _stickFlick.Update();

                    if (!Fielder.IsThrowing)
                    {
                        ThrowControl throwDown = GetThrowButtonDown();

                        if (throwDown != null)
                        {
                            eThrowType throwType = eThrowType.OutAttempt;
                        
                            eThrowLocation tempLocationType = GetThrowLocation(throwDown);
                            CheckDoThrow(tempLocationType, throwType);

                            // Reads back the fielder's current location: the new target if
                            // CheckDoThrow accepted it, otherwise whatever was set before. The
                            // wedge shows only for a base target, not for ke_None or the cutoff.
                            eThrowLocation newThrowLocation = Fielder.ThrowLocation;
                            if (newThrowLocation != eThrowLocation.ke_None && newThrowLocation != eThrowLocation.ke_Cutoff)
                            {
                                Fielder.EnableHaloWedge(true);
                                Fielder.SetHaloThrowDirection(newThrowLocation);
                            }
                            else
                            {
                                Fielder.EnableHaloWedge(false);
                            }
                        }
                    }
                }
                else if (Fielder.IsCatching)
                {
                    ThrowControl throwDown = GetThrowButtonDown();
                    if (throwDown != null)
                    {
                        eThrowType throwType = eThrowType.OutAttempt;

                        eThrowLocation tempLocationType = GetThrowLocation(throwDown);
                        CheckDoThrow(tempLocationType, throwType);
                    }
                }
            }
        }
        /// <summary>
        /// Writes ThrowLocation and ThrowType only when the fielder isn't already throwing and the
        /// request passes every check below; a rejected request leaves both untouched.
        /// </summary>
        private void CheckDoThrow(eThrowLocation throwLocation, eThrowType throwType)
        {
            if (!Fielder.IsThrowing)
            {
                // A cutoff throw needs a thrower who isn't an infielder and a cutoff fielder on
                // the field; otherwise the request becomes ke_None and is dropped.
                bool hasValidCutoff = !Fielder.IsInfielder() && ManagerSingleton<BallGameModel>.Instance.IsThereACutoffFielder();
                if (throwLocation == eThrowLocation.ke_Cutoff && !hasValidCutoff)
                {
                    throwLocation = eThrowLocation.ke_None;
                }

                // A throw to the base the fielder is standing on is ignored.
                if (throwLocation != eThrowLocation.ke_None  && Fielder.CurrentTouchingBase != throwLocation.GetBase())
                {
                    bool validThrowLocation = false;
                    if (throwType != eThrowType.FakeThrow && throwLocation != eThrowLocation.ke_Cutoff)
                    {
                        Fielder.eThrowDistance throwDistanceType;
                        // GetThrowDistance gives infinity for an unreachable target, so only a
                        // finite distance makes a base throw valid; fake and cutoff throws skip
                        // this check.
                        float throwDistance = Fielder.GetThrowDistance(Fielder.GetPosition().ToVector2XZ(), ManagerSingleton<BallGameModel>.Instance.Bases[(int)throwLocation.GetBase()].GetPosition().ToVector2XZ(), out throwDistanceType);
                        validThrowLocation = throwDistance < Mathf.Infinity;
                    }

                    if (validThrowLocation || throwType == eThrowType.FakeThrow || throwLocation == eThrowLocation.ke_Cutoff)
                    {
                        // A valid throw is upgraded to a fast out attempt when IsFastThrowPossible
                        // holds.
                        if (IsFastThrowPossible(throwLocation))
                        {
                            throwType = eThrowType.FastOutAttempt;
                        }

                        Fielder.ThrowLocation = throwLocation;
                        Fielder.ThrowType = throwType;
                    }
                }
            }
        }

        /// <summary>
        /// Both a recent throw press and a stick flick toward the target's quadrant must fall
        /// within UserInputFastThrowFlickTime. With a window of 0.3, a press at 10.0 and a current
        /// play time of 10.2, the gap of 0.2 passes, and the answer then rests on HasFlicked.
        /// </summary>
        private bool IsFastThrowPossible(eThrowLocation throwLocation)
        {
            return ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime - _lastThrowPressTime <= this.Fielder.FielderConstants.UserInputFastThrowFlickTime && 
                _stickFlick.HasFlicked(this.Fielder.FielderConstants.UserInputFastThrowFlickTime, GetQuadrantFromLocationType(throwLocation));
        }

        /// <summary>
        /// Reads the stick's target base; for out attempts a neutral stick (ke_None) defaults to
        /// first base, so a Modern throw press always gets a target.
        /// </summary>
        eThrowLocation GetThrowLocationTypeFromInput(eThrowType throwType)
        {
            eThrowLocation locationType = InputUtils.GetTargetBaseFromQuandrant(_deviceNumber, false, true);
            if (throwType == eThrowType.OutAttempt && locationType == eThrowLocation.ke_None)
            {
                locationType = eThrowLocation.ke_FirstBase;
            }

            return locationType;
        }

        /// <summary>
        /// Gives the flick direction HasFlicked checks for each target: first base right, second
        /// up, third left, home down; cutoff, pitch-out and any other value map to None.
        /// </summary>
        InputUtils.eInputQuadrant GetQuadrantFromLocationType(eThrowLocation locationType)
        {
            switch (locationType)
            {
                case eThrowLocation.ke_FirstBase : return InputUtils.eInputQuadrant.Right;
                case eThrowLocation.ke_SecondBase: return InputUtils.eInputQuadrant.Up;
                case eThrowLocation.ke_ThirdBase : return InputUtils.eInputQuadrant.Left;
                case eThrowLocation.ke_HomePlate : return InputUtils.eInputQuadrant.Down;
                case eThrowLocation.ke_Cutoff    : return InputUtils.eInputQuadrant.None;
                case eThrowLocation.ke_PitchOut    : return InputUtils.eInputQuadrant.None;
                default: return InputUtils.eInputQuadrant.None;
            }
        }

        /// <summary>
        /// Stick input counts only in fielding mode once the behavior tree is ready to move on from
        /// a throw and the throw has completed; otherwise speed and direction are zeroed, so the
        /// impulse stops the fielder.
        /// </summary>
        void UpdateMovement()
        {
            Fielder.MovementManager.Target = null;

            Vector3 direction;
            if (ManagerSingleton<BallGameModel>.Instance.FieldingMode && Fielder.FielderBT.IsThrowTransitionReady() && Fielder.IsThrowingComplete)
            {
                Vector2 inputDirection = InputUtils.GetInputDirection(_deviceNumber, true, false, false, false, true);
                // Stick magnitude is doubled and capped at 1, so half deflection already reaches
                // full speed: magnitude 0.3 gives 0.6 × MaxMovingSpeed, and 0.7 gives full speed.
                Fielder.MovingSpeed = Mathf.Clamp01(Mathf.Min(1, inputDirection.magnitude * 2)) * Fielder.MaxMovingSpeed;
                direction = InputUtils.InputDirectionToWorldDirection(inputDirection, _fieldingCamera);
            }
            else
            {
                Fielder.MovingSpeed = 0;
                direction = Vector3.zero;
            }

            // Published through InputSpeed, which FielderController exposes for the active
            // controller.
            InputSpeed = Fielder.MovingSpeed;

            Fielder.FielderBT.SetImpulse(Fielder.MovingSpeed, direction);
        }

        const float kVirtualJoystickSensibility = 2f;

        List<ThrowControl>       _throwControlScheme;
        ThrowControl             _currentControl;
        eFielderControlScheme    _controlScheme;
        bool                     _cancelCutoffButton;
        float                    _lastThrowPressTime;
        Camera                   _fieldingCamera;
        StickFlick               _stickFlick;
        int                      _deviceNumber;
    }
}
