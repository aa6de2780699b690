/*
 * Routes each fielder's control to one of three BaseFielderController implementations and forwards
 * calls and queries to whichever is active. On a network observer only the network controller is
 * created and no events are subscribed; otherwise the AI controller is always created, a user
 * controller is added for any device other than Ai, and the active one starts as user or AI
 * accordingly. Model and camera events then switch the active controller, force or release AI
 * control and refresh the fielder's halo. Update runs user-side checks before executing the active
 * controller, and Dispose unsubscribes and disposes the owned controllers.
 */
using UnityEngine;
using System;
using BehaviorDesigner.Runtime;

namespace Game
{
    /// <summary>
    /// This class is dispatcher of input between AI and User. 
    /// Depending on model, the controller will deal to the correct class.
    /// </summary>
    public class FielderController : Controller
    {
        /// <summary>
        /// Set in the constructor to the network, user or AI controller, and changed afterwards
        /// only by OnSetAutomaticFielding.
        /// </summary>
        private BaseFielderController ActiveController
        {
            get
            {
                return __activeController;
            }
        }

        public bool FielderIsFocused
        {
            get { return ActiveController.FielderIsFocused; }
        }

        public bool ForceAIControll
        {
            get { return ActiveController.ForceAIControll; }
        }

        public bool AssistedFielding
        {
            get { return ActiveController.AssistedFielding; }
        }

        public float InputSpeed
        {
            get { return ActiveController.InputSpeed; }
        }

        /// <summary>
        /// Describes the device this fielder was created for, not the controller now running;
        /// AiMode answers that.
        /// </summary>
        public bool UserIsAI
        {
            get { return (_deviceId == GameFramework.Device.Ai); }
        }

        /// <summary>
        /// True whenever the AI controller is active, either because the device is Ai or because
        /// automatic fielding switched to it.
        /// </summary>
        public bool AiMode
        {
            get { return ActiveController == _aiController; }
        }

        private bool IsNetworkObserver
        {
            get { return ManagerSingleton<BallGameModel>.Instance.IsNetworkObserver; }
        }

        Fielder _fielder;
        
        public Fielder Fielder
        {
            get { return _fielder; }
            private set { _fielder = value; }
        }


        public FielderController(Fielder fielder, GameFramework.Device device)
        {
            Fielder = fielder;

            _deviceId = device;
            // The observer check is made once here; in that mode no events are subscribed, so
            // OnSetAutomaticFielding can never replace the network controller.
            if (IsNetworkObserver)
            {
                CreateNetworkController();
                __activeController = _networkController;
            }
            else
            {
                // The AI controller exists even for human devices so automatic fielding can switch
                // to it later.
                CreateAiController();
                if ( device != GameFramework.Device.Ai )
                {
                    CreateUserController();
                    __activeController = _userController;
                }
                else
                {
                    __activeController = _aiController;
                }


                ManagerSingleton<BallGameModel>.Instance.OnFocusedFielderChanged += OnFocusedFielderChanged;
                ManagerSingleton<BallGameModel>.Instance.OnHalfInningOver += OnHalfInningOver;
                ManagerSingleton<BallGameModel>.Instance.OnForceAIControll += OnForceAIControll;
                ManagerSingleton<BallGameModel>.Instance.OnReleaseAIControll += OnReleaseAIControll;
                ManagerSingleton<BallGameModel>.Instance.OnSetAssistedFielding += OnSetAssistedFielding;

                ManagerSingleton<BallGameModel>.Instance.OnSetAutomaticFielding += OnSetAutomaticFielding;

                ManagerSingleton<CameraManager>.Instance.OnCameraModeChanged += OnCameraModeChanged;

            }
        }

        public override void Dispose()
        {
            // Uses the same observer test as the constructor, so handlers are removed only where
            // they were added; IsValid skips a singleton that is no longer available during
            // teardown.
            if (!IsNetworkObserver)
            {
                if (ManagerSingleton<CameraManager>.IsValid())
                {
                    ManagerSingleton<CameraManager>.Instance.OnCameraModeChanged -= OnCameraModeChanged;
                }

                if (ManagerSingleton<BallGameModel>.IsValid())
                {
                    ManagerSingleton<BallGameModel>.Instance.OnFocusedFielderChanged -= OnFocusedFielderChanged;
                    ManagerSingleton<BallGameModel>.Instance.OnHalfInningOver -= OnHalfInningOver;
                    ManagerSingleton<BallGameModel>.Instance.OnForceAIControll -= OnForceAIControll;
                    ManagerSingleton<BallGameModel>.Instance.OnReleaseAIControll -= OnReleaseAIControll;
                    ManagerSingleton<BallGameModel>.Instance.OnSetAssistedFielding -= OnSetAssistedFielding;
                    ManagerSingleton<BallGameModel>.Instance.OnSetAutomaticFielding -= OnSetAutomaticFielding;
                }
            }

            Fielder = null;

            if (_userController != null)
            {
                _userController.Dispose();
                _userController = null;
            }

            if (_aiController != null)
            {
                _aiController.Dispose();
                _aiController = null;
            }

            if (_networkController != null)
            {
                _networkController.Dispose();
                _networkController = null;
            }

            base.Dispose();
        }

        private void CreateUserController()
        {
            _userController = new UserFielderController(Fielder, ManagerSingleton<CameraManager>.Instance.GetCamera(CameraManager.CameraInstance.Main), (int)_deviceId);
        }

        public bool CheckForLeadForcedOutBeforeRundown()
        {
            return false;
        }

