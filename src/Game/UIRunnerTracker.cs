/*
 * Moves a UI dot over a schematic base layout so that it follows one runner. Assigning Runner
 * hooks that runner's state changes and shows the object, and OnEnable hooks the game model's play
 * events. Each frame, Update decides visibility and calls UpdatePosition, which maps the runner's
 * progress between two world bases onto the matching pair of UI base transforms. The object starts
 * hidden in Awake and hides again when the runner reaches home; an inactive or retired runner also
 * clears Runner. UiBasePositions must be indexed by eBaseType.
 */
using UnityEngine;

namespace Game
{
    public class UIRunnerTracker : MonoBehaviour
    {
        public UIConstants Constants { get { return _constants; }}
        public Transform[] UiBasePositions { get; set; }

        private const int kSpriteNGUIDepth = 90;
        [System.NonSerialized] private Animation                                _animation;
        [SerializeField] private UIConstants                                    _constants;
        private GameObject                                                      _cachedGameObject;
        private UISprite[]                                                      _visuals;
        /// <summary>
        /// Mirrors the last value passed to EnableVisuals; Update compares against it to detect the
        /// frame on which the dot becomes visible.
        /// </summary>
        private bool                                                            _visualEnable               = false;

        /// <summary>
        /// Last base or throw location the runner was sent toward; reset to none on play reset and
        /// on base touch.
        /// </summary>
        [System.NonSerialized] private eThrowLocation lastInputLocation         = eThrowLocation.ke_None;
        private float                                                           _ratioOffset;

