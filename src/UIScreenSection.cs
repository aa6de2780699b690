/*
 * A focusable screen panel that holds a content node of child objects and lays them out in a row,
 * in a column or on one spot. Focus state is set from outside through OnFocused and OnUnfocused,
 * which toggle the scrim and bounding bars and raise the matching event; OnFocused also plays a
 * highlight sound. While focused, Update turns the start input on the main user's device into a
 * press event. OnDestroy drops all subscribers and destroys the content children.
 */
using System;
using GameFramework;
using UnityEngine;

public class UIScreenSection : MonoBehaviour
{
    public enum SectionSortingMode
    {
        None = 0,
        Horizontal,
        Vertical,
    }

    /// <summary>
    /// Each event starts with an empty handler so it can be raised without a null check; Clear
    /// replaces them with null.
    /// </summary>
    public event Action OnPressedDelegate = () => { };
    public event Action OnFocusedDelegate = () => { };
    public event Action OnUnFocusedDelegate = () => { };
    
    [SerializeField]
    private UITexture sectionScrim;
    [SerializeField]
    private UnityEngine.BoxCollider sectionCollider;
    [SerializeField]
    private GameObject contentNode;
    [SerializeField]
    private UISprite[] boundingBars;
    
    private bool isFocused;

    private SectionSortingMode sortingMode;

    public GameObject ContentNode
    {
        get { return contentNode; }
    }

    public bool IsFocused
    {
        get { return isFocused; }
    }

    /// <summary>
    /// Counts only direct children of the content node; a missing node logs an error and yields 0.
    /// </summary>
    public int ContentCount
    {
        get
        {
            if (contentNode != null)
            {
                return contentNode.transform.childCount;
            }
            Debug.LogError("UIScreenSection: " + name + " has no content node");
            return 0;
        }
    }

    private void Awake()
    {
    }
    
    public void OnFocused()
    {
        isFocused = true;
        // The collider stays enabled in both focus states; only the scrim and the bars change.
        sectionCollider.enabled = true;
        sectionScrim.enabled = false;
        ShowBoundingBars();
        Game.UISound.Play(Game.UISound.SoundType.eHighlight, Game.UISound.SoundEvent.eGeneric, true);
        OnFocusedDelegate(); 
    }

    public void OnUnfocused()
    {
        isFocused = false;
        sectionCollider.enabled = true;
        sectionScrim.enabled = true;
        HideBoundingBars();
        OnUnFocusedDelegate();
    }

    public void ShowBoundingBars()
    {
        for (int i = 0; i < boundingBars.Length; i++)
        {
            boundingBars[i].enabled = true;
        }
    }

    public void HideBoundingBars()
    {
        for (int i = 0; i < boundingBars.Length; i++)
        {
            boundingBars[i].enabled = false;
        }
    }
    
    private void Update()
    {
        // A press needs focus, the start input on this frame, a press subscriber, and a popup-flow
        // context uid of 0 from the boot manager's context system.
        if (isFocused && UIFocusController.GetButtonDown(UIFocusController.GenericInputs.InputsCountStart, ManagerSingleton<global::Game.GlobalData>.Instance.Session.MainUser.Device)
            && OnPressedDelegate != null
            && ManagerSingleton<BootManager>.Instance.GameContextSystem.GetContextMgr<global::Game.PopupFlowContextMgr>().CurrentContextUid == 0)
        {
           OnPressEvent(gameObject, ManagerSingleton<global::Game.GlobalData>.Instance.Session.MainUser.Device);
        }
    }

    private void OnFocusEvent(GameObject go, Device device)
    {
        if (go == gameObject)
        {
            OnFocused();
        }
    }

    private void OnUnfocusEvent(GameObject go, Device device)
    {
        if (go == gameObject)
        {
            OnUnfocused();
        }
    }

    /// <summary>
    /// Reacts only to its own object, and raises the press event before playing the select sound.
    /// </summary>
    private void OnPressEvent(GameObject go, Device device)
    {
        if (go == gameObject)
        {
            OnPressedDelegate();
            Game.UISound.Play(Game.UISound.SoundType.eSelect, Game.UISound.SoundEvent.eGeneric, true);
        }
    }

    /// <summary>
    /// Add Content to contentnode of UIScreenSection
    /// </summary>
    public void AddContent(GameObject contentObj)
    {
        // A null object or a missing content node makes this do nothing. Setting parent keeps the
        // world transform, so the local scale is reset to one afterwards.
        if (contentNode != null && contentObj != null)
        {
            contentObj.gameObject.transform.parent = contentNode.transform;
            contentObj.gameObject.transform.localScale = Vector3.one;     
        }
    }

    /// <summary>
    /// reposition Contents in ContentNode based on specified objectBounds
    /// </summary>
    public void RepositionContents(Vector2 objectBounds, Vector2 spacing, SectionSortingMode sorting)
    {
        // Child i is placed at i times the object size plus spacing. With a width of 100 and a
        // spacing of 10, horizontal mode gives x values of 0, 110 and 220. Vertical mode does the
        // same along y, and None stacks every child at the origin.
        sortingMode = sorting;
        float spacedObjectWidth = objectBounds.x + spacing.x;
        float spacedObjectHeight = objectBounds.y + spacing.y;
        switch (sortingMode)
        {
            case SectionSortingMode.None:
                for (int i = 0; i < contentNode.transform.childCount; i++)
                {
                    contentNode.transform.GetChild(i).transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                }
                break;
            case SectionSortingMode.Horizontal:
                for (int i = 0; i < contentNode.transform.childCount; i++)
                {
                    contentNode.transform.GetChild(i).transform.localPosition = new Vector3(spacedObjectWidth * i, 0.0f, 0.0f);
                }
                break;
            
            case SectionSortingMode.Vertical:
                for (int i = 0; i < contentNode.transform.childCount; i++)
                {
                    contentNode.transform.GetChild(i).transform.localPosition = new Vector3(0.0f, spacedObjectHeight * i, 0.0f);
                }
                break;
        }
    }

    public GameObject GetContentChild(int index)
    {
        if (contentNode != null)
        {
            // An index at or past the child count logs an error and returns null, and so does a
            // missing content node.
            if (index < contentNode.transform.childCount)
            {
                return contentNode.transform.GetChild(index).gameObject;
            }
            else
            {
                Debug.LogError("Error, UIScreenSection: " + name + " does not have a child object with index: " + index);
                return null;
            }
            
        }
        Debug.LogError("Error, UIScreenSection Content Object is null");
        return null;
    }

    public void SetContentNodePosition(Vector3 pos)
    {
        if (contentNode != null)
        {
            contentNode.transform.localPosition = pos;
        }
    }

    /// <summary>
    /// Clear all contents within contentNode
    /// </summary>
    public void ClearContents()
    {
        // Destroy takes effect at the end of the frame, so childCount stays fixed during the loop
        // and the children still count as content until then.
        if (contentNode != null)
        {
            for (int i = 0; i < contentNode.transform.childCount; i++)
            {
                Destroy(contentNode.transform.GetChild(i).gameObject);
            }
        }
    }

    public void Clear()
    {
        OnFocusedDelegate = null;
        OnUnFocusedDelegate = null;
        OnPressedDelegate = null;
    }

    /// <summary>
    /// Drops all event subscribers and queues every content child for destruction.
    /// </summary>
    private void OnDestroy()
    {
        Clear();
        ClearContents();
    }
}
