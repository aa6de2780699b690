/*
 * Builds and runs the paged controls screen for one driving device. SetVariableData keeps the
 * ControlInformation entries that match the current platform and the user's fielding scheme,
 * numbers them within their scheme, and parents them into that scheme's scroll grid. It then
 * appends onboarding pages to each scheme, sizes each scheme's breadcrumbs to its entry count and
 * shows Pitching. Afterwards, stick input, arrow presses, trigger input, label presses and swipes
 * move a shared page index. That index is held by the current scheme's BreadCrumbs and matches
 * both the entry's position in _categoryMap and its child position in the grid.
 */
using UnityEngine;
using System.Collections.Generic;
using Game;
using GameFramework;

public class ControlsVariables : MonoBehaviour
{
    #region Serialized Fields

    [SerializeField]
    private UILabel                             _screenTitle;
    [SerializeField]
    private UILabel[]                           _toggleLabels;
    [SerializeField]
    private UISprite[]                          _toggleHighlights;
    [SerializeField]
    public GameObject                           LtPrompt;
    [SerializeField]
    public GameObject                           RtPrompt;
    /// <summary>
    /// One breadcrumb row per scheme, indexed by the scheme's integer value; its ActiveCrumb is the
    /// current page of that scheme.
    /// </summary>
    [SerializeField]
    private BreadCrumbs[]                       _breadCrumbs;
    [SerializeField]
    private float                               _arrowHighlightLength;
    /// <summary>
    /// Candidate entries for every platform and scheme; SetVariableData enables and parents only
    /// the ones that match.
    /// </summary>
    [SerializeField]
    private ControlInformation[]                _controlInfo;
    [SerializeField]
    private ControlsOnboardingPanel             _controlsOnboardingPanelPrefab;
    [SerializeField]
    private Transform                           _onboardingParent;
    /// <summary>
    /// Scroll roots indexed by scheme; each one needs a UIGrid, UIWrapContent and UICenterOnChild,
    /// since SetVariableData fetches all three.
    /// </summary>
    [SerializeField]
    private GameObject[]                        _scrollObjs;
    [SerializeField]
    private UISprite                            _background;
    [SerializeField]
    private GameObject                          _leftArrow;
    [SerializeField]
    private GameObject                          _rightArrow;
    [SerializeField]
    private ControlsOnboardingPanel             _controlsOnboardingPanel;
    #endregion

    #region Private Fields

    /// <summary>
    /// Scheme to entries in insertion order; a list position is the page index that breadcrumbs and
    /// grid children use.
    /// </summary>
    private Dictionary<eControlSchemes, List<ControlsEntry>> _categoryMap = new Dictionary<eControlSchemes, List<ControlsEntry>>();
    private GameObject                                  _currentHighlightedArrow;
    private float                                       _currentHighlightLength;
    /// <summary>
    /// Scheme whose breadcrumbs and scroll view are shown; it starts at Pitching, so the first
    /// toggle in SetVariableData hides and then reshows that same scheme.
    /// </summary>
    private eControlSchemes                             _schemeView = eControlSchemes.Pitching;
    /// <summary>
    /// Stick direction from the previous frame, used by Update so that a held direction counts
    /// once.
    /// </summary>
    private InputUtils.eInputQuadrant                   _lastInputDirection = InputUtils.eInputQuadrant.None;
    /// <summary>
    /// Device whose stick input Update reads and whose user options pick the fielding scheme.
    /// </summary>
    private GameFramework.Device                        _drivingDevice;
    #endregion

    #region Public Properties

    public Device                                       DrivingDevice
    {
        get { return _drivingDevice; }
        set { _drivingDevice = value; }
    }

    #endregion
    
