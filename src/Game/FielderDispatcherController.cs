/*
 * Per-device dispatchers for switching the focused fielder, sharing an Execute hook that the base,
 * AI and network variants leave empty. The user variant polls its device's Fielding_Switch button
 * each frame, detects the first frame of a press and, once the ball has been hit or has missed its
 * throw target, asks BallGameModel.FielderDispatcher to move focus to another fielder when the
 * current play allows it.
 */
using UnityEngine;

namespace Game
{
    public class FielderDispatcherController : Controller
    {
        public FielderDispatcherController()
        {
        }

        public virtual void Execute(float deltaTime)
        {
        }
    }

    public class AiFielderDispatcherController : FielderDispatcherController
    {
        public AiFielderDispatcherController()
        {
        }

        public override void Execute(float deltaTime)
        {

        }
    }

    public class NetworkFielderDispatcherController : FielderDispatcherController
    {
        public NetworkFielderDispatcherController(GameFramework.Device device)
        {
        }
    }
    
    public class UserFielderDispatcherController : FielderDispatcherController
    {

        public UserFielderDispatcherController(GameFramework.Device device)
            : base()
        {
            _device = device;
        }

        string SwitchInputStr
        {
            get { return InputUtils.GetInputName(InputUtils.eInput.Fielding_Switch,(int) _device); }
        }

        public override void Execute(float deltaTime)
        {
            base.Execute(deltaTime);

            _switchGetButton = InputManagerAbstractionLayer.Instance.GetButton(SwitchInputStr, false);

            // Computed before the press time is updated, so only the first held frame sees 0 and
            // reports a new press: frames held, held, released give true, false, false, and
            // release resets the time to 0. A held frame with deltaTime 0 leaves the time at 0 and
            // reports a press again on the next frame.
            _switchGetButtonDown = _switchGetButton && 0.0f == _switchPressTime;

            _switchPressTime = _switchGetButton ? _switchPressTime + deltaTime : 0.0f;


            Baseball ball = ManagerSingleton<BallGameModel>.Instance.Baseball;
            if (_switchGetButtonDown)
            {
                if (ball.IsHit || ball.HasMissedThrowTarget)
                {
                    UpdateSwitchActiveFielder();
                }
            }
        }
        
        void UpdateSwitchActiveFielder()
        {
            BallGameModel ballGame = ManagerSingleton<BallGameModel>.Instance;
            Baseball ball = ballGame.Baseball;

            // Switching needs a loose, live ball in fielding mode with a focused fielder; by
            // short-circuit evaluation this also keeps activeFielder non-null wherever it is used
            // below.
            bool isBallFreeFieldingMode = ball.Owner == null && !ballGame.IsBallDead 
                                        && ballGame.FieldingMode && ballGame.FielderDispatcher.FocusedFielder != null 
                                        && ballGame.Baseball.Owner == null;

            bool sorting = false;
            bool isControllingFielder = false;
            Fielder activeFielder = ballGame.FielderDispatcher.FocusedFielder;

            if ( isBallFreeFieldingMode )
            {
                // A focused fielder within 10 feet of the ball, converted with kFootToMeter, keeps
                // control and blocks the switch.
                float distance = Vector3.Distance(ball.GetPosition(), activeFielder.GetPosition());
                if (distance <= _distanceToDeactivateControl * ConversionUtils.kFootToMeter)
                    isControllingFielder = true;
            }

            
            // Focus also stays put while the focused fielder is assisted or forced under AI
            // control.
            bool canSwitchAssisted = isBallFreeFieldingMode
                                && !sorting
                                && !isControllingFielder
                                && !activeFielder.FielderController.AssistedFielding //not assisted
                                && !activeFielder.FielderController.ForceAIControll; //not forced
             
            if (canSwitchAssisted)
            {
                ballGame.FielderDispatcher.SwitchFocusedFielder();
            }
        }

        const float _distanceToDeactivateControl = 10f; // foots

        GameFramework.Device _device;
        bool _switchGetButton;
        bool _switchGetButtonDown;
        float _switchPressTime;
    }
}