        private Runner __runner;
        public Runner Runner
        {
            get    { return __runner;  }
            set    {
                
                // Assigning the same runner does nothing. Otherwise the old runner is unhooked and
                // the object hidden before the new one is stored, so the old runner's events stop
                // reaching this tracker; assigning null leaves the object hidden.
                if(Runner != value)
                {
                    if(Runner != null)
                    {
                        Runner.OnActiveStateChanged -= OnActiveStateChanged;
                        _cachedGameObject.SetActive(false);
                        EnableVisuals(false);
                    }

                    __runner = value;

                    if(Runner != null)
                    {
                        Runner.OnActiveStateChanged += OnActiveStateChanged;
                        _cachedGameObject.SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// Turns every child sprite on or off together and records the state for Update.
        /// </summary>
        private void EnableVisuals(bool value)
        {
            foreach(UISprite visual in _visuals)
            {
                visual.enabled  = value;
                _visualEnable   = value;
            }
        }

        private void SetVisualsDepth(int value)
        {
            foreach(UISprite visual in _visuals)
            {
                visual.depth    = value;
            }
        }

        /// <summary>
        /// Play events are hooked only if the game model exists at enable time; OnDisable unhooks
        /// the same five handlers.
        /// </summary>
        private void OnEnable()
        {
            if(ManagerSingleton<BallGameModel>.Instance != null)
            {
                ManagerSingleton<BallGameModel>.Instance.RunnerDispatcher.OnInputReceived      += OnInputReceived;
                ManagerSingleton<BallGameModel>.Instance.OnPlayReset                           += OnPlayReset;
                ManagerSingleton<BallGameModel>.Instance.OnRunToNextBase                       += OnRunToNextBase;
                ManagerSingleton<BallGameModel>.Instance.OnRunnerTouchedBase                   += OnRunnerTouchedBase;
                ManagerSingleton<BallGameModel>.Instance.OnReturnToPreviousBase                += OnReturnToPreviousBase;
            }

            if(_animation == null)
            {
                _animation      = GetComponent<Animation>();
            }
            
            if(_animation != null)
            {
                AnimationState animation        = GetComponent<Animation>()["RunnerDotInputAnimation"];
                animation.enabled               = true;
                animation.time                  = 0.0f;
            }

        }

        private void OnDisable()
        {
            if(ManagerSingleton<BallGameModel>.Instance != null)
            {
                ManagerSingleton<BallGameModel>.Instance.OnPlayReset                           -= OnPlayReset;
                ManagerSingleton<BallGameModel>.Instance.OnRunToNextBase                       -= OnRunToNextBase;
                ManagerSingleton<BallGameModel>.Instance.OnRunnerTouchedBase                   -= OnRunnerTouchedBase;
                ManagerSingleton<BallGameModel>.Instance.OnReturnToPreviousBase                -= OnReturnToPreviousBase;
                ManagerSingleton<BallGameModel>.Instance.RunnerDispatcher.OnInputReceived      -= OnInputReceived;
            }
        }
        
        /// <summary>
        /// Caches the object and child sprites that the Runner setter and the visibility methods
        /// use, then hides itself until a runner is assigned.
        /// </summary>
        public void Awake()
        {
            _cachedGameObject                                        = gameObject;
            _visuals                                                 = GetComponentsInChildren<UISprite>();
            EnableVisuals(false);
            SetVisualsDepth(kSpriteNGUIDepth);

            _cachedGameObject.SetActive(false);
        }
        
        /// <summary>
        /// Clearing Runner here unhooks the active-state handler from the runner, which can outlive
        /// this tracker.
        /// </summary>
        public void OnDestroy()
        {
            Runner = null;
        }
        
        public void Update()
        {
            if(Runner != null && UiBasePositions != null)
            {
                // The dot shows only for an active runner who is not batting, and only while the
                // game state is Play.
                bool runnerVisibility                   = !Runner.IsBatting && ManagerSingleton<BallGameModel>.Instance.State == eBallGameState.Play && Runner.ActiveState == Runner.eActiveState.Active;
                // True on the frame the dot turns visible, so it gets placed once even if the ball
                // is dead; otherwise it would appear at its last position.
                bool forceUpdate                        = (runnerVisibility && !_visualEnable);
                EnableVisuals(runnerVisibility);

                if(_visualEnable && Runner.CurrentBase != null && Runner.NextBase != null)
                {
                    if(forceUpdate || !ManagerSingleton<BallGameModel>.Instance.IsBallDead)
                    {
                        UpdatePosition();
                    }
                }
            }
        }
        
        /// <summary>
        /// Active and batted-in runners keep their tracker. Inactive or retired ones clear Runner,
        /// which unhooks this handler and hides the object.
        /// </summary>
        private void OnActiveStateChanged()
        {
            switch(Runner.ActiveState)
            {
                case Runner.eActiveState.Active:
                case Runner.eActiveState.BattedIn:              
                    break;
                
                case Runner.eActiveState.Inactive:                  
                case Runner.eActiveState.Retired:                   
                    Runner          = null;                
                    break;
            }
        }
        
        /// <summary>
        /// Places the dot at the same fraction of the UI segment as the runner has covered of the
        /// matching world segment.
        /// </summary>
        private void UpdatePosition()
        {
            eBaseType currentBaseType;
            eBaseType previousBaseType;
            // A runner touching the current base without standing on it, and neither returning nor
            // in tag mode, is placed on the segment ending at that base. Otherwise the segment
            // runs from CurrentBase to NextBase.
            if(Runner.IsTouchingCurrentBase && !Runner.IsStandingAtCurrentBase && Runner.RunningMode != Runner.eRunningMode.ReturningToPreviousBase && Runner.RunningMode != Runner.eRunningMode.Tag)
            {
                currentBaseType = Runner.CurrentBase.BaseType;
                // Relies on eBaseType values being consecutive in base order, so the previous base
                // is one less; first base is the exception, with home plate as its previous base.
                if(currentBaseType == eBaseType.ke_FirstBase)   previousBaseType  = eBaseType.ke_HomePlate;
                else                                            previousBaseType  = (eBaseType) ((int) currentBaseType - 1);
            }
            else
            {
                currentBaseType = Runner.NextBase.BaseType;
                previousBaseType  = Runner.CurrentBase.BaseType;
            }
            
            Vector3 currentBasePositionTemp     = UiBasePositions[(int) previousBaseType].localPosition;
            Vector3 nextBasePositionTemp        = UiBasePositions[(int) currentBaseType].localPosition;

            Vector3 currentBasePositionWorld    = ManagerSingleton<BallGameModel>.Instance.Bases[(int) previousBaseType].GetTransform().localPosition;
            Vector3 nextBasePositionWorld       = ManagerSingleton<BallGameModel>.Instance.Bases[(int) currentBaseType].GetTransform().localPosition;
            Vector3 runnerPositionWorld         = Runner.transform.localPosition;

            // The fraction is the straight-line distance from the segment start divided by the
            // segment length, and it is not clamped. For a 90-unit segment with the runner 30
            // units from the start, y is 1/3. A zero-length segment gives 1, which places the dot
            // on the end base.
            float traveledDistance              = (nextBasePositionWorld - currentBasePositionWorld).magnitude;
            float remainingDistance             = (runnerPositionWorld - currentBasePositionWorld).magnitude;
            float y                             = (traveledDistance == 0.0f) ? 1.0f : remainingDistance / traveledDistance;


            Vector3 nguiPosition                = ((nextBasePositionTemp - currentBasePositionTemp)*y) + currentBasePositionTemp;
            transform.localPosition             = nguiPosition;

        }

        /// <summary>
        /// Clears the remembered location. If the animation exists, it re-places the dot for the
        /// new play before replaying the animation.
        /// </summary>
        private void OnPlayReset(bool newHalfInning, bool newBatter)
        {
            lastInputLocation                      = eThrowLocation.ke_None;

            if(_animation != null)
            {
                if(Runner != null && UiBasePositions != null && Runner.CurrentBase != null && Runner.NextBase != null)
                {
                    UpdatePosition();
                }
                _animation.Play();
            }
            
        }

           private void PlayAnimation()
        {
            if(_animation != null)
            {
                _animation.Stop();
                _animation.Play();
            }
        }
        
        /// <summary>
        /// Ignores other runners. Reaching home plate hides the object while Runner stays assigned.
        /// </summary>
        private void OnRunnerTouchedBase(Runner runner, eBaseType baseType)
        {
            if(runner == Runner)
            {
                lastInputLocation               = eThrowLocation.ke_None;

                if(baseType == eBaseType.ke_HomePlate)
                {
                    _cachedGameObject.SetActive(false);
                }
            }
        }
        
        /// <summary>
        /// Restarts the dot animation when input arrives for this tracker's runner while that
        /// runner is active.
        /// </summary>
        private void OnInputReceived(Runner runner)
        {
            if(runner == Runner && runner.ActiveState == Runner.eActiveState.Active)
            {
                PlayAnimation();
            }
        }
        
        /// <summary>
        /// NextBase must be non-null whenever this is the tracked runner, since its type is read
        /// here.
        /// </summary>
        private void OnRunToNextBase(Runner runner, bool userInput, bool steal, bool takeDouble)
        {
            if(runner == Runner && lastInputLocation != runner.NextBase.Type)
            {
                lastInputLocation               = runner.NextBase.Type;
            }
        }
        
        private void OnReturnToPreviousBase(Runner runner, eThrowLocation location, bool userInput)
        {        
            if(runner == Runner && lastInputLocation != location)
            {
                lastInputLocation               = location;
            }
        }
    }
}