        private void CreateAiController()
        {
            _aiController = new AiFielderController(Fielder);
        }

        private void CreateNetworkController()
        {
            _networkController = new NetworkFielderController(Fielder);
        }

        /// <summary>
        /// For human devices, OnUserControlDelayEnded fires once the reaction delay has run out
        /// while the fielder is focused, and UserTimeDelayHaloUpdated stops it repeating until
        /// Reset clears it. While the fielder holds the ball the user controller records throw
        /// presses even when the AI controller is active. The active controller executes last.
        /// </summary>
        public void Update(float deltaTime)
        {    
            if ( _userController != null )
            {
                if ( _fielder.FielderReactionDelay <= 0.0f && this.Fielder.IsFocused && !UserTimeDelayHaloUpdated )
                {
                    OnUserControlDelayEnded();
                }
                
                if ( _fielder.HasBall )
                {
                    _userController.UpdateFastThrow();
                }
            }

            ActiveController.Execute( deltaTime );
        }

        public void RequestCatchAtTime(BaseballTrajectory trajectory)
        {
            if (IsNetworkObserver)
            {
                return;
            }
        }

        public void ResetControlScheme()
        {
            if ( _userController != null )
            {
                _userController.SetControlScheme();
            }
        }

        /// <summary>
        /// Clearing the flag lets the halo be refreshed again when the next reaction delay ends.
        /// </summary>
        public override void Reset()
        {
            if (IsNetworkObserver)
            {
                return;
            }

            UserTimeDelayHaloUpdated = false;

            ActiveController.Reset();
        }

        void OnHalfInningOver()
        {
            if (IsNetworkObserver)
            {
                return;
            }
        }

        void OnForceAIControll(RBIAgent agent)
        {
            // Both sides are cast to UnityEngine.Object so Unity's equality is used; only events
            // for this controller's own fielder are forwarded, with true here and false in
            // OnReleaseAIControll.
            if ( (UnityEngine.Object)agent == (UnityEngine.Object)this.Fielder )
            {
                ActiveController.ForceAIToControll( agent, true );
            }
        }

        void OnReleaseAIControll(RBIAgent agent)
        {
            if ( (UnityEngine.Object)agent == (UnityEngine.Object)this.Fielder )
            {
                ActiveController.ForceAIToControll( agent, false );
            }
        }

        /// <summary>
        /// After the controller changes its assisted state, the behavior tree's AI flag is
        /// refreshed from IsAIControlled and the halo redrawn.
        /// </summary>
        void OnSetAssistedFielding(bool assistedFielding)
        {
            ActiveController.SetAssistedFielding( assistedFielding );
            _fielder.FielderBT.SetAIVariable( _fielder.IsAIControlled() );
            
            UpdateHalo();
        }

        void OnSetAutomaticFielding(bool automaticFielding)
        {
            // Turning automatic fielding off selects the user controller; an AI device has none
            // and keeps the AI controller.
            if ( automaticFielding )
            {
                __activeController = _aiController;
            }
            else if ( _userController != null )
            {
                __activeController = _userController;
            }
        }

        void OnCameraModeChanged(CameraMode mode)
        {
            UpdateHalo();
        }

        public void ForceUnfocusFielder()
        {
            ActiveController.ForceUnfocusFielder();
            UpdateHalo();
        }
        
        /// <summary>
        /// Lets the active controller react to the new focused fielder, then syncs the behavior
        /// tree AI flag and the halo the same way as OnSetAssistedFielding.
        /// </summary>
        void OnFocusedFielderChanged(Fielder bestCatcher)
        {
            ActiveController.FocusedFielderChanged( bestCatcher ); 
            _fielder.FielderBT.SetAIVariable( _fielder.IsAIControlled() );
            
            UpdateHalo();
        }

        protected void OnUserControlDelayEnded()
        {
            UserTimeDelayHaloUpdated = true;
            
            UpdateHalo();
        }

        /// <summary>
        /// The first flag lights the user halo only for a focused fielder of a human device while
        /// the camera is in Fielding mode; the second marks assisted display while AI is active,
        /// the reaction delay is still positive or assisted fielding is on. For example, a newly
        /// focused human fielder with 0.2 of delay left gets (true, true), then (true, false) once
        /// OnUserControlDelayEnded redraws it, unless fielding is assisted.
        /// </summary>
        protected void UpdateHalo()
        {            
            bool userHalo = Fielder.IsFocused
                         && !UserIsAI
                         && ManagerSingleton<CameraManager>.Instance.CurrentMode == CameraMode.Fielding;

            bool assistedMode = AiMode || _fielder.FielderReactionDelay > 0.0f || ActiveController.AssistedFielding;
                                                    
            _fielder.EnableHalo( userHalo, assistedMode );
        }

        /// <summary>
        /// Set by OnUserControlDelayEnded and cleared by Reset.
        /// </summary>
        private bool UserTimeDelayHaloUpdated = false;

        UserFielderController _userController;
        AiFielderController _aiController;
        NetworkFielderController _networkController;
        BaseFielderController __activeController;

        GameFramework.Device _deviceId;
    }

    /// <summary>
    /// Execute does nothing, so an observed fielder gets no local input or AI from this controller.
    /// </summary>
    public class NetworkFielderController : BaseFielderController
    {
        public NetworkFielderController(Fielder fielder) : 
            base(fielder)
        {
        }

        public override void Execute(float deltaTime)
        {
        }
    } 
    
}