    public void SetVariableData(Device drvingDevice)
    {
        _drivingDevice = drvingDevice;

        // The driving device's user supplies the fielding control scheme that filters the entries
        // below.
        User user = ManagerSingleton<GlobalData>.Instance.Session.FindUser(_drivingDevice);
        eFielderControlScheme controlScheme = user.Options.FieldingControlScheme;

        //maybe this isnt worth it in here but it will keep the code clean.
        if (controlScheme == eFielderControlScheme.Classic)
        {
            _screenTitle.text = UILocalization.kControls;
        }
        else
        {
            _screenTitle.text = UILocalization.kControls;
        }

        // Clears any earlier prompts so that only the Back prompt is on screen.
        ManagerSingleton<PromptsManager>.Instance.Clear();
        List<ButtonPrompt> prompts = new List<ButtonPrompt>()
        {
            gameObject.AddComponent<ButtonPrompt>().Init(Game.PromptType.eB_Button, UILocalization.kPromptBack)
        };
        ManagerSingleton<PromptsManager>.Instance.Set(prompts);

        RuntimePlatform platform = GlobalData.Platform;
        ePlatforms rbiPlatformType = platform.GetRbiPlatform();
        // Running count per scheme; it gives each kept entry its page index within that scheme,
        // e.g. two Pitching matches get 0 and 1, and a later Running match gets 0.
        int[] processedItemCount = new int[(int)eControlSchemes.Count];

        for (int i = 0; i < _controlInfo.Length; ++i)
        {
            ControlInformation ci = _controlInfo[i];
            //getting the right platform
            bool correctControlScheme = (ci.ControlType == controlScheme || ci.ControlType == eFielderControlScheme.Both);
            // Entries marked Both pass for either fielding scheme; the platform must match
            // exactly.
            if (ci.Platform == rbiPlatformType && correctControlScheme)
            {
                int count = processedItemCount[(int)ci.Scheme];
                ci.index = count;
                processedItemCount[(int)ci.Scheme]++;

                this.AddItem(ci.Scheme, ci);
                ci.Enable(true);

                //add them to the scroll view
                UIGrid childGrid = _scrollObjs[(int)ci.Scheme].GetComponent<UIGrid>();
                // Entries go into the grid in the same order as they are added to _categoryMap,
                // which keeps grid child i equal to list item i.
                NGUITools.AddChild(childGrid.gameObject, ci.gameObject);
            }
        }

        for (eControlSchemes i = eControlSchemes.Pitching; i < eControlSchemes.Count; ++i)
        {
            ControlsOnboardingPanel instance = Instantiate(_controlsOnboardingPanelPrefab);
            instance.transform.parent = _onboardingParent;
            instance.Initialize(platform);

            UIGrid childGrid = _scrollObjs[(int)i].GetComponent<UIGrid>();
            // Onboarding pages continue the count after the control entries of the same scheme,
            // e.g. with 3 Batting entries, the first onboarding page gets scroll index 3.
            int categoryCount = instance.GetCategoryCount(i);
            for (int j = 0; j < categoryCount; ++j)
            {
                OnboardingEntry component = instance.GetComponent<OnboardingEntry>();
                int scrollCount = processedItemCount[(int)i];
                component.scrollIndex = scrollCount;
                processedItemCount[(int)i]++;
                component.entryIndex = j;
                component.Scheme = i;
                AddItem(i, component);
                component.Enable(true);

                NGUITools.AddChild(childGrid.gameObject, instance.gameObject);
            }
        }
        
        // Breadcrumbs draw one depth above the background, or at depth 0 when no background is
        // set.
        int depth = 0;
        if (_background != null)
        {
            depth = _background.depth + 1;
        }

        //turn them all off for regular mobile
        for (eControlSchemes i = eControlSchemes.Pitching; i < eControlSchemes.Count; ++i)
        {
            // Every scheme must have at least one entry by this point, because the Dictionary
            // indexer throws KeyNotFoundException for a scheme that was never added.
            _breadCrumbs[(int)i].Initialize(_categoryMap[i].Count, depth);
            _breadCrumbs[(int)i].gameObject.SetActive(false);

            // Reposition lays out the children added above; each scroll root is then hidden until
            // UpdateSchemeViewToggle shows one.
            _scrollObjs[(int)i].GetComponent<UIGrid>().Reposition();
            _scrollObjs[(int)i].GetComponent<UIWrapContent>().SortBasedOnScrollMovement();
            _scrollObjs[(int)i].SetActive(false);
            
            // Swipes that center a child report back through UpdateWindowViewOnSwipe, which keeps
            // the breadcrumb in step with the page.
            _scrollObjs[(int)i].GetComponent<UICenterOnChild>().onCenter = UpdateWindowViewOnSwipe;
        }

        // Since _schemeView already holds Pitching, this call hides and then shows the same
        // objects, so Pitching ends up visible.
        UpdateSchemeViewToggle(eControlSchemes.Pitching);
    }

