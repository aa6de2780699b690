using UnityEngine;
using Game;
using System.Linq;
using System;
using System.Collections.Generic;

using BehaviorDesigner.Runtime;

namespace Game
{
  public class SimulationManager : ManagerSingleton<SimulationManager>, IExecute
  {
    /// <summary>
    /// Rolling window of the last Limit frame deltas, used to smooth the frame time.
    /// </summary>
    public class DeltaTimeHistory
    {
      public DeltaTimeHistory(int size)
      {
        Limit = size;
        Average = 0.0f;
      }

      public float Average { get; private set; }
      public int Limit { get; set; }

      public void Enqueue(float obj)
      {
        q.Enqueue(obj);

        while (q.Count > Limit)
        {
          q.Dequeue();
        }

        // Divides by Limit, not by the current count, so the average reads low until the window
        // fills: with Limit 6, one 0.03 delta averages 0.005.
        float s = q.Sum();
        Average = (s / Limit);
      }
      Queue<float> q = new Queue<float>();
    }

    [SerializeField]
    private int _seed;
    [SerializeField]
    private bool _randomSeed = true;
    [SerializeField]
    private bool _showPlayTime;

    private bool _isPaused = true;

    private bool _isPausedFromMenu;
    private bool _isPausedFromXboxGuide;

    /// <summary>
    /// Six frames of history feed DeltaTimeAverage.
    /// </summary>
    private DeltaTimeHistory _deltaTimeHistory = new DeltaTimeHistory(6);

    private CustomFixedUpdate m_FixedUpdate = null;

    public float DeltaTimeAverage { get { return _deltaTimeHistory.Average; } }

    /// <summary>
    /// Gets the random seed used by the random generator used here.
    /// </summary>
    /// <value>The seed.</value>
    public int Seed { get { return _seed; } }

    /// <summary>
    /// Random seeded generator to be used every time a behaviour needs to randomize a behaviour in the base.
    /// </summary>
    /// <value>The random generator.</value>
    public SimulationRandom RandomGenerator { get; private set; }

    /// <summary>
    /// Maps the generator's global float onto the range from lower to higher; 2 and 5 with 0.5 give
    /// 3.5.
    /// </summary>
    public float RandomBetweenLimits(float lower, float higher)
    {
      return lower + ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextGlobalFloat() * (higher - lower);
    }

    /// <summary>
    /// Gets a value indicating whether simulation is paused. (logiquefor general use,ie: is in some form of interruption)
    /// </summary>
    /// <value><c>true</c> if this instance is paused; otherwise, <c>false</c>.</value>
    public bool IsPaused { get { return _isPaused || IsPausedFromUser; } }
    /// <summary>
    /// User pauses come from the menu or the Xbox guide and are tracked apart from the gameplay
    /// pause, so clearing one never lifts the other.
    /// </summary>
    public bool IsPausedFromUser { get { return _isPausedFromMenu || _isPausedFromXboxGuide; } }
    public bool IsPausedFromNonMenu { get { return _isPaused; } }

    /// <summary>
    /// Gets the current time elapsed in simulation. (Play time)
    /// </summary>
    /// <value>The current play time.</value>
    public float CurrentPlayTime { get; private set; }
    /// <summary>
    /// Gets the delta time from last update.
    /// </summary>
    /// <value>The delta time.</value>
    public float DeltaTime { get; private set; }
    /// <summary>
    /// Gets the mean delta time since the start of the simulation.
    /// </summary>
    /// <value>The mean delta time.</value>
    public float MeanDeltaTime { get; private set; }

    /// <summary>
    /// Each event starts with an empty handler so invoking it needs no null check.
    /// </summary>
    public event OnExecute OnPreLogic = (x) => { };
    public event OnExecute OnLogic = (x) => { };
    public event OnExecute OnCamera = (x) => { };
    public event System.Action OnBatLogic = () => { };

    //bool isPaused, bool fromMenu
    public event Action<bool, bool> OnPauseChanged = (bool a, bool b) => { };
    public event OnExecute OnDebugReplay = (x) => { };

    /// <summary>
    /// Logic runs before the custom fixed-step update, so bat logic sees this frame's simulation
    /// state.
    /// </summary>
    protected virtual void Update()
    {
      Execute();
      m_FixedUpdate.Update(Time.deltaTime);
    }

