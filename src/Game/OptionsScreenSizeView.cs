using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using GameFramework;
using GameFramework.GameStructure;


namespace Game
{
  // Container and logic for Options Resize Screen Size
  public class OptionsScreenSizeView : UIScreenView
  {
    protected bool _introAnimFinished = false;
    protected bool _leavingScreen = false;
    protected bool _outroAnimFinished = false;
    protected OptionsScreenSizeVariables _menuVariables = null;

    /// <summary>
    /// Initializes a new instance of the OptionsScreenSizeView class to manage the contents of the options menu.
    /// </summary>
    /// <param name="uiScreenId"> The Id to register with the UI System.</param>
    /// <param name="prefab"> The object prefab.</param>
    /// <param name="destObj"> The item to parent this Element to.</param>
    public OptionsScreenSizeView(
      UIScreenID uiScreenId,
      UnityEngine.Object prefab,
      GameObject destObj)
      : base(uiScreenId, prefab, destObj)
    {
    }

    public OptionsScreenSizeVariables MenuVariables
    {
      get { return _menuVariables; }
    }

    // Create all of the object and add the listeners. Do not try to do any data updates here. This only gets called once.
    protected override void Init()
    {
      base.Init();

      // Get the Screen size and aspect ratio
      float aspectRatio = (float)Screen.width / (float)Screen.height;
      int newHeight = ManagerSingleton<SellariaUIManager>.Instance.UIRoot.manualHeight;

      // Set the box texture to match the aspect ratio
      _menuVariables.ScreenSizeBox.height = newHeight;
      _menuVariables.ScreenSizeBox.width = (int)(newHeight * aspectRatio);
    }

    // This is what to do when the screen is shown. Its best to update here.
    public override void Show()
    {
      base.Show();

      // Activate the up and down functionality
      UIScreenViewMgr.Instance.FocusController.Activate();
      _menuVariables.ScreenSizeBox.gameObject.SetActive(true);

      SetCommonBackgroundVisibility(true);

      // Prompts 
      List<ButtonPrompt> buttonPrompts;
      // The first time through, before a size has been chosen, there is no Back. The player has to
      // confirm a size.
      if (!ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.HasChoosenScreenSize)
      {
        buttonPrompts = new List<ButtonPrompt>()
        {
          _menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eA_Button, UILocalization.kPromptSelect),
        };
        AddInputSelectListener(OnSelectInput);
      }
      else
      {
        buttonPrompts = new List<ButtonPrompt>()
        {
          _menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eB_Button, UILocalization.kPromptBack),
          _menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eA_Button, UILocalization.kPromptSelect),
        };
        AddInputBackListener(OnBackInput);
        AddInputSelectListener(OnSelectInput);
      }
      ManagerSingleton<PromptsManager>.Instance.Set(buttonPrompts, true, null);

      // Reset on each Show because the view instance is reused. A stale _outroAnimFinished would
      // let DelayHide finish at once.
      _leavingScreen = false;
      _introAnimFinished = false;
      _outroAnimFinished = false;

      _menuVariables.OnAnimationFinished += OnAnimationFinished;

      OnEntered();
    }

    public override void Hide()
    {
      ManagerSingleton<PromptsManager>.Instance.ClearActiveButtons();
      UIScreenViewMgr.Instance.FocusController.SetFocus(null, PrimaryDevice, true, false);
      UIScreenViewMgr.Instance.FocusController.ResetFocusGroup(PrimaryDevice);

      RemoveInputBackListener();
      RemoveInputSelectListener();

      // Start animate outro and continue with execution
      ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(DelayHide());
      _menuVariables.AnimationController.SetTrigger("Outro");
    }

    // Animation callbacks
    private void OnAnimationFinished(OptionsScreenSizeVariables.eAnimationList clip)
    {
      switch (clip)
      {
        case OptionsScreenSizeVariables.eAnimationList.Intro:
          _introAnimFinished = true;
          break;
        case OptionsScreenSizeVariables.eAnimationList.Outro:
          _outroAnimFinished = true;
          break;
      }
    }

    private IEnumerator DelayHide()
    {
      while (!_outroAnimFinished)
      {
        yield return null;
      }

      base.Hide();

      OnLeft();
    }

    // Find the object within the GameObject hierarchy, assign UILabels, UIImages, click callbacks
    protected override void ResolveAssets()
    {
      _menuVariables = uiObject.GetComponent<OptionsScreenSizeVariables>();

      // Initial setup
      string condensedDescription = string.Empty;
      condensedDescription = UILocalization.kResizeScreenDescription;
      _menuVariables.DescriptionLabel.text = condensedDescription;
    }

    // Clean up this class
    public override void Destroy()
    {
      Reset(); // Removal of our primary input listeners

      _menuVariables = null;
      base.Destroy();
    }

    protected void OnBackInput(bool isDown, Device device)
    {
      // Input from any device other than the primary one is ignored.
      if (isDown && device == PrimaryDevice)
      {
        // Stops Update from sending resize events while the screen is leaving.
        _leavingScreen = true;
        OnBackSelected(null, true);
      }
    }

    protected void OnSelectInput(bool isDown, Device device)
    {
      if (isDown && device == PrimaryDevice)
      {
        _leavingScreen = true;
        OnContinueSelected(null);
      }
    }

    public void Update()
    {
      // Check if we are scrolling the screen size up or down
      if (!_leavingScreen)
      {
        // This is polled every frame, so a held direction may fire an event on every frame. That
        // depends on GetInputQuadrant.
        InputUtils.eInputQuadrant inputQuad = InputUtils.GetInputQuadrant((int)PrimaryDevice, false, false, false, false);
        switch (inputQuad)
        {
          case InputUtils.eInputQuadrant.Up:
          {
            DispatchEvent(UIEventID.eOptionScreenSizeIncreased, this);
            break;
          }
          case InputUtils.eInputQuadrant.Down:
          {
            DispatchEvent(UIEventID.eOptionScreenSizeDecreased, this);
            break;
          }
        }
      }
    }
  }
}
