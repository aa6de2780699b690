/*
 * Holds the options screen's prefab references: swipe monitors, confirm dialog parts, steppers,
 * volume sliders, buttons and the animator. It passes animation events on as a typed event. The
 * swipe monitors are serialized privately and read-only outside. The event starts with an empty
 * delegate, so it can be raised with no null check.
 */
using System;

using UnityEngine;

using GameFramework;

namespace Game
{
  public class OptionsVariables : MonoBehaviour
  {
    /// <summary>
    /// Set in the Inspector and exposed only through the read-only properties below.
    /// </summary>
    [SerializeField] private UISwipeMonitor _favTeamSwipeMonitor = null;
    [SerializeField] private UISwipeMonitor _fielderControllSwipeMonitor = null;
    [SerializeField] private UISwipeMonitor _flyBallIndicatorSwipeMonitor = null;
    [SerializeField] private UISwipeMonitor _difficultySwipeMonitor = null;

    [SerializeField] public GameObject OptionsConfirmDialog = null;
    [SerializeField] public UILabel ConfirmTitle = null;
    [SerializeField] public UILabel ConfirmDescription = null;
    [SerializeField] public GameObject ConfirmYesButton = null;
    [SerializeField] public GameObject ConfirmNoButton = null;
    [SerializeField] public GameObject PCOptions = null;
    [SerializeField] public UILabel VersionText = null;

    [SerializeField] public UITextStepper FavoriteTeamStepper = null;
    [SerializeField] public UITextStepper FieldingControlTypeStepper = null;
    [SerializeField] public UITextStepper FieldingControlSchemeStepper = null;
    [SerializeField] public UITextStepper FlyBallIndicatorStepper = null;
    [SerializeField] public UITextStepper CpuDifficultyStepper = null;

    [SerializeField] public UITextStepper ResolutionSelection = null;
    [SerializeField] public UITextStepper WindowMode = null;
    [SerializeField] public UITextStepper MaxFps = null;
    [SerializeField] public UITextStepper VerticalSync = null;

    [SerializeField] public UISettingSlider MusicVolume = null;
    [SerializeField] public UISettingSlider SfxVolume = null;
    [SerializeField] public UISettingSlider VoiceVolume = null;

    [SerializeField] public GameObject ViewControlSchemesButton;
    [SerializeField] public GameObject ResetOnboardingButton;
    [SerializeField] public GameObject CheckDownloadableRostersButton;
    [SerializeField] public GameObject ResizeScreenButton;
    [SerializeField] public GameObject XboxSwitchProfile = null;
    [SerializeField] public OptionsHeader OptionsHeader = null;
      

    [SerializeField] public Animator AnimationController = null;
    /// <summary>
    /// Public, so Unity serializes it even without the attribute.
    /// </summary>
    public GameObject scrimObj = null;
    public enum eAnimationList
    {
      Intro = 0,
      Outro = 1
    }
    public event Action<eAnimationList> OnAnimationFinished = delegate {};

    public UISwipeMonitor FavTeamSwipeMonitor { get { return _favTeamSwipeMonitor; } }
    public UISwipeMonitor FielderControllSwipeMonitor { get { return _fielderControllSwipeMonitor; } }
    public UISwipeMonitor FlyBallIndicatorSwipeMonitor { get { return _flyBallIndicatorSwipeMonitor; } }
    public UISwipeMonitor DifficultySwipeMonitor { get { return _difficultySwipeMonitor; } }

    /// <summary>
    /// Called from animation events. Id 0 maps to Intro and 1 to Outro. Other ids are cast without
    /// a check.
    /// </summary>
    public void OnAnimationCallback(int animationId)
    {
      OnAnimationFinished((eAnimationList)animationId);
    }

    private void Awake()
    {
    }
  }
}