    protected virtual void CustomFixedUpdate()
    {
      OnBatLogic();
    }

    protected override void Init()
    {
      Profiler.enabled = true;

      // Bat logic is stepped on a 0.001 second interval, separate from the frame rate.
      m_FixedUpdate = new CustomFixedUpdate(0.001f, CustomFixedUpdate);

      if (_randomSeed)
      {
        // Millisecond is only 0 to 999, so a random seed comes from just a thousand values.
        _seed = System.DateTime.Now.Millisecond;
      }
      // The generator must exist before base.Init, since anything reading RandomGenerator would
      // otherwise get null.
      RandomGenerator = new SimulationRandom(_seed);
      base.Init();
    }

    protected override void DoDestroy()
    {
    }

    void Execute()
    {
      // Play time and DeltaTime only advance while no pause is active; DeltaTime keeps its last
      // value while paused.
      if (!IsPaused)
      {
        DeltaTime = Time.deltaTime;
        CurrentPlayTime += DeltaTime;
        OnPreLogic(DeltaTime);

        // A pre-logic handler can pause the game, so pause is checked again before logic and the
        // behavior tick.
        if (!IsPaused)
        {
          if (_showPlayTime)
          {
            UnityEngine.Debug.Log("<color=red>Time " + this.CurrentPlayTime + "</color>");
          }

          _deltaTimeHistory.Enqueue(DeltaTime);
          OnLogic(DeltaTime);

          // Network observers skip the behavior tree tick and run no local behavior decisions.
          if (!ManagerSingleton<BallGameModel>.Instance.IsNetworkObserver)
          {
            BehaviorManager.instance.Tick();
          }
        }

        // Logic handlers can also pause, so the camera step checks once more.
        if (!IsPaused)
        {
          OnCamera(DeltaTime);
        }
      }

      #region REPLAY_K

      // The debug replay runs even while paused.
      if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
      {
        OnDebugReplay(DeltaTime);
      }
      #endregion
    }

    /// <summary>
    /// The event fires only on a real change, with false marking a non-menu pause.
    /// </summary>
    public void SetPause(bool pause)
    {
      if (_isPaused != pause)
      {
        _isPaused = pause;
        OnPauseChanged(_isPaused, false);
      }
    }

    /// <summary>
    /// The event reports the combined user pause, so it fires only when menu or guide state
    /// together flip.
    /// </summary>
    public void SetPauseMenu(bool pause)
    {
      bool b = IsPausedFromUser;

      _isPausedFromMenu = pause;
      if (IsPausedFromUser != b)
      {
        OnPauseChanged(IsPausedFromUser, true);
      }
    }

    public void SetPauseXboxGuide(bool pause)
    {
      bool b = IsPausedFromUser;

      _isPausedFromXboxGuide = pause;
      if (IsPausedFromUser != b)
      {
        OnPauseChanged(IsPausedFromUser, true);
      }
    }

    public void ResetTime()
    {
      CurrentPlayTime = 0f;
    }

    /// <summary>
    /// Checks each event's handler count against maxRegistration to catch duplicate subscriptions.
    /// </summary>
    public void ValidateRegistration(int maxRegistration)
    {
      DebugUtilities.ValidateDelegateRegistrationCount(OnPreLogic.GetInvocationList(), maxRegistration, "OnPreLogic");
      DebugUtilities.ValidateDelegateRegistrationCount(OnLogic.GetInvocationList(), maxRegistration, "OnLogic");
      DebugUtilities.ValidateDelegateRegistrationCount(OnCamera.GetInvocationList(), maxRegistration, "OnCamera");
      DebugUtilities.ValidateDelegateRegistrationCount(OnPauseChanged.GetInvocationList(), maxRegistration, "OnPauseChanged");
      DebugUtilities.ValidateDelegateRegistrationCount(OnBatLogic.GetInvocationList(), maxRegistration, "OnBatLogic");

      #region REPLAY_K
      if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
      {
        DebugUtilities.ValidateDelegateRegistrationCount(OnDebugReplay.GetInvocationList(), maxRegistration, "OnDebugReplay");
      }
      #endregion
    }
  }
}