    /// <summary>
    /// The first entry for a category creates its list; later entries append, so list order is call
    /// order.
    /// </summary>
    private void AddItem(eControlSchemes category, ControlsEntry entry)
    {
        //add the UI Prefab to the Category mapped parent.
        if (!_categoryMap.ContainsKey(category))
        {
            _categoryMap.Add(category, new List<ControlsEntry>() { entry });
        }
        else
        {
            _categoryMap[category].Add(entry);
        }
    }

    //Input system should be calling this to shift slides left and right. This will do input filter
    private void Update()
    {
        //simple input for the arrows.
        InputUtils.eInputQuadrant currentInput = InputUtils.ConvertVector2ToQuadrant(InputUtils.GetInputDirection((int)_drivingDevice, false, false, false, false, false, false));
        // Acts only on a change of direction: holding Right moves one page, and the stick has to
        // return to None or turn to another direction before the next move.
        if (currentInput != InputUtils.eInputQuadrant.None && currentInput != _lastInputDirection)
        {
            this.UpdateWindowView(currentInput);
        }

        _lastInputDirection = currentInput;
    }

    /// <summary>
    /// Steps the current scheme's page left or right with wrap-around, centers the grid on it and
    /// swaps which entry is enabled; it does nothing while the breadcrumbs are inactive.
    /// </summary>
    private void UpdateWindowView(InputUtils.eInputQuadrant inputDirection)
    {
        BreadCrumbs current = _breadCrumbs[(int)_schemeView];
        if (current.gameObject.activeInHierarchy)
        {
            int prevCrumb = current.ActiveCrumb;
            //make it so that it can loop
            if (inputDirection == InputUtils.eInputQuadrant.Left)
            {
                // Left from page 0 wraps to the last page, e.g. with CrumbCount 4 it goes from 0
                // to 3.
                int next = current.ActiveCrumb - 1;
                if (next == -1)
                {
                    current.ActiveCrumb = current.CrumbCount - 1;
                }
                else
                {
                    current.ActiveCrumb = next;
                }
            }
            else if (inputDirection == InputUtils.eInputQuadrant.Right)
            {
                // Right wraps by modulo, e.g. with CrumbCount 4 it goes from 3 to 0; with a single
                // page the result stays 0, so nothing further happens.
                current.ActiveCrumb = (current.ActiveCrumb + 1) % current.CrumbCount;
            }

            if (prevCrumb != current.ActiveCrumb)
            {
                //center the appropriate scroll window.
                Transform centerChild = _scrollObjs[(int)_schemeView].GetComponent<UIGrid>().GetChild(current.ActiveCrumb);
                // Relies on grid child order matching page order, which SetVariableData sets up by
                // adding children in list order.
                _scrollObjs[(int)_schemeView].GetComponent<UICenterOnChild>().CenterOn(centerChild);

                //this is in place to handle the change in navigation controls.
                _categoryMap[_schemeView][prevCrumb].Enable(false);
                // The old page is disabled before the new one is enabled, so exactly these two
                // entries change state.
                _categoryMap[_schemeView][current.ActiveCrumb].Enable(true);
            }
        }
    }

    /// <summary>
    /// Sets the breadcrumb from whichever entry the center-on-child finished on; Count and -1 stand
    /// for an object that is neither entry type.
    /// </summary>
    private void UpdateWindowViewOnSwipe(GameObject centeredObj)
    {
        eControlSchemes scheme = eControlSchemes.Count;
        int index = -1;
        ControlInformation component = centeredObj.GetComponent<ControlInformation>();
        if (component != null)
        {
            index = component.GetIndex();
            scheme = component.Scheme;
        }
        else
        {
            //if we have something that is an onboarding screen.
            OnboardingEntry op = centeredObj.GetComponent<OnboardingEntry>();
            if (op != null)
            {
                index = op.GetIndex();
                scheme = op.Scheme;
            }
        }

        // A centered object from another scheme, or one that is not recognized, leaves the
        // breadcrumb as it is.
        if (scheme == _schemeView && index != -1)
        {
            BreadCrumbs current = _breadCrumbs[(int)_schemeView];
            if (current.gameObject.activeInHierarchy)
            {
                current.ActiveCrumb = index;
            }
        }
    }

    /// <summary>
    /// A trigger press shrinks its prompt to 0.8 scale; the release restores scale 1, plays sounds
    /// and moves to the next or previous scheme, so holding a trigger switches the scheme only
    /// once.
    /// </summary>
    public void OnGenericInput(UIFocusController.GenericInputs input, bool isDown)
    {
        const float highlightDown = 0.8f;
        Vector3 scaleDown = new Vector3(highlightDown, highlightDown, highlightDown);
        const float highlightUp = 1f;
        Vector3 scaleUp = new Vector3(highlightUp, highlightUp, highlightUp);
        switch (input)
        {
            case UIFocusController.GenericInputs.RightTrigger:
                if (isDown)
                {
                    RtPrompt.transform.localScale = scaleDown;
                }
                else
                {
                    RtPrompt.transform.localScale = scaleUp;
                    UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eIncrease);
                    UISound.Play(UISound.SoundType.eHighlight, UISound.SoundEvent.eGeneric);

                    // Moves forward with wrap by modulo, so after the last scheme before Count it
                    // returns to value 0.
                    eControlSchemes nextScheme = (eControlSchemes)(((int)_schemeView + 1) % (int)(eControlSchemes.Count));
                    UpdateSchemeViewToggle(nextScheme);
                }
                break;
            case UIFocusController.GenericInputs.InputsCountEnd:
                if (isDown)
                {
                    LtPrompt.transform.localScale = scaleDown;
                }
                else
                {
                    LtPrompt.transform.localScale = scaleUp;
                    UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eDecrease);
                    UISound.Play(UISound.SoundType.eHighlight, UISound.SoundEvent.eGeneric);

                    // Moves back by enum arithmetic; going below Pitching wraps to the last scheme
                    // before Count.
                    eControlSchemes lastScheme = _schemeView - 1;
                    if (lastScheme < eControlSchemes.Pitching)
                    {
                        lastScheme = eControlSchemes.Count - 1;
                    }
                    UpdateSchemeViewToggle(lastScheme);
                }
                break;
        }
    }

    /// <summary>
    /// Hides the previous scheme's breadcrumbs and scroll root, then shows the new scheme's;
    /// because the hide comes first, calling it with the current scheme leaves that scheme visible.
    /// </summary>
    private void UpdateSchemeViewToggle(eControlSchemes newSchemeView)
    {
        eControlSchemes lastView = _schemeView;
        _schemeView = newSchemeView;

        BreadCrumbs oldBread = _breadCrumbs[(int)lastView];
        oldBread.gameObject.SetActive(false);
        
        BreadCrumbs newBread = _breadCrumbs[(int)newSchemeView];
        newBread.gameObject.SetActive(true);

        _scrollObjs[(int)lastView].SetActive(false);
        _scrollObjs[(int)newSchemeView].SetActive(true);

        for (int i = 0; i < _toggleLabels.Length; i++)
        {
            // Child 0 of each toggle label is its highlight, active only for the label whose
            // position equals the scheme value, so labels must be in scheme order.
            _toggleLabels[i].gameObject.transform.GetChild(0).gameObject.SetActive(i == (int)_schemeView);
        }
    }

    #region input events

    /// <summary>
    /// Only pressed objects with a UILocalize are handled; the localization key string decides the
    /// scheme.
    /// </summary>
    public void OnLabelPressed(GameObject objPressed)
    {
        UILocalize localize = objPressed.GetComponent<UILocalize>();
        eControlSchemes newScheme = eControlSchemes.Count;
        if (localize != null)
        {
            string key = localize.key;
            if (key == "ControlsSubTitlePitching")
            {
                newScheme = eControlSchemes.Pitching;
            }
            else if (key == "ControlsSubTitleRunning")
            {
                newScheme = eControlSchemes.Running;
            }
            else if (key == "ControlsSubTitleBattings")
            {
                newScheme = eControlSchemes.Batting;
            }
            else if (key == "ControlsSubTitleFielding")
            {
                newScheme = eControlSchemes.Fielding;
            }
            UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eIncrease);
            UISound.Play(UISound.SoundType.eHighlight, UISound.SoundEvent.eGeneric);
            this.UpdateSchemeViewToggle(newScheme);

        }
    }

    /// <summary>
    /// Any pressed object other than the two serialized arrows is ignored.
    /// </summary>
    public void OnArrowPressed(GameObject objectPressed)
    {
        if (objectPressed == _leftArrow)
        {
            UpdateWindowView(InputUtils.eInputQuadrant.Left);
        }
        else if (objectPressed == _rightArrow)
        {
            UpdateWindowView(InputUtils.eInputQuadrant.Right);
        }
    }

    #endregion
}
